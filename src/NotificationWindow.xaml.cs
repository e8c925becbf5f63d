/*
 * Shows a minimized notice as a taskbar button whose progress indicator and title follow the
 * notice's content. Loading runs Initialize, which on supported platforms takes the window handle,
 * draws the current state, and subscribes to the notice for content swaps and to the content for
 * progress and error changes; the Closed handler undoes both.
 */
using Microsoft.WindowsAPICodePack.Taskbar;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace Box.Notifications.Growl
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    public partial class NotificationWindow : Window
    {
        // http://stackoverflow.com/questions/11343841/wpf-taskbar-item-with-animation-like-messenger-on-windows-7
        private IntPtr windowHandle;

        public NotificationWindow()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Initialize();
        }

        public Notification Notification
        {
            get { return (Notification)DataContext; }
            set { DataContext = value; }
        }

        private void Initialize()
        {
            if (TaskbarManager.IsPlatformSupported)
            {
                // The handle exists only once the window is shown, so this runs from Loaded rather
                // than the constructor.
                windowHandle = new WindowInteropHelper(this).Handle;
                NotificationContent content = Notification.Content;
                UpdateTaskbar(content);
                // content is captured and reassigned here, so the Closed handler below
                // unsubscribes from whichever content is current, and the old content is unhooked
                // before the swap.
                PropertyChangedEventHandler notificationChanged = delegate(object sender, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName == "Content")
                    {
                        content.PropertyChanged -= NotificationContent_PropertyChanged;
                        // Notification reads DataContext, a dependency property tied to the UI
                        // thread, so the read goes through the Dispatcher before the taskbar is
                        // updated.
                        Dispatcher.Invoke(new System.Action(delegate
                        {
                            content = Notification.Content;
                        }));
                        UpdateTaskbar(content);
                        content.PropertyChanged += NotificationContent_PropertyChanged;
                    }
                };
                Notification.PropertyChanged += notificationChanged;
                content.PropertyChanged += NotificationContent_PropertyChanged;
                // A closed window lets go of the notice and its current content, so they no longer
                // keep it alive or drive the taskbar and title through it.
                Closed += delegate
                {
                    Notification.PropertyChanged -= notificationChanged;
                    content.PropertyChanged -= NotificationContent_PropertyChanged;
                };
            }
        }

        private void NotificationContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotificationContent content = (NotificationContent)sender;
            // Only these two names trigger an update, so a change to Marquee alone leaves the
            // taskbar and title as they were.
            if (e.PropertyName == "Progress" || e.PropertyName == "Error")
            {
                UpdateTaskbar(content);
                Dispatcher.BeginInvoke(new System.Action(delegate
                {
                    // The title is read through Notification rather than sender and is set with
                    // BeginInvoke, without waiting.
                    Title = string.Format("{0} - {1}", Notification.Content.Title, Notification.Content.Text);
                }));
            }
        }

        private void UpdateTaskbar(NotificationContent content)
        {
            // Error wins over Marquee; both the error and normal states scale progress against
            // 100, so a progress of 50 fills half the bar.
            if (content.Error)
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Error, windowHandle);
                TaskbarManager.Instance.SetProgressValue(Convert.ToInt32(content.Progress), 100, windowHandle);
            }
            else if (content.Marquee)
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate, windowHandle);
            }
            else
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, windowHandle);
                TaskbarManager.Instance.SetProgressValue(Convert.ToInt32(content.Progress), 100, windowHandle);
            }
        }
    }
}
