using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using Microsoft.Kinect;

namespace GalriZa
{
    /// <summary>
    /// Reads and writes the exercise files the therapist records and the performance files saved
    /// after each exercise.
    /// </summary>
    class NeumimicExerciseFileIO
    {
        private const string exerciseFilesDirectory = "C:\\NeumimicExerciseFiles\\";
        private const string performanceFilesDirectory = "C:\\NeumimicExerciseFiles\\PerformanceFiles\\";

        //Opens a file for reading.
        public static StreamReader OpenFileToRead(string filePath)
        {
            return new StreamReader(filePath);
        }

        //Opens a file for writing, replacing what it held.
        public static StreamWriter OpenFileToWrite(string filePath)
        {
            return new StreamWriter(filePath);
        }

        //Writes the first line of an exercise file: the tracking mode it was recorded in.
        public static void WriteHeader(StreamWriter writer, SkeletonTrackingMode skeletonTrackingMode)
        {
            writer.WriteLine(skeletonTrackingMode.ToString());
        }

        //Reads the first line of an exercise file: the tracking mode it was recorded in.
        public static SkeletonTrackingMode ReadHeader(StreamReader reader)
        {
            return (SkeletonTrackingMode)Enum.Parse(typeof(SkeletonTrackingMode), reader.ReadLine());
        }

        //Writes one recorded frame as one line: the X and Y of each joint, separated by spaces.
        public static void WriteSkeletonCoordinates(StreamWriter writer, Point[] skeletonCoordinates)
        {
            string[] tokens = new string[skeletonCoordinates.Length * 2];
            for (int i = 0; i < skeletonCoordinates.Length; i++)
            {
                tokens[2 * i] = skeletonCoordinates[i].X.ToString(CultureInfo.InvariantCulture);
                tokens[2 * i + 1] = skeletonCoordinates[i].Y.ToString(CultureInfo.InvariantCulture);
            }
            writer.WriteLine(string.Join(" ", tokens));
        }

        //Reads one recorded frame from one line, in the order GetSkeletonCoordinates fills it.
        public static Point[] ReadSkeletonCoordinates(StreamReader reader)
        {
            string[] tokens = reader.ReadLine().Split(' ');
            Point[] skeletonCoordinates = new Point[tokens.Length / 2];
            for (int i = 0; i < skeletonCoordinates.Length; i++)
            {
                skeletonCoordinates[i] = new Point(double.Parse(tokens[2 * i], CultureInfo.InvariantCulture),
                    double.Parse(tokens[2 * i + 1], CultureInfo.InvariantCulture));
            }
            return skeletonCoordinates;
        }

        //Writes a performance file: the date and time, then each repetition's difficulty and completion.
        public static void SavePerformance(StreamWriter writer, DateTime dateTime, List<double> difficulty, List<double> performance)
        {
            writer.WriteLine(dateTime);
            for (int i = 0; i < performance.Count; i++)
            {
                writer.WriteLine(difficulty[i] + " " + performance[i]);
            }
        }

        //Reads a performance file for the review windows: gives back the date and time of its first
        //line, and returns one entry per repetition.
        public static List<string> ReadPerformance(string performanceFilePath, out string dateTime)
        {
            List<string> repetitions = new List<string>();
            // The reader is closed even when a line fails to parse.
            using (StreamReader sr = OpenFileToRead(performanceFilePath))
            {
                dateTime = sr.ReadLine();

                // Repetitions are numbered from 1, one for each line after the date/time line.
                int i = 1;
                while (!sr.EndOfStream)
                {
                    // Each line must hold two space-separated numbers, difficulty then completion,
                    // as fractions; a blank or short line makes parsing throw.
                    string[] tokens = sr.ReadLine().Split();
                    // Parsing uses the current culture, so the decimal separator in the file has
                    // to match it.
                    double difficulty = double.Parse(tokens[0]) * 100;
                    double completion = double.Parse(tokens[1]) * 100;

                    // Example: 0.756 and 0.5 show as "Difficulty: 76%" and "Completion: 50.00%".
                    string s = "Repetition " + i + ")" + "    " + "Difficulty: " + string.Format("{0:N0}", difficulty)
                           + "%    " + "Completion: " + string.Format("{0:N2}", completion) + "%";
                    repetitions.Add(s);
                    i++;
                }
            }
            return repetitions;
        }

        //Returns the paths of the exercise files, making their folder on a new machine.
        public static string[] GetAllExerciseFilePaths()
        {
            Directory.CreateDirectory(exerciseFilesDirectory);
            return Directory.GetFiles(exerciseFilesDirectory, "*.txt");
        }

        //Returns the paths of the performance files, making their folder on a new machine.
        public static string[] GetAllPerformanceFilePaths()
        {
            CreatePerformanceFilesDirectory();
            return Directory.GetFiles(performanceFilesDirectory, "*.txt");
        }

        //Returns the exercise name: the file name without folder and ".txt".
        public static string GetExerciseFileName(string filePath)
        {
            return Path.GetFileNameWithoutExtension(filePath);
        }

        //Returns the performance file's name without folder and ".txt".
        public static string GetPerformanceFileName(string filePath)
        {
            return Path.GetFileNameWithoutExtension(filePath);
        }

        //Deletes the exercise file of that name.
        public static void DeleteExerciseFile(string exerciseName)
        {
            File.Delete(exerciseFilesDirectory + exerciseName + ".txt");
        }

        //Deletes the performance file of that name.
        public static void DeletePerformanceFile(string performanceFileName)
        {
            File.Delete(performanceFilesDirectory + performanceFileName + ".txt");
        }

        //Makes the performance files folder, and the exercise files folder above it.
        public static void CreatePerformanceFilesDirectory()
        {
            Directory.CreateDirectory(performanceFilesDirectory);
        }
    }
}
