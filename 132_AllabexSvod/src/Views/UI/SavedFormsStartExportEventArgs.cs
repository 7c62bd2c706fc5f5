using System.Collections.Generic;
using Allabex.Core.DomainModels;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's saved forms start export request.
    /// </summary>
    public class SavedFormsStartExportEventArgs : EventArgs
    {
        public object SavedForms { get; set; }

        public object PackToArchive { get; set; }

        public string Path { get; set; }

        public string RelativePath { get; set; }

        public bool WithChildren { get; set; }

        public object OneFile { get; set; }

        public object ExportFiles { get; set; }

        public int UniqueFileIndex { get; set; }

        public bool IsLastFile { get; set; }

        public bool AsyncChildExport { get; set; }

        public object ExportResult { get; set; }

        public IOutcomeInfo OutcomeInfo { get; set; }

        public List<int> SavedFormLinks { get; set; }

        public int Version { get; set; }

        public object ExeSelector { get; set; }
    }
}
