using System;

namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// Where the cache of a list of a database lives: the ids of the database, object, user and
    /// cache version in the cache's registry tables, the session and the schema the cache tables
    /// are kept in.
    /// </summary>
    [Serializable]
    public class CacheInfo
    {
        public CacheInfo()
        {
        }

        public CacheInfo(string code, string sessionId, int databaseId, int? versionId, string version)
        {
            Code = code;
            SessionId = sessionId;
            DatabaseId = databaseId;
            VersionId = versionId;
            Version = version;
        }

        /// <summary>
        /// The cache of the object for the user, with the registry ids of the database, user and
        /// object.
        /// </summary>
        public CacheInfo(int databaseId, int userId, int objectId, string code, int? versionId)
        {
            DatabaseId = databaseId;
            UserId = userId;
            ObjectId = objectId;
            Code = code;
            VersionId = versionId;
        }

        /// <summary>
        /// Code of the listed object.
        /// </summary>
        public string Code { get; set; }

        public string SessionId { get; set; }

        public int DatabaseId { get; set; }

        public int ObjectId { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// Id of the current cache version of the object; null while the object has none.
        /// </summary>
        public int? VersionId { get; set; }

        /// <summary>
        /// Version of the database the cache was made for.
        /// </summary>
        public string Version { get; set; }

        public DateTime BeginTime { get; set; }

        public bool IsNewVersion { get; set; }

        /// <summary>
        /// The shared cache tables of the version exist.
        /// </summary>
        public bool IsExists { get; set; }

        /// <summary>
        /// Schema of the cache tables of the object in its database.
        /// </summary>
        public string DbSchema => CacheTables.GetDbSchema(DatabaseId, Code);

        public string CacheSchema => DbSchema;
    }
}
