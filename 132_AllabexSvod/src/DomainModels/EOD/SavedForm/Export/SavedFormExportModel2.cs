using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Export
{
    /// <summary>
    /// The model of the export of saved reports: the transform of the reports into the documents of
    /// the document exchange, their writing to files and the protocol (as <see cref="SavedFormExportModel"/> does them).
    /// </summary>
    public class SavedFormExportModel2 : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The identifier the export was opened with (its Guid keys the progress messages).</summary>
        public SavedFormsDictionaryIdentifier Identifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        public List<SvodEODDocument> TransformData(IOutcomeInfo outcomeInfo, List<int> savedFormLinks, SavedFormExportFormatType exportType, int version, string path, object packToArchive)
        {
            return SavedFormExportModel.TransformData(outcomeInfo, savedFormLinks, exportType, version, path, packToArchive);
        }

        public void WriteToFile(List<SvodEODDocument> documents, string path, object packToArchive, object exeSelector)
        {
            SavedFormExportModel.WriteToFile(documents, path, packToArchive, exeSelector);
        }

        public string CreateExportReport(IOutcomeInfo outcomeInfo, List<SvodEODDocument> documents, string relativePath)
        {
            return SavedFormExportModel.CreateExportReport(outcomeInfo, documents, relativePath);
        }

        /// <summary>Exports the saved report <paramref name="savedFormLink"/> in the format to the file <paramref name="fileName"/>.</summary>
        public static void ExportReport(DataSource dataSource, int savedFormLink, string fileName, SavedFormExportFormatType exportType, object exeSelector)
        {
            throw new NotSupportedException("The formats of the electronic documents of saved reports are not known.");
        }
    }
}
