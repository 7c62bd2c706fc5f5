/*
 * Checks the cancel of a signed export of ACT document 7 while it waits for signatures. The
 * session id comes from the static background task handlers, so exactly one export task must be
 * registered at that moment. The export's temporary folder is named from that id in Guid N form. A
 * signature sent after the cancel must export nothing.
 */
using System.Text;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The EOD export's (047) cancel: an export waiting for signatures is broken off, its
/// temporary files are removed and the signatures sent later export nothing.
/// </summary>
public partial class EodTests
{
    [Fact]
    public async Task CancelExport_breaks_off_the_waiting_export()
    {
        await m_host.Client.PostAsync("EODExport/ExportDocuments", new StringContent("""{"exportDocumentObjects":[{"ObjectCode":"ACT","Links":["7"]}],"eodId":"e2","target":0}""", Encoding.UTF8, "application/json"));
        var sessionId = Allabex.Core.WebNext.Models.BackgroundTask.BackgroundTaskProvider.Handlers.Single(h => h.Value is Allabex.WebNext.EOD.Models.EODExportTaskModel).Key;
        var temp = Path.Combine(Path.GetTempPath(), "eod-export-" + Guid.Parse(sessionId).ToString("N"));
        Assert.True(Directory.Exists(temp));
        await m_host.Client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + sessionId);

        var cancelled = await m_host.Client.PostAsync("EODExport/CancelExport?sessionId=" + sessionId, null);
        await m_host.Client.PostAsync("EODExport/ContinueExportAfterSign?sessionId=" + sessionId, new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["signedData[0].FileName"] = "7.xml", ["signedData[0].Signature"] = Convert.ToBase64String(Encoding.UTF8.GetBytes("signature of 7.xml"))
        }));

        Assert.True(cancelled.IsSuccessStatusCode);
        // The cancel removes the temporary folder, and polling then reports the export as broken
        // off.
        Assert.False(Directory.Exists(temp));
        var state = JObject.Parse(await m_host.Client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + sessionId));
        Assert.Equal("<p>Выгрузка прервана</p>", (string)state["result"]!["htmlResult"]!["htmlBody"]);
        // Unload may not exist at all, and a missing folder counts as holding no files.
        Assert.Empty(Directory.Exists(Path.Combine(m_root, "Unload")) ? Directory.GetFiles(Path.Combine(m_root, "Unload"), "*", SearchOption.AllDirectories) : []);
    }
}
