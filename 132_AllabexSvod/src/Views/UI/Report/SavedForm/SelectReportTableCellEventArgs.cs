using System.Data;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's select report table cell request.
    /// </summary>
    public class SelectReportTableCellEventArgs : EventArgs
    {
        public Allabex.Svod.Utils.Structures.ReportStruct.ColumnDescription ColumnDescription { get; set; }

        public int RowIndex { get; set; }

        public DataTable GroupTable { get; set; }

        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableCell ReportTableCell { get; set; }

        public Allabex.Core.Views.Abstract.HostContainer.IHostContainer HostContainer { get; set; }

        /// <summary>How the rows of the dictionary are offered for the cell.</summary>
        public Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDictItemSelectionSettings Settings { get; set; }
    }
}
