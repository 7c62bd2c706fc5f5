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
    }
}
