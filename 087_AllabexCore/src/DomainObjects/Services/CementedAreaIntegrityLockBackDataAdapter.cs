using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainObjects.Services
{
    /// <summary>
    /// Join conditions between a session table and the shared table of a cache.
    /// </summary>
    public static class CementedAreaIntegrityLockBackDataAdapter
    {
        public static class Globals
        {
            /// <summary>
            /// Pairs of "left.column" and "right.column" for every given column of the two tables;
            /// empty column names are skipped.
            /// </summary>
            public static IEnumerable<string[]> CreateTables(string leftTable, string rightTable, params string[] columns)
            {
                return columns.Where(column => !string.IsNullOrEmpty(column))
                    .Select(column => new[] { leftTable + "." + column, rightTable + "." + column })
                    .ToList();
            }

            /// <summary>
            /// The condition that joins the pairs: every pair equal.
            /// </summary>
            public static string InnerJoin(IEnumerable<string[]> pairs)
            {
                return string.Join(" and ", pairs.Select(pair => pair[0] + " = " + pair[1]));
            }
        }
    }
}
