using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// An entry of an event list: when it happened and what (a message or an exception).
    /// </summary>
    [Serializable]
    public class EventListItem
    {
        public EventListItem(object eventObject)
            : this(DateTime.Now, eventObject)
        {
        }

        public EventListItem(DateTime time, object eventObject)
        {
            Time = time;
            EventObject = eventObject;
        }

        public DateTime Time { get; set; }

        public object EventObject { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}", Time, EventObject);
        }
    }
}
