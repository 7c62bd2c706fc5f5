using Allabex.DbClient;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The application's main database connection as options (bound from the "SystemSettings"
    /// section, or filled in by the host).
    /// </summary>
    public class DbConnectionConfig
    {
        public DataSourceTypes DataSourceType { get; set; }

        public string Server { get; set; }

        public string DataBase { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Seconds to wait while opening a connection.
        /// </summary>
        public int ConnectionTimeout2 { get; set; }

        /// <summary>
        /// Seconds to wait for a command.
        /// </summary>
        public int CommandTimeout2 { get; set; }
    }
}
