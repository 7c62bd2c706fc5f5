using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Data of the view's create batch export request.
    /// </summary>
    public class CreateBatchExportEventArgs : EventArgs
    {
        public string Path { get; set; }

        public BatchExportSettings Settings { get; set; }

        public IEnumerable<int> FormLinks { get; set; }

        /// <summary>The forms of the export.</summary>
        public List<Allabex.Svod.Utils.Structures.ReportStruct.FormInfo> Forms { get; set; }
    }
}
