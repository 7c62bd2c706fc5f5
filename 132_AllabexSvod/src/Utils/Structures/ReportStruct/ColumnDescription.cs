namespace Allabex.Svod.Utils.Structures.ReportStruct
{
    /// <summary>
    /// A column of a table of a report form as its structure describes it: its key, link, name and title,
    /// its order (and its order on the screen), what it holds (data, a code, a group, the sidewall, the
    /// type of the value), the dictionary its values are picked from (a universal dictionary by link or
    /// a system dictionary by code) and the sub-table a cell of it opens.
    /// </summary>
    [Serializable]
    public class ColumnDescription
    {
        /// <summary>Key of the column (the name of its field in the data of the table).</summary>
        public string Key { get; set; }

        public int ColumnLink { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        /// <summary>Order of the column in the table.</summary>
        public byte Order { get; set; }

        /// <summary>Order of the column on the screen (0: as <see cref="Order"/>).</summary>
        public byte OrderVisible { get; set; }

        /// <summary>The column holds data (not a code of the row).</summary>
        public bool IsData { get; set; }

        /// <summary>The column is a part of the code of the row.</summary>
        public bool IsCode { get; set; }

        /// <summary>The column holds the group of the row.</summary>
        public bool IsGroup { get; set; }

        /// <summary>The column belongs to the sidewall (the heading columns of the rows).</summary>
        public bool IsSidewall { get; set; }

        /// <summary>The column holds text (else a number).</summary>
        public bool Type { get; set; }

        /// <summary>Link of the universal dictionary the values are picked from.</summary>
        public int? DictionLink { get; set; }

        /// <summary>Code of the system dictionary the values are picked from.</summary>
        public string SystemDictionCode { get; set; }

        /// <summary>Values are picked from a universal dictionary.</summary>
        public bool IsSelectableFromUniDict => DictionLink.HasValue && DictionLink.Value > 0;

        /// <summary>Values are picked from a system dictionary.</summary>
        public bool IsSelectableFromSystemDiction => !string.IsNullOrEmpty(SystemDictionCode);

        /// <summary>Order of the sub-table a cell of the column opens (null: none).</summary>
        public int? SubTable { get; set; }

        /// <summary>The fields of the structure of the column that have errors (none: null or empty).</summary>
        public System.Collections.Generic.List<string> ErrorFields { get; set; }

        /// <summary>The user's rights close the column.</summary>
        public bool IsBlockedByRights { get; set; }

        /// <summary>Why the column is closed for editing.</summary>
        public ColumnDescriptionDisableReason DisableReason { get; set; }

        /// <summary>Where the values of the column are picked from (a universal or a system dictionary).</summary>
        public ColumnDictionType ColumnDictionType { get; set; }

        /// <summary>The column of the system dictionary <see cref="SystemDictionCode"/> whose values the column takes.</summary>
        public string SystemDictionColName { get; set; }

        /// <summary>Order of the dictionary's column the sidewall column shows.</summary>
        public byte DictionColOrderSidewall { get; set; }

        /// <summary>Order of the dictionary's column the data column (brick) shows.</summary>
        public byte DictionColOrderBrick { get; set; }

        /// <summary>Length of the text of the column.</summary>
        public int Length { get; set; }

        /// <summary>The column is related to the dictionary's column of another column.</summary>
        public bool DictionRelation { get; set; }

        /// <summary>The values are checked against the dictionary (null: never set).</summary>
        public bool? DictionCheck { get; set; }

        /// <summary>The description was changed and is not saved yet.</summary>
        public bool HasChanges { get; set; }

        /// <summary>Takes the reason <paramref name="reason"/> off the reasons the column is closed for.</summary>
        public void RemoveDisableReason(ColumnDescriptionDisableReason reason)
        {
            DisableReason &= ~reason;
        }
    }
}
