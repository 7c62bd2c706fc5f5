using Allabex.Core.WebNext.Models;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

public class ImagesListTests
{
    /// <summary>
    /// The simple grid export's file, written to the user's uploads (temp/Uploads/&lt;user&gt;), is downloaded
    /// through 045's ImagesList/GetFile; a request naming no file gets the controller's own answer.
    /// </summary>
    [Fact]
    public async Task GridExportFileIsDownloadedThroughImagesList()
    {
        await using var host = await TorgiHost.StartAsync();
        var (_, text) = await host.PostAsync("/Grid/GridSimpleExport", new
        {
            table = new { name = "items", title = "Позиции", columns = new[] { new { name = "name", title = "Наименование" } } },
            data = new[] { new { name = "Бумага" } },
        });
        var name = (string)JObject.Parse(text)["filename"];
        var path = Path.Combine(PathProvider.GetUserPhysicalUploads(host.Session), name);

        var response = await host.Client.PostAsync("/ImagesList/GetFile", new StringContent($$"""{"fileName":"{{name}}"}""", System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal(await File.ReadAllBytesAsync(path), await response.Content.ReadAsByteArrayAsync());
        File.Delete(path);
        Assert.Equal((200, """{"success":false,"exception":"Filename is null or empty"}"""), await host.PostAsync("/ImagesList/GetFile", new { }));
    }
}
