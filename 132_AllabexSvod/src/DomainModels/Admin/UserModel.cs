using System.Data;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.MetaData;
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the user screen of the users' administration: the user (or group, template,
    /// account request) with its groups, role structure and signature levels, and the rights it
    /// is given, each loaded on demand (forms, columns, organisations and budgets, statuses,
    /// dictionaries, BPMS divisions, groups), and the user's files. Everything is read and written
    /// through the procedures of user_admin.sql.
    /// </summary>
    public class UserModel : BaseModel, IAsyncModel
    {
        /// <summary>The procedure that saves the rights; other saves are requests.</summary>
        public const string PermissionSaveProcedure = "RA_USER_PERMISSION_SAVE";

        private readonly LoadDataProxy m_loadDataProxy;

        public UserModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy) : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The user the model is loaded for.</summary>
        public UserIdentifier OutcomeIdentifier { get; private set; }

        IOutcomeIdentifier IAsyncModel.OutcomeIdentifier => OutcomeIdentifier;

        /// <summary>The same as <see cref="OutcomeIdentifier"/>.</summary>
        public new UserIdentifier Identifier => OutcomeIdentifier;

        /// <summary>All the user's tables as loaded (among them R_EDIT_REQUEST, the pending edit request).</summary>
        public new RelationalOutcome Outcome { get; private set; }

        /// <summary>The user's record.</summary>
        public DataTable TabUser { get; private set; }

        /// <summary>The groups the user is in.</summary>
        public DataTable TabUserGroups { get; private set; }

        /// <summary>The users of the role structure (for a group: its members).</summary>
        public DataTable TabRoleStructure { get; private set; }

        /// <summary>The signature levels of the user.</summary>
        public DataTable EdsLevels { get; private set; }

        /// <summary>The signature levels of the user by organisation.</summary>
        public DataTable EdsLevelsForUser { get; private set; }

        /// <summary>The first row of <see cref="TabUser"/>: login, name, UID, kind.</summary>
        public DataRow LoginDescription => TabUser != null && TabUser.Rows.Count > 0 ? TabUser.Rows[0] : null;

        public string Login => LoginDescription != null && TabUser.Columns.Contains("LOGIN") ? LoginDescription["LOGIN"] as string : null;

        /// <summary>The user's record in the system journal; null when the user has no history.</summary>
        public int? LogLink => LoginDescription != null && TabUser.Columns.Contains("LINK_LOG") && LoginDescription["LINK_LOG"] != DBNull.Value
            ? Convert.ToInt32(LoginDescription["LINK_LOG"]) : null;

        public bool IsDeletedUser => LoginDescription != null && TabUser.Columns.Contains("IS_DELETED") && LoginDescription["IS_DELETED"] != DBNull.Value
            && Convert.ToBoolean(LoginDescription["IS_DELETED"]);

        /// <summary>The kind of the entry: the record's, else the kind a new entry is made as.</summary>
        public UserTypes UserType => LoginDescription != null && TabUser.Columns.Contains("USER_TYPE") && LoginDescription["USER_TYPE"] != DBNull.Value
            ? (UserTypes)Convert.ToInt32(LoginDescription["USER_TYPE"]) : OutcomeIdentifier?.NewUserType ?? UserTypes.User;

        /// <summary>The user whose data is loaded: the copied one for a copy.</summary>
        public int? LoadLink => OutcomeIdentifier == null ? null : OutcomeIdentifier.UserLink < 0 ? OutcomeIdentifier.CopyLink : OutcomeIdentifier.UserLink;

        /// <summary>The mode of the application the group rights are read for (0: the default one).</summary>
        public int AppMode { get; set; }

        /// <summary>What the next save does with a request.</summary>
        public ModifyAction CurrentModifyAction { get; set; } = ModifyAction.Update;

        /// <summary>The rights on the forms by budget and organisation (LINK_BUDGET, LINK_ORGANIZATION).</summary>
        public DataTable FormAccess { get; private set; }

        /// <summary>The rights on the tables (first table) and their columns (second table, related by LINK_TABLE).</summary>
        public DataSet TablesAndColumnsAccess { get; private set; }

        /// <summary>The nodes of the tree of organisations and budgets the current administrator may edit.</summary>
        public DataTable Rights { get; private set; }

        /// <summary>The tree of organisations and budgets shown.</summary>
        public DataTable OrganizationsTreeDataTable { get; set; }

        public DataTable BudgetTreeAccess { get; private set; }

        public DataTable BudgetTreeActualAccess { get; private set; }

        public DataTable BudgetTreeAccessPeriod { get; private set; }

        public DataTable GroupRightTree { get; set; }

        public DataTable StatusesAccess { get; private set; }

        public DataTable DictAccess { get; private set; }

        public DataTable BPMSDivisionsAccess { get; private set; }

        /// <summary>How the BPMS divisions' rights are shown.</summary>
        public VisualSchema BPMSDivisionsRightsVisualSchema { get; } = new VisualSchema();

        /// <summary>The user's files; null until loaded.</summary>
        public DataTable Files { get; private set; }

        public async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier != null)
                OutcomeIdentifier = (UserIdentifier)outcomeIdentifier;
            var data = await LoadAsync("dbo.get_user", cancellationToken, ("user_link", LoadLink), ("request_link", OutcomeIdentifier.RequestLink)).ConfigureAwait(false);
            Name(data, "USER", "USER_GROUPS", "ROLE_STRUCTURE", "EDS_LEVELS", "EDS_LEVELS_FOR_USER", "R_EDIT_REQUEST");
            TabUser = data.Tables["USER"];
            TabUserGroups = data.Tables["USER_GROUPS"];
            TabRoleStructure = data.Tables["ROLE_STRUCTURE"];
            EdsLevels = data.Tables["EDS_LEVELS"];
            EdsLevelsForUser = data.Tables["EDS_LEVELS_FOR_USER"];
            // a copy is saved as a new entry
            if (OutcomeIdentifier.UserLink < 0)
            {
                foreach (DataTable table in new[] { TabUser, TabUserGroups, TabRoleStructure, EdsLevels })
                {
                    if (table == null)
                        continue;
                    foreach (DataRow row in table.Rows)
                        row.SetAdded();
                }
            }
            FormAccess = null;
            TablesAndColumnsAccess = null;
            BudgetTreeAccess = BudgetTreeActualAccess = BudgetTreeAccessPeriod = null;
            StatusesAccess = DictAccess = BPMSDivisionsAccess = GroupRightTree = null;
            Files = null;
            Outcome = new RelationalOutcome { Data = data };
            base.Outcome = Outcome;
        }

        /// <summary>
        /// Saves the changes: an answer to an account request or edit request (the procedure of the
        /// request), else the user and the rights changed (<see cref="PermissionSaveProcedure"/>).
        /// </summary>
        public async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            // a new entry is made of the kind it is opened as
            if (OutcomeIdentifier.UserLink < 0 && LoginDescription != null && TabUser.Columns.Contains("USER_TYPE") && LoginDescription.RowState != DataRowState.Deleted
                && LoginDescription.IsNull("USER_TYPE"))
                LoginDescription["USER_TYPE"] = (int)UserType;
            var changes = new DataSet();
            foreach (var table in new[] { TabUser, TabUserGroups, TabRoleStructure, EdsLevels, FormAccess, TablesAndColumnsAccess?.Tables[0],
                         TablesAndColumnsAccess?.Tables[1], BudgetTreeAccess, BudgetTreeAccessPeriod, StatusesAccess, DictAccess, BPMSDivisionsAccess, GroupRightTree })
            {
                var changed = table?.GetChanges();
                if (changed == null)
                    continue;
                changed.TableName = table.TableName;
                changes.Tables.Add(changed);
                SaveDataModel2.AddDeletedRows(changes, changed);
            }
            var isRequest = OutcomeIdentifier.RequestLink > 0 && CurrentModifyAction != ModifyAction.Update;
            var result = await SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                StoredProcedure = isRequest ? "dbo.save_user_request" : "dbo." + PermissionSaveProcedure,
                StoredProcedureIntParams = new SerializableDictionary<string, int?>
                {
                    { "user_link", OutcomeIdentifier.UserLink },
                    { "request_link", OutcomeIdentifier.RequestLink },
                    { "action", (int)CurrentModifyAction }
                },
                SaveData = changes
            }, cancellationToken).ConfigureAwait(false);
            result.StoredProcedureName = isRequest ? "save_user_request" : PermissionSaveProcedure;
            if (result.ErrorID == 0)
            {
                foreach (DataTable table in changes.Tables)
                    FindTable(table.TableName)?.AcceptChanges();
            }
            return result;
        }

        /// <summary>
        /// The rights on the forms: all of them (no budget and organisation), else those of the
        /// budget and organisation added to the ones loaded.
        /// </summary>
        public async Task LoadFormAccessAsync(int? budgetLink = null, int? organizationLink = null, CancellationToken cancellationToken = default)
        {
            var table = await LoadTableAsync("dbo.get_user_form_access", "FORM_ACCESS", cancellationToken,
                ("user_link", LoadLink), ("budget_link", budgetLink), ("organization_link", organizationLink)).ConfigureAwait(false);
            if (FormAccess == null || budgetLink == null)
                FormAccess = table;
            else
            {
                FormAccess.Merge(table, true, MissingSchemaAction.Add);
            }
        }

        /// <summary>The rights on the forms of the group <paramref name="groupLink"/> (what its members get).</summary>
        public async Task LoadFormAccessForGroupAsync(int groupLink, CancellationToken cancellationToken = default)
        {
            FormAccess = await LoadTableAsync("dbo.get_user_form_access", "FORM_ACCESS", cancellationToken,
                ("user_link", groupLink), ("budget_link", null), ("organization_link", null)).ConfigureAwait(false);
        }

        /// <summary>The read-only rights on the tables and their columns, related by LINK_TABLE.</summary>
        public async Task LoadColumnsReadOnlyRightsAsync(CancellationToken cancellationToken = default)
        {
            var data = await LoadAsync("dbo.get_user_columns_access", cancellationToken, ("user_link", LoadLink)).ConfigureAwait(false);
            Name(data, "TABLES_ACCESS", "COLUMNS_ACCESS");
            if (data.Tables.Count > 1 && data.Tables[0].Columns.Contains("LINK_TABLE") && data.Tables[1].Columns.Contains("LINK_TABLE"))
                data.Relations.Add("TABLE_COLUMNS", data.Tables[0].Columns["LINK_TABLE"], data.Tables[1].Columns["LINK_TABLE"], false);
            TablesAndColumnsAccess = data;
        }

        /// <summary>The nodes of the tree the current administrator may edit (all of them for a full administrator).</summary>
        public async Task CheckLocalAdminAsync(CancellationToken cancellationToken = default)
        {
            Rights = await LoadTableAsync("dbo.get_local_admin_rights", "RIGHTS", cancellationToken).ConfigureAwait(false);
        }

        public async Task LoadOrganizationRightsAsync(CancellationToken cancellationToken = default)
        {
            BudgetTreeAccess = await LoadTableAsync("dbo.get_user_organization_access", "BUDGET_TREE_ACCESS", cancellationToken,
                ("user_link", LoadLink), ("mode", 0)).ConfigureAwait(false);
        }

        /// <summary>The rights in force, with those the groups give.</summary>
        public async Task LoadOrganizationActualRightsAsync(CancellationToken cancellationToken = default)
        {
            BudgetTreeActualAccess = await LoadTableAsync("dbo.get_user_organization_access", "BUDGET_TREE_ACTUAL_ACCESS", cancellationToken,
                ("user_link", LoadLink), ("mode", 1)).ConfigureAwait(false);
        }

        /// <summary>The periods the rights are given for.</summary>
        public async Task LoadOrganizationRightsPeriodAsync(CancellationToken cancellationToken = default)
        {
            BudgetTreeAccessPeriod = await LoadTableAsync("dbo.get_user_organization_access", "BUDGET_TREE_ACCESS_PERIOD", cancellationToken,
                ("user_link", LoadLink), ("mode", 2)).ConfigureAwait(false);
        }

        /// <summary>Clears the mark of the organisations whose rights keep their history.</summary>
        public async Task UnmarkAllOrgsWithHistoryAsync(CancellationToken cancellationToken = default)
        {
            await LoadAsync("dbo.unmark_user_orgs_with_history", cancellationToken, ("user_link", OutcomeIdentifier.UserLink)).ConfigureAwait(false);
            BudgetTreeAccessPeriod = null;
        }

        public async Task LoadStatusesAccessAsync(CancellationToken cancellationToken = default)
        {
            StatusesAccess = await LoadTableAsync("dbo.get_user_statuses_access", "STATUSES_ACCESS", cancellationToken, ("user_link", LoadLink)).ConfigureAwait(false);
        }

        public async Task LoadDictionariesAccessAsync(CancellationToken cancellationToken = default)
        {
            DictAccess = await LoadTableAsync("dbo.get_user_dictionaries_access", "DICT_ACCESS", cancellationToken, ("user_link", LoadLink)).ConfigureAwait(false);
        }

        public async Task LoadBPMSDivisionsAsync(CancellationToken cancellationToken = default)
        {
            BPMSDivisionsAccess = await LoadTableAsync("dbo.get_user_bpms_divisions", "BPMS_DIVISIONS_ACCESS", cancellationToken, ("user_link", LoadLink)).ConfigureAwait(false);
        }

        /// <summary>Adds the group picked (its fields by name) to the groups the user is in, if it is not there.</summary>
        public void AddGroup(IDictionary<string, object> group)
        {
            var link = group["LINK_GROUP"];
            if (TabUserGroups.Select($"[LINK_GROUP] = {link}").Length != 0)
                return;
            var row = TabUserGroups.NewRow();
            foreach (DataColumn column in TabUserGroups.Columns)
            {
                var key = group.Keys.FirstOrDefault(k => string.Equals(k, column.ColumnName, StringComparison.OrdinalIgnoreCase));
                if (key != null)
                    row[column] = group[key];
            }
            if (TabUserGroups.Columns.Contains("LINK_USER"))
                row["LINK_USER"] = OutcomeIdentifier.UserLink;
            TabUserGroups.Rows.Add(row);
        }

        /// <summary>Adds the users with the logins <paramref name="logins"/> to the group and reloads its members.</summary>
        public async Task AddGroupUsersFromExcelAsync(List<string> logins, CancellationToken cancellationToken = default)
        {
            var data = await m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "ADD_GROUP_USERS",
                StoredProcedure = "dbo.add_group_users",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "group_link", OutcomeIdentifier.UserLink } },
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "logins", string.Join(";", logins ?? new List<string>()) } }
            }, cancellationToken).ConfigureAwait(false);
            if (data.Tables.Count > 0)
            {
                TabRoleStructure.Clear();
                TabRoleStructure.Merge(data.Tables[0], false, MissingSchemaAction.Ignore);
                TabRoleStructure.AcceptChanges();
            }
        }

        /// <summary>Gives the user the administrator's role, or takes it away when the user has it.</summary>
        public async Task ManageAdminRoleAsync(CancellationToken cancellationToken = default)
        {
            await LoadAsync("dbo.manage_user_admin_role", cancellationToken, ("user_link", OutcomeIdentifier.UserLink)).ConfigureAwait(false);
            await ReloadAsync(null, cancellationToken).ConfigureAwait(false);
        }

        public async Task LoadUserFilesAsync(CancellationToken cancellationToken = default)
        {
            Files = await LoadTableAsync("dbo.get_user_files", "FILES", cancellationToken, ("user_link", OutcomeIdentifier.UserLink)).ConfigureAwait(false);
        }

        /// <summary>Saves the changes of the list of files (names, deletions).</summary>
        public async Task<SvodSaveResult> SaveFilesChangesAsync(CancellationToken cancellationToken = default)
        {
            var changes = Files?.GetChanges();
            if (changes == null)
                return new SvodSaveResult();
            var saveData = new DataSet();
            changes.TableName = "FILES";
            saveData.Tables.Add(changes);
            SaveDataModel2.AddDeletedRows(saveData, changes);
            var result = await SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                StoredProcedure = "dbo.save_user_files",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "user_link", OutcomeIdentifier.UserLink } },
                SaveData = saveData
            }, cancellationToken).ConfigureAwait(false);
            if (result.ErrorID == 0)
                Files.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Attaches the files (by their new links, negative) to the user, their content with them,
        /// and saves; the list of files is loaded again.
        /// </summary>
        public async Task<SvodSaveResult> AttachFilesAndSaveUserAsync(Dictionary<int, string> filePathes, CancellationToken cancellationToken = default)
        {
            var table = new DataTable("FILES");
            table.Columns.Add("link_file", typeof(int));
            table.Columns.Add("link_user", typeof(int));
            table.Columns.Add("file_name", typeof(string));
            table.Columns.Add("content", typeof(string));
            foreach (var file in filePathes)
                table.Rows.Add(file.Key, OutcomeIdentifier.UserLink, Path.GetFileName(file.Value), Convert.ToBase64String(File.ReadAllBytes(file.Value)));
            var saveData = new DataSet();
            saveData.Tables.Add(table);
            var result = await SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                StoredProcedure = "dbo.save_user_files",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "user_link", OutcomeIdentifier.UserLink } },
                SaveData = saveData
            }, cancellationToken).ConfigureAwait(false);
            if (result.ErrorID == 0)
                await LoadUserFilesAsync(cancellationToken).ConfigureAwait(false);
            return result;
        }

        /// <summary>What loads the file of <paramref name="fileRow"/> of the user into the stream or path given.</summary>
        public SvodLoadFileArguments GetFileLoadArguments(int userLink, DataRow fileRow, Stream outputStream, string pathToSave)
        {
            return new SvodLoadFileArguments(Convert.ToInt32(fileRow["LINK_FILE"]))
            {
                FileName = fileRow.Table.Columns.Contains("FILE_NAME") ? fileRow["FILE_NAME"] as string : null,
                UserLink = userLink,
                ParentType = SvodFileParentType.User,
                OutputStream = outputStream,
                PathToSave = pathToSave
            };
        }

        private DataTable FindTable(string name)
        {
            foreach (var table in new[] { TabUser, TabUserGroups, TabRoleStructure, EdsLevels, FormAccess, TablesAndColumnsAccess?.Tables[0],
                         TablesAndColumnsAccess?.Tables[1], BudgetTreeAccess, BudgetTreeAccessPeriod, StatusesAccess, DictAccess, BPMSDivisionsAccess, GroupRightTree })
            {
                if (table != null && table.TableName == name)
                    return table;
            }
            return null;
        }

        private async Task<DataTable> LoadTableAsync(string procedure, string tableName, CancellationToken cancellationToken, params (string Name, int? Value)[] arguments)
        {
            var data = await LoadAsync(procedure, cancellationToken, arguments).ConfigureAwait(false);
            var table = data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
            data.Tables.Remove(table);
            table.TableName = tableName;
            return table;
        }

        private Task<DataSet> LoadAsync(string procedure, CancellationToken cancellationToken, params (string Name, int? Value)[] arguments)
        {
            var intParams = new SerializableDictionary<string, int?>();
            foreach (var argument in arguments)
                intParams.Add(argument.Name, argument.Value);
            return m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "SVOD_USER",
                StoredProcedure = procedure,
                StoredProcedureIntParams = intParams
            }, cancellationToken);
        }

        private static void Name(DataSet data, params string[] names)
        {
            for (var i = 0; i < names.Length && i < data.Tables.Count; i++)
                data.Tables[i].TableName = names[i];
        }
    }
}
