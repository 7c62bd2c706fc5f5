namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// Kind of table a list is written to in the cache: a table that stays, or a temporary table
    /// that is emptied before each write.
    /// </summary>
    public enum CacheDataSourceTypes
    {
        Undefined = 0,

        Table = 1,

        TempTable = 2
    }
}
