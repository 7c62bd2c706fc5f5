using System;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.DomainObjects.Adapters
{
    /// <summary>
    /// Информация о сообщении десктопных оповещениий
    /// </summary>
    [Serializable]
    public class DesktopNotificationMessage
    {
        /// <summary>
        /// Ссылка
        /// </summary>
        public int Link;

        /// <summary>
        /// Кому
        /// </summary>
        public int Uid;

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Caption;

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string Message;

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime DateCreate;

        /// <summary>
        /// Дата/время когда сообщение открыто
        /// </summary>
        public DateTime? DateRead;

        /// <summary>
        /// Код объекта
        /// </summary>
        public string ObjCode;

        /// <summary>
        /// Ссылка на запись
        /// </summary>
        public int? LinkRecord;

        /// <summary>
        /// Ссылка на тип события
        /// </summary>
        public int? LinkEventType;

        /// <summary>
        /// Код события
        /// </summary>
        public string EventTypeCode;

        /// <summary>
        /// Имя события
        /// </summary>
        public string EventTypeName;

        /// <summary>
        /// Макроопределение
        /// </summary>
        public string EventTypeMacroDn;

        /// <summary>
        /// Тип событий
        /// </summary>
        public NotificationEventType? EventType
        {
            // Returns null when the code does not parse as a NotificationEventType, and it is
            // parsed again on every read.
            get
            {
                var eventType = EventTypeCode.TryParse<NotificationEventType>();
                return eventType;
            }
        }
    }
}
