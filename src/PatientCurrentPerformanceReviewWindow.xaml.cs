using System;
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
                StreamReader sr = NeumimicExerciseFileIO.OpenFileToRead(PerformanceFilePath);

                // Show date/time on first line of file
                dateTimeLabel.Content = "Date/Time Completed: " + sr.ReadLine();

                // Repetitions are numbered from 1, one for each line after the date/time line.
                int i = 1;
                while (!sr.EndOfStream)
                {
                    // Each line must hold two space-separated numbers, difficulty then completion,
                    // as fractions; a blank or short line makes parsing throw.
                    string[] tokens = sr.ReadLine().Split();
                    // Parsing uses the current culture, so the decimal separator in the file has
                    // to match it.
                    double difficulty = double.Parse(tokens[0]) * 100;
                    double completion = double.Parse(tokens[1]) * 100;

                    // Example: 0.756 and 0.5 show as "Difficulty: 76%" and "Completion: 50.00%".
                    string s = "Repetition " + i + ")" + "    " + "Difficulty: " + string.Format("{0:N0}", difficulty)
                           + "%    " + "Completion: " + string.Format("{0:N2}", completion) + "%";
                    performanceListBox.Items.Add(s);
                    i++;
                }
                // The reader is only closed when every line parses; an exception leaves the file
                // open.
                sr.Close();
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
