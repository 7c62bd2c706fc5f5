using Allabex.DbClient;

namespace Allabex.Core.Data.Sqlite
{
    /// <summary>
    /// Helpers for data kept in local SQLite files.
    /// </summary>
    public static class SqliteRelationalOutcomeMixin
    {
        /// <summary>
        /// Command arguments for the local SQLite database in the given file.
        /// </summary>
        public static CommandArguments GetLocalCommandArguments(string fileName)
        {
            return new CommandArguments(new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.SQLite,
                DataBase = fileName
            });
        }
    }
}
