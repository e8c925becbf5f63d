namespace Box.Notifications
{
    /// <summary>
    /// Shows the notices of a program's work. The program keeps the returned Notification to
    /// update its content, hide it or close it.
    /// </summary>
    public interface INotificationController
    {
        Notification Show(NotificationContent content);
    }
}
