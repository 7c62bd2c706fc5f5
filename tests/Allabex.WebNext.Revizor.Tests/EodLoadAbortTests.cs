using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// A load from a service's addresses (EODImport/LoadFromService) aborted by its session id (045's
    /// BackgroundTask/AbortBackgroundTask) stops before its next address and tells the page so. The abort looked in the web
    /// core's task registry only, not in the modules' core's (088) the load is in (mended in 045's BackgroundTaskController).
    /// </summary>
    [Fact]
    public async Task LoadFromAServiceIsAborted()
    {
        var asked = new TaskCompletionSource();
        var answer = new TaskCompletionSource();
        await using var source = WebApplication.CreateBuilder(["--urls=http://127.0.0.1:0"]).Build();
        source.MapGet("/docs/{link}", async (string link) => { asked.TrySetResult(); await answer.Task; return Results.Text($"<pay n=\"{link}\"/>"); });
        await source.StartAsync();
        await WithAppDatabase(EodSql + "; insert into dbo.eod_protocols values ('IMP', 'PAY', 2, 'Загрузка', null, '*.xml', null, false, null); grant select, insert on all tables in schema dbo to public", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            using var reader = await ConnectHubAsync(client);
            var url = source.Urls.First();
            var started = JsonNode.Parse(await Post(client, "EODImport/LoadFromService", new { objCode = "PAY", importProtocolCode = "IMP", values = new[] { url + "/docs/401", url + "/docs/402" } }))!;
            await asked.Task.WaitAsync(TimeSpan.FromSeconds(30));
            var aborted = await client.GetStringAsync("BackgroundTask/AbortBackgroundTask?sessionId=" + started["sessionId"]);
            answer.SetResult();
            string line;
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            while (!(line = await reader.ReadLineAsync(timeout.Token) ?? "").Contains("\"result\"")) { }

            Assert.Equal("{\"success\":true}", aborted);
            Assert.Equal("<p>Загружено документов: 1 из 2</p><ul><li>Загрузка прервана</li></ul>",
                Messages(line).Select(m => m["arguments"]![0]!).First(a => a["result"] != null)["result"]!["HtmlBody"]!.GetValue<string>());
        });
    }
}
