/*
 * Runs one patient exercise session against a recorded exercise file. Showing the window starts
 * the Kinect streams, opens the file, reads its tracking mode and first goal pose, and draws that
 * pose; each skeleton frame then draws the closest player and compares their joints with the goal.
 * Once the player matches, each matching frame advances the goal by one recorded pose, and a
 * one-second timer counts down, refilled on every match. A repetition ends with score 1 when the
 * file runs out, or with poses reached divided by all poses when the countdown reaches zero. The
 * file is then reopened for the next repetition, or the results are saved and the review window is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Kinect;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for PatientExerciseWindow.xaml
    /// </summary>
    public partial class PatientExerciseWindow : Window
    {
        /// <summary>
        /// The countdown starts at maxWaitTime/timeInterval ticks of the timer, so 6000 ms gives 6
        /// one-second ticks before an unfinished repetition is ended.
        /// </summary>
        private const int maxWaitTime = 6000;
        /// <summary>
        /// Timer tick period in milliseconds, also the divisor that turns maxWaitTime into a tick
        /// count.
        /// </summary>
        private const int timeInterval = 1000;

        /// <summary>
        /// Line thickness used for both the player and the goal skeleton drawings.
        /// </summary>
        private const int playerSkeletonThickness = 6;

        /// <summary>
        /// Bounds of the seated joint error threshold: the slider moves it from the maximum at its
        /// lowest value toward the minimum at its highest.
        /// </summary>
        private const int maxSeatedError = 110;
        private const int minSeatedError = 30;

        /// <summary>
        /// Same bounds for full-body exercises, used when the header's tracking mode is not Seated.
        /// </summary>
        private const int maxFullBodyError = 80;
        private const int minFullBodyError = 20;

        public string ExerciseFilePath { get; set; }
        public int Repetitions { get; set; }
        public string PerformanceFileName { get; set; }
        /// <summary>
        /// Overwritten from the exercise file header each time the file is opened, so a value set
        /// by the caller does not survive.
        /// </summary>
        public SkeletonTrackingMode SkeletonType { get; set; }
        /// <summary>
        /// Stays open across skeleton frames; each read yields the next goal pose, and it is closed
        /// and reopened for every repetition.
        /// </summary>
        private StreamReader fileReader;
        
        /// <summary>
        /// Starts at 1 and is incremented by endRepetition, so it exceeds Repetitions only after
        /// the last repetition has ended.
        /// </summary>
        private int currentRepetition;
        /// <summary>
        /// False until the player first matches the goal in a repetition; the goal only advances
        /// while this is true.
        /// </summary>
        private bool currentlyPlaying;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Timer ticks left before an unfinished repetition is ended.
        /// </summary>
        private int timeCountdown;

        /// <summary>
        /// Performance and difficulty are parallel lists with one entry per finished repetition,
        /// saved together by savePerformanceData.
        /// </summary>
        private List<double> performance;
        private List<double> difficulty;
        /// <summary>
        /// Goal poses advanced in the current repetition; when the countdown expires it is raised
        /// to the total pose count.
        /// </summary>
        private int totalFrameCount;
        
        private WriteableBitmap colorImageBitmap;
        private Int32Rect colorImageBitmapRect;
        private int colorImageStride;

        private WriteableBitmap depthImageBitmap;
        private Int32Rect depthImageBitmapRect;
        private int depthImageStride;

        /// <summary>
        /// Reused buffer sized to the stream's skeleton array length and refilled on every skeleton
        /// frame.
        /// </summary>
        private Skeleton[] skeletonFrames;
        private Point[] goalSkeletonCoordinates;
        private Brush playerSkeletonColor;

        private Brush goalSkeletonColor;
        /// <summary>
        /// True when the player matched the current goal pose; cleared on each advance, so the next
        /// pose must be matched before the goal moves again.
        /// </summary>
        private bool skeletonIsWithinBounds;
        private int seatedErrorThreshold;
        private int fullBodyErrorThreshold;

        public PatientExerciseWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing this window ends the whole application, not just the session.
        /// </summary>
        private void patientExerciseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Showing the window builds a fresh session from scratch; hiding it disables the streams
        /// and detaches every handler it attached.
        /// </summary>
        private void patientExerciseWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            App app = (App)Application.Current;
            if (Visibility == Visibility.Visible)
            {
                // Implement the Kinect
                ColorImageStream colorStream = app.CurrentKinect.ColorStream;
                colorStream.Enable();
                
                DepthImageStream depthStream = app.CurrentKinect.DepthStream;
                depthStream.Enable();

                SkeletonStream skeletonStream = app.CurrentKinect.SkeletonStream;
                skeletonStream.Enable();

                colorImageBitmap = new WriteableBitmap(colorStream.FrameWidth, colorStream.FrameHeight,
                    96, 96, PixelFormats.Bgr32, null);
                colorImageBitmapRect = new Int32Rect(0, 0, colorStream.FrameWidth, colorStream.FrameHeight);
                // Bytes per row of the colour image, e.g. a 640-pixel-wide frame at 4 bytes per
                // pixel gives 2560.
                colorImageStride = colorStream.FrameWidth*colorStream.FrameBytesPerPixel;
                colorStreamImage.Source = colorImageBitmap;

                depthImageBitmap = new WriteableBitmap(depthStream.FrameWidth, depthStream.FrameHeight,
                    96, 96, PixelFormats.Gray16, null);
                depthImageBitmapRect = new Int32Rect(0, 0, depthStream.FrameWidth, depthStream.FrameHeight);
                depthImageStride = depthStream.FrameWidth*depthStream.FrameBytesPerPixel;
                
                app.CurrentKinect.ColorFrameReady += colorFrameReadyEventHandler;
                app.CurrentKinect.SkeletonFrameReady += skeletonFrameReadyEventHandler;

                currentRepetition = 1;
                // Sets the slider to half its range; when this changes the value, ValueChanged
                // fires and computes both error thresholds.
                difficultySlider.Value = (difficultySlider.Maximum - difficultySlider.Minimum)/2.0;
                currentlyPlaying = false;

                timer = new System.Windows.Forms.Timer();
                timer.Tick += timerElapsedHandler;
                timer.Interval = timeInterval;
                timeCountdown = maxWaitTime/timeInterval;
                // The timer stays off until the player first matches the goal pose, so there is no
                // countdown before a repetition starts.
                timer.Stop();

                performance = new List<double>();
                difficulty = new List<double>();
                totalFrameCount = 0;
                skeletonFrames = new Skeleton[app.CurrentKinect.SkeletonStream.FrameSkeletonArrayLength];
                
                playerSkeletonColor = Brushes.Red;
                goalSkeletonColor = Brushes.Magenta;

                skeletonIsWithinBounds = true;


                // The header must be read first because it advances the reader past itself; the
                // following read then returns the first goal pose.
                fileReader = NeumimicExerciseFileIO.OpenFileToRead(ExerciseFilePath);
                SkeletonType = NeumimicExerciseFileIO.ReadHeader(fileReader);
                // The stream tracks in the mode this exercise was recorded in, read from its header.
                skeletonStream.TrackingMode = SkeletonType;
                goalSkeletonCoordinates = NeumimicExerciseFileIO.ReadSkeletonCoordinates(fileReader);

                NeumimicKinect.DrawSkeleton(goalSkeletonGrid, goalSkeletonCoordinates, SkeletonType, goalSkeletonColor,
                    playerSkeletonThickness);

                instructionsLabel.Foreground = Brushes.Blue;
                instructionsLabel.Content = "Move into position to start the repetition.";

                repetitionsLabel.Content = "Repetition: " + currentRepetition;

            }
            else
            {
                // Disable the Kinect
                app.CurrentKinect.ColorStream.Disable();
                app.CurrentKinect.DepthStream.Disable();
                app.CurrentKinect.SkeletonStream.Disable();

                app.CurrentKinect.ColorFrameReady -= colorFrameReadyEventHandler;
                app.CurrentKinect.SkeletonFrameReady -= skeletonFrameReadyEventHandler;

                // Handlers are already detached, so no frame handler reads this buffer after it is
                // cleared.
                skeletonFrames = null;

                // Frees the exercise file so the next showing can open it again.
                fileReader.Close();

                timer.Tick -= timerElapsedHandler;
                // The tick handler is detached and the timer stopped so no countdown fires while
                // the window is hidden.
                timer.Stop();
            }
        }

        private void colorFrameReadyEventHandler(object sender, ColorImageFrameReadyEventArgs e)
        {
            // A frame can be null when it is no longer available; the using block disposes each
            // frame once its pixels are copied.
            using(ColorImageFrame colorImageFrame = e.OpenColorImageFrame())
            {
                if (colorImageFrame != null)
                {
                    // A new buffer per frame; its bytes are written into the bitmap that
                    // colorStreamImage displays.
                    byte[] pixelData = new byte[colorImageFrame.PixelDataLength];
                    colorImageFrame.CopyPixelDataTo(pixelData);
                    colorImageBitmap.WritePixels(colorImageBitmapRect, pixelData, colorImageStride, 0);
                }
            }
        }

        private void skeletonFrameReadyEventHandler(object sender, SkeletonFrameReadyEventArgs e)
        {
            using (SkeletonFrame skeletonFrame = e.OpenSkeletonFrame())
            {
                if (skeletonFrame != null)
                {
                    App app = (App) Application.Current;
                    // Frames that arrive after the skeleton stream has been disabled are ignored.
                    if (app.CurrentKinect.SkeletonStream.IsEnabled)
                    {
                        // Joint highlights are cleared every frame so only the current frame's
                        // mismatches are shown.
                        jointErrorCanvas.Children.Clear();
                        skeletonFrame.CopySkeletonDataTo(skeletonFrames);
                        Skeleton playerSkeleton = NeumimicKinect.GetClosestSkeleton(skeletonFrames);
                        Point[] playerSkeletonCoordinates =
                            NeumimicKinect.GetSkeletonCoordinates(playerSkeleton, playerSkeletonGrid);
                        NeumimicKinect.DrawSkeleton(playerSkeletonGrid, playerSkeletonCoordinates, SkeletonType, playerSkeletonColor,
                            playerSkeletonThickness);

                        if (currentlyPlaying && skeletonIsWithinBounds)
                        {
                            // The goal has reached the last recorded pose while the player kept
                            // matching.
                            if (fileReader.EndOfStream)
                            {
                                // Reaching the end of the file scores the repetition as complete.
                                endRepetition(1);
                                // Checked after endRepetition has incremented the counter: with
                                // Repetitions = 3, finishing the third makes it 4 and ends the
                                // game.
                                if (currentRepetition <= Repetitions)
                                {
                                    startNewRepetition();
                                }
                                else
                                {
                                    endGame();
                                }
                            }
                            else
                            {
                                // Starting an already running timer keeps it running;
                                // timeCountdown is not refilled here.
                                timer.Start();
                                goalSkeletonCoordinates = NeumimicExerciseFileIO.ReadSkeletonCoordinates(fileReader);
                                NeumimicKinect.DrawSkeleton(goalSkeletonGrid, goalSkeletonCoordinates, SkeletonType,
                                    goalSkeletonColor,
                                    playerSkeletonThickness);
                                skeletonIsWithinBounds = false; // reset this variable each time a new dot skeleton pops up

                                // Counted here, so a repetition ended and restarted above starts
                                // its count at 0.
                                totalFrameCount++;
                            }
                        }

                        // get non matching joints
                        List<Point> nonMatchingJoints;
                        // The threshold is picked by the tracking mode read from the exercise
                        // header.
                        if (SkeletonType == SkeletonTrackingMode.Seated)
                        {
                            nonMatchingJoints = NeumimicGame.FindNonmatchingJoints(playerSkeletonCoordinates,
                                goalSkeletonCoordinates, seatedErrorThreshold);
                        }
                        else
                        {
                            nonMatchingJoints = NeumimicGame.FindNonmatchingJoints(playerSkeletonCoordinates,
                                goalSkeletonCoordinates, fullBodyErrorThreshold);
                        }
                            
                        // check if skeleton is within range
                        if (nonMatchingJoints.Count == 0)
                        {
                            skeletonIsWithinBounds = true;
                            playerSkeletonColor = Brushes.Lime;
                            currentlyPlaying = true;
                            timeCountdown = maxWaitTime/timeInterval;
                            timer.Start();

                            instructionsLabel.Foreground = Brushes.Blue;
                            instructionsLabel.Content = "Follow the skeleton";
                        }
                        else
                        {
                            // Highlight non matching joint to patient
                            NeumimicGame.HighlightNonMatchingJoints(nonMatchingJoints, jointErrorCanvas);
                        }
                    }
                }
            }
        }

        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App) Application.Current;
            app.SwitchWindow(NeumimicWindowType.PatientMain);
        }

        private void switchExerciseButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App) Application.Current;
            app.SwitchWindow(NeumimicWindowType.PatientSelectExercise);
        }

        private void exitNeumimicButton_Click(object sender, RoutedEventArgs e)
        {
           savePerformanceData();

            Application.Current.Shutdown();
        }

        /// <summary>
        /// Maps the slider linearly onto both thresholds with integer arithmetic. For example, with
        /// Minimum 0, Maximum 10 and Value 5: seated delta = 5*80/10 = 40, threshold 110-40 = 70;
        /// full-body delta = 5*60/10 = 30, threshold 80-30 = 50.
        /// </summary>
        private void difficultySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
            int difference = (int)(difficultySlider.Maximum - difficultySlider.Minimum);
            
            // Compute the seated error threshold
            int seatedDeltaError = maxSeatedError - minSeatedError;
            // The cast truncates the slider value before multiplying, so fractional slider
            // positions map to the same threshold.
            int seatedDelta = ((int)difficultySlider.Value * seatedDeltaError) / difference;
            seatedErrorThreshold = maxSeatedError - seatedDelta;

            // Compute the full body error threshold
            int fullBodyDeltaError = maxFullBodyError - minFullBodyError;
            int fullBodyDelta = ((int)difficultySlider.Value * fullBodyDeltaError) / difference;
            fullBodyErrorThreshold = maxFullBodyError - fullBodyDelta;

            // Compute difficulty level as a percentage
            double currentDifficultyLevel = (difficultySlider.Value / (difficultySlider.Maximum - difficultySlider.Minimum)) * 100;
            difficultyLevelLabel.Content = string.Format("{0:N0}%", currentDifficultyLevel);
        }

        /// <summary>
        /// Runs once per second while a repetition is in progress; at zero it ends the repetition
        /// with a partial score.
        /// </summary>
        private void timerElapsedHandler(object sender, EventArgs e)
        {
            timeCountdown--;
            if (timeCountdown <= 0)
            {
                // Update the total frame count if the file is not completely read
                int playerFrameCount = totalFrameCount;
                // Each remaining line of the file is counted as one more pose, so the total covers
                // the whole recording.
                while (!fileReader.EndOfStream)
                {
                    fileReader.ReadLine();
                    totalFrameCount++;
                }

                // Score is poses reached over all poses, e.g. 30 reached with 20 lines left gives
                // 30/50 = 0.6; if both counts are zero, 0.0/0 gives NaN.
                endRepetition(((double) playerFrameCount)/totalFrameCount);
                if (currentRepetition <= Repetitions)
                {
                    startNewRepetition();
                }
                else
                {
                    endGame();
                }
            }
            else
            {
                instructionsLabel.Foreground = Brushes.Red;
                instructionsLabel.Content = "Next repetition in: " + timeCountdown;
            }
        }

        /// <summary>
        /// Expects endRepetition to have closed the previous reader; reopens the file from the
        /// start and waits for the player to match the first pose again.
        /// </summary>
        private void startNewRepetition()
        {
            currentlyPlaying = false;
            timer.Stop();
            timeCountdown = (maxWaitTime/timeInterval);
            fileReader = NeumimicExerciseFileIO.OpenFileToRead(ExerciseFilePath);
            SkeletonType = NeumimicExerciseFileIO.ReadHeader(fileReader);
            goalSkeletonCoordinates = NeumimicExerciseFileIO.ReadSkeletonCoordinates(fileReader);

            NeumimicKinect.DrawSkeleton(goalSkeletonGrid, goalSkeletonCoordinates, SkeletonType, goalSkeletonColor,
                playerSkeletonThickness);

            instructionsLabel.Foreground = Brushes.Blue;
            instructionsLabel.Content = "Move into the position to start the repetition";

            repetitionsLabel.Content = "Repetition: " + currentRepetition;
        }

        /// <summary>
        /// The parameter shadows the field, so the list is reached through this.performance.
        /// </summary>
        private void endRepetition(double performance)
        {
            // The player stays red until they match the first pose of the next repetition, which
            // turns them lime.
            playerSkeletonColor = Brushes.Red;
            this.performance.Add(performance);
            // Stored as a fraction of the slider range, e.g. Value 5 over 0–10 is 0.5.
            difficulty.Add(difficultySlider.Value/(difficultySlider.Maximum - difficultySlider.Minimum));
            // Reset here so the next repetition starts its pose count at zero.
            totalFrameCount = 0;
            fileReader.Close();
            currentRepetition++;
        }

        /// <summary>
        /// Stops and detaches the timer before switching windows so no further tick can end another
        /// repetition.
        /// </summary>
        private void endGame()
        {
            timer.Stop();
            timer.Tick -= timerElapsedHandler;
            string performanceFilePath = savePerformanceData();
            App app = (App) Application.Current;
            app.patientCurrentPerformanceReviewWindow.ExerciseName =
                NeumimicExerciseFileIO.GetExerciseFileName(ExerciseFilePath);
            // The review window is given the saved file's path and the exercise name taken from
            // the exercise file path before it is shown.
            app.patientCurrentPerformanceReviewWindow.PerformanceFilePath = performanceFilePath;
            app.SwitchWindow(NeumimicWindowType.PatientCurrentPerformanceReview);
        }

        /// <summary>
        /// Writes the date/time, difficulty and performance lists to a new text file named after
        /// PerformanceFileName and the current time, and returns its path.
        /// </summary>
        private string savePerformanceData()
        {
            // Determine performance file path
            DateTime dateTime = DateTime.Now;
            // The file name carries the time to the second, so two exercises saved within the
            // same minute do not overwrite each other.
            string performanceFilePath = "C:\\NeumimicExerciseFiles\\PerformanceFiles\\" + PerformanceFileName +
                                         " " + dateTime.Month + " " + dateTime.Day + " " + dateTime.Year
                                         + " " + dateTime.Hour + " " + dateTime.Minute + " " + dateTime.Second + ".txt";

            // Save the current performance
            NeumimicExerciseFileIO.CreatePerformanceFilesDirectory();
            // Creating the directory first means the writer can open a file in it even on the
            // first save.
            StreamWriter performanceFileWriter = NeumimicExerciseFileIO.OpenFileToWrite(performanceFilePath);
            NeumimicExerciseFileIO.SavePerformance(performanceFileWriter, dateTime, difficulty, performance);
            performanceFileWriter.Close();

            return performanceFilePath;
        }

    }
}
