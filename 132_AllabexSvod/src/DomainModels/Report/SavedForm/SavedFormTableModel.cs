using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of a table of a saved form shown as a list: the records of the table, what it was opened
    /// for, its columns, the active group of rows and how the table is shown (as html, a transform table).
    /// </summary>
    public class SavedFormTableModel : BaseDictionaryModel
    {
        public SavedFormTableModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            Columns = new List<ColumnDescription>();
        }

        /// <summary>What the table was opened for.</summary>
        public new SavedFormTableIdentifier OutcomeIdentifier => ((BaseModel)this).Identifier as SavedFormTableIdentifier;

        /// <summary>The columns of the table.</summary>
        public List<ColumnDescription> Columns { get; set; }

        /// <summary>The group of rows the user works in (null: none).</summary>
        public ReportTableGroup ActiveGroup { get; set; }

        /// <summary>The table is shown as html.</summary>
        public bool IsHtmlTable { get; set; }

        /// <summary>The table is a transform table (its rows are made from the sidewall and the groups).</summary>
        public bool IsTransformTable { get; set; }

        /// <summary>
        /// The filters (each a condition on the dictionary's rows) the dictionary filter <paramref name="dictFilter"/> of an attribute
        /// or a column makes for a cell of <paramref name="row"/> of a saved form, with the attributes <paramref name="attributes"/>
        /// and the values <paramref name="additionalParams"/> (PERIOD, LINK_ORGANIZATION, LINK_BUDGET, DATASOURCE) it may name.
        /// How such a filter is written and evaluated is shown in no part, so this refuses.
        /// </summary>
        public static List<string> GetColumnDictionaryFilters(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, object savedFormModel, object tableModel,
            System.Data.DataTable attributes, object dictFilter, System.Data.DataRow row, Dictionary<string, object> additionalParams = null)
        {
            throw new System.NotSupportedException("How the dictionary filter of an attribute is written and evaluated is shown in no part.");
        }
    }
}
