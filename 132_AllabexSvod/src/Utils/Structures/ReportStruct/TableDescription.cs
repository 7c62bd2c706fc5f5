using System.Collections.Generic;

namespace Allabex.Svod.Utils.Structures.ReportStruct
{
    /// <summary>
    /// A table of a report form as its structure describes it: its link, order (a sub-table is opened by
    /// its order), name and title, the dictionaries of its groups and of its sidewall (the heading
    /// columns of its rows) and its columns.
    /// </summary>
    [Serializable]
    public class TableDescription
    {
        public TableDescription()
        {
            Columns = new List<ColumnDescription>();
        }

        public int TableLink { get; set; }

        /// <summary>Order of the table in the form.</summary>
        public int Order { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        /// <summary>Link of the dictionary of the groups of rows (null: the table has no groups).</summary>
        public int? GroupDictionLink { get; set; }

        /// <summary>Link of the dictionary of the sidewall (null: the table has no sidewall dictionary).</summary>
        public int? SidewallDictionLink { get; set; }

        /// <summary>The table was deleted from the form's structure (and is not saved yet).</summary>
        public bool WasDeleted { get; set; }

        public List<ColumnDescription> Columns { get; set; }
    }
}
