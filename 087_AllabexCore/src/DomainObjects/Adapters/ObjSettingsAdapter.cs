using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Dictionary links chosen for an object setting (table dbo.sys_obj_settings_links), per
    /// object, property, dictionary and user.
    /// </summary>
    public class ObjSettingsAdapter : BaseAdapter
    {
        public ObjSettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Adds insLinks and removes delLinks; with both null, removes every link of the setting.
        /// Returns the links the setting has afterwards, comma separated.
        /// </summary>
        public async Task<string> SaveReferAsync(DbConnection connection, List<string> insLinks, List<string> delLinks, string objCode, string propCode,
            string dictCode, int userId, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var settings = DataSource.ConnectionSettings;

            if (insLinks == null && delLinks == null)
            {
                var key = Key(dbAccess);
                await dbAccess.ExecuteNonQueryAsync(settings, connection, CommandType.Text, "delete from dbo.sys_obj_settings_links where " + key.Where,
                    cancellationToken, key.Parameters(objCode, propCode, dictCode, userId)).ConfigureAwait(false);
            }

            foreach (var link in delLinks ?? new List<string>())
            {
                var key = Key(dbAccess);
                var pLink = dbAccess.CreateParameter("link", link);
                await dbAccess.ExecuteNonQueryAsync(settings, connection, CommandType.Text,
                    $"delete from dbo.sys_obj_settings_links where {key.Where} and link = {dbAccess.GetParameterPlaceholder(pLink.ParameterName)}",
                    cancellationToken, key.Parameters(objCode, propCode, dictCode, userId).Append(pLink).ToArray()).ConfigureAwait(false);
            }

            foreach (var link in insLinks ?? new List<string>())
            {
                var key = Key(dbAccess);
                var pLink = dbAccess.CreateParameter("link", link);
                var names = string.Join(", ", key.Names.Select(dbAccess.GetParameterPlaceholder));
                await dbAccess.ExecuteNonQueryAsync(settings, connection, CommandType.Text,
                    $"insert into dbo.sys_obj_settings_links (obj_code, prop_code, dict_code, user_id, link) values ({names}, {dbAccess.GetParameterPlaceholder(pLink.ParameterName)})",
                    cancellationToken, key.Parameters(objCode, propCode, dictCode, userId).Append(pLink).ToArray()).ConfigureAwait(false);
            }

            var readKey = Key(dbAccess);
            var links = await dbAccess.ExecuteDataTableAsync(settings, connection, CommandType.Text,
                "select link from dbo.sys_obj_settings_links where " + readKey.Where + " order by link", cancellationToken,
                readKey.Parameters(objCode, propCode, dictCode, userId)).ConfigureAwait(false);
            return string.Join(",", links.Rows.Cast<DataRow>().Select(row => row[0].ToString()));
        }

        private static SettingKey Key(DbAccess dbAccess)
        {
            return new SettingKey(dbAccess);
        }

        /// <summary>
        /// The four key columns with their parameters.
        /// </summary>
        private sealed class SettingKey
        {
            private readonly DbAccess m_dbAccess;

            public SettingKey(DbAccess dbAccess)
            {
                m_dbAccess = dbAccess;
                Names = new[] { "obj", "prop", "dict", "usr" }.Select(n => ((DbParameter)dbAccess.CreateParameter(n, null)).ParameterName).ToArray();
            }

            public string[] Names { get; }

            public string Where =>
                $"obj_code = {m_dbAccess.GetParameterPlaceholder(Names[0])} and prop_code = {m_dbAccess.GetParameterPlaceholder(Names[1])} " +
                $"and dict_code = {m_dbAccess.GetParameterPlaceholder(Names[2])} and user_id = {m_dbAccess.GetParameterPlaceholder(Names[3])}";

            public DbParameter[] Parameters(string objCode, string propCode, string dictCode, int userId)
            {
                return new[]
                {
                    m_dbAccess.CreateParameter("obj", objCode), m_dbAccess.CreateParameter("prop", propCode),
                    m_dbAccess.CreateParameter("dict", dictCode), m_dbAccess.CreateParameter("usr", userId)
                };
            }
        }
    }
}
