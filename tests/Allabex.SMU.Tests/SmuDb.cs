using System;
using System.IO;
using Allabex.DbClient;
using Npgsql;

// The SMEV tests share the certificate store and the log directory: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.SMU.Tests
{
    /// <summary>
    /// A fresh PostgreSQL database with the SMU schema (017_AllabexSMUDomainObjects/sql/smu.sql),
    /// dropped on dispose. Server and login come from PGHOST, PGUSER, PGPASSWORD (default 127.0.0.1,
    /// postgres, postgres).
    /// </summary>
    public sealed class SmuDb : IDisposable
    {
        public SmuDb()
        {
            Settings = new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.PostgreSql,
                Server = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1",
                UserName = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
                Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres",
                DataBase = "smu_test_" + Guid.NewGuid().ToString("N").Substring(0, 12)
            };
            Run("postgres", $"create database {Settings.DataBase}");
            Run(Settings.DataBase, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smu.sql")));
        }

        public ConnectionSettings Settings { get; }

        public object Run(string database, string sql, params NpgsqlParameter[] parameters)
        {
            using (var connection = new NpgsqlConnection(
                $"Host={Settings.Server};Username={Settings.UserName};Password={Settings.Password};Database={database};Pooling=false"))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            Run("postgres", $"drop database if exists {Settings.DataBase} with (force)");
        }
    }
}
