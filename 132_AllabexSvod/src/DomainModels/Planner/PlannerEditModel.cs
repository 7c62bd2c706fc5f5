using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Planner
{
    /// <summary>
    /// The model of the editor of a task of the planner (timing): its description, periods,
    /// users, forms with their attributes and the nodes of the tree of organisations and budgets
    /// it covers, with the check-sum groups that fill its forms. The changes are saved by
    /// dbo.save_timing (planner.sql).
    /// </summary>
    public class PlannerEditModel : ISimpleModel
    {
        /// <summary>The names the saved tables get, in the order of the model's tables.</summary>
        private static readonly string[] TableNames = { "TIMING", "TIMING_PERIODS", "TIMING_USERS", "TIMING_FORMS", "TIMING_FORMS_ATTRIBUTES", "TIMING_BUDGET_TREE" };

        private readonly LoadDataProxy m_loadDataProxy = new LoadDataProxy();

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public PlannerEditIdentifier OutcomeIdentifier { get; set; }

        public DataTable ScheduleDescription { get; set; }

        public DataTable SchedulePeriods { get; set; }

        public DataTable ScheduleUsers { get; set; }

        public DataTable ScheduleForms { get; set; }

        /// <summary>The attributes of the task's forms (link, link_timing_form, LINK_ATTRIBUTE, value).</summary>
        public DataTable ScheduleFormsAttributes { get; set; }

        public DataTable ScheduleBudgetTree { get; set; }

        /// <summary>The dictionary of the attributes the forms may have.</summary>
        public DataTable AttributesDictionary { get; set; }

        /// <summary>The check-sum groups that fill the forms (LINK_FORM), as read by <see cref="ReadAutoFillKS"/>.</summary>
        public DataTable AutofillForms { get; private set; }

        /// <summary>
        /// Reads the check-sum groups that fill the form <paramref name="formLink"/> into
        /// <see cref="AutofillForms"/> (those of the form read before are replaced).
        /// </summary>
        public void ReadAutoFillKS(IBackgroundHandler bgHandler, int formLink)
        {
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "TIMING_AUTOFILL_KS",
                StoredProcedure = "dbo.get_timing_autofill_ks",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "form_link", formLink } }
            }).GetAwaiter().GetResult();
            var groups = data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
            if (AutofillForms == null)
            {
                AutofillForms = groups.Clone();
                AutofillForms.TableName = "AUTOFILL_FORMS";
            }
            foreach (var row in AutofillForms.Select($"[LINK_FORM] = {formLink}"))
                AutofillForms.Rows.Remove(row);
            AutofillForms.Merge(groups, false, MissingSchemaAction.Add);
        }

        /// <summary>
        /// Copies the attributes of the task's form <paramref name="linkForm"/> to a new form of the
        /// task (a new, negative link), which is returned.
        /// </summary>
        public int CopyFormAttributes(int linkForm)
        {
            var newLink = -1;
            foreach (DataRow row in ScheduleForms.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row["LINK_TIMING_FORM"] != DBNull.Value)
                    newLink = Math.Min(newLink, Convert.ToInt32(row["LINK_TIMING_FORM"]) - 1);
            }
            var source = ScheduleForms.Select($"[LINK_TIMING_FORM] = {linkForm}");
            if (source.Length > 0)
            {
                var copy = ScheduleForms.NewRow();
                copy.ItemArray = source[0].ItemArray;
                copy["LINK_TIMING_FORM"] = newLink;
                ScheduleForms.Rows.Add(copy);
            }
            foreach (var row in ScheduleFormsAttributes.Select($"[link_timing_form] = {linkForm}"))
            {
                var copy = ScheduleFormsAttributes.NewRow();
                copy.ItemArray = row.ItemArray;
                copy["link_timing_form"] = newLink;
                ScheduleFormsAttributes.Rows.Add(copy);
            }
            return newLink;
        }

        /// <summary>Saves the changes of the task's tables (dbo.save_timing).</summary>
        public ISaveResult Save(object saveParameters)
        {
            var tables = new[] { ScheduleDescription, SchedulePeriods, ScheduleUsers, ScheduleForms, ScheduleFormsAttributes, ScheduleBudgetTree };
            var changes = new DataSet();
            foreach (var table in tables)
            {
                var changed = table?.GetChanges();
                if (changed == null)
                    continue;
                changed.TableName = TableNames[Array.IndexOf(tables, table)];
                changes.Tables.Add(changed);
            }
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                StoredProcedure = "dbo.save_timing",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "timing_link", OutcomeIdentifier.ScheduleLink } },
                SaveData = changes
            }).GetAwaiter().GetResult();
            if (result.ErrorID == 0)
            {
                foreach (var table in tables)
                    table?.AcceptChanges();
            }
            return result;
        }
    }
}
