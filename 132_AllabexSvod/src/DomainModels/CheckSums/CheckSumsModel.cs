using System;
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
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the list of control-sum rule groups and their rules.
    /// </summary>
    public class CheckSumsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        private readonly List<int> m_deletedGroups = new List<int>();

        /// <summary>The list opened: the kind of the rules (EntityID) and the form they are limited to.</summary>
        public CheckSumsIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The kind of the rules: the identifier's, else the model's entity (the openers name it as the relation only).</summary>
        string Entity => OutcomeIdentifier.EntityID ?? EntityID?.Value;

        /// <summary>The form the list is limited to: the form's, else the form the rules between documents are of (the MDKS menu names it so).</summary>
        int? FormLink => OutcomeIdentifier.FormLink ?? OutcomeIdentifier.FormLinkMDKS;

        /// <summary>
        /// The rules (table 0: LINK_RULE, LINK_FORM, CODE, NAME, RULE), the groups (table 1: LINK_GROUP, LINK_FORM,
        /// CODE, NAME) and the rules of the groups (table 2: LINK_GROUP, LINK_RULE), after <see cref="ReadRules"/>.
        /// </summary>
        public RelationalOutcome Outcome { get; private set; }

        /// <summary>Reads the rules of the list (those of the group <paramref name="groupLink"/>; all with null), its groups and their rules (dbo.check_sums_get).</summary>
        public void ReadRules(int? groupLink)
        {
            var data = new LoadDataProxy().GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = Entity,
                StoredProcedure = "dbo.check_sums_get",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_form", FormLink }, { "v_link_group", groupLink } },
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", Entity } }
            }).GetAwaiter().GetResult();
            data.Tables[0].TableName = "RULES";
            data.Tables[1].TableName = "GROUPS";
            data.Tables[2].TableName = "GROUP_RULES";
            foreach (DataTable table in data.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ReadOnly = false;
            m_deletedGroups.Clear();
            Outcome = new RelationalOutcome { Data = data };
        }

        /// <summary>Puts the rules <paramref name="rules"/> into the group (those already in it stay once).</summary>
        public void IncludeRulesInGroup(int groupLink, List<int> rules)
        {
            var groupRules = Outcome.Data.Tables[2];
            foreach (var rule in rules)
            {
                if (groupRules.Select(string.Format("[LINK_GROUP] = {0} AND [LINK_RULE] = {1}", groupLink, rule)).Length == 0)
                    groupRules.Rows.Add(groupLink, rule);
            }
        }

        /// <summary>Takes the rules <paramref name="rules"/> out of the group.</summary>
        public void ExcludeRulesFromGroup(int groupLink, List<int> rules)
        {
            foreach (var rule in rules)
            {
                foreach (var row in Outcome.Data.Tables[2].Select(string.Format("[LINK_GROUP] = {0} AND [LINK_RULE] = {1}", groupLink, rule)))
                    row.Delete();
            }
        }

        /// <summary>
        /// Puts the values of <paramref name="values"/> (the columns the groups have) into the group <paramref name="groupLink"/>;
        /// a group not in the list is added (a new, negative link, of the list's form).
        /// </summary>
        public void ModifyGroup(int groupLink, DataRow values, object data)
        {
            var groups = Outcome.Data.Tables[1];
            var row = groups.Select(string.Format("[LINK_GROUP] = {0}", groupLink)).FirstOrDefault();
            if (row == null)
            {
                row = groups.NewRow();
                row["LINK_GROUP"] = SvodConstants.GetFakeLink();
                row["LINK_FORM"] = (object)FormLink ?? DBNull.Value;
                groups.Rows.Add(row);
            }
            if (values == null)
                return;
            foreach (DataColumn column in groups.Columns)
            {
                if (!string.Equals(column.ColumnName, "LINK_GROUP", StringComparison.OrdinalIgnoreCase) && values.Table.Columns.Contains(column.ColumnName))
                    row[column] = values[column.ColumnName];
            }
        }

        /// <summary>Deletes the groups (with their lists of rules); false when none of them is in the list.</summary>
        public bool DeleteGroups(List<int> groupLinks)
        {
            var deleted = false;
            foreach (var groupLink in groupLinks)
            {
                foreach (var row in Outcome.Data.Tables[1].Select(string.Format("[LINK_GROUP] = {0}", groupLink)))
                {
                    row.Delete();
                    deleted = true;
                    m_deletedGroups.Add(groupLink);
                }
                foreach (var row in Outcome.Data.Tables[2].Select(string.Format("[LINK_GROUP] = {0}", groupLink)))
                    row.Delete();
            }
            return deleted;
        }

        /// <summary>
        /// Writes the groups and their lists of rules (dbo.check_sums_save): the groups as they are now, the whole
        /// list of rules of each group, and the groups deleted.
        /// </summary>
        public ISaveResult Save(object saveParameters)
        {
            if (Outcome == null)
                return new SvodSaveResult();
            var data = new DataSet("CHECK_SUMS");
            var groups = Outcome.Data.Tables[1].Copy();
            groups.AcceptChanges();
            data.Tables.Add(groups);
            var groupRules = Outcome.Data.Tables[2].Copy();
            groupRules.AcceptChanges();
            data.Tables.Add(groupRules);
            var deletedGroups = new DataTable("DELETED_GROUPS");
            deletedGroups.Columns.Add("link_group", typeof(int));
            foreach (var link in m_deletedGroups.Distinct())
                deletedGroups.Rows.Add(link);
            data.Tables.Add(deletedGroups);
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = Entity,
                StoredProcedure = "dbo.check_sums_save",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", Entity } },
                SaveData = data
            }).GetAwaiter().GetResult();
            Outcome.Data.AcceptChanges();
            m_deletedGroups.Clear();
            return result;
        }

        /// <summary>The export mode of the list's rules: those of its form when it is limited to one, else its groups.</summary>
        public CheckSumsExportMode Mode
        {
            get { return OutcomeIdentifier.FormLink.HasValue ? CheckSumsExportMode.forms : CheckSumsExportMode.groups; }
        }

        /// <summary>The rules <paramref name="links"/> of the list (table RULES: LINK_RULE, LINK_FORM, CODE, NAME, RULE), to edit them together.</summary>
        public DataSet GetRulesData(List<int> links)
        {
            var rules = Outcome.Data.Tables[0].Clone();
            rules.TableName = "RULES";
            foreach (DataRow row in Outcome.Data.Tables[0].Rows)
            {
                if (row.RowState != DataRowState.Deleted && links.Contains(Convert.ToInt32(row["LINK_RULE"])))
                    rules.ImportRow(row);
            }
            var data = new DataSet();
            data.Tables.Add(rules);
            return data;
        }

        /// <summary>
        /// Writes the rules' new values (dbo.check_sums_change_rules): each row of <paramref name="changes"/> names the rule
        /// (LINK_RULE) and holds the values of the columns to change (CODE, NAME, RULE; a column it lacks stays as it is).
        /// </summary>
        public void ChangeRules(IBackgroundHandler bgHandler, object data, DataTable changes)
        {
            var rules = changes.Copy();
            rules.TableName = "RULES";
            rules.AcceptChanges();
            var saveData = new DataSet("CHECK_SUMS");
            saveData.Tables.Add(rules);
            SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = Entity,
                StoredProcedure = "dbo.check_sums_change_rules",
                SaveData = saveData
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Adds a copy of the group <paramref name="groupLink"/> to the list (a new, negative link) with the values
        /// <paramref name="values"/> and the code <paramref name="code"/>, with its list of rules when <paramref name="copyRules"/>;
        /// returns the new group's link (null when the group is not in the list). It is written with the list.
        /// </summary>
        public int? CopyGroup(int groupLink, DataRow values, object data, string code, bool copyRules)
        {
            var groups = Outcome.Data.Tables[1];
            var source = groups.Select(string.Format("[LINK_GROUP] = {0}", groupLink)).FirstOrDefault();
            if (source == null)
                return null;
            var row = groups.NewRow();
            row.ItemArray = source.ItemArray;
            var newLink = SvodConstants.GetFakeLink();
            row["LINK_GROUP"] = newLink;
            if (values != null)
            {
                foreach (DataColumn column in groups.Columns)
                {
                    if (!string.Equals(column.ColumnName, "LINK_GROUP", StringComparison.OrdinalIgnoreCase) && values.Table.Columns.Contains(column.ColumnName))
                        row[column] = values[column.ColumnName];
                }
            }
            row["CODE"] = (object)code ?? DBNull.Value;
            groups.Rows.Add(row);
            if (copyRules)
            {
                var groupRules = Outcome.Data.Tables[2];
                foreach (var rule in groupRules.Select(string.Format("[LINK_GROUP] = {0}", groupLink)))
                    groupRules.Rows.Add(newLink, rule["LINK_RULE"]);
            }
            return newLink;
        }

        /// <summary>
        /// Puts the rules <paramref name="ruleLinks"/> into the group <paramref name="dropGroupLink"/>; unless they are copied
        /// (<paramref name="isCopy"/>) they leave the other groups of the list. The list is then written (<see cref="Save"/>).
        /// </summary>
        public void TransferRules(IBackgroundHandler bgHandler, int[] ruleLinks, bool isSystem, bool isCopy, int dropGroupLink)
        {
            var rules = new List<int>(ruleLinks);
            if (!isCopy)
            {
                foreach (DataRow row in Outcome.Data.Tables[1].Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                        continue;
                    var link = Convert.ToInt32(row["LINK_GROUP"]);
                    if (link != dropGroupLink)
                        ExcludeRulesFromGroup(link, rules);
                }
            }
            IncludeRulesInGroup(dropGroupLink, rules);
            Save(null);
        }
    }
}
