using Npgsql;
using StorageServiceStub;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The exchange's (047) file load on the program's host from the database's gRPC storage.
/// </summary>
public class EodLoadFileGrpcTests
{
    /// <summary>
    /// A file of the attachments storage the database names (IMAGES: the gRPC storage, the stand-in) is sent by
    /// EOD/LoadFile: the host registered no loader by kind and answered «Не инициализирован загрузчик файлов»
    /// (mended in 049's start: 045's ImagesProviderModule).
    /// </summary>
    [Fact]
    public async Task EodLoadFile_SendsTheFileOfTheDatabasesGrpcStorage()
    {
        var root = Directory.CreateTempSubdirectory("gz-eod").FullName;
        var (storage, address) = await StorageServer.StartAsync(root);
        await using var _ = storage;
        var id = Guid.NewGuid().ToString("N");
        File.WriteAllText(Path.Combine(root, id + ".data"), "%PDF-49");
        File.WriteAllText(Path.Combine(root, id + ".json"), $"{{\"Name\":\"49.pdf\",\"Size\":7,\"HashFunction\":\"MD5\",\"Hash\":\"{Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData("%PDF-49"u8.ToArray()))}\"}}");
        await using var host = await TorgiHost.StartAsync("insert into dbo.sys_obj_settings values ('IMAGES', 'STORAGE_TYPE', -1, 'Grpc'), ('IMAGES', 'STORAGE_ADDRESS', -1, @address)",
            [new NpgsqlParameter("address", address)]);

        Assert.Equal("%PDF-49", await host.Client.GetStringAsync("/EOD/LoadFile?fileName=" + id));
    }
}
