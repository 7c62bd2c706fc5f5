using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;
using Npgsql;
using Xunit;

namespace Allabex.ServiceFias.Tests;

/// <summary>
/// The registry's info of 001 (InfoDB), which nothing in the part calls: over a database with the service tables the
/// service makes at its start, it gives the last loaded version, the time of that load and the time of the last
/// failed update.
/// </summary>
public sealed class InfoDbTests : IDisposable
{
    private readonly string _db = "fias_info_" + Guid.NewGuid().ToString("N")[..8];
    private string Cs => $"Host=127.0.0.1;Database={_db};Username=postgres;Password=postgres";

    public InfoDbTests()
    {
        Admin($"create database {_db}");
        CreateStructure.Create(Cs);
    }

    public void Dispose()
    {
        NpgsqlConnection.ClearAllPools();
        Admin($"drop database if exists {_db} with (force)");
    }

    private static void Admin(string sql)
    {
        using var connection = new NpgsqlConnection("Host=127.0.0.1;Database=postgres;Username=postgres;Password=postgres;Pooling=false");
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        command.ExecuteNonQuery();
    }

    [Fact]
    public async Task InfoDB_GivesTheLastVersionItsLoadAndTheLastFailure()
    {
        await using (var dbClient = DataProvider.GetDbClient(Cs))
        {
            History.AddHistory(dbClient, 20, "20.01.2026", "http://127.0.0.1/20.zip");
            History.AddHistory(dbClient, 21, "21.01.2026", "http://127.0.0.1/21.zip");
            await dbClient.AddLogDbAsync(TypeAction.Error.GetDescription(), 21, "archive broken");
            await dbClient.AddLogDbAsync(TypeAction.EndLoadToServer.GetDescription(), 21);
        }

        var info = InfoDB.GetInfoDB(Cs);

        Assert.Equal("21", info.VersionId);
        var loaded = Convert.ToDateTime(FiasFixture.Scalar(Cs, "select dateload from history where versionid = 21"));
        var failed = Convert.ToDateTime(FiasFixture.Scalar(Cs, "select date from log where error = 'archive broken'"));
        Assert.Equal(loaded, info.DateSuccess);
        Assert.Equal(failed, info.DateFalied);
    }
}
