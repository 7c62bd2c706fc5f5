using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's copy report table columns request.
    /// </summary>
    public class CopyReportTableColumnsEventArgs : EventArgs
    {
        public int SourceLink { get; set; }

        public List<int> DestinationLinks { get; set; }

        public List<int> SavedRowLinks { get; set; }
    }
}
