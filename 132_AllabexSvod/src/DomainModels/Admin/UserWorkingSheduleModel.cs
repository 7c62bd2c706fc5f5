using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the working schedule of the users: the schedules (<see cref="Tree"/>), the groups
    /// of users (<see cref="Groups"/>) and the users of each (<see cref="Links"/>: LINK_OWNER, the
    /// schedule or group, LINK_USER, LOGIN, FIO), read by dbo.get_user_working_schedule and written
    /// back by dbo.save_user_working_schedule (user_working_schedule.sql).
    /// </summary>
    public class UserWorkingSheduleModel : BaseModel, IAsyncModel, ISimpleModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        public UserWorkingSheduleModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy) : base(baseModelDeps)
        {
        }

        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The schedules.</summary>
        public DataTable Tree { get; private set; }

        /// <summary>The groups of users.</summary>
        public DataTable Groups { get; private set; }

        /// <summary>The users of the schedules and groups.</summary>
        public DataTable Links { get; private set; }

        public async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            var data = await ReadCursorsAsync("dbo.get_user_working_schedule", 3, cancellationToken).ConfigureAwait(false);
            Tree = data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
            Groups = data.Tables.Count > 1 ? data.Tables[1] : new DataTable();
            Links = data.Tables.Count > 2 ? data.Tables[2] : new DataTable();
            Tree.TableName = "TREE";
            Groups.TableName = "GROUPS";
            Links.TableName = "LINKS";
        }

        /// <summary>Adds the users picked (LINK_USER, LOGIN, FIO) to the schedule or group <paramref name="ownerID"/>; one already there is skipped.</summary>
        public void AddUsers(int ownerID, DictionaryList selectedValues)
        {
            foreach (var entry in selectedValues)
            {
                var userLink = System.Convert.ToInt32(entry["LINK_USER"]);
                if (Links.Select(string.Format("LINK_OWNER = {0} AND LINK_USER = {1}", ownerID, userLink)).Length > 0)
                    continue;
                var row = Links.NewRow();
                row["LINK_OWNER"] = ownerID;
                row["LINK_USER"] = userLink;
                foreach (var column in new[] { "LOGIN", "FIO" })
                    if (Links.Columns.Contains(column) && entry.TryGetValue(column, out var value))
                        row[column] = value;
                Links.Rows.Add(row);
            }
        }

        public ISaveResult Save(object saveParameters)
        {
            return SaveAsync(saveParameters).GetAwaiter().GetResult();
        }

        /// <summary>Writes the changed schedules, groups and users.</summary>
        public async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            var changes = new DataSet();
            foreach (var table in new[] { Tree, Groups, Links }.Where(t => t != null))
            {
                var changed = table.GetChanges();
                if (changed == null)
                    continue;
                changes.Tables.Add(changed);
                SaveDataModel2.AddDeletedRows(changes, changed);
            }
            var result = await SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "USER_WORKING_SCHEDULE",
                StoredProcedure = "dbo.save_user_working_schedule",
                SaveData = changes
            }, cancellationToken).ConfigureAwait(false);
            if (result.ErrorID == 0)
                foreach (var table in new[] { Tree, Groups, Links }.Where(t => t != null))
                    table.AcceptChanges();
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
