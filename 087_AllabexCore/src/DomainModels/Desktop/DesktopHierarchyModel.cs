using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.Desktop
{
    /// <summary>
    /// The desktops of the model's data source as its signed-in user (the connection's user id) sees them
    /// (045/sql/desktops.sql): their list, name, owner, the users they are shown to, their removal and export.
    /// </summary>
    public class DesktopHierarchyModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public DesktopHierarchyModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        private DbAccess DbAccess => m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);

        private int UserId => DataSource.ConnectionSettings.UserId;

        /// <summary>
        /// The desktops the user sees (dbo.desktop_list); with checkExists only whether there is one.
        /// </summary>
        public async Task<DesktopHierarchyOutcome> GetDesktopListAsync(bool checkExists, CancellationToken cancellationToken = default)
        {
            var dbAccess = DbAccess;
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.desktop_list", cancellationToken,
                dbAccess.CreateParameter("nUser", UserId)).ConfigureAwait(false);
            var outcome = new DesktopHierarchyOutcome { Exists = table.Rows.Count > 0 };
            if (!checkExists)
            {
                outcome.Desktops = table.Rows.Cast<DataRow>().Select(r => new DesktopHierarchyNode
                {
                    Link = Convert.ToInt32(r["link"]),
                    Name = Convert.ToString(r["name"]),
                    OwnerLink = r["owner_link"] is DBNull ? null : Convert.ToInt32(r["owner_link"]),
                    OwnerName = r["owner_name"] is DBNull ? null : Convert.ToString(r["owner_name"]),
                    System = Convert.ToBoolean(r["is_system"])
                }).ToList();
            }
            return outcome;
        }

        /// <summary>
        /// Gives the desktops of the links the name; true when one was renamed.
        /// </summary>
        public Task<bool> RenameAsync(IEnumerable<string> links, string name, CancellationToken cancellationToken = default)
        {
            return ChangeAsync("update dbo.desktops set name = {1} where link = any({0})", links, name, cancellationToken);
        }

        /// <summary>
        /// Removes the desktops of the links; true when one was removed.
        /// </summary>
        public Task<bool> DeleteAsync(IEnumerable<string> links, CancellationToken cancellationToken = default)
        {
            return ChangeAsync("delete from dbo.desktops where link = any({0})", links, null, cancellationToken);
        }

        /// <summary>
        /// Makes the user of the given link the owner of the desktop; true when it was changed.
        /// </summary>
        public Task<bool> SetOwnerAsync(string link, string owner, CancellationToken cancellationToken = default)
        {
            return ChangeAsync("update dbo.desktops set owner_link = {1} where link = any({0})", new[] { link }, ToInt(owner), cancellationToken);
        }

        /// <summary>
        /// The users, each with whether the desktop is shown to him (link, name, checked).
        /// </summary>
        public async Task<DataTable> GetUsersAsync(string link, CancellationToken cancellationToken = default)
        {
            var dbAccess = DbAccess;
            return await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.desktop_users_get", cancellationToken,
                dbAccess.CreateParameter("nLink", ToInt(link))).ConfigureAwait(false);
        }

        /// <summary>
        /// Shows the desktop to exactly the users of the given links; true when done.
        /// </summary>
        public async Task<bool> SetUsersAsync(string link, IEnumerable<string> users, CancellationToken cancellationToken = default)
        {
            await ResetUsersAsync(link, cancellationToken).ConfigureAwait(false);
            var dbAccess = DbAccess;
            var desktop = dbAccess.CreateParameter("desktop", ToInt(link));
            var list = dbAccess.CreateParameter("users", (users ?? Enumerable.Empty<string>()).Select(u => ToInt(u) ?? 0).ToArray());
            await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                $"insert into dbo.desktop_users (desktop_link, user_link) select {dbAccess.GetParameterPlaceholder(desktop.ParameterName)}, u from unnest({dbAccess.GetParameterPlaceholder(list.ParameterName)}) u on conflict do nothing",
                cancellationToken, desktop, list).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Shows the desktop to no other user; true when done.
        /// </summary>
        public async Task<bool> ResetUsersAsync(string link, CancellationToken cancellationToken = default)
        {
            await ChangeAsync("delete from dbo.desktop_users where desktop_link = any({0})", new[] { link }, null, cancellationToken).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// The desktops of the links with their rows, items, widgets and pictures, as they are exported.
        /// </summary>
        public async Task<DesktopExportResult> ExportAsync(IEnumerable<string> links, CancellationToken cancellationToken = default)
        {
            var result = new DesktopExportResult();
            foreach (var link in links ?? Enumerable.Empty<string>())
            {
                var desktop = await DesktopGroupModel.ReadDesktopAsync(DbAccess, DataSource.ConnectionSettings, ToInt(link), null, UserId, cancellationToken).ConfigureAwait(false);
                if (desktop != null)
                    result.Outcomes.Add(desktop);
            }
            return result;
        }

        private async Task<bool> ChangeAsync(string statement, IEnumerable<string> links, object value, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var linksParameter = dbAccess.CreateParameter("links", (links ?? Enumerable.Empty<string>()).Select(l => ToInt(l) ?? 0).ToArray());
            var valueParameter = dbAccess.CreateParameter("value", value ?? DBNull.Value);
            var changed = await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                string.Format(statement, dbAccess.GetParameterPlaceholder(linksParameter.ParameterName), dbAccess.GetParameterPlaceholder(valueParameter.ParameterName)),
                cancellationToken, linksParameter, valueParameter).ConfigureAwait(false);
            return changed > 0;
        }

        internal static int? ToInt(string value)
        {
            return int.TryParse(value, out var result) ? result : null;
        }
    }
}
