/*
 * Patient main menu: its buttons ask App.SwitchWindow to show the exercise selection or
 * instructions window, while closing the window or pressing quit ends the whole application.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Kinect;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for PatientMainWindow.xaml
    /// </summary>
    public partial class PatientMainWindow : Window
    {
        public PatientMainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shuts down the application when closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void patientMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // App only hides windows when switching between them, so this call ends the whole
            // application instead of leaving the other hidden windows open.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// SwitchWindow hides this window, then shows the exercise selection window as App's new
        /// MainWindow.
        /// </summary>
        private void beginExerciseButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientSelectExercise);
        }

        private void instructionsButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientInstructions);
        }

        private void quitProgramButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
