using System.Windows;

namespace Box.Utilities.Util
{
    /// <summary>
    /// Window services of the program that uses this library; it hands in the implementation.
    /// </summary>
    public interface IDialogManager
    {
        /// <summary>
        /// Keeps the window out of the task switcher (Alt+Tab).
        /// </summary>
        void HideFromTaskSwitcher(Window window);
    }
}
