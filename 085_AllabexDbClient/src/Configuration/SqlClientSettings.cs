namespace Allabex.DbClient.Configuration
{
    /// <summary>
    /// The application's own database connection, as configured for the server: what the server
    /// uses for work that is not done on behalf of a signed-in user.
    /// </summary>
    public class SqlClientSettings
    {
        public SqlClientSettings(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// Settings of the connection; shared, so a caller that changes them should work on a
        /// copy (<see cref="ConnectionSettings.Clone"/>).
        /// </summary>
        public ConnectionSettings ConnectionSettings { get; }
    }
}
