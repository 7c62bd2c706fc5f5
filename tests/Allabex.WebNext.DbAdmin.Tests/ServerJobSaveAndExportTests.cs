/*
 * Two checks on host endpoints. A save request that carries only an empty document identifier must
 * end in a server error. Eight export queries run at once must each get back only their own rows.
 */
using System.Net;
using System.Text;
using Allabex.Core.Data;
using Allabex.DbClient;
using Xunit;

namespace Allabex.WebNext.DbAdmin.Tests;

public class ServerJobSaveAndExportTests
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    private static StringContent Json(string json) => new(json, Encoding.UTF8, "application/json");

    // A job's save without an edit outcome fails (the exception object was answered as a success).
    [Fact]
    public async Task ServerJobSaveWithoutParametersFails()
    {
        // Default settings; the save fails before any database is needed.
        await using var host = await DbAdminHost.StartAsync();

        var response = await host.Client.PostAsync("ServerJobsEdit/Save", Json("{\"documentSaveIdentifier\":{}}"));

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }

    // Exports of one database at the same time each get their own result (they shared one temp file).
    [Fact]
    public async Task ConcurrentExportsOfOneDatabaseGetTheirOwnResults()
    {
        string server = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = server, DataBase = "postgres", UserName = user, Password = password });

        // Query i returns 20000 rows, each holding i, so any output mixed in from another query
        // shows up as a foreign value.
        var results = await Task.WhenAll(Enumerable.Range(1, 8).Select(async i =>
        {
            var response = await app.Client.PostAsync("SqlQueryManager/ExecuteQueryAndSaveToFile", Json(Newtonsoft.Json.JsonConvert.SerializeObject(
                new { dbServer = server, dbName = "postgres", sqlQuery = $"select {i} as n from generate_series(1, 20000)" })));
            var text = await response.Content.ReadAsStringAsync();
            // The first line is the header and is skipped, blank lines such as the trailing one
            // are dropped, and every remaining line must equal i.
            return (response.StatusCode, text.Split('\n').Skip(1).Where(l => l != "").All(l => l == i.ToString()));
        }));

        Assert.All(results, r => Assert.Equal((HttpStatusCode.OK, true), r));
    }
}
