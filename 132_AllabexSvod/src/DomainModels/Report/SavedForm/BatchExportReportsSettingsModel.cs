using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the settings screen of the batch export of reports: the forms chosen to export
    /// (rows of the report generator's dictionary of forms), the export formats offered for each form
    /// (by form code), the print settings of the forms (one table per form code) and the budgets and
    /// organizations chosen in the budget tree. The settings are kept by the task, so it saves nothing.
    /// </summary>
    public class BatchExportReportsSettingsModel : ISimpleModel
    {
        public BatchExportReportsSettingsModel()
        {
            Forms = new DataTable("FORMS");
            Forms.Columns.Add("LINK_FORM", typeof(int));
            Forms.Columns.Add("CODE", typeof(string));
            Forms.Columns.Add("NAME", typeof(string));
            Forms.Columns.Add("EXPORT_FORMAT", typeof(object));
            Forms.Columns.Add("EXPORT_FORMAT_STR", typeof(string));
            ExportFormats = new Dictionary<string, DataTable>();
            PrintSettings = new DataSet("PRINT_SETTINGS");
            BudgetTree = new DataTable("BUDGET_TREE");
            BudgetTree.Columns.Add("LINK_BUDGET", typeof(int));
            BudgetTree.Columns.Add("LINK_ORGANIZATION", typeof(int));
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Forms chosen to export.</summary>
        public DataTable Forms { get; set; }

        /// <summary>Export formats offered for each form, by form code.</summary>
        public Dictionary<string, DataTable> ExportFormats { get; set; }

        /// <summary>Print settings of the forms: one table per form code.</summary>
        public DataSet PrintSettings { get; set; }

        /// <summary>Budgets and organizations chosen (rows with LINK_BUDGET and LINK_ORGANIZATION).</summary>
        public DataTable BudgetTree { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
