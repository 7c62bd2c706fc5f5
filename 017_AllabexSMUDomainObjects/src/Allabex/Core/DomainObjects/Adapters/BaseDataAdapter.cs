using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The older, synchronous generation of the base data adapter (a parameterless singleton on the
    /// command arguments): it hands lists to stored procedures through the system tables
    /// dbo.sys_links (rid, link) and dbo.sys_values (rid, name, value), rows written under the row id
    /// (RID) the procedure receives and deleted afterwards. Kept here, not in Allabex.Core, because
    /// Allabex.Core's DataHelpers.BaseDataAdapter (the newer generation) has the same name.
    /// </summary>
    public class BaseDataAdapter
    {
        private static readonly DbAccessProvider s_dbAccessProvider = new DbAccessProvider();

        private static DbAccess GetDbAccess(CommandArguments arguments) =>
            s_dbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);

        /// <summary>
        /// Writes the links under the RID value of pRid.
        /// </summary>
        public void InsertSysLinks(CommandArguments arguments, DbConnection connection, DbParameter pRid, List<string> links)
        {
            var dbAccess = GetDbAccess(arguments);
            foreach (var link in links ?? new List<string>())
            {
                var rid = dbAccess.CreateParameter("rid", pRid.Value);
                var value = dbAccess.CreateParameter("link", link);
                var text = $"insert into dbo.sys_links (rid, link) values ({dbAccess.GetParameterPlaceholder(rid.ParameterName)}, {dbAccess.GetParameterPlaceholder(value.ParameterName)})";
                DataProvider.ExecuteNonQuery(arguments, connection, CommandType.Text, text, rid, value);
            }
        }

        /// <summary>
        /// Writes the name and value pairs under the RID value of pRid.
        /// </summary>
        public void InsertSysValues(CommandArguments arguments, DbConnection connection, DbParameter pRid, SerializableStringDictionary values)
        {
            InsertSysValues(arguments, connection, pRid, (values ?? new SerializableStringDictionary())
                .Select(pair => new KeyValuePair<string, object>(pair.Key, pair.Value)).ToList());
        }

        /// <summary>
        /// Writes the name and value pairs under the RID value of pRid.
        /// </summary>
        public void InsertSysValues(CommandArguments arguments, DbConnection connection, DbParameter pRid, List<KeyValuePair<string, object>> values)
        {
            var dbAccess = GetDbAccess(arguments);
            foreach (var pair in values ?? new List<KeyValuePair<string, object>>())
            {
                var rid = dbAccess.CreateParameter("rid", pRid.Value);
                var name = dbAccess.CreateParameter("name", pair.Key);
                var value = dbAccess.CreateParameter("value", pair.Value?.ToString());
                var text = $"insert into dbo.sys_values (rid, name, value) values ({dbAccess.GetParameterPlaceholder(rid.ParameterName)}, " +
                           $"{dbAccess.GetParameterPlaceholder(name.ParameterName)}, {dbAccess.GetParameterPlaceholder(value.ParameterName)})";
                DataProvider.ExecuteNonQuery(arguments, connection, CommandType.Text, text, rid, name, value);
            }
        }

        public SaveResult DeleteSysLinks(CommandArguments arguments, DbConnection connection, DbParameter pRid) =>
            Delete(arguments, "dbo.sys_links", connection, pRid);

        public SaveResult DeleteSysValues(CommandArguments arguments, DbConnection connection, DbParameter pRid) =>
            Delete(arguments, "dbo.sys_values", connection, pRid);

        private static SaveResult Delete(CommandArguments arguments, string table, DbConnection connection, DbParameter pRid)
        {
            var dbAccess = GetDbAccess(arguments);
            var rid = dbAccess.CreateParameter("rid", pRid.Value);
            var text = $"delete from {table} where rid = {dbAccess.GetParameterPlaceholder(rid.ParameterName)}";
            DataProvider.ExecuteNonQuery(arguments, connection, CommandType.Text, text, rid);
            return new SaveResult(false);
        }
    }
}
