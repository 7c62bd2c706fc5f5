using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of a table of a saved form of the second generation: what it was opened for, the
    /// report it belongs to, the data the user edits and the active group of rows.
    /// </summary>
    public class ReportTableModel2 : ISimpleModel
    {
        public ReportTableModel2()
        {
        }

        public ReportTableModel2(ReportTableIdentifier2 identifier)
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the table was opened for.</summary>
        public ReportTableIdentifier2 OutcomeIdentifier { get; set; }

        /// <summary>The model of the report the table belongs to.</summary>
        public ReportModel2 ReportModel { get; set; }

        /// <summary>The data of the table the user edits.</summary>
        public DataTable ReportEditTable { get; set; }

        /// <summary>The group of rows the user works in (null: none).</summary>
        public ReportTableGroup ActiveGroup { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
