using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Data of the view's load batch export information request.
    /// </summary>
    public class LoadBatchExportInformationEventArgs : EventArgs
    {
        public List<int> FormLinks { get; set; }

        /// <summary>The forms of the export.</summary>
        public List<Allabex.Svod.Utils.Structures.ReportStruct.FormInfo> Forms { get; set; }
    }
}
