using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

public partial class EodTests
{
    // A document whose link has a folder part ("2024/7") is exported for download under its plain name, as the server's
    // export names it: the client's export failed, its file named "2024/7.xml" in a folder the export's had not (mended in 129).
    [Fact]
    public async Task Document_with_a_folder_in_its_link_is_exported_for_download_under_its_plain_name()
    {
        await m_db.ExecuteAsync("insert into dbo.eod_documents values ('PAY', '2024/7', '<pay n=\"7\"/>')");

        await m_host.Client.PostAsync("EODExport/ExportDocuments", Json("""{"exportDocumentObjects":[{"ObjectCode":"PAY","Links":["2024/7"]}],"eodId":"e7","target":0}"""));
        var (sessionId, files) = Export();
        var state = JObject.Parse(await m_host.Client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + sessionId));

        Assert.Equal(["7.xml"], files);
        Assert.Equal("<p>Выгружено файлов: 1</p>", (string)state["result"]!["htmlResult"]!["htmlBody"]);
        Assert.Equal("<pay n=\"7\"/>", await m_host.Client.GetStringAsync((string)state["result"]!["protocolResults"]![0]!["uri"]));
    }

    // An import begun in the background (BeginImport) is polled by the session id it answers with: the import ran under
    // another id of its own, so its progress and result never came and it could not be cancelled (mended in 047).
    [Fact]
    public async Task Background_import_is_polled_by_the_session_id_it_answers_with()
    {
        var form = new MultipartFormDataContent { { new ByteArrayContent("<pay n=\"401\"/>"u8.ToArray()), "qqfile", "401.xml" } };
        await m_host.Client.PostAsync("EODImport/UploadFile?qqfilename=401.xml&qqpartindex=0&qqtotalparts=1&taskId=t4", form);

        var sessionId = (string)JObject.Parse(await m_host.PostAsync("EODImport/BeginImport", """{"objCode":"PAY","importProtocolCode":"IMP","files":["401.xml"],"taskId":"t4","EodID":"e4"}"""))["sessionId"];
        JToken result = null;
        for (var i = 0; i < 100 && result == null; i++, await Task.Delay(100))
        {
            var progress = await m_host.Client.GetStringAsync("EODImport/GetImportProgress?sessionId=" + sessionId);
            result = progress.Length > 0 ? JObject.Parse(progress)["result"] as JObject : null; // "result": null while the import runs
        }

        Assert.Equal("<p>Загружено документов: 1 из 1</p>", (string)result?["htmlResult"]?["htmlBody"]);
    }
}
