using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Import
{
    /// <summary>
    /// The model of the import of saved reports.
    /// </summary>
    public class SavedFormImportModel2 : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        private const string FORMAT_NOT_KNOWN = "The format of the exchange files of saved reports is not known.";

        /// <summary>What the import runs for (its key <see cref="SavedFormImportIdentifier.Guid"/> names the run).</summary>
        public SavedFormImportIdentifier Identifier { get; private set; }

        /// <summary>The reports found in the files: the first table, one row per report.</summary>
        public Allabex.Svod.DomainModels.EOD.SavedForm.SavedFormImportModel.SavedFormImportOutcome Outcome { get; } = new Allabex.Svod.DomainModels.EOD.SavedForm.SavedFormImportModel.SavedFormImportOutcome();

        public SavedFormImportSettings ImportSettings { get; } = new SavedFormImportSettings();

        /// <summary>The print options of the reports to import (null: none read).</summary>
        public object OptionsTree { get; private set; }

        /// <summary>The values of the print options the user chose.</summary>
        public object OptionsOutcomeData { get; private set; }

        /// <summary>Whether the reports to import have print options to choose.</summary>
        public bool HasOptions
        {
            get { return OptionsTree != null; }
        }

        /// <summary>The import runs for <paramref name="identifier"/> from now on.</summary>
        public void ModifyOutcomeIdentifier(SavedFormImportIdentifier identifier)
        {
            Identifier = identifier;
        }

        /// <summary>Reads the files <paramref name="files"/> (unpacked into <paramref name="tempDir"/>) and finds the reports they hold.</summary>
        public DataSet AnalyzeFiles(IBackgroundHandler bgHandler, List<string> files, object exeSelector, string tempDir)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        /// <summary>Reads the print options of the reports <paramref name="savedFormLinks"/> of the files.</summary>
        public void ReadOptions(List<int> savedFormLinks)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        /// <summary>Keeps the values <paramref name="table"/> the user chose for the print options <paramref name="optionsLinks"/>.</summary>
        public void FillOptions(List<int> optionsLinks, DataTable table)
        {
            OptionsOutcomeData = table;
        }

        /// <summary>Turns the reports <paramref name="savedFormLinks"/> of the files into the data of saved forms.</summary>
        public object TransformData(List<int> savedFormLinks)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }

        /// <summary>Saves the transformed reports; the protocol.</summary>
        public StringBuilder SaveData(IBackgroundHandler bgHandler, List<int> savedFormLinks, object transformedData)
        {
            throw new NotSupportedException(FORMAT_NOT_KNOWN);
        }
    }
}
