namespace Allabex.Core.Notifications
{
    /// <summary>
    /// A notification shown to the user when the application opens.
    /// </summary>
    public interface IStartupNotification
    {
        /// <summary>
        /// Kind of the notification, for the client to choose how to show it.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Text shown to the user.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Whether the notification is to be shown now.
        /// </summary>
        bool IsActive { get; }
    }
}
