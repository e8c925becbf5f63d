/*
 * Forwards a notice's show, hide and close to its parent notice window, so the parent's list
 * follows the notice's own visibility and closing.
 */
using System.ComponentModel;

namespace Box.Notifications.Growl
{
    class GrowlNotification : Notification
    {
        private GrowlNotifications parent;

        public GrowlNotification(GrowlNotifications parent)
        {
            this.parent = parent;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Base handlers run first; if any of them cancelled the close, the notice stays
            // listed.
            if (!e.Cancel)
            {
                parent.Close(this);
            }
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            if (value)
            {
                parent.Show(this);
            }
            else
            {
                parent.Hide(this);
            }
        }
    }
}
