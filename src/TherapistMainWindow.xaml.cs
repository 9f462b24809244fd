using System.Windows;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistMainWindow.xaml
    /// </summary>

    //This window allows navigation to the therapist file windows, and also allows the therapist the quit the Neumimic program.
    public partial class TherapistMainWindow : Window
    {
        public TherapistMainWindow()
        {
            InitializeComponent();
        }

        //Method used to ensure proper shutdown when the window is closed.
        private void therapistMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Windows are hidden on navigation, so closing any visible one has to shut the
            // application down explicitly.
            Application.Current.Shutdown();
        }

        //Method triggered by clicking the quit button.
        private void quitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        //Method triggered by clicking the record exercise button.
        //Switches to the therapist create files window.
        private void recordExerciseButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistCreateFiles);
        }

        //Method triggered by clicking the files button.
        //Switches to the therapist exercise files window.
        private void filesButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistExerciseFiles);
        }

        //Method triggered by clicking the patient performance button.
        //Switches to the therapist performance files window.
        private void patientPerformanceButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistPerformanceFiles);
        }
    }
}
