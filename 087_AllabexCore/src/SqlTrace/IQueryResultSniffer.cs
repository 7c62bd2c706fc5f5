using System;
using System.Collections.Generic;
using Allabex.Core.Data.SqlTrace;
using Allabex.DbClient;

namespace Allabex.Core.SqlTrace
{
    /// <summary>
    /// Records the commands of the traced clients: those run on connection settings that carry a trace mode
    /// (<see cref="ConnectionSettings.SniffMode"/>) for the client and database of a started trace.
    /// </summary>
    public interface IQueryResultSniffer
    {
        /// <summary>
        /// Raised when a recorded command has ended.
        /// </summary>
        event EventHandler QuerySniffed;

        bool IsExistEventsQuerySniffed();

        /// <summary>
        /// Takes every handler off <see cref="QuerySniffed"/>.
        /// </summary>
        void ClearQuerySniffed();

        /// <summary>
        /// Starts recording the commands of the trace's client and database in the mode.
        /// </summary>
        void Register(SqlTraceIdentifier identifier, SniffMode sniffMode);

        /// <summary>
        /// Stops recording them; the commands recorded and not taken are dropped.
        /// </summary>
        void Unregister(SqlTraceIdentifier identifier);

        /// <summary>
        /// The mode the trace records in; null when it is not started.
        /// </summary>
        SniffMode GetSniffMode(SqlTraceIdentifier identifier);

        /// <summary>
        /// Takes the ended commands recorded for the trace since it was last asked.
        /// </summary>
        IList<SniffedQueryResult> TakeQueries(SqlTraceIdentifier identifier);
    }
}
