using Box.Utilities.Util;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Box.Notifications.Growl.Example
{
    /// <summary>
    /// The example's own window services, handed in to GrowlNotifications.
    /// </summary>
    internal class DialogManager : IDialogManager
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// A tool window is left out of Alt+Tab.
        /// </summary>
        public void HideFromTaskSwitcher(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).EnsureHandle();
            SetWindowLong(handle, GWL_EXSTYLE, GetWindowLong(handle, GWL_EXSTYLE) | WS_EX_TOOLWINDOW);
        }
    }
}
