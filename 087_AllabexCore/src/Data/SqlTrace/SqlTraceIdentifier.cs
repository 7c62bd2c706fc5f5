using System;
using Allabex.Core.Identifiers;
using Allabex.DbClient;

namespace Allabex.Core.Data.SqlTrace
{
    /// <summary>
    /// Identifies a trace of the SQL commands of one client on one database.
    /// </summary>
    public class SqlTraceIdentifier : IOutcomeIdentifier
    {
        public DataSourceTypes DataSourceType { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Id of the client application whose commands are traced.
        /// </summary>
        public Guid ClientAppId { get; set; }

        /// <summary>
        /// The trace is shown in another process than the one that runs the commands (the web client).
        /// </summary>
        public bool IsRemote { get; set; }
    }
}
