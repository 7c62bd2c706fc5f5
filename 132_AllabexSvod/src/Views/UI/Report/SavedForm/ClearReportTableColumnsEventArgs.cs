using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's clear report table columns request.
    /// </summary>
    public class ClearReportTableColumnsEventArgs : EventArgs
    {
        public int ColumnLink { get; set; }

        public List<int> SavedRowLinks { get; set; }
    }
}
