using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Export
{
    /// <summary>
    /// The model of the list of the saved reports to export.
    /// </summary>
    public class SavedFormExportShowListModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Background command: the code of the file of the export format (parameters: the format).</summary>
        public bool GetExportFormat(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            throw new System.NotSupportedException("The code of the file of an export format of saved reports is shown in no file.");
        }

        /// <summary>Background command: exports the rows to XML (parameters: rows, folder, archive, version).</summary>
        public bool Export(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            throw new System.NotSupportedException("The XML format saved reports are exported in is shown in no file.");
        }

        /// <summary>Background command: exports the rows to an Excel file (parameters: rows, file, -1, archive).</summary>
        public bool ExportInternal(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            throw new System.NotSupportedException("The Excel format saved reports are exported in is shown in no file.");
        }

        /// <summary>Background command: exports the rows in the control sums format (parameters: rows, folder, archive, version).</summary>
        public bool ExportSvodKS(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            throw new System.NotSupportedException("The control sums format saved reports are exported in is shown in no file.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
