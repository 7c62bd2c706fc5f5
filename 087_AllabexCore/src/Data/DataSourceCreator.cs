using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Makes data sources for another database of a server the user is connected to.
    /// </summary>
    public static class DataSourceCreator
    {
        /// <summary>
        /// A data source on the database of the settings given (which it takes and changes: pass a
        /// copy to keep the original), with the database's version and platform version.
        /// </summary>
        public static DataSource GetDataSource(ConnectionSettings connectionSettings, string dbName, string dbVersion, string platformVersion)
        {
            connectionSettings.DataBase = dbName;
            connectionSettings.DbVersion = dbVersion;
            connectionSettings.PlatformVersion = platformVersion;
            return new DataSource(connectionSettings) { Name = dbName };
        }
    }
}
