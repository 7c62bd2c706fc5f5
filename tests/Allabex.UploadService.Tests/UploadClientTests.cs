using Allabex.WCF.Common;

namespace Allabex.UploadService.Tests;

/// <summary>
/// The upload client (102) the file check task of 031 calls, against the upload service (079) on a port: it tells
/// a stored file from a missing one, signing in with the login and password of the address.
/// </summary>
public class UploadClientTests
{
    [Fact]
    public async Task Client_TellsStoredFileFromMissing()
    {
        using var host = new UploadHost();
        host.UseKestrel(0);
        host.StartServer();
        var link = await UploadHost.Upload(host.Basic(), "u1", "a.txt", "hello");
        var address = new UriBuilder(host.ClientOptions.BaseAddress) { UserName = "admin", Password = "admin" };
        using var client = new Allabex.WCF.UploadService.Client.UploadService(new ConnectionParams(address.Uri.ToString()), 0x40000, "probe", false);
        Assert.True(client.FileExist(link));
        Assert.False(client.FileExist(link.Replace("a.txt", "b.txt")));
    }
}
