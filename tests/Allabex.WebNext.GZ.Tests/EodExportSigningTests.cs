using System.Text;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The exchange's (047) export on the program's host with the page connected over SignalR.
/// </summary>
public class EodExportSigningTests
{
    /// <summary>
    /// An export needing signatures sends the page its data to sign (a table) over SignalR: the host's hubs
    /// spoke System.Text.Json, which cannot write a DataTable (mended in 049's start: 045's Newtonsoft protocol).
    /// </summary>
    [Fact]
    public async Task EodExport_NeedingSignatures_SendsThePageItsDataToSign()
    {
        var root = Directory.CreateTempSubdirectory("gz-eod").FullName;
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../047_AllabexWebNextEOD/sql/eod.sql"));
        await using var host = await TorgiHost.StartAsync(schema + """
            insert into dbo.eod_protocols values ('EXS', 'ACT', 1, 'Выгрузка с подписью', '{link}.xml', null, null, true, 'ka=UC1;zkAll=K1');
            insert into dbo.eod_documents values ('ACT', '7', '<act n="7"/>');
            """, "--EOD:Root=" + root);
        using var socket = await host.ConnectSignalRAsync();

        await host.PostAsync("EODExport/ExportDocuments", new { exportDocumentObjects = new[] { new { ObjectCode = "ACT", Links = new[] { "7" } } }, eodId = "e9", target = 0 });
        var messages = new StringBuilder();
        var buffer = new byte[65536];
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        while (!messages.ToString().Contains("EODExportShowDataForSign") || messages[^1] != '\u001e')
        {
            var received = await socket.ReceiveAsync(buffer, timeout.Token);
            messages.Append(Encoding.UTF8.GetString(buffer, 0, received.Count));
        }
        var toSign = messages.ToString().Split('\u001e', StringSplitOptions.RemoveEmptyEntries).Select(JObject.Parse).Single(m => (string)m["target"] == "EODExportShowDataForSign")["arguments"]![0]!;

        Assert.Equal(("e9", "UC1", "K1", "7.xml"), ((string)toSign["EODClientID"], (string)toSign["Result"]!["Ka"], (string)toSign["Result"]!["Zk"], (string)toSign["Result"]!["DataForSign"]![0]!["file_name"]));
    }
}
