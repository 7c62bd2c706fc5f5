/*
 * Runs one-off queries against one of two configured databases, chosen by FiasType.
 * GetConnectionString maps the enum value to its connection string, and GetDbClient wraps that
 * string in an NpgsqlClient. Each Execute helper creates a client, runs a single command and
 * disposes the client before returning, so no connection outlives a call.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Allabex.ServiceFias.Data;

public static class DataProvider
{
    private static string GetConnectionString(FiasType fiasType)
    {
        // Only Fias and Gar have a connection string. Any other value, such as an integer cast to
        // FiasType, throws here before any client is created.
        return fiasType switch
        {
            FiasType.Fias => ParametersConfig.FiasConfig.ConnectionString,
            FiasType.Gar => ParametersConfig.GarConfig.ConnectionString,
            _ => throw new Exception($"Неожиданное значение [{fiasType}]")
        };
    }

    public static DbClient GetDbClient(FiasType fiasType)
    {
        string connectionString = GetConnectionString(fiasType);
        return GetDbClient(connectionString);
    }

    public static DbClient GetDbClient(string connectionString)
    {
        return new NpgsqlClient(connectionString);
    }

    public static DataSet ExecuteDataSet(FiasType fiasType, string commandText)
    {
        // The client's constructor has already opened the connection, and using closes it as soon
        // as the result has been built and returned.
        using var dbClient = GetDbClient(fiasType);
        return dbClient.ExecuteDataSet(commandText);
    }

    public static DataTable ExecuteDataTable(FiasType fiasType, string commandText)
    {
        using var dbClient = GetDbClient(fiasType);
        return dbClient.ExecuteDataTable(commandText);
    }

    public static void ExecuteReader(FiasType fiasType, string commandText, Action<DbDataReader> action)
    {
        using var dbClient = GetDbClient(fiasType);
        dbClient.ExecuteReader(commandText, null, action);
    }

    public static T ExecuteReader<T>(FiasType fiasType, string commandText, Func<DbDataReader, T> getResult)
    {
        using var dbClient = GetDbClient(fiasType);
        return dbClient.ExecuteReader(commandText, null, getResult);
    }
}
