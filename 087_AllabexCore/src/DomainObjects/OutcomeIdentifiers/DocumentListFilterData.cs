using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// What part of a document list to load and how: the columns, the close codes that name a
    /// record, the filter, the sort and the load mode.
    /// </summary>
    [Serializable]
    public class DocumentListFilterData
    {
        /// <summary>
        /// Code of the document the list belongs to.
        /// </summary>
        public string DocCode { get; set; }

        /// <summary>
        /// Alias of the grid of the document the list is opened from.
        /// </summary>
        public string GridAlias { get; set; }

        /// <summary>
        /// Columns to load; null or empty loads every column of the list.
        /// </summary>
        public string[] Columns { get; set; }

        /// <summary>
        /// Columns whose values are always read from the database, never from the cache.
        /// </summary>
        public string[] NoCacheColumns { get; set; }

        /// <summary>
        /// Column with the code that names a record, and the column that names it among records
        /// with the same code.
        /// </summary>
        public string CloseCode { get; set; }

        public string CloseCodeUnique { get; set; }

        /// <summary>
        /// Column with the mark of a record.
        /// </summary>
        public string ColumnChecked { get; set; }

        /// <summary>
        /// SQL condition on the columns of the list, and the columns it refers to.
        /// </summary>
        public string FilterCondition { get; set; }

        public string[] FilterColumns { get; set; }

        /// <summary>
        /// Text the records are searched by (the value typed into the control the list is opened from).
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// Sort columns with the ascending flag, and the order used when none is chosen.
        /// </summary>
        public Tuple<string, bool>[] SortColumns { get; set; }

        public Tuple<string, bool>[] DefaultSortColumns { get; set; }

        /// <summary>
        /// Close codes of records left out of the list.
        /// </summary>
        public int[] ExLinks { get; set; }

        /// <summary>
        /// Load mode: null for the records, "list" for the records named by links,
        /// <see cref="Allabex.Core.DomainModels.Documents.DocumentListModes.CACHE"/> for the stamps
        /// of the records.
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// Stored procedure that gives the list instead of the object's own list procedure, and its
        /// input parameters by name (e.g. "@cMode").
        /// </summary>
        public string SPName { get; set; }

        public Allabex.Core.Collections.SerializableStringDictionary SPInputParams { get; set; }

        /// <summary>
        /// The output parameters of the procedure by name, with their starting values.
        /// </summary>
        public Allabex.Core.Collections.SerializableStringDictionary SPOutputParams { get; set; }

        /// <summary>
        /// How many result sets (cursors) the procedure returns.
        /// </summary>
        public int RefCursors { get; set; }

        /// <summary>
        /// Code of the service mode the list is read in (dbo.EXECUTE_SERVICE_MODES).
        /// </summary>
        public string CustomQueryMode { get; set; }
    }
}
