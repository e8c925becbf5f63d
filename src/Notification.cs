using System.ComponentModel;

namespace Box.Notifications
{
    /// <summary>
    /// A notice shown by an INotificationController. Show, Hide and Close are handed to the
    /// overrides of SetVisibleCore and OnClosing.
    /// </summary>
    public abstract class Notification : INotifyPropertyChanged
    {
        private NotificationContent content;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by Close. A handler may cancel the close through e.Cancel.
        /// </summary>
        public event CancelEventHandler Closing;

        public NotificationContent Content
        {
            get { return content; }
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }

        public void Show()
        {
            SetVisibleCore(true);
        }

        public void Hide()
        {
            SetVisibleCore(false);
        }

        public void Close()
        {
            OnClosing(new CancelEventArgs());
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            CancelEventHandler handler = Closing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void SetVisibleCore(bool value)
        {
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
