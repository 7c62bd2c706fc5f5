using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of a table of a saved form: what it was opened for, the report it belongs to, the
    /// description of the table, the data the user edits, the active group of rows and the column of
    /// the codes of the groups.
    /// </summary>
    public class ReportTableModel : ISimpleModel
    {
        /// <summary>The entity the model of the report of a table is kept under.</summary>
        private const string REPORT_ENTITY_ID = "REPORT_FORM";

        public ReportTableModel()
        {
        }

        public ReportTableModel(ReportTableIdentifier identifier)
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the table was opened for.</summary>
        public ReportTableIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The model of the report the table belongs to.</summary>
        public ReportModel ReportModel { get; set; }

        public TableDescription TableDescription { get; set; }

        /// <summary>The data of the table the user edits.</summary>
        public DataTable ReportEditTable { get; set; }

        /// <summary>The group of rows the user works in (null: none).</summary>
        public ReportTableGroup ActiveGroup { get; set; }

        /// <summary>The column that holds the codes of the groups.</summary>
        public ColumnDescription GroupCodeColumn { get; set; }

        /// <summary>
        /// The key of the open model of the report of the saved form <paramref name="savedFormLink"/>;
        /// null when its screen is not open.
        /// </summary>
        public static ModelKey GetReportModelKey(int savedFormLink)
        {
            return ModelSeeker.FindModelKey<ReportModel>(
                key => key.OutcomeID is ReportIdentifier && ((ReportIdentifier)key.OutcomeID).SavedFormLink == savedFormLink,
                REPORT_ENTITY_ID);
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
