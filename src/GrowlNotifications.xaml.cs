/*
 * Hosts pop-up notices stacked in a window sized to the primary screen, and parks each notice the
 * user minimizes in its own minimized taskbar window. Each GrowlNotification reports its show,
 * hide and close here: showing adds it to the bound list and reveals this window, hiding removes
 * it, and closing first fades its control out over three seconds. The window hides whenever the
 * list empties. When loaded controls make the stack taller than the window, the first ones are
 * minimized until it fits. Restoring a taskbar window returns its notice to the stack, and closing
 * one closes the notice.
 */
using Box.Utilities.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace Box.Notifications.Growl
{
    /// <summary>
    /// Interaction logic for GrowlNotifications.xaml
    /// </summary>
    public partial class GrowlNotifications : Window, INotificationController
    {
        private IDialogManager dialogManager;
        /// <summary>
        /// Notices currently stacked on screen, set as NotificationsControl's DataContext in the
        /// constructor; Add and Remove change it only on the UI thread.
        /// </summary>
        private WPFNotificationObservableCollection notifications = new WPFNotificationObservableCollection();
        /// <summary>
        /// Minimized notices mapped to their taskbar windows; AddNotificationWindow puts an entry
        /// in, and RemoveNotificationWindow unhooks the window's handlers and takes the entry out.
        /// </summary>
        private Dictionary<Notification, NotificationWindow> notificationWindows = new Dictionary<Notification, NotificationWindow>();

        public GrowlNotifications(IDialogManager dialogManager)
        {
            InitializeComponent();
            this.dialogManager = dialogManager;
            NotificationsControl.DataContext = this.notifications;
            this.dialogManager.HideFromTaskSwitcher(this);
        }

        /// <summary>
        /// Content is set before Show, so the notice already has its content when SetVisibleCore
        /// lists it through the internal Show.
        /// </summary>
        public Notification Show(NotificationContent content)
        {
            GrowlNotification notification = new GrowlNotification(this)
            {
                Content = content
            };
            notification.Show();
            return notification;
        }

        #region Internal

        internal void Close(Notification notification)
        {
            // The work goes to a pool thread that then waits on the UI thread, so the caller
            // returns at once instead of blocking while the UI thread is busy.
            Task.Factory.StartNew(() =>
            {
                // http://social.msdn.microsoft.com/Forums/vstudio/en-US/6d719ac1-e22c-4137-92c2-aa4cfa2c3847/dispatcher-thread-access-issue?forum=wpf
                Dispatcher.Invoke(new Action(() =>
                {
                    // Creates the remove action
                    Action onCompleted = new Action(() =>
                    {
                        RemoveNotificationWindow(notification);
                        Remove(notification);
                    });

                    // Calls the remove action
                    NotificationUserControl notificationUserControl = GetNotificationUserControlByNotification(notification);
                    // A notice whose control isn't in the visual tree, such as a minimized one,
                    // skips the fade and is removed at once.
                    if (notificationUserControl != null)
                    {
                        DoubleAnimation opacityAnimation = new DoubleAnimation(0, TimeSpan.FromSeconds(3));

                        opacityAnimation.Completed += delegate
                        {
                            onCompleted();
                        };
                        notificationUserControl.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
                    }
                    else
                    {
                        onCompleted();
                    }
                }));
            });
        }

        /// <summary>
        /// Unlike Close, this has no fade and leaves any taskbar window alone; like Close, the
        /// caller does not wait.
        /// </summary>
        internal void Hide(Notification notification)
        {
            Task.Factory.StartNew(() =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    Remove(notification);
                }));
            });
        }

        /// <summary>
        /// Invoke runs the add on the UI thread and blocks until it is done, so the notice is
        /// listed by the time notification.Show() returns.
        /// </summary>
        internal void Show(Notification notification)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                Add(notification);
            }));
        }

        #endregion

        #region Private

        /// <summary>
        /// Walks depth-first, yielding each match before its own descendants; a null start yields
        /// nothing.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        private IEnumerable<T> FindVisualChildren<T>() where T : DependencyObject
        {
            return FindVisualChildren<T>(this);
        }

        private NotificationUserControl GetNotificationUserControlByNotification(Notification notification)
        {
            // Matching is by reference on DataContext, so this returns the first control in tree
            // order bound to this exact notice, or null.
            foreach (NotificationUserControl notificationUserControl in this.FindVisualChildren<NotificationUserControl>())
            {
                if (notificationUserControl.DataContext == notification)
                {
                    return notificationUserControl;
                }
            }
            return null;
        }

        private void RemoveNotificationWindow(Notification notification)
        {
            NotificationWindow notificationWindow;
            if (notificationWindows.TryGetValue(notification, out notificationWindow))
            {
                // Handlers come off before Close, so the window's own closing doesn't re-enter
                // NotificationWindow_Closing.
                notificationWindow.Closing -= NotificationWindow_Closing;
                notificationWindow.StateChanged -= NotificationWindow_StateChanged;
                // When called from NotificationWindow_Closing the window is already closing, and
                // WPF throws InvalidOperationException on Close then; the catch lets the entry
                // still be removed.
                try
                {
                    notificationWindow.Close();
                }
                catch (InvalidOperationException){}
                notificationWindows.Remove(notification);
            }
        }

        private void Remove(Notification notification)
        {
            // An absent notice is skipped, but the empty check below still runs and can hide the
            // window.
            if (notifications.Contains(notification))
            {
                notifications.Remove(notification);
            }

            if (notifications.Count < 1)
            {
                Hide();
            }
        }

        private void SetNotificationsLocation()
        {
            // http://stackoverflow.com/questions/2545429/wpf-how-to-get-the-real-desktop-resolution-and-bounds
            Rect desktopWorkingArea = SystemParameters.WorkArea;
            // With a 1920×1080 screen and a work area ending at 1920, 1040, Left is 1920 − 1920 −
            // 5 = −5 and Top is 1040 − 1080 = −40, so the window's right and bottom edges sit at
            // the work area's.
            Height = SystemParameters.PrimaryScreenHeight;
            Width = SystemParameters.PrimaryScreenWidth;
            Left = (desktopWorkingArea.Right - Width - 5);
            Top = (desktopWorkingArea.Bottom - Height); // Current, maybe this will change in the future.
        }

        private bool CanAddNotification()
        {
            int notificationsHeight = 0;
            foreach (NotificationUserControl notificationUC in this.FindVisualChildren<NotificationUserControl>())
            {
                // Each height is truncated before summing: 120.7 and 80.6 add up to 200, and the
                // total must stay below the window height.
                notificationsHeight += (int)notificationUC.ActualHeight;
            }
            return notificationsHeight < Height;
        }

        private void Add(Notification notification)
        {
            notifications.Add(notification);
            // When the window is not active, the screen size is re-read and the window shown,
            // which brings back a window Remove had hidden.
            if (notifications.Any() && !IsActive)
            {
                SetNotificationsLocation();
                Show();
            }
        }

        #endregion

        #region Event Handlers

        private void NotificationUserControl_Minimize(object sender, EventArgs e)
        {
            // Remove may hide this window if the stack is now empty.
            Notification notification = (Notification)((NotificationUserControl)sender).DataContext;
            Remove(notification);
            AddNotificationWindow(notification);
        }

        private void AddNotificationWindow(Notification notification)
        {
            NotificationWindow notificationWindow = new NotificationWindow();
            notificationWindow.Closing += NotificationWindow_Closing;
            notificationWindow.StateChanged += NotificationWindow_StateChanged;
            notificationWindow.Notification = notification;
            // The window opens minimized, so the notice shows only as a taskbar button until
            // restored.
            notificationWindow.WindowState = WindowState.Minimized;
            notificationWindow.Show();
            notificationWindows.Add(notification, notificationWindow);
        }

        private void NotificationWindow_Closing(object sender, CancelEventArgs e)
        {
            Notification notification = ((NotificationWindow)sender).Notification;
            // The entry is gone before the notice closes, so the Close path that follows finds
            // neither a control nor a window and just drops the notice.
            RemoveNotificationWindow(notification);
            notification.Close();
        }

        private void NotificationWindow_StateChanged(object sender, EventArgs e)
        {
            Notification notification = ((NotificationWindow)sender).Notification;
            // Any state change, such as restoring, ends the taskbar window and returns the notice
            // to the stack.
            RemoveNotificationWindow(notification);
            Add(notification);
        }

        private void Notification_Loaded(object sender, RoutedEventArgs e)
        {
            // Each pass minimizes the first control in tree order until the summed height is below
            // the window's.
            while (!CanAddNotification())
            {
                NotificationUserControl_Minimize(this.FindVisualChildren<NotificationUserControl>().First(), EventArgs.Empty);
            }
        }

        #endregion
    }
}
