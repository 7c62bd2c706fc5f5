using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the creation of reports (saved forms) for a task, budget, organization and period: the
    /// form the user works on, the dictionary of the task attributes and, for each form, the table the
    /// user edits its attributes in.
    /// </summary>
    public class ReportCreationModel : ISimpleModel
    {
        private const string LOAD_NOT_KNOWN = "Таблицы и атрибуты формы загружаются процедурами сервера, которые не называет ни один файл";

        private readonly Dictionary<int, DataTable> m_attributeEditTables = new Dictionary<int, DataTable>();

        public ReportCreationModel()
        {
        }

        public ReportCreationModel(ReportCreationIdentifier identifier)
        {
            Identifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the creation was opened for.</summary>
        public ReportCreationIdentifier Identifier { get; set; }

        /// <summary>The form the user works on.</summary>
        public int ActiveFormLink { get; set; }

        /// <summary>The dictionary of the task attributes (LINK_ATTRIBUTE, LINK_DICTION, ...).</summary>
        public DataTable AttributesDictionary { get; set; }

        /// <summary>The day the reports are created on (the end of the period of the identifier).</summary>
        public System.DateTime PeriodDate { get; set; }

        /// <summary>The managers of the task attributes of the forms whose attributes are loaded, by form.</summary>
        public Dictionary<int, Allabex.Svod.Utils.Structures.Dictionary.SystemDictions.FormAttributesManager> FormsManagers { get; } =
            new Dictionary<int, Allabex.Svod.Utils.Structures.Dictionary.SystemDictions.FormAttributesManager>();

        /// <summary>The table the user edits the attributes of the form in; null before they are loaded.</summary>
        public DataTable GetAttributeEditTable(int formLink)
        {
            DataTable table;
            return m_attributeEditTables.TryGetValue(formLink, out table) ? table : null;
        }

        /// <summary>
        /// The table the attributes of the form <paramref name="formLink"/> are edited in among the tables of <paramref name="data"/>
        /// (named as <see cref="Allabex.Svod.DomainModels.Report.SavedForm.ReportNewTaskModel.GetAttributeEditTableName"/> names it); null when it has none.
        /// </summary>
        public static DataTable GetAttributeEditTable(DataSet data, int formLink)
        {
            var name = Allabex.Svod.DomainModels.Report.SavedForm.ReportNewTaskModel.GetAttributeEditTableName(formLink);
            return data != null && data.Tables.Contains(name) ? data.Tables[name] : null;
        }

        /// <summary>
        /// The rows of the attribute tables the creation shows, by the name of the table
        /// (<see cref="Allabex.Svod.Utils.Structures.Report.SavedForm.ReportAttributesManager.GetAttributeTableName"/>).
        /// </summary>
        public Dictionary<string, List<DataRow>> VisibleAttributeRows { get; } = new Dictionary<string, List<DataRow>>();

        /// <summary>Whether the creation shows one row of the attributes of the form <paramref name="formLink"/>.</summary>
        public bool IsOneRowVisible(int formLink)
        {
            List<DataRow> rows;
            return VisibleAttributeRows.TryGetValue(Allabex.Svod.Utils.Structures.Report.SavedForm.ReportAttributesManager.GetAttributeTableName(formLink), out rows)
                && rows.Count == 1;
        }

        /// <summary>The rows of the attributes of the form <paramref name="formLink"/> (one report each); null before they are loaded.</summary>
        public List<DataRow> GetAttributeDataRows(int formLink)
        {
            var table = GetAttributeEditTable(formLink);
            return table == null ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.Cast<DataRow>(table.Rows),
                r => r.RowState != DataRowState.Deleted));
        }

        /// <summary>The form <paramref name="formLink"/> of the dictionary of report forms (dbo.get_dict_forms); null when there is none.</summary>
        public DataRow GetFormRow(int formLink)
        {
            var forms = Allabex.Svod.DomainModels.Abstract.LoadDataModel2.GetDictForms(null, formLink,
                new Allabex.Svod.DomainModels.Abstract.LoadDataContext2(DataSource));
            return forms.Rows.Count > 0 ? forms.Rows[0] : null;
        }

        /// <summary>The name of the image of the window of the creation. Which image it shows is shown in no part.</summary>
        public static string GetIcon(ReportCreationIdentifier identifier)
        {
            throw new System.NotSupportedException("Which image the window of the creation of reports shows is shown in no part.");
        }

        /// <summary>The title of the window of the creation. Which title it shows is shown in no part.</summary>
        public static string GetTitle(ReportCreationIdentifier identifier)
        {
            throw new System.NotSupportedException("Which title the window of the creation of reports shows is shown in no part.");
        }

        /// <summary>Loads the tables of the form.</summary>
        public void LoadFormTables(IBackgroundHandler bgHandler, int formLink)
        {
            throw new System.NotSupportedException(LOAD_NOT_KNOWN);
        }

        /// <summary>Loads the tables and the task attributes of the form (the table the user edits them in).</summary>
        public void LoadFormTablesAndAttributes(IBackgroundHandler bgHandler, int formLink)
        {
            throw new System.NotSupportedException(LOAD_NOT_KNOWN);
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>
        /// A saved report's row for the report of the form <paramref name="formLink"/> to be created for the period,
        /// budget and organization given (<paramref name="suffix"/> tells apart the reports of one form's attribute rows).
        /// </summary>
        public Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations.MainSavedFormsRow CreateSavedFormRow(
            Allabex.Svod.Utils.Structures.Report.SavedForm.Period period, int budgetLink, int organizationLink, int formLink, bool value, string suffix)
        {
            throw new System.NotSupportedException("The making of a saved report's row for its creation is shown in no part");
        }

        /// <summary>Creates the reports of the rows <paramref name="rows"/>, handing each created row to <paramref name="processRow"/>.</summary>
        public void ProcessMainSavedFormRows(IEnumerable<Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations.MainSavedFormsRow> rows,
            System.Action<Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations.MainSavedFormsRow> processRow)
        {
            throw new System.NotSupportedException("The creation of the reports of saved reports' rows is shown in no part");
        }

        /// <summary>Creates the report of the row <paramref name="row"/>; the view state it opens with (its form code and attributes).</summary>
        public Allabex.Svod.Views.ViewStates.ReportViewState CreateReport(Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations.MainSavedFormsRow row)
        {
            throw new System.NotSupportedException("The creation of the report of a saved report's row is shown in no part");
        }
    }
}
