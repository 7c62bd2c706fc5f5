using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// A data source setting split into the server kind and the connection string of that kind.
    /// </summary>
    public class ConnectionStringValues
    {
        public DataSourceTypes DataSourceType { get; set; }

        public string ConnectionString { get; set; }
    }
}
