using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.DbClient;
using Allabex.Core.DomainModels.Desktop;
using Newtonsoft.Json;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// A desktop of the model's data source (045/sql/desktops.sql): opened, saved from the rows the page sends,
    /// imported, and its background picture.
    /// </summary>
    public class DesktopGroupModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public DesktopGroupModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        private DbAccess DbAccess => m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);

        /// <summary>
        /// The desktop of the link, else of the name, else the user's first one; null when the user sees none.
        /// </summary>
        public Task<DesktopExportOutcome> GetDesktopAsync(string link, string name, CancellationToken cancellationToken = default)
        {
            return ReadDesktopAsync(DbAccess, DataSource.ConnectionSettings, DesktopHierarchyModel.ToInt(link), name, DataSource.ConnectionSettings.UserId, cancellationToken);
        }

        /// <summary>
        /// Saves the desktop the page sends: its row's values (SQL literals: quoted text, numbers, null) are read
        /// as values; its link is the row's first value, its name the second. The user's own desktop when new.
        /// </summary>
        public async Task<DesktopSaveResult> SaveDesktopAsync(DesktopChanges changes, CancellationToken cancellationToken = default)
        {
            var desktop = (changes.Desktop ?? Array.Empty<string>()).Select(ParseLiteral).ToArray();
            var link = await SaveAsync(new DesktopExportOutcome
            {
                Link = DesktopHierarchyModel.ToInt(desktop.ElementAtOrDefault(0)) ?? 0,
                Name = desktop.ElementAtOrDefault(1),
                Desktop = desktop,
                Items = (changes.Items ?? new List<string[]>()).Select(i => i.Select(ParseLiteral).ToArray()).ToList(),
                Widgets = (changes.Widgets ?? new List<string[]>()).Select(w => w.Select(ParseLiteral).ToArray()).ToList(),
                Image = changes.ImageModified ? changes.Image : null
            }, cancellationToken).ConfigureAwait(false);
            return new DesktopSaveResult { Link = link };
        }

        /// <summary>
        /// Adds the exported desktop as a new desktop of the user; its link.
        /// </summary>
        public Task<int> ImportAsync(DesktopExportOutcome desktop, CancellationToken cancellationToken = default)
        {
            desktop.Link = 0;
            return SaveAsync(desktop, cancellationToken);
        }

        /// <summary>
        /// The background picture of the desktop; null when it has none.
        /// </summary>
        public async Task<byte[]> LoadImageAsync(int link, CancellationToken cancellationToken = default)
        {
            var dbAccess = DbAccess;
            var parameter = dbAccess.CreateParameter("link", link);
            var image = await dbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
                $"select image from dbo.desktops where link = {dbAccess.GetParameterPlaceholder(parameter.ParameterName)}", cancellationToken, parameter).ConfigureAwait(false);
            return image as byte[];
        }

        private async Task<int> SaveAsync(DesktopExportOutcome desktop, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var result = await dbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.StoredProcedure, "dbo.desktop_save", cancellationToken,
                dbAccess.CreateParameter("nLink", desktop.Link > 0 ? desktop.Link : DBNull.Value),
                dbAccess.CreateParameter("cName", desktop.Name ?? string.Empty),
                dbAccess.CreateParameter("aDesktop", desktop.Desktop ?? Array.Empty<string>()),
                dbAccess.CreateParameter("aItems", JsonConvert.SerializeObject(desktop.Items)),
                dbAccess.CreateParameter("aWidgets", JsonConvert.SerializeObject(desktop.Widgets)),
                dbAccess.CreateParameter("bImage", (object)desktop.Image ?? DBNull.Value),
                dbAccess.CreateParameter("nUser", DataSource.ConnectionSettings.UserId)).ConfigureAwait(false);
            return Convert.ToInt32(result);
        }

        /// <summary>
        /// The desktop (dbo.desktop_get) of the link, else of the name, else the first the user sees; null when none.
        /// </summary>
        internal static async Task<DesktopExportOutcome> ReadDesktopAsync(DbAccess dbAccess, ConnectionSettings settings, int? link, string name, int userId, CancellationToken cancellationToken)
        {
            var data = await dbAccess.ExecuteDataSetAsync(settings, null, CommandType.StoredProcedure, "dbo.desktop_get", 3, cancellationToken,
                dbAccess.CreateParameter("nLink", (object)link ?? DBNull.Value), dbAccess.CreateParameter("cName", (object)name ?? DBNull.Value),
                dbAccess.CreateParameter("nUser", userId)).ConfigureAwait(false);
            if (data.Tables.Count < 3 || data.Tables[0].Rows.Count == 0)
                return null;
            var row = data.Tables[0].Rows[0];
            var desktop = new DesktopExportOutcome
            {
                Link = Convert.ToInt32(row["link"]),
                Name = Convert.ToString(row["name"]),
                System = Convert.ToBoolean(row["is_system"]),
                Desktop = row["desktop"] as string[],
                Items = data.Tables[1].Rows.Cast<DataRow>().Select(r => (string[])r["item"]).ToList(),
                Widgets = data.Tables[2].Rows.Cast<DataRow>().Select(r => (string[])r["widget"]).ToList()
            };
            var imageParameter = dbAccess.CreateParameter("link", desktop.Link);
            desktop.Image = await dbAccess.ExecuteScalarAsync(settings, null, null, CommandType.Text,
                $"select image from dbo.desktops where link = {dbAccess.GetParameterPlaceholder(imageParameter.ParameterName)}", cancellationToken, imageParameter).ConfigureAwait(false) as byte[];
            return desktop;
        }

        /// <summary>
        /// The value an SQL literal writes: null for null, the text of a quoted literal ('' read as '), else the
        /// literal as it stands (a number).
        /// </summary>
        public static string ParseLiteral(string literal)
        {
            if (literal == null)
                return null;
            var text = literal.Trim();
            if (string.Equals(text, "null", StringComparison.OrdinalIgnoreCase))
                return null;
            if (text.StartsWith("N'", StringComparison.Ordinal))
                text = text.Substring(1);
            if (text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'')
                return text.Substring(1, text.Length - 2).Replace("''", "'");
            return text;
        }
    }
}
