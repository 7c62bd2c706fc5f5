using System;
using System.Collections.Generic;
using System.Data;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// What a query of the query tool gave: its result sets, its messages (title, text), whether it
    /// failed and how long it ran.
    /// </summary>
    public class SqlQueryExecuteResult
    {
        public DataSet DataSet { get; set; } = new DataSet();

        public List<Tuple<string, string>> ConsoleOutput { get; set; } = new List<Tuple<string, string>>();

        public bool ErrorExecute { get; set; }

        public TimeSpan ExecutionTime { get; set; }
    }
}
