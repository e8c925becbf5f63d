/*
 * Starts a WPF application, shows one notice per command-line title through the controller and
 * keeps each NotificationContent so a timer can advance it. Each notice's Closing handler removes
 * it from a shared set, and the handler that empties the set shuts the application down, which
 * ends Run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Box.Notifications.Growl.Example
{
    /// <summary>
    /// Shows one notice for each command-line argument and advances their progress, as a program
    /// reporting its work would. It ends when the last of its notices has closed.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // With no titles it returns 1 before any Application exists.
            if (args.Length == 0)
            {
                MessageBox.Show("Usage: Example.exe TITLE [TITLE ...]\nShows one notice for each TITLE.", "Example");
                return 1;
            }

            Application application = new Application();
            INotificationController controller = new GrowlNotifications(new DialogManager());
            List<NotificationContent> contents = new List<NotificationContent>();
            HashSet<Notification> open = new HashSet<Notification>();
            foreach (string title in args)
            {
                NotificationContent content = new NotificationContent { Title = title, Text = "Starting" };
                Notification notification = controller.Show(content);
                open.Add(notification);
                // Each iteration captures its own notification, so each handler removes only its
                // own notice.
                notification.Closing += delegate
                {
                    open.Remove(notification);
                    if (open.Count == 0)
                    {
                        application.Shutdown();
                    }
                };
                contents.Add(content);
            }

            // Ticks run on this thread's dispatcher. At 5 every 500 ms, each bar goes 0, 5, … 100
            // in 20 ticks (ten seconds) and then stays there.
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            timer.Tick += delegate
            {
                foreach (NotificationContent content in contents)
                {
                    if (content.Progress < 100)
                    {
                        content.Progress += 5;
                        content.Text = string.Format("{0}% done", content.Progress);
                    }
                }
            };
            timer.Start();
            // Shutdown() without an argument makes Run return 0.
            return application.Run();
        }
    }
}
