using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.Utils.Validation;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Schedule
{
    /// <summary>
    /// The model of the profile of the synchronisation of the databases: its description (the
    /// remote database: SERVER, DATABASE_NAME, LOGIN, PASSWORD), the forms, periods, universal
    /// dictionaries and organisations of the budget tree it synchronises, read by
    /// dbo.get_db_sync_profile and written back by dbo.save_db_sync_profile (db_sync_profile.sql).
    /// </summary>
    public class DataBaseSyncProfileModel : BaseModel, IAsyncModel, ISimpleModel
    {
        private static readonly string[] s_connectionColumns = { "SERVER", "DATABASE_NAME", "LOGIN" };
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        public DataBaseSyncProfileModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy) : base(baseModelDeps)
        {
        }

        public DataBaseSyncProfileIdentifier OutcomeIdentifier { get; private set; }

        IOutcomeIdentifier IAsyncModel.OutcomeIdentifier => OutcomeIdentifier;

        /// <summary>The profile (one row).</summary>
        public DataTable Description { get; private set; }

        public DataTable Forms { get; private set; }

        public DataTable Periods { get; private set; }

        public DataTable Unidicts { get; private set; }

        /// <summary>The organisations of the budget tree of the remote database the profile synchronises.</summary>
        public DataTable BudgetTree { get; private set; }

        /// <summary>The versions of the budget tree of the remote database (null: not read yet).</summary>
        public DataTable BudgetTreeHistory { get; set; }

        private DataTable[] Tables => new[] { Description, Forms, Periods, Unidicts, BudgetTree };

        public async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier is DataBaseSyncProfileIdentifier identifier)
                OutcomeIdentifier = identifier;
            var data = await ReadCursorsAsync("dbo.get_db_sync_profile", 5, cancellationToken, ("sync_profile_link", OutcomeIdentifier?.SyncProfileLink)).ConfigureAwait(false);
            var names = new[] { "DESCRIPTION", "FORMS", "PERIODS", "UNIDICTS", "BUDGET_TREE" };
            var tables = names.Select((name, i) => data.Tables.Count > i ? data.Tables[i] : new DataTable()).ToArray();
            for (var i = 0; i < names.Length; i++)
            {
                tables[i].TableName = names[i];
                // the cursors' columns come read-only; the editor edits the profile and its rows
                foreach (DataColumn column in tables[i].Columns)
                    column.ReadOnly = false;
            }
            Description = tables[0];
            Forms = tables[1];
            Periods = tables[2];
            Unidicts = tables[3];
            BudgetTree = tables[4];
            BudgetTreeHistory = null;
        }

        /// <summary>The budget tree is read from the remote database: its server, database and login must be given.</summary>
        public ObjectValidateResult ValidateLoadBudgetTreeEvent()
        {
            var result = new ObjectValidateResult();
            var row = Description != null && Description.Rows.Count > 0 ? Description.Rows[0] : null;
            foreach (var column in s_connectionColumns)
            {
                if (row == null || !Description.Columns.Contains(column) || string.IsNullOrWhiteSpace(Convert.ToString(row[column])))
                {
                    result.IsValid = false;
                    result.Messages.Add(string.Format("Не указано значение поля {0} профиля", column));
                }
            }
            return result;
        }

        public ISaveResult Save(object saveParameters)
        {
            return SaveAsync(saveParameters).GetAwaiter().GetResult();
        }

        /// <summary>Writes the changed profile, forms, periods, dictionaries and organisations.</summary>
        public async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            var changes = new DataSet();
            foreach (var table in Tables.Where(t => t != null))
            {
                var changed = table.GetChanges();
                if (changed == null)
                    continue;
                changes.Tables.Add(changed);
                SaveDataModel2.AddDeletedRows(changes, changed);
            }
            var result = await SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "DB_SYNC_PROFILE",
                StoredProcedure = "dbo.save_db_sync_profile",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "sync_profile_link", OutcomeIdentifier?.SyncProfileLink } },
                SaveData = changes
            }, cancellationToken).ConfigureAwait(false);
            if (result.ReportOutputTable == null || result.ReportOutputTable.Rows.Count == 0)
                foreach (var table in Tables.Where(t => t != null))
                    table.AcceptChanges();
            else
                result.ErrorID = 1;
            return result;
        }

        /// <summary>The result sets of the procedure that returns them as <paramref name="cursors"/> cursors.</summary>
        private async Task<DataSet> ReadCursorsAsync(string procedure, int cursors, CancellationToken cancellationToken, params (string Name, object Value)[] arguments)
        {
            var commandArguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(commandArguments.DataSourceType);
            return await dbAccess.ExecuteDataSetAsync(commandArguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, cursors, cancellationToken,
                arguments.Select(a => dbAccess.CreateParameter(a.Name, a.Value ?? DBNull.Value)).ToArray()).ConfigureAwait(false);
        }
    }
}
