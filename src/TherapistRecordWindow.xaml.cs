/*
 * Records a therapist's exercise into a file while showing the live camera image and skeleton.
 * Showing the window enables the colour, depth and skeleton streams in the mode held in
 * SkeletonType and hooks two frame handlers: colour frames are copied into a reused bitmap, and
 * skeleton frames draw the closest tracked skeleton and, while recording, append its pose to the
 * file through NeumimicExerciseFileIO. The Record button toggles: the first press opens the file
 * at ExerciseFilePath and writes the header, and the second closes it and switches to the
 * TherapistCreateFiles window. ExerciseFilePath and SkeletonType are read as given, so both must
 * be set before the window is shown and Record pressed.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Kinect;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistRecordWindow.xaml
    /// </summary>
    public partial class TherapistRecordWindow : Window
    {
        /// <summary>
        /// Stroke thickness given to DrawSkeleton for the live skeleton.
        /// </summary>
        private const int skeletonThickness = 6;

        /// <summary>
        /// OpenFileToWrite replaces any file already at this path, so recording under an existing
        /// name overwrites that exercise.
        /// </summary>
        public string ExerciseFilePath { get; set; }
        /// <summary>
        /// Used both as the skeleton stream's tracking mode and as the file header, so the header
        /// names the mode the recorded poses were tracked in.
        /// </summary>
        public SkeletonTrackingMode SkeletonType { get; set; }
        /// <summary>
        /// Open only from the first press of Record until the second press or until the window
        /// hides; null at all other times.
        /// </summary>
        private StreamWriter fileWriter;
        /// <summary>
        /// True only while fileWriter is open; the skeleton handler checks it before writing each
        /// frame.
        /// </summary>
        private bool currentlyRecording;

        /// <summary>
        /// Made once per showing at the colour stream's size and overwritten in place by every
        /// colour frame, so the image control keeps the same source.
        /// </summary>
        private WriteableBitmap colorImageBitmap;
        private Int32Rect colorImageBitmapRect;
        /// <summary>
        /// Bytes in one row of the frame, e.g. 640 × 4 = 2560 for a Bgr32 frame.
        /// </summary>
        private int colorImageStride;

        /// <summary>
        /// Buffer each skeleton frame is copied into, sized from FrameSkeletonArrayLength; null
        /// while the window is hidden.
        /// </summary>
        private Skeleton[] skeletonFrames;

        public TherapistRecordWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing this window ends the whole application rather than going back to a menu.
        /// </summary>
        private void therapistRecordWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The Kinect streams are enabled each time the window is shown and released when it is
        /// hidden, so the window object can be reused for every recording.
        /// </summary>
        private void therapistRecordWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The event fires on both show and hide; the branch follows the new Visibility.
            App app = (App)Application.Current;
            if (Visibility == Visibility.Visible)
            {
                // Implement the Kinect
                ColorImageStream colorStream = app.CurrentKinect.ColorStream;
                colorStream.Enable();
                app.CurrentKinect.DepthStream.Enable();
                // Set before Enable from the same SkeletonType that Record writes as the header.
                app.CurrentKinect.SkeletonStream.TrackingMode = SkeletonType;
                app.CurrentKinect.SkeletonStream.Enable();

                colorImageBitmap = new WriteableBitmap(colorStream.FrameWidth, colorStream.FrameHeight,
                    96, 96, PixelFormats.Bgr32, null);
                colorImageBitmapRect = new Int32Rect(0, 0, colorStream.FrameWidth, colorStream.FrameHeight);
                // Stride is width times bytes per pixel, e.g. 640 × 4 = 2560.
                colorImageStride = colorStream.FrameWidth*colorStream.FrameBytesPerPixel;
                colorStreamImage.Source = colorImageBitmap;

                // Added on each show and removed in the hide branch, so reusing the window never
                // leaves a handler attached twice.
                app.CurrentKinect.ColorFrameReady += colorFrameReadyEventHandler;
                app.CurrentKinect.SkeletonFrameReady += skeletonFrameReadyEventHandler;

                skeletonFrames = new Skeleton[app.CurrentKinect.SkeletonStream.FrameSkeletonArrayLength];
                // Each showing starts idle with the Record label, even if an earlier recording was
                // cut off by hiding the window.
                currentlyRecording = false;

                recordButton.Content = "Record";
                instructionsLabel.Foreground = Brushes.Blue;
                instructionsLabel.Content = "Move into the starting position, then press Record.";
            }
            else
            {
                // Disable the Kinect
                app.CurrentKinect.ColorStream.Disable();
                app.CurrentKinect.DepthStream.Disable();
                app.CurrentKinect.SkeletonStream.Disable();

                app.CurrentKinect.ColorFrameReady -= colorFrameReadyEventHandler;
                app.CurrentKinect.SkeletonFrameReady -= skeletonFrameReadyEventHandler;

                // Dropped so a stale buffer is not kept while hidden; the IsEnabled check in the
                // skeleton handler keeps it from being used.
                skeletonFrames = null;

                // Leaving mid-recording keeps what was recorded so far and closes the file.
                if (fileWriter != null)
                {
                    // Closing flushes the lines written so far, so a cut-off recording still
                    // leaves a readable file.
                    fileWriter.Close();
                    fileWriter = null;
                }
            }
        }

        /// <summary>
        /// Copies each colour frame into the shared bitmap; a frame that opens as null is skipped.
        /// </summary>
        private void colorFrameReadyEventHandler(object sender, ColorImageFrameReadyEventArgs e)
        {
            using (ColorImageFrame colorImageFrame = e.OpenColorImageFrame())
            {
                if (colorImageFrame != null)
                {
                    // A fresh buffer sized to the frame on every event; WritePixels copies it into
                    // the bitmap.
                    byte[] pixelData = new byte[colorImageFrame.PixelDataLength];
                    colorImageFrame.CopyPixelDataTo(pixelData);
                    colorImageBitmap.WritePixels(colorImageBitmapRect, pixelData, colorImageStride, 0);
                }
            }
        }

        /// <summary>
        /// Each frame draws the closest skeleton and, while recording, writes it to the exercise
        /// file as one line.
        /// </summary>
        private void skeletonFrameReadyEventHandler(object sender, SkeletonFrameReadyEventArgs e)
        {
            using (SkeletonFrame skeletonFrame = e.OpenSkeletonFrame())
            {
                if (skeletonFrame != null)
                {
                    App app = (App)Application.Current;
                    // Frames that arrive after the stream was disabled are ignored, which also
                    // keeps the null skeletonFrames buffer from being used.
                    if (app.CurrentKinect.SkeletonStream.IsEnabled)
                    {
                        skeletonFrame.CopySkeletonDataTo(skeletonFrames);
                        // Null when no skeleton is tracked, as the tests show; the recording check
                        // below then writes nothing.
                        Skeleton skeleton = NeumimicKinect.GetClosestSkeleton(skeletonFrames);
                        Point[] skeletonCoordinates = NeumimicKinect.GetSkeletonCoordinates(skeleton, skeletonGrid);
                        NeumimicKinect.DrawSkeleton(skeletonGrid, skeletonCoordinates, SkeletonType, Brushes.Red,
                            skeletonThickness);

                        // Frames without a tracked skeleton are left out, so every line is a pose.
                        if (currentlyRecording && skeleton != null)
                        {
                            // One line per tracked frame, in the X-then-Y order
                            // ReadSkeletonCoordinates reads back.
                            NeumimicExerciseFileIO.WriteSkeletonCoordinates(fileWriter, skeletonCoordinates);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first press starts a recording; the second ends it and returns to the exercise
        /// list, where the new exercise is shown.
        /// </summary>
        private void recordButton_Click(object sender, RoutedEventArgs e)
        {
            // The first press opens the file; the second press, taken while recording, closes it.
            if (!currentlyRecording)
            {
                // The header is written straight after opening because ReadHeader expects the mode
                // on the first line.
                fileWriter = NeumimicExerciseFileIO.OpenFileToWrite(ExerciseFilePath);
                NeumimicExerciseFileIO.WriteHeader(fileWriter, SkeletonType);
                // Turned on only after the header is written, so every frame line follows the
                // header.
                currentlyRecording = true;

                recordButton.Content = "Stop";
                instructionsLabel.Foreground = Brushes.Red;
                instructionsLabel.Content = "Recording: perform the exercise, then press Stop.";
            }
            else
            {
                // Cleared before the close, so no later skeleton frame writes to a closed writer.
                currentlyRecording = false;
                fileWriter.Close();
                fileWriter = null;

                App app = (App)Application.Current;
                app.SwitchWindow(NeumimicWindowType.TherapistCreateFiles);
            }
        }

        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            app.SwitchWindow(NeumimicWindowType.TherapistMain);
        }

        private void elevationSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            App app = (App)Application.Current;
            // The slider is handed over on every change of its value.
            NeumimicKinect.AdjustKinectElevation(app.CurrentKinect, elevationSlider);
        }
    }
}
