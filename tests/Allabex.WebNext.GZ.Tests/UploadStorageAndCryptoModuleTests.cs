using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Npgsql;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The program's host: the upload service's storage and the crypto plug-in with no web root.
/// </summary>
public class UploadStorageAndCryptoModuleTests
{
    /// <summary>
    /// A file of the upload service (079, as its Program starts it) that the database's IMAGES settings name
    /// (STORAGE_TYPE Service) is sent by EOD/LoadFile: 045's loaders by kind had none for the upload service
    /// and the host answered «Не инициализирован загрузчик файлов» (mended in 045's ImagesProviderModule).
    /// </summary>
    [Fact]
    public async Task EodLoadFile_SendsTheFileOfTheDatabasesUploadService()
    {
        var dir = Directory.CreateTempSubdirectory("gz-upload").FullName;
        await using var upload = new WebApplicationFactory<Allabex.UploadService.Program>().WithWebHostBuilder(b =>
            b.ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string> { ["UploadService:StorageLocation"] = dir })));
        upload.UseKestrel(0);
        upload.StartServer();
        var uploadClient = upload.CreateClient();
        uploadClient.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String("admin:admin"u8.ToArray()));
        var uploaded = await uploadClient.PostAsync("api/UploadFile?filePrefix=gz&FileName=49.pdf&Size=7", new StringContent("%PDF-49"));
        var link = System.Text.Json.JsonSerializer.Deserialize<string>(await uploaded.Content.ReadAsStringAsync());
        var address = new UriBuilder(uploadClient.BaseAddress!) { UserName = "admin", Password = "admin" }.Uri.ToString();
        await using var host = await TorgiHost.StartAsync("insert into dbo.sys_obj_settings values ('IMAGES', 'STORAGE_TYPE', -1, 'Service'), ('IMAGES', 'STORAGE_ADDRESS', -1, @address)",
            [new NpgsqlParameter("address", address)]);

        Assert.Equal("%PDF-49", await host.Client.GetStringAsync("/EOD/LoadFile?fileName=" + Uri.EscapeDataString(link!)));
    }

    /// <summary>
    /// With no setting "webroot" and no folder "wwwroot" the crypto plug-in's version is looked for in the program's
    /// "wwwroot/CryptoModules" and not found (the module's own 404): the web root was null and every CryptoModule
    /// action answered 500 (mended in 088's builder).
    /// </summary>
    [Fact]
    public async Task CryptoModuleVersion_WithNoWebRoot_IsNotFound()
    {
        await using var host = await TorgiHost.StartAsync();

        var response = await host.Client.PostAsync("/CryptoModule/GetVersion", new StringContent("{\"os\":\"win\"}", Encoding.UTF8, "application/json"));

        Assert.Equal(404, (int)response.StatusCode);
        Assert.Contains("Не удалось найти подходящую версию криптомодуля", await response.Content.ReadAsStringAsync());
    }
}
