using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm
{
    /// <summary>
    /// The model of the import of saved reports from the files of the document exchange: the analysis
    /// of the files (the reports they hold and how each is imported, <see cref="ImportOptions"/>), the
    /// check of each report and the saving of the chosen ones.
    /// </summary>
    public class SavedFormImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public SavedFormImportIdentifier OutcomeIdentifier { get; set; }

        /// <summary>What the analysis found: the reports of the files (empty before an analysis).</summary>
        public SavedFormImportOutcome Outcome { get; } = new SavedFormImportOutcome();

        /// <summary>How each report found is imported: one row per report (LINK_IMPORT_SAVED_FORM; after saving LINK_SAVED_FORM and STATUS_TYPE).</summary>
        public DataTable ImportOptions => Outcome.Data != null && Outcome.Data.Tables.Count > 0 ? Outcome.Data.Tables[0] : null;

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Starts a new import run: nothing analysed yet.</summary>
        public void Build(IBackgroundHandler bgHandler)
        {
            Outcome.Data = null;
        }

        /// <summary>Reads the files <paramref name="files"/> (unpacked into <paramref name="tempDir"/>) and finds the reports they hold.</summary>
        public DataSet AnalyzeFiles(IBackgroundHandler bgHandler, List<string> files, object exeSelector, string tempDir)
        {
            throw new NotSupportedException("The format of the exchange files of saved reports is not known.");
        }

        /// <summary>Whether the report of <paramref name="row"/> may be imported.</summary>
        public bool ValidateRow(DataRow row)
        {
            throw new NotSupportedException("The format of the exchange files of saved reports is not known.");
        }

        /// <summary>Why the report of <paramref name="row"/> may not be imported.</summary>
        public string CreateDetails(DataRow row)
        {
            throw new NotSupportedException("The format of the exchange files of saved reports is not known.");
        }

        /// <summary>Saves the reports <paramref name="links"/>; the protocol of the saving.</summary>
        public string SaveData(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("The format of the exchange files of saved reports is not known.");
        }

        /// <summary>The heading line of the protocol of an import step.</summary>
        /// <summary>Imports the saved reports of the Excel file <paramref name="file"/> (<paramref name="tempDir"/>: the folder of the temporary files).</summary>
        public static SavedFormImportResult ImportExcelFiles(DataSource dataSource, IBackgroundHandler bgHandler, string file, string tempDir)
        {
            throw new NotSupportedException("The format of the Excel files of saved reports is not known.");
        }

        public static string ProtocolSource(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("The form of the import protocol is not known.");
        }

        /// <summary>What the analysis of the import files found.</summary>
        public class SavedFormImportOutcome
        {
            public DataSet Data { get; set; }
        }

        /// <summary>The result of an import run: the reports found, the reports saved, and the protocol.</summary>
        public class SavedFormImportResult
        {
            public List<int> SavedFormLinks { get; set; }

            public List<int> AllSavedSavedFormLinks { get; set; }

            public System.Text.StringBuilder Protocol { get; set; }
        }
    }
}
