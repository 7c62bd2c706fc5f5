using System;
using System.Collections.Generic;
using System.Data;
using Allabex.DbClient;

namespace Allabex.Core.SqlTrace
{
    /// <summary>
    /// A command the SQL trace recorded: its text and parameters, where and for whom it ran, when it began and ended
    /// (an end of year 1: still running), its error and, when the trace keeps them, the data it read.
    /// </summary>
    public class SniffedQueryResult
    {
        public int QueryNumber { get; set; }

        public string AppName { get; set; }

        public string CommandText { get; set; }

        public IDictionary<string, object> ParameterValues { get; set; } = new Dictionary<string, object>();

        public string ServerName { get; set; }

        public string DataBaseName { get; set; }

        public string UserName { get; set; }

        public DataSourceTypes DataSourceType { get; set; }

        public DateTime BeginUtcTime { get; set; }

        public DateTime EndUtcTime { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// The server's notices of the command (none are taken from the providers yet).
        /// </summary>
        public List<string> InfoMessages { get; set; } = new List<string>();

        public DataSet ReturnedDataSet { get; set; }
    }
}
