using System;
using System.Collections.Generic;
using System.Data;
using Allabex.DbClient;

namespace Allabex.WebNext.Core.Hubs.Dto
{
    /// <summary>
    /// A command of the SQL trace as it is pushed to the client ("SQLTrace" over SignalR): the recorded command with
    /// its one-line summary (QueryText) and whether it ran on a cache database.
    /// </summary>
    public class SniffedQueryResultDto
    {
        public int QueryNumber { get; set; }

        public string AppName { get; set; }

        public string CommandText { get; set; }

        public string QueryText { get; set; }

        public string ErrorMessage { get; set; }

        public List<string> InfoMessages { get; set; }

        public Dictionary<string, object> ParameterValues { get; set; }

        public DataSet ReturnedDataSet { get; set; }

        public string ServerName { get; set; }

        public string DataBaseName { get; set; }

        public string UserName { get; set; }

        public DataSourceTypes DataSourceType { get; set; }

        public DateTime BeginUtcTime { get; set; }

        public DateTime EndUtcTime { get; set; }

        public bool IsCache { get; set; }
    }
}
