using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.SmevWorkers.Smev3;
using Allabex.SMEV.Utils;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The S3 file storage of a connection whose storage type is S3, against the S3 stand-in
/// (stubs/S3Storage) on a free 127.0.0.1 port.
/// </summary>
public sealed class S3StorageTests
{
    [Fact]
    public async Task S3Storage_PutsASentAttachmentAndGetsItBackByTheExchangesFileName()
    {
        var root = Path.Combine(Path.GetTempPath(), "smev-s3-" + Guid.NewGuid().ToString("N")[..8]);
        var app = S3StorageStub.S3StorageApp.Build(new[] { "--Urls", "http://127.0.0.1:0", "--Root", root, "--Login", "smev" });
        await app.StartAsync();
        try
        {
            var settings = new Smev3FileStorageSettings
            {
                ConnectionSettings = new Smev3ConnectionSettings
                {
                    FileStorageType = (int)Smev3FileStorageType.S3,
                    S3 = new Smev3FSConnectionSettings { Uri = app.Urls.First(), Login = "smev", Password = "secret" }
                },
                Logger = new SessionLogger(root, root)
            };
            var storage = Smev3FileStorageManager.GetFileStorage(settings);
            var uuid = Guid.NewGuid().ToString();
            var data = new byte[100_000];
            Random.Shared.NextBytes(data);

            await storage.PutAttachmentsAsync(new[] { new Smev3SendAttachment { UUID = uuid, Name = "/scan.pdf", Data = data, MimeType = "application/pdf" } }, CancellationToken.None);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(root, "attachment", uuid, "scan.pdf")));

            var fsAttachment = new Smev3FSAttachment { Uuid = uuid, UserName = "smev", Password = "secret", FileName = "/" + uuid + "/scan.pdf" };
            var result = await storage.GetAttachmentAsync(7, fsAttachment, root, CancellationToken.None);
            Assert.Equal(data, File.ReadAllBytes(result.Attachment.TempFile));
            Assert.Equal("scan.pdf", result.Attachment.FileName);

            fsAttachment.UserName = "stranger";
            await Assert.ThrowsAnyAsync<Exception>(() => storage.GetAttachmentAsync(7, fsAttachment, root, CancellationToken.None));
        }
        finally
        {
            await app.StopAsync();
            Directory.Delete(root, true);
        }
    }
}
