/*
 * Checks that several attachments of one message stay apart. Through the FTP file storage, each
 * attachment lands in the folder named by its UUID. In a full service run against an exchange, two
 * large attachments with the same file name come back as two stored attachments, each with its own
 * bytes. The first test touches only local folders. The second starts a database, a service run, a
 * test certificate and the exchange, all disposed at its end.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.SmevWorkers.Smev3;
using Allabex.SMEV.Utils;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// Several attachments of one message: each keeps its own place and data.
/// </summary>
public sealed class AttachmentTests
{
    // The FTP stand-in serves <temp>/bytesroad-ftp/<host>_<port>; each attachment goes into <uuid>/ at its root.
    [Fact]
    public async Task FtpStorage_PutsEachAttachmentOfABatchIntoItsUuidFolderAtTheRoot()
    {
        var port = Random.Shared.Next(20000, 60000);
        // The same port goes to GetRootFolder and to the storage URI, so the folder checked below
        // is the one the storage writes into.
        var root = BytesRoad.Net.Ftp.FtpClient.GetRootFolder("127.0.0.1", port);
        var logs = Path.Combine(Path.GetTempPath(), "smev-ftp-logs-" + Guid.NewGuid().ToString("N")[..8]);
        string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
        // Remembers whether the root already existed. Cleanup removes the whole root only when
        // this test created it, and otherwise just the two UUID folders.
        var created = !Directory.Exists(root);
        Directory.CreateDirectory(root);
        try
        {
            var storage = Smev3FileStorageManager.GetFileStorage(new Smev3FileStorageSettings
            {
                ConnectionSettings = new Smev3ConnectionSettings
                {
                    FileStorageType = (int)Smev3FileStorageType.FTP, Ftp = new Smev3FSConnectionSettings { Uri = $"ftp://127.0.0.1:{port}" }
                },
                Logger = new SessionLogger(logs, logs)
            });

            await storage.PutAttachmentsAsync(new[]
            {
                new Smev3SendAttachment { UUID = first, Name = "a.bin", Data = new byte[] { 1 } },
                new Smev3SendAttachment { UUID = second, Name = "b.bin", Data = new byte[] { 2 } }
            }, CancellationToken.None);

            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(Path.Combine(root, first, "a.bin")));
            Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(Path.Combine(root, second, "b.bin")));
        }
        finally
        {
            foreach (var folder in created ? new[] { root } : new[] { Path.Combine(root, first), Path.Combine(root, second) })
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            if (Directory.Exists(logs)) Directory.Delete(logs, true);
        }
    }

    // One database as consumer and provider: the request it sends with two large attachments of one
    // name (they travel through the file storage) comes back to it as a provider, which stores both.
    [Fact]
    public async Task GetRequest_TwoFileStorageAttachmentsOfOneName_AreStoredEachWithItsData()
    {
        using var db = new SmevDb();
        using var run = new ServiceRun();
        using var certificate = new TestCertificate();
        await using var exchange = await Exchange.StartAsync(run.FtpRoot);
        db.SetExchange(exchange.ServiceUri, certificate.Serial, "ftp://127.0.0.1:2121");
        var request = new Smev3SaveOutputRequest
        {
            InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request, IsTestMessage = true
        };
        foreach (byte value in new byte[] { 1, 2 })
            request.Attachments.Add(new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "scan.bin", FileData = Enumerable.Repeat(value, 3 * 1024 * 1024).ToArray() });
        await db.Transport.OutputRequestSaveAsync(request, true);
        // The service gets one connection to this database and is started only after the request
        // has been queued.
        run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", db) }, new[] { ServiceRun.Smev3("SmevConnectionString", true, true, false) });
        run.Start();

        // Waits until the request sent out has come back in as an incoming request and been
        // acknowledged.
        var inRequest = await db.WaitForAsync("select link from dbo.smev_3_in_request where ack is not null");
        Assert.NotNull(inRequest);
        // The sorted first bytes of the stored attachments must read 1,2, which shows that both
        // are present and each kept its own data.
        Assert.Equal("1,2", db.Scalar("select string_agg(get_byte(data, 0)::text, ',' order by get_byte(data, 0)) from dbo.smev3_attachment where link_up = @link", ("link", inRequest[0]!)));
    }
}
