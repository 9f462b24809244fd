using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for PatientCurrentPerformanceReviewWindow.xaml
    /// </summary>
    public partial class PatientCurrentPerformanceReviewWindow : Window
    {
        private string _performanceFilePath;
        private string _exerciseName;

        public string PerformanceFilePath
        {
            get
            {
                return this._performanceFilePath;
            }

            set
            {
                this._performanceFilePath = value;
            }
        }

        public string ExerciseName
        {
            get
            {
                return this._exerciseName;
            }

            set
            {
                this._exerciseName = value;
            }
        }

        public PatientCurrentPerformanceReviewWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shuts down the application when closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void patientCurrentPerformanceWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Populate on window open.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void patientCurrentPerformanceWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This handler also runs when the window is hidden; the check keeps the file from
            // being reread then.
            if (this.Visibility == Visibility.Visible)
            {
                // Clear the list box to remove any previous data
                performanceListBox.Items.Clear();

                // Display the Exercise name
                exerciseNameLabel.Content = "Exercise: " + ExerciseName;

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
        /// Return to patient main menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientMain);
        }

        /// <summary>
        /// Start new exercise (return to select exercise window).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newExerciseButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientSelectExercise);
        }

        /// <summary>
        /// Close program.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitNeumimicButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
