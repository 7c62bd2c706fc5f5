using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Constants;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Npgsql;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// A fresh PostgreSQL database with the message store (009_Allabex/sql/smev.sql), dropped on
/// dispose. Server and login
/// come from PGHOST, PGUSER, PGPASSWORD (default 127.0.0.1, postgres, postgres).
/// </summary>
public sealed class SmevDb : IDisposable
{
    public SmevDb()
    {
        Settings = new ConnectionSettings
        {
            DataSourceType = DataSourceTypes.PostgreSql,
            Server = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1",
            UserName = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
            Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres",
            DataBase = "smev_service_test_" + Guid.NewGuid().ToString("N")[..12]
        };
        Run("postgres", $"create database {Settings.DataBase}");
        Run(Settings.DataBase, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sql", "smev.sql")));
        Transport = new Smev3Transport(Settings, new Smev3TransportAdapter(new KsDbClientFactory(new DbAccessProvider())));
    }

    public ConnectionSettings Settings { get; }

    public Smev3Transport Transport { get; }

    public string ConnectionString =>
        $"Host={Settings.Server};Username={Settings.UserName};Password={Settings.Password};Database={Settings.DataBase};Pooling=false";

    /// <summary>
    /// The exchange settings the service reads from the database: the SMEV 3 test address, the
    /// information system certificate, the FTP file storage.
    /// </summary>
    public void SetExchange(string serviceUri, string certificateSerial, string ftpUri)
    {
        SetValue(ObjPropID.NASTR_SMEV3_TEST_SRV_ADR, serviceUri);
        SetValue(ObjPropID.NASTR_INFO_SYS_CERTIFICATE, certificateSerial);
        SetValue(ObjPropID.NASTR_SMEV3_TEST_FTP_ADR, ftpUri);
    }

    private void SetValue(string propCode, string value) =>
        Query("select dbo.set_val(@obj, @prop, @value, -1)", ("obj", ObjCodeID.NASTR_SMEV), ("prop", propCode), ("value", value));

    public object? Scalar(string sql, params (string Name, object Value)[] parameters) =>
        Query(sql, parameters).FirstOrDefault()?[0];

    public List<object?[]> Query(string sql, params (string Name, object Value)[] parameters)
    {
        using var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        foreach (var (name, value) in parameters)
            command.Parameters.AddWithValue(name, value);
        using var reader = command.ExecuteReader();
        var rows = new List<object?[]>();
        while (reader.Read())
        {
            var row = new object?[reader.FieldCount];
            for (var i = 0; i < row.Length; i++)
                row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>
    /// Waits (up to the timeout) until the query gives a row; returns it, or null.
    /// </summary>
    public async Task<object?[]?> WaitForAsync(string sql)
    {
        var until = DateTime.UtcNow.AddSeconds(90);
        while (DateTime.UtcNow < until)
        {
            var row = Query(sql).FirstOrDefault();
            if (row != null) return row;
            await Task.Delay(300);
        }
        return null;
    }

    private void Run(string database, string sql)
    {
        using var connection = new NpgsqlConnection(
            $"Host={Settings.Server};Username={Settings.UserName};Password={Settings.Password};Database={database};Pooling=false");
        connection.Open();
        new NpgsqlCommand(sql, connection).ExecuteNonQuery();
    }

    public void Dispose()
    {
        NpgsqlConnection.ClearAllPools();
        Run("postgres", $"drop database if exists {Settings.DataBase} with (force)");
    }
}
