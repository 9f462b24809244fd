using System.Windows;


namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistRecordModeWindow.xaml
    /// </summary>

    public partial class TherapistRecordModeWindow : Window
    {
        public TherapistRecordModeWindow()
        {
            InitializeComponent();
        }

        //Method triggered by window closing event, which ensures proper shutdown.
        private void therapistRecordModeWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        //Method triggered by clicking full body mode button. Notifies the therapist record window of skeleton type.
        //Changes windows to therapist record window.
        private void fullBodyModeButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            // The record window draws legs and trunk only in Default mode; Seated tracking draws
            // the upper body alone.
            app.therapistRecordWindow.SkeletonType = Microsoft.Kinect.SkeletonTrackingMode.Default;
            app.SwitchWindow(NeumimicWindowType.TherapistRecord);
        }

        //Method triggered by clicking seated mode button. Notifies the therapist record window of skeleton type.
        //Changes windows to therapist record window.
        private void seatedModeButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            // Seated mode limits recording and drawing to the head, shoulders and arms.
            app.therapistRecordWindow.SkeletonType = Microsoft.Kinect.SkeletonTrackingMode.Seated;
            app.SwitchWindow(NeumimicWindowType.TherapistRecord);
        }
    }
}
