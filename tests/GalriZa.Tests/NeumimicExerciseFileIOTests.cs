/*
 * xUnit tests that files written by NeumimicExerciseFileIO read back as written. Each test
 * instance uses its own temporary file, which Dispose deletes. The first test writes a header and
 * two frames for each tracking mode and reads them back; the second saves two repetitions and
 * checks the review strings built from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Microsoft.Kinect;
using Xunit;

namespace GalriZa.Tests
{
    public class NeumimicExerciseFileIOTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own temporary file.
        /// </summary>
        private readonly string filePath = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(this.filePath);
        }

        /// <summary>
        /// Y steps by 2.5, so fractional values are round-tripped too, and the offset keeps frames
        /// apart; e.g. frame(100)[3] is (103, 107.5).
        /// </summary>
        private static Point[] frame(double offset)
        {
            Point[] points = new Point[20];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new Point(offset + i, offset + 2.5 * i);
            }
            return points;
        }

        [Fact]
        public void RecordedExerciseReadsBackAsItsModeAndFrames()
        {
            // Both modes share one file; OpenFileToWrite replaces its contents, so the second pass
            // never sees the first pass's lines.
            foreach (SkeletonTrackingMode mode in new[] { SkeletonTrackingMode.Seated, SkeletonTrackingMode.Default })
            {
                StreamWriter writer = NeumimicExerciseFileIO.OpenFileToWrite(this.filePath);
                NeumimicExerciseFileIO.WriteHeader(writer, mode);
                NeumimicExerciseFileIO.WriteSkeletonCoordinates(writer, frame(100));
                NeumimicExerciseFileIO.WriteSkeletonCoordinates(writer, frame(300));
                writer.Close();

                StreamReader reader = NeumimicExerciseFileIO.OpenFileToRead(this.filePath);
                Assert.Equal(mode, NeumimicExerciseFileIO.ReadHeader(reader));
                Assert.Equal(frame(100), NeumimicExerciseFileIO.ReadSkeletonCoordinates(reader));
                Assert.Equal(frame(300), NeumimicExerciseFileIO.ReadSkeletonCoordinates(reader));
                // Two frame writes give exactly two lines after the header.
                Assert.True(reader.EndOfStream);
                reader.Close();
            }
        }

        [Fact]
        public void SavedPerformanceReadsBackForReview()
        {
            DateTime dateTime = new DateTime(2026, 12, 14, 9, 30, 0);
            StreamWriter writer = NeumimicExerciseFileIO.OpenFileToWrite(this.filePath);
            // Difficulty 0.756 reads back as 75.6, which the N0 format rounds to 76; completion
            // 0.25 becomes 25.00.
            NeumimicExerciseFileIO.SavePerformance(writer, dateTime, new List<double> { 0.5, 0.756 },
                new List<double> { 1, 0.25 });
            writer.Close();

            string readDateTime;
            List<string> repetitions = NeumimicExerciseFileIO.ReadPerformance(this.filePath, out readDateTime);

            // WriteLine(dateTime) writes the current culture's default format, which
            // DateTime.ToString() gives too.
            Assert.Equal(dateTime.ToString(), readDateTime);
            // The expected strings use the same format calls, so the check holds under any
            // culture's number format.
            Assert.Equal(new List<string>
            {
                "Repetition 1)    Difficulty: " + string.Format("{0:N0}", 50.0) + "%    Completion: " + string.Format("{0:N2}", 100.0) + "%",
                "Repetition 2)    Difficulty: " + string.Format("{0:N0}", 75.6) + "%    Completion: " + string.Format("{0:N2}", 25.0) + "%"
            }, repetitions);
        }
    }
}
