/*
 * Carries the position of one cell for an analyze request: its saved form, table, group, column
 * and row, given as links and, for rows and groups, also as codes.
 */
namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's cell analyze request.
    /// </summary>
    public class CellAnalyzeEventArgs : EventArgs
    {
        public int SavedFormLink { get; set; }

        public int DictionRowLink { get; set; }

        public int TableLink { get; set; }

        public int GroupLink { get; set; }

        public int ColumnLink { get; set; }

        public string RowCode { get; set; }

        public string GroupCode { get; set; }

        public int SavedRowLink { get; set; }
    }
}
