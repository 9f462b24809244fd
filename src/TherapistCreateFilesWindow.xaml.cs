/*
 * Lets the therapist name a new exercise to record or delete an existing one. Showing the window
 * refills the list of existing exercise names and clears the name box; clicking a name copies it
 * into the box; Begin passes a path built from the box to the record window. Begin is enabled only
 * while the box holds non-blank text, and Delete depends on whether the list has entries.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistCreateFilesWindow.xaml
    /// </summary>
    public partial class TherapistCreateFilesWindow : Window
    {
        public TherapistCreateFilesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing this window ends the whole application.
        /// </summary>
        private void therapistCreateFilesWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void therapistCreateFilesWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                string[] existingExerciseFiles = NeumimicExerciseFileIO.GetAllExerciseFilePaths();
                existingExercisesListBox.SelectionMode = SelectionMode.Single;
                existingExercisesListBox.Items.Clear();
                // Clearing the box raises TextChanged only if it held text, so the blank check
                // below still disables Begin when it was already empty.
                exerciseNameTextBox.Text = "";

                // The list shows names extracted from the paths, not the full paths.
                foreach (string exerciseFile in existingExerciseFiles)
                {
                    // GetExerciseFileName extracts the exercise name from the given file path
                    string exerciseName = NeumimicExerciseFileIO.GetExerciseFileName(exerciseFile);
                    existingExercisesListBox.Items.Add(exerciseName);
                }

                // Disable if exercise name is blank
                if (string.IsNullOrWhiteSpace(exerciseNameTextBox.Text))
                {
                    beginButton.IsEnabled = false;
                }

                // Disable delete button if there are no available exercises to delete
                if (existingExercisesListBox.HasItems == false)
                {
                    deleteButton.IsEnabled = false;
                }
                else
                {
                    deleteButton.IsEnabled = true;
                }
            }
        }

        private void existingExercisesListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Copying the selection into the box triggers TextChanged, which enables Begin for the
            // chosen name.
            exerciseNameTextBox.Text = (string) existingExercisesListBox.SelectedItem;
        }

        private void exerciseNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank or whitespace-only names keep Begin disabled.
            if(string.IsNullOrWhiteSpace(exerciseNameTextBox.Text))
            {
                beginButton.IsEnabled = false;
            }
            else
            {
                beginButton.IsEnabled = true;
            }
        }

        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App) Application.Current;
            app.SwitchWindow(NeumimicWindowType.TherapistMain);
        }

        private void beginButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App) Application.Current;
			// The file goes directly under the exercise folder, named after the box text plus
			// ".txt", e.g. "Reach" becomes C:\NeumimicExerciseFiles\Reach.txt.
			app.therapistRecordWindow.ExerciseFilePath = "C:\\NeumimicExerciseFiles\\" + exerciseNameTextBox.Text + ".txt";
        	app.SwitchWindow(NeumimicWindowType.TherapistRecordMode);
        }

        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The selected item is the exercise name as shown in the list; nothing happens when no
            // item is selected.
            string fileToDelete = (string) existingExercisesListBox.SelectedItem;

            if (!string.IsNullOrWhiteSpace(fileToDelete))
            {
                NeumimicExerciseFileIO.DeleteExerciseFile(fileToDelete);
                // The name is removed from the list directly instead of refilling it from disk.
                existingExercisesListBox.Items.Remove(fileToDelete);

                // Disable delete button if there are no available exercises to delete
                if (existingExercisesListBox.HasItems == false)
                {
                    deleteButton.IsEnabled = false;
                }
            }
        }

    }
}
