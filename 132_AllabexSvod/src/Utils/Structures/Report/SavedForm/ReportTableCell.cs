namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A cell of a table of a saved form: its row (the saved row, the row of the dictionary and its code,
    /// the group of the row) and its column (key and description).
    /// </summary>
    [Serializable]
    public class ReportTableCell
    {
        /// <summary>Link of the saved row (null: a row not saved yet).</summary>
        public int? SavedRowLink { get; set; }

        /// <summary>Link of the row of the dictionary of rows.</summary>
        public int DictionRowLink { get; set; }

        /// <summary>Code of the row.</summary>
        public string RowCode { get; set; }

        /// <summary>Link of the group (the row of the dictionary) the row belongs to.</summary>
        public int? DictionGroupLink { get; set; }

        /// <summary>Key of the column.</summary>
        public string ColumnKey { get; set; }

        /// <summary>Description of the column.</summary>
        public Allabex.Svod.Utils.Structures.ReportStruct.ColumnDescription Column { get; set; }
    }
}
