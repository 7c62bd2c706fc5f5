/*
 * Reads and updates a user's desktop notifications through two stored procedures.
 * DesktopNotificationGetUnreadMessges runs the unread-messages procedure and maps each row of its
 * first table, by column name, into a DesktopNotificationMessage. DesktopNotificationSetRead
 * passes a message link and a read flag to the set-read procedure. Both take their inputs from
 * CommandArguments and are reached through the shared Instanse.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для получения уведомлений приложения
    /// </summary>
    public class NotificationAdapter : CommandAdapter<NotificationAdapter>
    {
        /// <summary>
        /// Список непрочитанных сообщений
        /// </summary>
        /// <param name="arguments">Список аргументов</param>
        /// <returns>Список непрочитанных сообщений</returns>
        public DesktopNotificationMessageList DesktopNotificationGetUnreadMessges(CommandArguments arguments)
        {
            var result = new DesktopNotificationMessageList();
            // Messages come only from the first table of the result, one per row, in row order; a
            // table with no rows gives an empty list.
            var dataSet = arguments.ExecuteDataSetSp("dbo.SMU_DESKTOP_NOTIFICATION_GET_UNREAD_MSG", 1);
            foreach (var row in dataSet.Tables[0].Rows.Cast<DataRow>())
            {
                result.Add(GetDesktopNotificationMessage(row));
            }
            return result;
        }

        /// <summary>
        /// Получение десктопного уведомления по строке данных
        /// </summary>
        /// <param name="row">Строка, содержащая в себе сообщение</param>
        /// <returns>Сообщение</returns>
        private static DesktopNotificationMessage GetDesktopNotificationMessage(DataRow row)
        {
            // A null row maps to a null message instead of throwing.
            if (row == null)
            {
                return null;
            }
            // Each column is looked up by name, so a result missing any of these columns makes the
            // indexer throw. event_type_code stays text here and becomes a NotificationEventType
            // only when EventType is read.
            return new DesktopNotificationMessage
            {
                Link = row["link"].To<int>(),
                Uid = row["uid"].To<int>(),
                Caption = row["caption"].To<string>(),
                Message = row["message"].To<string>(),
                DateCreate = row["date_create"].To<DateTime>(),
                DateRead = row["date_read"].To<DateTime?>(),
                ObjCode = row["obj_code"].To<string>(),
                LinkRecord = row["link_record"].To<int?>(),
                LinkEventType = row["link_event_type"].To<int?>(),
                EventTypeCode = row["event_type_code"].To<string>(),
                EventTypeName = row["event_type_name"].To<string>(),
                EventTypeMacroDn = row["event_type_macro_dn"].To<string>()
            };
        }

        /// <summary>
        /// Установка сообщения прочитанным или нет
        /// </summary>
        /// <param name="arguments">Список аргументов</param>
        /// <returns>Пустой результат</returns>
        public EmptyResult DesktopNotificationSetRead(CommandArguments arguments)
        {
            // The arguments are the message link as an int and the read flag as a bool, in that
            // order; other types make the casts throw. A false flag marks the message unread.
            var linkMessage = (int)arguments[0];
            var isRead = (bool)arguments[1];
            DesktopNotificationSetRead(arguments, linkMessage, isRead);
            return EmptyResult.Result;
        }

        /// <summary>
        /// Установка статуса десктопного сообщения
        /// </summary>
        /// <param name="arguments">Аргументы</param>
        /// <param name="linkMessage">Ссылка на сообщение</param>
        /// <param name="read">Статус сообщения</param>
        private static void DesktopNotificationSetRead(CommandArguments arguments, int linkMessage, bool read)
        {
            using (var client = arguments.GetDbClient())
            {
                // Link and IsRead are bound as parameters of
                // dbo.SMU_DESKTOP_NOTIFICATION_SET_READ, which does the update; nothing is read
                // back.
                client.AddParameter("Link", linkMessage);
                client.AddParameter("IsRead", read);
                client.ExecuteNonQuerySp("dbo.SMU_DESKTOP_NOTIFICATION_SET_READ");
            }
        }
    }
}
