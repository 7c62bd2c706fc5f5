/*
 * Checks that an export started over HTTP tells a hub client connected beforehand its session. The
 * test signs in, opens a SignalR connection over server-sent events, completes the JSON handshake
 * and starts an export of one document. It then reads the stream until the begin-export message
 * and uses that message's session id to ask for the export's progress.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// An exchange started on the host tells the page connected to the host's hub (/signalr, the modules' core's)
    /// its session, whose progress the page then reads.
    /// </summary>
    [Fact]
    public Task EodExportTellsTheConnectedPageItsSession() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../047_AllabexWebNextEOD/sql/eod.sql"))
        + "; insert into dbo.eod_protocols values ('EXP', 'PAY', 1, 'Выгрузка', '{link}.xml', null, null, false, null);"
        + " insert into dbo.eod_documents values ('PAY', '101', '<pay/>'); grant select, insert, update on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        // The negotiate answer's connectionToken names this connection both for the event stream's
        // GET and for the POSTs that send to the hub.
        var token = JsonNode.Parse(await (await client.PostAsync("signalr/negotiate?negotiateVersion=1", null)).Content.ReadAsStringAsync())!["connectionToken"]!.GetValue<string>();
        var events = new HttpRequestMessage(HttpMethod.Get, "signalr?id=" + token);
        events.Headers.Accept.ParseAdd("text/event-stream");
        using var stream = await client.SendAsync(events, HttpCompletionOption.ResponseHeadersRead);
        using var reader = new StreamReader(await stream.Content.ReadAsStreamAsync());
        await client.PostAsync("signalr?id=" + token, new StringContent("{\"protocol\":\"json\",\"version\":1}\u001e"));
        // The hub answers the handshake with an empty JSON object, so after this loop the
        // connection exists before the export starts; a null line at the stream's end also ends
        // the loop.
        while ((await reader.ReadLineAsync())?.StartsWith("data: {}") == false) { }

        await client.PostAsync("EODExport/ExportDocuments", new StringContent(
            "{\"exportDocumentObjects\":[{\"ObjectCode\":\"PAY\",\"Links\":[\"101\"]}],\"eodId\":\"e1\",\"target\":0}", System.Text.Encoding.UTF8, "application/json"));
        string line;
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        // Past the stream's end the reader gives null, read as "", so the loop goes on until the
        // 30-second token cancels the read.
        while (!(line = await reader.ReadLineAsync(timeout.Token) ?? "").Contains("EODBeginExport")) { }
        // Drops the "data: " prefix and the trailing 0x1E, parsing the line as one message whose
        // first argument carries SessionID and ClientEodId.
        var begun = JsonNode.Parse(line["data: ".Length..].TrimEnd('\u001e'))!["arguments"]![0]!;
        var progress = await client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + begun["SessionID"]);

        Assert.Equal("e1", begun["ClientEodId"]!.GetValue<string>());
        Assert.Contains("Выгружено файлов: 1", progress);
    }, "--EOD:Root=" + Path.Combine(m_dataPath, "eod"));
}
