using System;
using System.Windows;
using System.Windows.Controls;


namespace GalriZa
{
    /// <summary>
    /// Interaction logic for TherapistPerformanceFilesWindow.xaml
    /// </summary>
    public partial class TherapistPerformanceFilesWindow : Window
    {
        public TherapistPerformanceFilesWindow()
        {
            InitializeComponent();
        }

        //Method used to ensure proper shutdown when the window is closed.
        private void therapistPerformanceFilesWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every window shuts the whole application down when closed, because the windows are
            // hidden and reused rather than closed.
            Application.Current.Shutdown();
        }

        //Method used to fill listbox with data whenever the window changes visibility.
        private void therapistPerformanceFilesWindow_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                // The list is rebuilt each time the window is shown, so files added or deleted
                // from other windows appear without a restart.
                string[] files = NeumimicExerciseFileIO.GetAllPerformanceFilePaths();

                performanceFilesListBox.SelectionMode = System.Windows.Controls.SelectionMode.Single;
                performanceFilesListBox.Items.Clear();
                foreach (string file in files)
                {
                    string fileName = NeumimicExerciseFileIO.GetPerformanceFileName(file);
                    performanceFilesListBox.Items.Add(fileName);
                }

                // Delete and Review act on the selected entry, so both stay disabled while the
                // list is empty.
                if (performanceFilesListBox.HasItems == false)
                {
                    deleteButton.IsEnabled = false;
                    reviewButton.IsEnabled = false;
                }
                else
                {
                    deleteButton.IsEnabled = true;
                    reviewButton.IsEnabled = true;
                }
            }
        }

        //Method triggered by clicking the quit button.
        private void quitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        //Method triggered by clicking the main menu button.
        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.TherapistMain);
        }

        //Method triggered by clicking delete button.
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = performanceFilesListBox.SelectedIndex;
            string selectedName = (string)performanceFilesListBox.SelectedItem;

            // SelectedItem is null when nothing is selected, so the delete is skipped instead of
            // removing a file with an empty name.
            if (string.IsNullOrWhiteSpace(selectedName) == false)
            {
                NeumimicExerciseFileIO.DeletePerformanceFile(selectedName);
                performanceFilesListBox.Items.Remove(selectedName);
                if (performanceFilesListBox.HasItems == false)
                {
                    deleteButton.IsEnabled = false;
                    reviewButton.IsEnabled = false;
                }

                // Reselects the same position so repeated deletes walk down the list; if the last
                // entry was removed the index is past the end and nothing stays selected.
                performanceFilesListBox.SelectedIndex = selectedIndex;
            }
        }

        //Method triggered by clicking review button.
        private void reviewButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            // Nothing is reviewed while no entry is selected, as with delete.
            if (performanceFilesListBox.SelectedItem != null)
            {
                // The list shows bare names, so the folder and ".txt" extension are added back here
                // to rebuild the full path.
                app.therapistReviewPerformanceWindow.PerformanceFilePath = @"C:\NeumimicExerciseFiles\PerformanceFiles\" + performanceFilesListBox.SelectedItem + ".txt";
                app.SwitchWindow(NeumimicWindowType.TherapistReviewPerformance);
            }
        }
    }
}
