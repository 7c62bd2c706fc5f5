namespace Allabex.Logging.Providers.Configurators;

/// <summary>
/// Settings of a SqLiteLogProvider: the database file and the table the SQLite sink writes to.
/// </summary>
public class SqLiteProviderParameters : IProviderParameters {
    public string Key => "SQLITE_LOG";

    public string DatabasePath { get; set; }

    public string TableName { get; set; }
}
