/*
 * Raises collection changes per subscriber on that subscriber's own thread. A handler whose target
 * is a dispatcher object on another thread gets a queued Reset at DataBind priority, while any
 * other handler gets the original event inline.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Box.Notifications.Growl
{
    // http://stackoverflow.com/questions/18315144/no-consistent-resolution-of-a-compile-time-conflict-testing-c-sharp-4-wpf
    public class WPFNotificationObservableCollection : ObservableCollection<Notification>
    {
        public override event NotifyCollectionChangedEventHandler CollectionChanged;
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
            // With no subscribers nothing is raised.
            if (eventHandler == null) return;

            foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
            {
                var dispatcherObject = handler.Target as DispatcherObject;
                var dispatcher = dispatcherObject != null ? dispatcherObject.Dispatcher : null;
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    // The queued handler gets a Reset rather than e, so when it runs it re-reads
                    // the whole list instead of applying e's item positions.
                    dispatcher.BeginInvoke(
                        (System.Action)(() => handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))), DispatcherPriority.DataBind);
                }
                else
                {
                    handler(this, e);
                }
            }
        }
    }
}
