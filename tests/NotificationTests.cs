/*
 * Tests that Notification hands Show, Hide and Close to its overrides, and that each content
 * setter raises PropertyChanged with its own name. They also test that
 * WPFNotificationObservableCollection passes its Add and Remove changes alike to a
 * DispatcherObject subscriber and to a plain handler. RecordingNotification stands in for a real
 * notice by logging what reaches its overrides.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;
using Xunit;

namespace Box.Notifications.Growl.Tests
{
    public class NotificationTests
    {
        /// <summary>
        /// Overrides as GrowlNotification does, recording what reaches it.
        /// </summary>
        private class RecordingNotification : Notification
        {
            /// <summary>
            /// One entry per SetVisibleCore call, in call order.
            /// </summary>
            public List<bool> VisibleCalls = new List<bool>();
            public List<bool> ClosingCancelled = new List<bool>();

            protected override void OnClosing(CancelEventArgs e)
            {
                // The base raises Closing first, so Cancel is read only after every handler has
                // run; reading it before would log false each time.
                base.OnClosing(e);
                ClosingCancelled.Add(e.Cancel);
            }

            protected override void SetVisibleCore(bool value)
            {
                base.SetVisibleCore(value);
                VisibleCalls.Add(value);
            }
        }

        /// <summary>
        /// As a DispatcherObject it belongs to the thread that creates it, here the test's thread,
        /// which also creates the collection.
        /// </summary>
        private class DispatcherSubscriber : DispatcherObject
        {
            public List<NotifyCollectionChangedEventArgs> Received = new List<NotifyCollectionChangedEventArgs>();

            public void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                Received.Add(e);
            }
        }

        [Fact]
        public void ShowHideAndCloseReachTheOverrides()
        {
            RecordingNotification notification = new RecordingNotification();
            notification.Show();
            notification.Hide();
            notification.Close();
            // The handler is added between the two closes, so the first close logs false and the
            // second true.
            notification.Closing += (sender, e) => e.Cancel = true;
            notification.Close();

            Assert.Equal(new[] { true, false }, notification.VisibleCalls);
            Assert.Equal(new[] { false, true }, notification.ClosingCancelled);
        }

        [Fact]
        public void EachSetterRaisesItsOwnName()
        {
            RecordingNotification notification = new RecordingNotification();
            NotificationContent content = new NotificationContent();
            List<string> names = new List<string>();
            notification.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
            content.PropertyChanged += (sender, e) => names.Add(e.PropertyName);

            // Content is set first, so its name comes from the notification's event; the rest come
            // from the content's own.
            notification.Content = content;
            content.Title = "Copy";
            content.Text = "1 of 2";
            content.Progress = 50;
            content.Marquee = true;
            content.Error = true;

            Assert.Equal(new[] { "Content", "Title", "Text", "Progress", "Marquee", "Error" }, names);
        }

        [Fact]
        public void SubscribersOnTheCollectionsThreadGetTheOriginalChanges()
        {
            WPFNotificationObservableCollection notifications = new WPFNotificationObservableCollection();
            DispatcherSubscriber subscriber = new DispatcherSubscriber();
            List<NotifyCollectionChangedEventArgs> plain = new List<NotifyCollectionChangedEventArgs>();
            notifications.CollectionChanged += subscriber.OnCollectionChanged;
            notifications.CollectionChanged += (sender, e) => plain.Add(e);
            RecordingNotification notification = new RecordingNotification();

            notifications.Add(notification);
            notifications.Remove(notification);

            // Both subscribers must see the same two changes, Add then Remove, carrying the very
            // same instance.
            foreach (List<NotifyCollectionChangedEventArgs> received in new[] { subscriber.Received, plain })
            {
                Assert.Equal(2, received.Count);
                Assert.Equal(NotifyCollectionChangedAction.Add, received[0].Action);
                Assert.Same(notification, received[0].NewItems[0]);
                Assert.Equal(NotifyCollectionChangedAction.Remove, received[1].Action);
                Assert.Same(notification, received[1].OldItems[0]);
            }
        }
    }
}
