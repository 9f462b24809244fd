using System.Windows;
using System.Windows.Controls;

using Microsoft.Kinect;

namespace GalriZa
{
    /// <summary>
    /// Interaction logic for KinectConnectionErrorWindow.xaml
    /// </summary>
    public partial class KinectConnectionErrorWindow : Window
    {
        public KinectConnectionErrorWindow()
        {
            InitializeComponent();
        }

        private void kinectConnectionErrorWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window is reused after being hidden, so closing it shuts the program down.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Updates the content label messages with the current KinectStatus.
        /// </summary>
        /// <param name="status"></param>
        public void UpdateStatus(KinectStatus status)
        {
            // The event of the Kinect not being connected
            string notConnectedMessage1 = "Kinect not detected. Please ensure that a Kinect is properly connected.";
            // Initializing and NotReady get the detected message; every other status, including
            // Connected, gets the not-detected message.
            string notConnectedMessage2 = "Trying to detect a Kinect...";

            // The even of the Kinect being detected
            string connectedMessage1 = "Kinect detected!";
            string connectedMessage2 = "Please wait for Neumimic to load...";

            // On Connected the status handler hides this window right away, so the not-detected
            // text it gets then is not seen.
            switch (status)
            {
                case KinectStatus.Initializing:
                    this.statusMessageLabel1.Content = connectedMessage1;
                    this.statusMessageLabel2.Content = connectedMessage2;
                    break;

                case KinectStatus.NotReady:
                    this.statusMessageLabel1.Content = connectedMessage1;
                    this.statusMessageLabel2.Content = connectedMessage2;
                    break;

                default:
                    this.statusMessageLabel1.Content = notConnectedMessage1;
                    this.statusMessageLabel2.Content = notConnectedMessage2;
                    break;
            }
        }

        /// <summary>
        /// Closes Neumimic when this button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void quitNeumimicButton_Click(object sender, RoutedEventArgs e)
        {
            // When you quit Neumimic on this window, it's safe to assume that it is not the first
            // time it's shown (if it were, the Kinect would exist), so we can do the same
            // thing we'd do to close the application any other time.
            Application.Current.Shutdown();
        }
    }
}
