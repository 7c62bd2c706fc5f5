namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request of the events of a document: the object's code and the document's link, and the object
    /// and property of the events (empty for all).
    /// </summary>
    public class EventsLogDetailDocRequestDto
    {
        public string objCode { get; set; }

        public string link { get; set; }

        public string eventsObject { get; set; }

        public string eventsProp { get; set; }
    }
}
