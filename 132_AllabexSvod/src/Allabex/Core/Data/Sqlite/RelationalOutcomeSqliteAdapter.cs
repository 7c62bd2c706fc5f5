using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.DataSchema;

namespace Allabex.Core.Data.Sqlite
{
    /// <summary>
    /// Sorts and filters a table of a list's local outcome for its grid: the rows the filter keeps
    /// (its "?" marks take the filter values in turn), in the order of the sort statement, go to a
    /// table of their own in the outcome (the table's name with "_ORDERED"), whose name the grid then shows.
    /// </summary>
    public class RelationalOutcomeSqliteAdapter
    {
        public const string ORDERED_SUFFIX = "_ORDERED";

        public Task<string> PrepareSortingAsync(SchemableRelationalOutcome localDbOutcome, string tableName, string sortStatement, string filter,
            object[] filterValues, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Prepare(localDbOutcome, tableName, sortStatement, filter, filterValues));
        }

        public Task<string> PrepareFilteringAsync(SchemableRelationalOutcome localDbOutcome, string tableName, string sortStatement, string filter,
            object[] filterValues, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Prepare(localDbOutcome, tableName, sortStatement, filter, filterValues));
        }

        private static string Prepare(SchemableRelationalOutcome localDbOutcome, string tableName, string sortStatement, string filter, object[] filterValues)
        {
            var table = localDbOutcome.Data.Tables[tableName];
            var view = new DataView(table)
            {
                RowFilter = BindValues(filter, filterValues),
                Sort = sortStatement ?? string.Empty
            };
            var orderedName = tableName + ORDERED_SUFFIX;
            if (localDbOutcome.Data.Tables.Contains(orderedName))
                localDbOutcome.Data.Tables.Remove(orderedName);
            localDbOutcome.Data.Tables.Add(view.ToTable(orderedName));
            return orderedName;
        }

        /// <summary>The filter with each "?" replaced by the literal of the next value.</summary>
        private static string BindValues(string filter, object[] filterValues)
        {
            if (string.IsNullOrEmpty(filter) || filterValues == null || filterValues.Length == 0)
                return filter ?? string.Empty;
            var result = new StringBuilder();
            var index = 0;
            foreach (var c in filter)
            {
                if (c == '?' && index < filterValues.Length)
                    result.Append(ToLiteral(filterValues[index++]));
                else
                    result.Append(c);
            }
            return result.ToString();
        }

        private static string ToLiteral(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case string s:
                    return "'" + s.Replace("'", "''") + "'";
                case DateTime d:
                    return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case bool b:
                    return b ? "true" : "false";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
