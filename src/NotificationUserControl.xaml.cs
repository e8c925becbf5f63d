/*
 * Draws one notice bound through its DataContext to a Notification: the close button closes that
 * notice, and the minimize button raises Minimize for the host to handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Box.Notifications.Growl
{

    /// <summary>
    /// Interaction logic for NotificationUserControl.xaml
    /// </summary>
    public partial class NotificationUserControl : UserControl
    {
        public event EventHandler Minimize;

        public NotificationUserControl()
        {
            this.InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            ((Notification)this.DataContext).Close();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing.
            if (this.Minimize != null)
            {
                this.Minimize(this, EventArgs.Empty);
            }
        }
    }
}
