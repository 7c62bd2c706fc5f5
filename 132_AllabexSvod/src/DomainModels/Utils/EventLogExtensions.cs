using Allabex.Core.Data;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.Utils
{
    /// <summary>
    /// Writes entries to the event log of a data source.
    /// </summary>
    public static class EventLogExtensions
    {
        /// <summary>
        /// Writes to the event log of <paramref name="dataSource"/> an entry of <paramref name="eventLogType"/> about the
        /// logged operation <paramref name="logId"/>, with the user's note <paramref name="note"/>.
        /// </summary>
        public static void AddToEventLog(this DataSource dataSource, EventLogTypes eventLogType, int logId, string note)
        {
            throw new System.NotSupportedException("The event log of a data base and how an entry is written to it are shown in no part");
        }
    }
}
