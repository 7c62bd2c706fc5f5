using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

public partial class EodTests
{
    // A protocol whose files are each signed with their own key ("zkEach") asks the client for a signature per file with that key.
    [Fact]
    public async Task Export_signed_file_by_file_hands_out_the_key_of_each_file()
    {
        await m_db.ExecuteAsync("update dbo.eod_protocols set sign_settings = 'ka=UC1;zkEach=K2' where code = 'EXS'");
        await m_host.Client.PostAsync("EODExport/ExportDocuments", Json("""{"exportDocumentObjects":[{"ObjectCode":"ACT","Links":["7"]}],"eodId":"e3","target":0}"""));
        var sessionId = Allabex.Core.WebNext.Models.BackgroundTask.BackgroundTaskProvider.Handlers.Single(h => h.Value is Allabex.WebNext.EOD.Models.EODExportTaskModel).Key;

        var toSign = JObject.Parse(await m_host.Client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + sessionId))["result"]!;
        await m_host.Client.PostAsync("EODExport/CancelExport?sessionId=" + sessionId, null);
        Allabex.Core.WebNext.Models.BackgroundTask.BackgroundTaskProvider.Handlers.TryRemove(sessionId, out _); // the other tests find one export

        Assert.Equal(("K2", true), ((string)toSign["zk"], (bool)toSign["eachSignZK"]));
    }
}
