using System.ComponentModel;

namespace Box.Notifications
{
    /// <summary>
    /// What a notice shows. Its properties may be set from any thread; each change raises
    /// PropertyChanged with the property's name.
    /// </summary>
    public class NotificationContent : INotifyPropertyChanged
    {
        private string title;
        private string text;
        private double progress;
        private bool marquee;
        private bool error;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// From 0 to 100.
        /// </summary>
        public double Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Shows an indeterminate progress bar in place of Progress.
        /// </summary>
        public bool Marquee
        {
            get { return marquee; }
            set
            {
                marquee = value;
                OnPropertyChanged("Marquee");
            }
        }

        public bool Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged("Error");
            }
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
