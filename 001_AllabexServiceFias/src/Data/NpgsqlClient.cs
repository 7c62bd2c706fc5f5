/*
 * Supplies DbClient with Npgsql versions of its adapter, command, connection and parameter, and
 * adds a binary COPY import on the client's connection.
 */
using System.Data.Common;

using Npgsql;

namespace Allabex.ServiceFias.Data;

public class NpgsqlClient : DbClient
{
    public NpgsqlClient(string connectionString) : base(connectionString) { }

    protected override DbDataAdapter CreateDataAdapter()
    {
        return new NpgsqlDataAdapter();
    }

    protected override DbCommand CreateCommand()
    {
        return new NpgsqlCommand();
    }

    protected override DbConnection CreateConnection()
    {
        return new NpgsqlConnection();
    }

    protected override DbParameter CreateParameter()
    {
        return new NpgsqlParameter();
    }

    public NpgsqlBinaryImporter BeginBinaryImport(string copyFromCommand)
    {
        // The cast throws InvalidCastException if Connection is not an NpgsqlConnection.
        NpgsqlConnection npgsqlConnection = (NpgsqlConnection)Connection;
        return npgsqlConnection.BeginBinaryImport(copyFromCommand);
    }
}
