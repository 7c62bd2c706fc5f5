using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the structure of a report form (the form designer): what it was opened for (a new
    /// form is copied from <see cref="CopyLink"/>), the tables of the form's description (the form, its
    /// print forms, the attributes of the form, its tables and columns, the fills, the budgets, the
    /// static cells, the autofill, the files, the formats) and the dictionary of the attributes.
    /// </summary>
    public class ReportStructModel : ISimpleModel
    {
        public ReportStructModel()
        {
        }

        public ReportStructModel(ReportStructIdentifier identifier)
        {
            OutcomeIdentifier = identifier;
            CopyLink = identifier != null ? identifier.LinkCopyFrom : null;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the designer was opened for.</summary>
        public ReportStructIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The form a new one is copied from (null once copied).</summary>
        public int? CopyLink { get; set; }

        /// <summary>The form is exported to the data source it is made in.</summary>
        public bool IsExport2DataSource { get; set; }

        /// <summary>The form is in development.</summary>
        public bool IsDevelop { get; set; }

        /// <summary>Delete without asking.</summary>
        public bool ForceDelete { get; set; }

        public DataTable TabForm { get; set; }

        public DataTable TabFormPrint { get; set; }

        public DataTable TabAttributeTable { get; set; }

        public DataTable TabAttributeFormSelf { get; set; }

        public DataTable TabAttributeForm { get; set; }

        public DataTable TabAttributeCol { get; set; }

        public DataTable TabColFill { get; set; }

        public DataTable TabColBudget { get; set; }

        public DataTable TabCellStatic { get; set; }

        public DataTable TabAutofill { get; set; }

        public DataTable TabFiles { get; set; }

        public DataTable FormatDescription { get; set; }

        public DataTable FormatList { get; set; }

        public DataTable AttributesDictionary { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
