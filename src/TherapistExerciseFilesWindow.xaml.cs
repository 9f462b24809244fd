using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistExerciseFilesWindow.xaml
    /// </summary>
    public partial class TherapistExerciseFilesWindow : Window
    {
        public TherapistExerciseFilesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shuts down the application when closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void therapistExerciseFilesWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Inserts all exercise file names into exerciseFilesListBox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void therapistExerciseFilesWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The list is rebuilt every time the window is shown, so files added or deleted
            // elsewhere appear without a file watcher.
            if (this.Visibility == Visibility.Visible)
            {
                // Get the names of all exercise file paths
                string[] exerciseFilePaths = NeumimicExerciseFileIO.GetAllExerciseFilePaths();

                // Set the selection mode
                this.exerciseFilesListBox.SelectionMode = SelectionMode.Single;

                // Clear out any previous data (so that no matter what, this window will always have the current,
                // updated list of files - makes things easier (better than a file watcher, because then it would
                // have to continuously look)
                this.exerciseFilesListBox.Items.Clear();

                // Insert all exercise file names into exerciseFilesListBox
                string currentFileName;
                // The list shows names derived from the paths, and those names are what delete
                // receives.
                foreach (string filePath in exerciseFilePaths)
                {
                    currentFileName = NeumimicExerciseFileIO.GetExerciseFileName(filePath);

                    this.exerciseFilesListBox.Items.Add(currentFileName);
                }

                // If there aren't any files in the list box, disable the delete file button
                if (!this.exerciseFilesListBox.HasItems)
                {
                    this.deleteFileButton.IsEnabled = false;
                }
                else
                {
                    // The button is set on every show, so it is enabled again after an earlier
                    // showing disabled it.
                    this.deleteFileButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Returns to therapist main menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistMain);
        }

        /// <summary>
        /// Deletes the selected file from the system.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteFileButton_Click(object sender, RoutedEventArgs e)
        {
            string selectedFile = (string)exerciseFilesListBox.SelectedItem;

            // With nothing selected SelectedItem is null and nothing is deleted.
            if (!string.IsNullOrWhiteSpace(selectedFile))
            {
                NeumimicExerciseFileIO.DeleteExerciseFile(selectedFile);

                // The item is removed by value; the list holds names, so a duplicate name removes
                // only the first match.
                this.exerciseFilesListBox.Items.Remove(selectedFile);

                // If there aren't any files in the list box, disable the delete file button
                if (!this.exerciseFilesListBox.HasItems)
                {
                    // The button stays enabled while items remain, even when none is selected.
                    this.deleteFileButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Closes Neumimic.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void quitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
