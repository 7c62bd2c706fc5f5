/*
 * Carries one export of saved reports between a view and its handler. It holds the reports, the
 * target path, packing to an archive, how child reports are handled, the format, and per-file
 * state such as UniqueFileIndex and IsLastFile. ExportResult and OutcomeInfo have setters, so
 * results can be written back into the same object.
 */
using System.Collections.Generic;
using Allabex.Core.DomainModels;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's saved forms start export request.
    /// </summary>
    public class SavedFormsStartExportEventArgs : EventArgs
    {
        public List<SavedFormOpenInfo> SavedForms { get; set; }

        public bool PackToArchive { get; set; }

        public string Path { get; set; }

        public string RelativePath { get; set; }

        public SavedFormsWithChildren WithChildren { get; set; }

        public bool OneFile { get; set; }

        public bool ExportFiles { get; set; }

        public int UniqueFileIndex { get; set; }

        public bool IsLastFile { get; set; }

        public bool AsyncChildExport { get; set; }

        public object ExportResult { get; set; }

        public IOutcomeInfo OutcomeInfo { get; set; }

        /// <summary>
        /// This list of links is kept apart from SavedForms, and nothing here keeps the two lists
        /// in step.
        /// </summary>
        public List<int> SavedFormLinks { get; set; }

        public int Version { get; set; }

        public SavedFormExportFormatType ExportType { get; set; }

        public object ExeSelector { get; set; }
    }
}
