using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainModels.EOD.SavedForm
{
    /// <summary>
    /// The model of the list of saved reports to export to the files of the electronic document
    /// exchange, and of their export (as the export context says).
    /// </summary>
    public class SavedFormExportModel : BaseDictionaryModel
    {
        private const string FORMAT_NOT_KNOWN = "The formats of the electronic documents of saved reports are not known.";

        public SavedFormExportModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The data sources the reports are read from.</summary>
        public SvodDataSourcesMap DataSourcesMap { get; set; }

        /// <summary>Loads the list of the reports of the identifier (as <see cref="BaseDictionaryModel.Build"/>, without blocking).</summary>
        public Task BuildAsync(object parameters = null, CancellationToken cancellationToken = default)
        {
            return ReloadAsync(Identifier, cancellationToken);
        }

        /// <summary>The data of the reports and their children to export (an export done by parts).</summary>
        public DataSet GetSavedFormsExportData(IBackgroundHandler bgHandler, SavedFormsExportContext context)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        /// <summary>Exports the reports of the context; the protocol and the files made.</summary>
        public SavedFormsExportResult ExportSavedForms(IBackgroundHandler bgHandler, SavedFormsExportContext context)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        /// <summary>Exports the reports of the context from the data source.</summary>
        public static SavedFormsExportResult ExportReport(IBackgroundHandler bgHandler, DataSource dataSource, SavedFormsExportContext context)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        public Task<SavedFormsExportResult> ExportReportAsync(SavedFormsExportContext context, CancellationToken cancellationToken)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        /// <summary>What to export and how.</summary>
        public class SavedFormsExportContext
        {
            public List<SavedFormOpenInfo> SavedForms { get; set; }

            /// <summary>The format of the files.</summary>
            public Allabex.Svod.Utils.Constants.SavedFormExportFormatType ExportFormat { get; set; }

            public bool PackToArchive { get; set; }

            /// <summary>The folder the files are written to.</summary>
            public string Path { get; set; }

            public string RelativePath { get; set; }

            public SavedFormsWithChildren WithChildren { get; set; }

            /// <summary>Whether all reports go into one file.</summary>
            public bool OneFile { get; set; }

            public bool ExportFiles { get; set; }

            public int UniqueFileIndex { get; set; }

            public bool IsLastFile { get; set; }

            public bool AddFileNumToFileName { get; set; }

            /// <summary>Whether the files are made to be signed.</summary>
            public bool ForEDS { get; set; }
        }

        /// <summary>What an export made.</summary>
        public class SavedFormsExportResult
        {
            /// <summary>The protocol of the export (HTML).</summary>
            public string Protocol { get; set; }

            public List<string> CreatedFiles { get; set; }

            public string ExportedFile { get; set; }

            /// <summary>The documents made, one per report.</summary>
            public List<ExportedDocument> ExportedDocuments { get; set; } = new List<ExportedDocument>();
        }

        /// <summary>A document an export made.</summary>
        public class ExportedDocument
        {
            /// <summary>The file of the document.</summary>
            public string FileName { get; set; }

            /// <summary>What the document holds (its first row: ORGANIZATION_CODE, the organisation of the report).</summary>
            public DataTable ExportInfo { get; set; }
        }
    }
}
