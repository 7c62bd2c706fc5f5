using System;
using System.Data;

namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// A query an expression asks its host to run; the host puts the result into Table.
    /// </summary>
    public class QueryExecuteArgs : EventArgs
    {
        public QueryExecuteArgs(string query)
        {
            Query = query;
        }

        public string Query { get; }

        public DataTable Table { get; set; }
    }
}
