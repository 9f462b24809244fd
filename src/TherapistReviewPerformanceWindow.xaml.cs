using System.Collections.Generic;
using System.Windows;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistReviewPerformanceWindow.xaml
    /// </summary>
    public partial class TherapistReviewPerformanceWindow : Window
    {
        public string PerformanceFilePath { get; set; }

        public TherapistReviewPerformanceWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shuts down the application when closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void therapistReviewPerformanceWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Populate on window open.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void therapistReviewPerformanceWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                // Clear the list box to remove any previous data
                performanceListBox.Items.Clear();

                // Display the performance file name
                performanceFileNameLabel.Content = "Performance File: " + NeumimicExerciseFileIO.GetPerformanceFileName(PerformanceFilePath);

                // Read the performance file data
                string dateTime;
                List<string> repetitions = NeumimicExerciseFileIO.ReadPerformance(PerformanceFilePath, out dateTime);

                // Show date/time on first line of file
                dateTimeLabel.Content = "Date/Time Completed: " + dateTime;

                foreach (string repetition in repetitions)
                {
                    performanceListBox.Items.Add(repetition);
                }
            }
        }

        /// <summary>
        /// Return to the performance files.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void performanceFilesButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistPerformanceFiles);
        }

        /// <summary>
        /// Return to therapist main menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistMain);
        }

        /// <summary>
        /// Close program.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void quitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
