using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Validation;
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

        public PlannerEditModel()
        {
        }

        /// <summary>The model of the task <paramref name="identifier"/> over <paramref name="dataSource"/>, as the planner list asks for it.</summary>
        public PlannerEditModel(DataSource dataSource, PlannerEditIdentifier identifier)
        {
            DataSource = dataSource;
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        /// <summary>The entity of the task's list (PLANNER, as the planner list makes the model), which a saved task reloads.</summary>
        public EntityIdentifier EntityID { get; set; } = new EntityIdentifier("PLANNER");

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

        /// <summary>The description of the entity of the tasks (read by <see cref="Build"/>).</summary>
        public SvodEntity EntityDescription { get; private set; }

        /// <summary>The entity of the forms of the tasks (their rows by LINK_TIMING).</summary>
        public string FormsEntity
        {
            get { return "TIMING_FORMS"; }
        }

        /// <summary>
        /// Reads the description of the entity (dbo.svod_entity_get), the task
        /// <see cref="PlannerEditIdentifier.ScheduleLink"/> with its periods, users, forms, attributes of
        /// the forms and nodes of the tree (dbo.get_timing; empty tables for a new task; for a copy, those of the task
        /// <see cref="PlannerEditIdentifier.CopyLink"/> as new rows of the new task, its forms under new links) and the
        /// dictionary of the attributes (dbo.base_dictionary_get).
        /// </summary>
        public void Build(IBackgroundHandler bgHandler)
        {
            var entityID = EntityID != null ? EntityID.Value : "PLANNER";
            var entity = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = entityID,
                StoredProcedure = "dbo.svod_entity_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", entityID } }
            }).GetAwaiter().GetResult();
            EntityDescription = entity.Rows.Count == 0 ? new SvodEntity() : new SvodEntity
            {
                Title = entity.Rows[0]["title"] as string,
                CloseCode = entity.Rows[0]["close_code"] as string,
                TimeStamp = Convert.ToString(entity.Rows[0]["time_stamp"]),
                VisualSchema = entity.Rows[0]["visual_schema"] as string
            };
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "TIMING",
                StoredProcedure = "dbo.get_timing",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_timing_link", OutcomeIdentifier.CopyLink ?? OutcomeIdentifier.ScheduleLink } }
            }).GetAwaiter().GetResult();
            var forms = new Dictionary<object, int>();
            for (var i = 0; i < data.Tables.Count && i < TableNames.Length; i++)
            {
                data.Tables[i].TableName = TableNames[i];
                foreach (DataColumn column in data.Tables[i].Columns)
                    column.ReadOnly = false;
                if (OutcomeIdentifier.CopyLink == null)
                    continue;
                foreach (DataRow row in data.Tables[i].Rows)
                {
                    if (data.Tables[i].Columns.Contains("link_timing"))
                        row["link_timing"] = OutcomeIdentifier.ScheduleLink;
                    if (data.Tables[i].Columns.Contains("link_timing_form"))
                        row["link_timing_form"] = i == 3 ? forms[row["link_timing_form"]] = Allabex.Svod.Utils.Constants.SvodConstants.GetFakeLink() : forms[row["link_timing_form"]];
                    row.AcceptChanges();
                    row.SetAdded();
                }
            }
            ScheduleDescription = data.Tables[0];
            SchedulePeriods = data.Tables[1];
            ScheduleUsers = data.Tables[2];
            ScheduleForms = data.Tables[3];
            ScheduleFormsAttributes = data.Tables[4];
            ScheduleBudgetTree = data.Tables[5];
            AttributesDictionary = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "DICTIONARY_ATTRIBUTE",
                StoredProcedure = "dbo.base_dictionary_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", "DICTIONARY_ATTRIBUTE" }, { "v_date", null }, { "v_links", null } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>The description of the attribute of the form attribute row <paramref name="link"/> (from <see cref="AttributesDictionary"/>).</summary>
        public AttributeDescription GetAttributeDescription(int link)
        {
            var attributeLink = Convert.ToInt32(ScheduleFormsAttributes.Select(string.Format("[link] = {0}", link))[0]["LINK_ATTRIBUTE"]);
            return new AttributeDescription(AttributesDictionary.Select(string.Format("[LINK_ATTRIBUTE] = {0}", attributeLink))[0]);
        }

        /// <summary>
        /// Checks the task before the save: it must have a name, and every attribute of its forms a
        /// value; one result for the task and one for each form with an attribute left empty.
        /// </summary>
        public List<ObjectValidateResult> Validate(IBackgroundHandler bgHandler)
        {
            var results = new List<ObjectValidateResult>();
            var task = new ObjectValidateResult();
            var description = ScheduleDescription.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (description == null || string.IsNullOrWhiteSpace(Convert.ToString(description["NAME"])))
            {
                task.IsValid = false;
                task.Messages.Add("Не задано наименование задачи.");
            }
            results.Add(task);
            foreach (var form in ScheduleForms.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
            {
                var empty = ScheduleFormsAttributes.Select(string.Format("[link_timing_form] = {0}", form["LINK_TIMING_FORM"]))
                    .Where(a => a["value"] == DBNull.Value || string.IsNullOrEmpty(Convert.ToString(a["value"]))).ToList();
                if (empty.Count == 0)
                    continue;
                var result = new ObjectValidateResult { IsValid = false };
                foreach (var attribute in empty)
                    result.Messages.Add(string.Format("Форма {0}: не задано значение атрибута {1}.", form["LINK_FORM"], attribute["LINK_ATTRIBUTE"]));
                results.Add(result);
            }
            return results;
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
                SaveDataModel2.AddDeletedRows(changes, changed);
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
