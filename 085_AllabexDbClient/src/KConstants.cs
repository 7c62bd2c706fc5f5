namespace Allabex.DbClient
{
    /// <summary>
    /// Constants of the database client.
    /// </summary>
    public static class KConstants
    {
        /// <summary>
        /// Kind of database server taken when none (or an unknown one) is given.
        /// </summary>
        public const DataSourceTypes DefaultDataSourceType = DataSourceTypes.PostgreSql;
    }
}
