/*
 * Reply to a list refresh: changed records, deleted record ids, total and returned counts, and
 * summary values.
 */
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentListRefreshDto
    {
        /// <summary>
        /// Starts true, so a new instance reports a refresh unless it is set to false.
        /// </summary>
        public bool refreshed { get; set; } = true;
        public SchemableRelationalOutcome[] records { get; set; }
        public long[] deleted { get; set; }
        public int totalCount { get; set; }
        public int recordsCount { get; set; }

        public Dictionary<string, object> summary { get; set; }
    }
}
