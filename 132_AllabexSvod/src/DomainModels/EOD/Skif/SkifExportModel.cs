using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.Skif
{
    /// <summary>
    /// The model of the export of reports from the Skif BP database.
    /// </summary>
    public class SkifExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Where the reports are read from and written to.</summary>
        public SkifExportSettings Settings { get; } = new SkifExportSettings();

        /// <summary>The reports of the Skif BP database last loaded (null: not loaded).</summary>
        public System.Data.DataTable SkifReports { get; set; }

        /// <summary>
        /// Writes the reports <paramref name="ids"/> of the Skif BP database in the format <paramref name="format"/>
        /// to <see cref="SkifExportSettings.SaveCatalog"/> and gives the protocol of the run.
        /// </summary>
        public System.Text.StringBuilder ExportReports(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, object ids, object format)
        {
            throw new System.NotSupportedException("The data base of SKIF (an outside system) and its export formats are shown in no file.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
