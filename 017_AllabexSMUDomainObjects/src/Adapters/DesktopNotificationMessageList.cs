/*
 * A serializable list of desktop notification messages. NotificationAdapter fills it item by item,
 * and the second constructor copies any existing sequence.
 */
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.Adapters
{
    /// <summary>
    /// Список сообщений в десктопных оповещениях
    /// </summary>
    [System.Serializable]
    public class DesktopNotificationMessageList : List<DesktopNotificationMessage>
    {
        public DesktopNotificationMessageList()
        {
        }

        public DesktopNotificationMessageList(IEnumerable<DesktopNotificationMessage> collection) : base(collection)
        {
        }
    }
}
