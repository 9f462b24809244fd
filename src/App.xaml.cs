using System.Data;
using System.Linq;
using System.Windows;

using Microsoft.Kinect;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /* PRIVATE WINDOW VARIABLES ****************************************/
        /// <summary>
        /// Window that allows user to specify whether they're a patient or a therapist.
        /// </summary>
        private NeumimicModeSelectionWindow neumimicModeSelectionWindow;
        /// <summary>
        /// Window that allows indicates that the Kinect sensor has not been detected.
        /// </summary>
        private KinectConnectionErrorWindow _kinectConnectionErrorWindow;
        /// <summary>
        /// Patient main menu window.
        /// </summary>
        private PatientMainWindow patientMainWindow;
        /// <summary>
        /// Patient window that allows user to select an exercise to perform.
        /// </summary>
        private PatientSelectExerciseWindow patientSelectExerciseWindow;
        /// <summary>
        /// Patient window that has them actually perform the selected exercise.
        /// </summary>
        private PatientExerciseWindow _patientExerciseWindow;
        /// <summary>
        /// Patient window that has them see their current (just performed) performance of an exercise.
        /// </summary>
        private PatientCurrentPerformanceReviewWindow _patientCurrentPerformanceReviewWindow;
        /// <summary>
        /// Patient window that displays the exercise instructions for an exercise being performed.
        /// </summary>
        private PatientInstructionsWindow patientInstructionsWindow;
        /// <summary>
        /// Therapist window that allows them to select certain options.
        /// </summary>
        private TherapistMainWindow therapistMainWindow;
        /// <summary>
        /// Therapist window that allows them to create new exercise files.
        /// </summary>
        private TherapistCreateFilesWindow therapistCreateFilesWindow;
        /// <summary>
        /// Therapist window that allows them to select record mode.
        /// </summary>
        private TherapistRecordModeWindow therapistRecordModeWindow;
        /// <summary>
        /// Therapist window that allows them to record an exercise.
        /// </summary>
        private TherapistRecordWindow _therapistRecordWindow;
        /// <summary>
        /// Therapist window that allows them to see all available exercise files.
        /// </summary>
        private TherapistExerciseFilesWindow therapistExerciseFilesWindow;
        /// <summary>
        /// Therapist window that allows them to see all available performance files.
        /// </summary>
        private TherapistPerformanceFilesWindow therapistPerformanceFilesWindow;
        /// <summary>
        /// Therapist window that allows them to review a specific performance of a specific exercise.
        /// </summary>
        private TherapistReviewPerformanceWindow _therapistReviewPerformanceWindow;

        /* PRIVATE AND PUBLIC VARIABLES ************************************/
        /// <summary>
        /// The current, connected Kinect
        /// </summary>
        private KinectSensor currentKinect;

        /* PUBLIC PROPERTIES ***********************************************/
        /// <summary>
        /// Gets or sets a reference to the _kinectConnectionErrorWindow.
        /// </summary>
        public KinectConnectionErrorWindow kinectConnectionErrorWindow
        {
            get { return this._kinectConnectionErrorWindow; }
            set { this._kinectConnectionErrorWindow = value; }
        }

        /// <summary>
        /// Gets or sets a reference to the _patientExerciseWindow.
        /// </summary>
        public PatientExerciseWindow patientExerciseWindow
        {
            get { return this._patientExerciseWindow; }
            set { this._patientExerciseWindow = value; }
        }

        /// <summary>
        /// Gets or sets a reference to the _patientCurrentPerformanceReviewWindow.
        /// </summary>
        public PatientCurrentPerformanceReviewWindow patientCurrentPerformanceReviewWindow
        {
            get { return this._patientCurrentPerformanceReviewWindow; }
            set { this._patientCurrentPerformanceReviewWindow = value; }
        }

        /// <summary>
        /// Gets or sets a reference to the _therapistRecordWindow.
        /// </summary>
        public TherapistRecordWindow therapistRecordWindow
        {
            get { return this._therapistRecordWindow; }
            set { this._therapistRecordWindow = value; }
        }

        /// <summary>
        /// Gets or sets a reference to the _therapistReviewPerformanceWindow.
        /// </summary>
        public TherapistReviewPerformanceWindow therapistReviewPerformanceWindow
        {
            get { return this._therapistReviewPerformanceWindow; }
            set { this._therapistReviewPerformanceWindow = value; }
        }

        /// <summary>
        /// Gets or sets currentKinect (the connected sensor that's being recognized)
        /// </summary>
        public KinectSensor CurrentKinect
        {
            get
            {
                return this.currentKinect;
            }

            set
            {
                // Any change of sensor, including a change to null, stops the old sensor first and
                // clears the field, so no sensor that is no longer current is left running.
                if (this.currentKinect != value)
                {
                    // Uninitialize values and set current kinect
                    this.uninitializeKinect();
                    this.currentKinect = null;
                }

                // Only a sensor reporting Connected becomes current; one still initializing or not
                // ready leaves CurrentKinect null until the status-changed handler sees it
                // connected.
                if (value != null && value.Status == KinectStatus.Connected)
                {
                    // Begin initializing the current kinect
                    this.currentKinect = value;
                    this.initializeKinect();
                }
            }
        }

        /* METHODS *********************************************************/
        /// <summary>
        /// Upon Neumimic startup.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Windows are created before the sensor lookup, because setting CurrentKinect may
            // reach the status handler, which uses kinectConnectionErrorWindow.
            base.OnStartup(e);

            // Create all windows
            this.createWindows();

            // Set up status changed event handler to check to see if Kinect is attached properly
            KinectSensor.KinectSensors.StatusChanged += this.kinectStatusChangedEventHandler;

            // Find the first "connected" sensor (otherwise will create a new one that will throw a stutdown exception)
            this.CurrentKinect = KinectSensor.KinectSensors.FirstOrDefault(x => x.Status == KinectStatus.Connected);

            // Set the mode selection window as the primary window and show it
            this.MainWindow = this.neumimicModeSelectionWindow;

            // If no Kinect found, tell to plug one in - else, start
            if (this.CurrentKinect == null)
            {
                // MainWindow is already the mode selection window here, so once a sensor connects
                // the status handler can show it with MainWindow.Show().
                this.kinectConnectionErrorWindow.Show();
            }
            else
            {
                this.MainWindow.Show();
            }
        }

        /// <summary>
        /// Upon Neumimic exit.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnExit(ExitEventArgs e)
        {
            // The sensor is stopped after the base exit handling; Stop is skipped when no sensor
            // is current.
            base.OnExit(e);

            // Uninitialize kinect upon close of Neumimic
            this.uninitializeKinect();
        }

        /// <summary>
        /// Creates all program windows.
        /// </summary>
        private void createWindows()
        {
            // Patient windows
            this.patientMainWindow = new PatientMainWindow();
            // Every window is built once and reused; SwitchWindow only hides and shows them, so
            // each window must reset its own contents when it becomes visible.
            this.patientSelectExerciseWindow = new PatientSelectExerciseWindow();
            this.patientExerciseWindow = new PatientExerciseWindow();
            this.patientCurrentPerformanceReviewWindow = new PatientCurrentPerformanceReviewWindow();
            this.patientInstructionsWindow = new PatientInstructionsWindow();

            // Therapist windows
            this.therapistMainWindow = new TherapistMainWindow();
            this.therapistRecordModeWindow = new TherapistRecordModeWindow();
            this.therapistRecordWindow = new TherapistRecordWindow();
            this.therapistCreateFilesWindow = new TherapistCreateFilesWindow();
            this.therapistExerciseFilesWindow = new TherapistExerciseFilesWindow();
            this.therapistPerformanceFilesWindow = new TherapistPerformanceFilesWindow();
            this.therapistReviewPerformanceWindow = new TherapistReviewPerformanceWindow();

            // Other windows
            this.neumimicModeSelectionWindow = new NeumimicModeSelectionWindow();
            // The error window is created last, but nothing that runs before OnStartup finishes
            // touches it through createWindows.
            this.kinectConnectionErrorWindow = new KinectConnectionErrorWindow();
        }

        /// <summary>
        /// Generic method to switch between windows in Neumimic.
        /// </summary>
        /// <param name="windowType"></param>
        public void SwitchWindow(NeumimicWindowType windowType)
        {
            // Hide current window (typically the one that's calling the method because
            // the button it had doesn't want it anymore)
            this.MainWindow.Hide();

            // Set the new primary window
            switch (windowType)
            {
                // An enum value with no case leaves MainWindow unchanged, so the window that was
                // just hidden is shown again.
                case NeumimicWindowType.NeumimicModeSelection:
                    this.MainWindow = this.neumimicModeSelectionWindow;
                    break;

                case NeumimicWindowType.KinectConnectionError:
                    this.MainWindow = this.kinectConnectionErrorWindow;
                    break;

                case NeumimicWindowType.PatientMain:
                    this.MainWindow = this.patientMainWindow;
                    break;

                case NeumimicWindowType.PatientSelectExercise:
                    this.MainWindow = this.patientSelectExerciseWindow;
                    break;

                case NeumimicWindowType.PatientExercise:
                    this.MainWindow = this.patientExerciseWindow;
                    break;

                case NeumimicWindowType.PatientCurrentPerformanceReview:
                    this.MainWindow = this.patientCurrentPerformanceReviewWindow;
                    break;

                case NeumimicWindowType.PatientInstructions:
                    this.MainWindow = this.patientInstructionsWindow;
                    break;

                case NeumimicWindowType.TherapistMain:
                    this.MainWindow = this.therapistMainWindow;
                    break;

                case NeumimicWindowType.TherapistCreateFiles:
                    this.MainWindow = this.therapistCreateFilesWindow;
                    break;

                case NeumimicWindowType.TherapistRecordMode:
                    this.MainWindow = this.therapistRecordModeWindow;
                    break;

                case NeumimicWindowType.TherapistRecord:
                    this.MainWindow = this.therapistRecordWindow;
                    break;

                case NeumimicWindowType.TherapistExerciseFiles:
                    this.MainWindow = this.therapistExerciseFilesWindow;
                    break;

                case NeumimicWindowType.TherapistPerformanceFiles:
                    this.MainWindow = this.therapistPerformanceFilesWindow;
                    break;

                case NeumimicWindowType.TherapistReviewPerformance:
                    this.MainWindow = this.therapistReviewPerformanceWindow;
                    break;
            }

            // Show the new primary window
            this.MainWindow.Show();
        }

        /// <summary>
        /// Initializes the connected Kinect.
        /// </summary>
        private void initializeKinect()
        {
            // Start is only called for a sensor that already passed the Connected check in the
            // CurrentKinect setter.
            if (this.CurrentKinect != null)
            {
                this.CurrentKinect.Start();
            }
        }

        /// <summary>
        /// Uninitializes the Kinect.
        /// </summary>
        private void uninitializeKinect()
        {
            if (this.CurrentKinect != null)
            {
                // This runs for every change of sensor and again on exit, so Stop can be called
                // more than once on the same sensor.
                this.CurrentKinect.Stop();
            }
        }

        /// <summary>
        /// Status changed event handler for Kinect sensor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kinectStatusChangedEventHandler(object sender, StatusChangedEventArgs e)
        {
            // Update kinectConnectionErrorWindow to reflect a status change
            this.kinectConnectionErrorWindow.UpdateStatus(e.Status);

            // Handle any event-specific code
            switch (e.Status)
            {
                // If the sensor is connected and usable (set current kinect is none set and hide the
                // kinectConnectionErrorWindow - if any other window is showing, show that again)
                case KinectStatus.Connected:
                    // A second sensor connecting while one is current is ignored; only the first
                    // becomes current.
                    if (this.CurrentKinect == null)
                    {
                        this.CurrentKinect = e.Sensor;
                    }

                    // Hide kinectConnectionErrorWindow and set the mode selection window as a primary window
                    // and show it (but only if it's the first time the sensor's plugged in because if it's
                    // switching back from being unplugged, we want to load whatever window we were in
                    // before we switched to kinectConnectionErrorWindow)
                    this.kinectConnectionErrorWindow.Hide();
                    // This reshows whatever window was primary before the sensor dropped out, so
                    // the patient or therapist returns to the same screen.
                    this.MainWindow.Show();
                    break;

                // If there's a device connection error (and the sensors are equal), set the current
                // kinect to none, show an error message, and close the current window
                default:
                    // Status changes from a sensor other than the current one are ignored here,
                    // though the error window text above is still updated for them.
                    if (this.CurrentKinect == e.Sensor)
                    {
                        // Clearing CurrentKinect goes through the setter, which stops the sensor
                        // before it is dropped.
                        this.CurrentKinect = null;
                        this.MainWindow.Hide();
                        this.kinectConnectionErrorWindow.Show();
                    }
                    break;
            }
        }
    }
}
