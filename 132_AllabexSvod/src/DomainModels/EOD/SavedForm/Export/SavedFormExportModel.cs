using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.EOD;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Export
{
    /// <summary>
    /// The model of the export of saved reports to the electronic documents of the document exchange
    /// (run by script, or in one go by the static methods): the transform of the reports into
    /// documents, their writing to files and the protocol of the export.
    /// </summary>
    public class SavedFormExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the script was started for (the import's or export's identifier).</summary>
        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The script: its root's child elements are the steps ("bricks"), run one after the other.</summary>
        public System.Xml.Linq.XDocument ImportScript { get; set; }

        /// <summary>The step of <see cref="ImportScript"/> that runs now (null: none started yet).</summary>
        public System.Xml.Linq.XElement CurrentStep { get; set; }

        /// <summary>The documents the steps work on.</summary>
        public Allabex.Core.EOD.Models.EodOutcome Outcome { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Turns the saved reports <paramref name="savedFormLinks"/> into electronic documents of the format <paramref name="exportType"/>, version <paramref name="version"/>.</summary>
        public static List<SvodEODDocument> TransformData(IOutcomeInfo outcomeInfo, List<int> savedFormLinks, SavedFormExportFormatType exportType, int version, string path, object packToArchive)
        {
            throw new NotSupportedException("The formats of the electronic documents of saved reports are not known.");
        }

        /// <summary>Writes the documents to files under <paramref name="path"/> (packed into an archive by the chosen program when asked).</summary>
        public static void WriteToFile(List<SvodEODDocument> documents, string path, object packToArchive, object exeSelector)
        {
            throw new NotSupportedException("The formats of the electronic documents of saved reports are not known.");
        }

        /// <summary>The protocol (HTML) of the export of the documents, with their files under <paramref name="relativePath"/>.</summary>
        public static string CreateExportReport(IOutcomeInfo outcomeInfo, List<SvodEODDocument> documents, string relativePath)
        {
            throw new NotSupportedException("The form of the protocol of the export of saved reports is not known.");
        }
    }
}
