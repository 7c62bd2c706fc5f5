using System;
using System.Collections.Generic;
using Allabex.DbClient;
using Newtonsoft.Json;

namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// Names of the tables of a list cache. The tables of an object of a database live in the
    /// schema of that object (<see cref="GetDbSchema"/>): the shared tables of a cache version
    /// (g_cache, g_links) and the tables of one session, named after the session. A name that is
    /// null stands for a table the current load does not use.
    /// </summary>
    [Serializable]
    public class CacheTables
    {
        /// <summary>
        /// Registry of the cache sessions.
        /// </summary>
        public const string SessionsTable = "ls_sessions";

        private const string SCHEMA_PREFIX = "lc";

        [JsonProperty]
        private int m_tempCounter;

        public CacheTables()
        {
        }

        /// <summary>
        /// The tables of the session in the schema; originDataSourceType is the server the list
        /// comes from, versionId the cache version (null for the unversioned tables).
        /// </summary>
        public CacheTables(DataSourceTypes originDataSourceType, string dbSchema, int? versionId, string sessionId)
        {
            OriginDataSourceType = originDataSourceType;
            DbSchema = dbSchema;
            VersionId = versionId;
            SessionId = sessionId;
            GlobalCacheTableName = GetCacheTable(dbSchema, versionId);
            GlobalLinksTableName = GetLinksTable(dbSchema, versionId);
            LinksTableName = GetSessionTable("links");
            LinksNewTableName = GetSessionTable("links_new");
            LinksCacheTableName = GetSessionTable("links_cache");
            RecordsCacheTableName = GetSessionTable("records_cache");
            RecordsNewTableName = GetSessionTable("records_new");
            ClientDataTableName = GetSessionTable("data");
            ClientDataFilterCounterTableName = GetSessionTable("filter_counter");
            FilteredTreeTableName = GetSessionTable("filtered_tree");
            SessionTables = new List<string>
            {
                LinksTableName, LinksNewTableName, LinksCacheTableName, RecordsCacheTableName,
                RecordsNewTableName, GetDescriptionTableName(RecordsNewTableName), GetNocacheTable(),
                ClientDataTableName, ClientDataFilterCounterTableName, FilteredTreeTableName
            };
        }

        public DataSourceTypes OriginDataSourceType { get; set; }

        public string DbSchema { get; set; }

        public int? VersionId { get; set; }

        public string SessionId { get; set; }

        public string GlobalCacheTableName { get; set; }

        public string GlobalLinksTableName { get; set; }

        /// <summary>
        /// Close codes and stamps of the records of the list as the database has them.
        /// </summary>
        public string LinksTableName { get; set; }

        /// <summary>
        /// The links whose records the shared cache does not hold as current.
        /// </summary>
        public string LinksNewTableName { get; set; }

        public string LinksCacheTableName { get; set; }

        public string RecordsCacheTableName { get; set; }

        /// <summary>
        /// Records read from the database by this session.
        /// </summary>
        public string RecordsNewTableName { get; set; }

        /// <summary>
        /// Values of the columns that are never cached; null while the list has none.
        /// </summary>
        public string NocacheTableName { get; set; }

        /// <summary>
        /// The list as the client sees it: order, filter and marks of the records.
        /// </summary>
        public string ClientDataTableName { get; set; }

        public string ClientDataFilterCounterTableName { get; set; }

        public string FilteredTreeTableName { get; set; }

        /// <summary>
        /// Condition on the links table that restricts the records to the source's filter.
        /// </summary>
        public string OriginFilter { get; set; }

        /// <summary>
        /// Short name of the cache used in service column names.
        /// </summary>
        public string SuffixCacheName => "cache";

        /// <summary>
        /// Every table of the session, so the session can drop them all.
        /// </summary>
        public List<string> SessionTables { get; set; } = new List<string>();

        /// <summary>
        /// A new name for a temporary table of the session.
        /// </summary>
        public string GetTempTableName()
        {
            return GetSessionTable("tmp" + (++m_tempCounter));
        }

        public string GetNocacheTable()
        {
            return GetSessionTable("nocache");
        }

        public void AssignNocacheTable()
        {
            NocacheTableName = GetNocacheTable();
        }

        public void ResetNocacheTable()
        {
            NocacheTableName = null;
        }

        /// <summary>
        /// The shared cache has nothing for the session yet: no cached records are copied.
        /// </summary>
        public void ResetCacheSessionTables()
        {
            LinksCacheTableName = null;
            RecordsCacheTableName = null;
        }

        /// <summary>
        /// The list is not cached: only the records read by the session are used.
        /// </summary>
        public void ResetCacheTables()
        {
            GlobalCacheTableName = null;
            GlobalLinksTableName = null;
            LinksCacheTableName = null;
            RecordsCacheTableName = null;
        }

        private string GetSessionTable(string suffix)
        {
            return (DbSchema == null ? null : DbSchema + ".") + SessionId + "_" + suffix;
        }

        /// <summary>
        /// Name of the table that describes the columns of a table.
        /// </summary>
        public static string GetDescriptionTableName(string tableName)
        {
            return tableName == null ? null : tableName + "_dsc";
        }

        /// <summary>
        /// Beginning of the names of the schemas of the objects of a database.
        /// </summary>
        public static string GetDbSchemaPrefix(int databaseId)
        {
            return SCHEMA_PREFIX + databaseId + "_";
        }

        /// <summary>
        /// Schema of the cache tables of the object of the database.
        /// </summary>
        public static string GetDbSchema(int databaseId, string objectCode)
        {
            return objectCode == null ? null : GetDbSchemaPrefix(databaseId) + objectCode.ToLowerInvariant();
        }

        /// <summary>
        /// Shared cache table of the version; null version names the unversioned table.
        /// </summary>
        public static string GetCacheTable(string dbSchema, int? version)
        {
            return dbSchema == null ? null : dbSchema + ".g_cache" + (version.HasValue ? "_" + version.Value : null);
        }

        /// <summary>
        /// Links table of the session in the schema.
        /// </summary>
        public static string GetLinksTable(string dbSchema, string sessionId)
        {
            return dbSchema == null ? null : dbSchema + "." + sessionId + "_links";
        }

        public static string GetLinksTable(string dbSchema, int? version)
        {
            return dbSchema == null ? null : dbSchema + ".g_links" + (version.HasValue ? "_" + version.Value : null);
        }
    }
}
