using System.Windows;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for PatientInstructionsWindow.xaml
    /// </summary>
    public partial class PatientInstructionsWindow : Window
    {
        public PatientInstructionsWindow()
        {
            InitializeComponent();
        }

        //Method triggered by window closing event, which ensures proper shutdown.
        private void patientInstructionsWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing this window ends the application rather than just hiding it.
            Application.Current.Shutdown();
        }

        //Method triggered by main menu button click event.
        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientMain);
        }
    }
}
