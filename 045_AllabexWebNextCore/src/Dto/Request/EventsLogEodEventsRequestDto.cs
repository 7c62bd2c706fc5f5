using System;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request of the report of the exchange events of a period: the kind of search (by document or
    /// object), the document's link and object code, the period's bounds and a keyword.
    /// </summary>
    public class EventsLogEodEventsRequestDto
    {
        public string searchType { get; set; }

        public string link { get; set; }

        public string objCode { get; set; }

        public DateTime? beginDate { get; set; }

        public DateTime? endDate { get; set; }

        public string keyword { get; set; }
    }
}
