using Npgsql;

namespace Allabex.ServiceFias.Data;

public static class NpgsqlClientExtensions
{
    /// <summary>
    /// Starts a binary COPY on the client's connection.
    /// </summary>
    public static Task<NpgsqlBinaryImporter> BeginBinaryImportAsync(this NpgsqlClient client, string copyFromCommand, CancellationToken ct)
    {
        NpgsqlConnection npgsqlConnection = (NpgsqlConnection)client.Connection;
        return npgsqlConnection.BeginBinaryImportAsync(copyFromCommand, ct);
    }
}
