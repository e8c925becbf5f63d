// Stand-in for the Windows API Code Pack's taskbar API (Microsoft.WindowsAPICodePack.Taskbar),
// which no registry here serves. It holds only the members that this library calls, and hands
// them on to WPF's own taskbar support: the TaskbarItemInfo of the Window that owns the handle.
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Shell;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// The progress states of a taskbar button. The values are those of
    /// System.Windows.Shell.TaskbarItemProgressState.
    /// </summary>
    public enum TaskbarProgressBarState
    {
        Indeterminate = 1,
        Normal = 2,
        Error = 3
    }

    public class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        private TaskbarManager()
        {
        }

        public static TaskbarManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Taskbar progress needs Windows 7 (NT 6.1) or later.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
            }
        }

        public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
        {
            UpdateTaskbarItemInfo(windowHandle, info => info.ProgressState = (TaskbarItemProgressState)state);
        }

        public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
        {
            UpdateTaskbarItemInfo(windowHandle, info => info.ProgressValue = (double)currentValue / maximumValue);
        }

        /// <summary>
        /// Runs the update on the thread of the window that owns the handle, whatever thread
        /// calls, and gives the window a TaskbarItemInfo first if it has none.
        /// </summary>
        private static void UpdateTaskbarItemInfo(IntPtr windowHandle, Action<TaskbarItemInfo> update)
        {
            HwndSource source = HwndSource.FromHwnd(windowHandle);
            source.Dispatcher.Invoke(new Action(() =>
            {
                Window window = (Window)source.RootVisual;
                if (window.TaskbarItemInfo == null)
                {
                    window.TaskbarItemInfo = new TaskbarItemInfo();
                }
                update(window.TaskbarItemInfo);
            }));
        }
    }
}
