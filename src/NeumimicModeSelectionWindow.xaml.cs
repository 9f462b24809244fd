using System.Windows;


namespace GalriZa
{
    /// <summary>
    /// Interaction logic for NeumimicModeSelectionWindow.xaml
    /// </summary>

    public partial class NeumimicModeSelectionWindow : Window
    {
        public NeumimicModeSelectionWindow()
        {
            InitializeComponent();
        }

        //Method used to ensure proper shutdown when the window is closed.
        private void neumimicModeSelectionWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the start window stops the whole application, including the hidden windows
            // kept alive.
            Application.Current.Shutdown();
        }

        //Method triggered by clicking the therapist button
        //Switches to the therapist main window
        private void therapistButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistMain);
        }

        //Method triggered by clicking the patient button
        //Switches to the patient main window
        private void patientButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientMain);
        }
    }
}
