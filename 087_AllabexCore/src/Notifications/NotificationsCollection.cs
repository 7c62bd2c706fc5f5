using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.Notifications
{
    /// <summary>
    /// The startup notifications registered in the application, of which only the active ones
    /// are shown.
    /// </summary>
    public class NotificationsCollection
    {
        private readonly IEnumerable<IStartupNotification> m_notifications;

        public NotificationsCollection(IEnumerable<IStartupNotification> notifications)
        {
            m_notifications = notifications;
        }

        /// <summary>
        /// Notifications to show now, in the order they were registered.
        /// </summary>
        public List<IStartupNotification> Notifications => m_notifications.Where(n => n.IsActive).ToList();
    }
}
