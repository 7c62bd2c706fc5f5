namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// Registry tables of the list cache database: the databases, objects, users and cache
    /// versions the cached lists belong to.
    /// </summary>
    public static class ListCacheSchema
    {
        public const string TABLE_DB = "ls_databases";

        public const string TABLE_OBJ = "ls_objects";

        public const string TABLE_USR = "ls_users";

        public const string TABLE_VERSION = "ls_versions";
    }
}
