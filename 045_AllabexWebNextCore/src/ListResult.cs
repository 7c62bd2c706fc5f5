/*
 * Bundles the state of one list result: an SQLite cache and its id, record, total and filtered
 * counts, settings, data and schema outcomes, the id and checked column names, refreshed record
 * keys and an access value.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core
{
    public class ListResult
    {
        public SqliteCache Cache { get; set; }
        public string idCache { get; set; }
        public int recordsCount {get; set;}
        public int totalCount { get; set; }
        public DocumentSettingsOutcome Settings { get; set; }
        public DocumentListOutcome DataModel { get; set; }
        public DocumentListOutcome ListOutcome { get; set; }
        public DocumentListSchemaOutcome SchemaList { get; set; }
        /// <summary>
        /// Typed as object, so any value fits; readers must know what was stored.
        /// </summary>
        public object Identifier { get; set; }
        public string idColumn { get; set; }
        public string checkedColumn { get; set; }
        public List<string> refreshedRecords { get; set; }
        public bool hasNoCacheColumnsLoadTask { get; set; }
        public int filteredRowsCount { get; set; }
        public int Access { get; set; }
    }

}
