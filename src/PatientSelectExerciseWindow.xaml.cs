using System;
using System.Windows;
using System.Windows.Input;
using System.Media;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for PatientSelectExerciseWindow.xaml
    /// </summary>
    public partial class PatientSelectExerciseWindow : Window
    {
        public PatientSelectExerciseWindow()
        {
            InitializeComponent();
        }

        //Method used to automatically refresh list box whenever the window comes in view.
        private void patientSelectExerciseWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                string[] files = NeumimicExerciseFileIO.GetAllExerciseFilePaths();

                exerciseListBox.SelectionMode = System.Windows.Controls.SelectionMode.Single;
                exerciseListBox.Items.Clear();
                foreach (string file in files)
                {
                    string fileName = NeumimicExerciseFileIO.GetExerciseFileName(file);
                    exerciseListBox.Items.Add(fileName);
                }
                // Selects the first exercise so Begin always has a SelectedItem whenever the list
                // has items.
                exerciseListBox.SelectedIndex = 0;

                // Begin needs both an exercise and a repetition count that parses and is above
                // zero, since its handler parses the text box.
                int repetitions;
                if (exerciseListBox.HasItems == false || Int32.TryParse(repetitionsTextBox.Text, out repetitions) == false || repetitions <= 0)
                {
                    beginButton.IsEnabled = false;
                }
                else
                {
                    beginButton.IsEnabled = true;
                }
            }
        }

        //Method triggered by window closing event, which ensures proper shutdown.
        private void patientSelectExerciseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        //Method triggered by clicking main menu button.
        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).SwitchWindow(NeumimicWindowType.PatientMain);
        }

        //Method triggered by clicking begin button, which instantiates the necessary patient exercisew window, and populates it with
        //the predetermined exercise file name, performance filename, and repetitions.
        private void beginButton_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            app.patientExerciseWindow.ExerciseFilePath = @"C:\NeumimicExerciseFiles\" + (string)exerciseListBox.SelectedItem + ".txt";
            // The exercise name doubles as the performance file name.
            app.patientExerciseWindow.PerformanceFileName = (string)exerciseListBox.SelectedItem;
            app.patientExerciseWindow.Repetitions = Int32.Parse(repetitionsTextBox.Text);
            app.SwitchWindow(NeumimicWindowType.PatientExercise);
        }

        //Method used to filter key input for the reps box.
        private void repetitionsTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the top-row digits without Shift, the numpad digits, Delete and Backspace get
            // through, which keeps letters and signs out of the text.
            Boolean isNumber = e.Key >= Key.D0 && e.Key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0;
            Boolean isNumpad = e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9;

            Boolean isDelOrBackSpace = e.Key == Key.Delete || e.Key == Key.Back;

            if (!isNumber && !isNumpad && !isDelOrBackSpace)
            {
                // Handling the key stops it reaching the text box, and the beep tells the user the
                // key was refused.
                e.Handled = true;
                SystemSounds.Beep.Play();
            }
        }

        //Method used to ensure the Begin button is only enabled if the reps box has a meaningful number.
        private void repetitionsTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Parse throws on values too large for Int32, and the catch disables Begin; zero
                // is refused as a repetition count.
                if (string.IsNullOrWhiteSpace(repetitionsTextBox.Text) || Int32.Parse(repetitionsTextBox.Text) <= 0)
                {
                    beginButton.IsEnabled = false;
                }
                else
                {
                    beginButton.IsEnabled = true;
                }
            }
            catch
            {
                beginButton.IsEnabled = false;
            }
        }
    }
}
