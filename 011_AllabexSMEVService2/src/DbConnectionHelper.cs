/*
 * Turns a named database connection entry into provider-specific connection settings or a
 * DataSource. Init must run first: it stores a DbAccessProvider and a delegate that supplies
 * DbConnectionSettings in static fields shared by every caller. GetDataSource calls
 * GetConnectionSettings(name). That reads the settings through the delegate, then
 * GetDbConnectionInfo validates the entry and parses its database type. Finally the provider
 * resolves the DbAccess for that type, which builds settings from the connection string.
 */
using System;
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.SMEV.Service2.Configuration;
using Allabex.SMEV.Utils.Extensions;

namespace Allabex.SMEV.Service2;

public static class DbConnectionHelper
{
    private static DbAccessProvider m_dbAccessProvider;
    public const string SMEV_CONNECTION_STRING = "SmevConnectionString";
    /// <summary>
    /// Invoked on every lookup, so each call reads the settings afresh. Before Init it is null, and
    /// lookups throw NullReferenceException.
    /// </summary>
    private static Func<DbConnectionSettings> m_getConnectionSettings;

    public static void Init(DbAccessProvider dbAccessProvider, Func<DbConnectionSettings> getConnectionSettings)
    {
        m_getConnectionSettings = getConnectionSettings;
        m_dbAccessProvider = dbAccessProvider;
    }

    public static ConnectionSettings GetConnectionSettings(string connectionName)
    {
        var settings = m_getConnectionSettings();
        return GetConnectionSettings(settings, connectionName);
    }

    public static ConnectionSettings GetConnectionSettings(DbConnectionSettings settings, string connectionName)
    {
        var connectionInfo = GetDbConnectionInfo(settings, connectionName);
        var dbAccess = m_dbAccessProvider.ResolveDbAccess(connectionInfo.DataSourceType);
        var result = dbAccess.BuildConnectionSettings(connectionInfo.ConnectionString);
        return result;
    }

    public static DbConnectionInfo GetDbConnectionInfo(DbConnectionSettings settings, string connectionName)
    {
        // Checks run in order and each throws on failure: null settings, null or empty name,
        // missing entry, blank connection string, then an unrecognised database type.
        if (settings == null) throw new ArgumentNullException(nameof(settings));
        if (string.IsNullOrEmpty(connectionName)) throw new ArgumentNullException(nameof(connectionName));

        var connectionString = settings.GetConnectionString(connectionName);
        if (connectionString == null) throw new Exception($"Не найдена настройка подключения к БД \"{connectionName}\"");
        if (string.IsNullOrWhiteSpace(connectionString.ConnectionString)) throw new Exception($"Не указана строка подключения в настройке \"{connectionName}\"");
        // The DbType text must map to a DataSourceTypes value through TryGetEnumByDescription.
        if (!connectionString.DbType.TryGetEnumByDescription(out DataSourceTypes dataSourceType)) throw new Exception($"Не удалось распознать тип БД в настройке \"{connectionName}\"");

        return new DbConnectionInfo { DataSourceType = dataSourceType, ConnectionString = connectionString.ConnectionString };
    }

    public static DataSource GetDataSource(string connectionName)
    {
        var connectionSettings = GetConnectionSettings(connectionName);
        // Id comes from the lower-cased name's hash, so "Smev" and "SMEV" get the same Id. Name
        // keeps the caller's casing.
        var result = new DataSource(connectionSettings)
        {
            Id = connectionName.ToLower().GetHashCode(),
            ComplexId = 50,
            IsMain = false,
            Name = connectionName,
            AuthenticationMethod = 0,
        };
        return result;
    }

    public class DbConnectionInfo
    {
        public DataSourceTypes DataSourceType { get; set; }
        public string ConnectionString { get; set; }
    }
}
