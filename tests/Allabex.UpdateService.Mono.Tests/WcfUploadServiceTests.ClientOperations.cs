extern alias upload;
using System;
using System.IO;
using System.Text;
using Allabex.WCF.Common;
using upload::Allabex.WCF.UploadService;
using upload::Allabex.WCF.UploadService.Common;
using Xunit;
using UploadServiceClient = upload::Allabex.WCF.UploadService.Client.UploadService;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF upload service's (040) remaining operations through its client: the limits and clock, the check before
    /// an upload, a resumed upload's unfinished part and its removal, and a thumbnail sent by the client.
    /// </summary>
    public partial class WcfUploadServiceTests
    {
        [Fact]
        public void Server_ChecksResumesAndDropsUploadsAndStoresThumbnails()
        {
            var content = Encoding.UTF8.GetBytes("hello");
            var source = Path.Combine(Root, "r.txt");
            File.WriteAllBytes(source, content);
            // The unfinished upload is looked up by the file's Checksum joined to its name with
            // "_".
            var info = new TransferFileInfo(source, true) { FileName = "r.txt" };

            var server = new UploadServiceServer();
            server.Start();
            try
            {
                using (var client = new UploadServiceClient(new ConnectionParams("http://127.0.0.1:8340/UploadService")) { Credentials = new CredentialInfo { UserName = "user" } })
                {
                    Assert.True(client.MaxUploadFileSize() > 0);
                    // Allows up to five minutes between the server's clock and the local one.
                    Assert.True(Math.Abs((client.GetServerDateTime() - DateTime.Now).TotalMinutes) < 5);
                    Assert.Equal("", client.CheckBeforeUploadFile(new UploadFileParams { FileInfo = info }));

                    // BeginByte and EndByte are inclusive, so 0..1 sends two bytes, which matches
                    // the Size of 2 read below. A part that is not final returns null.
                    Assert.Null(client.UploadFileContent(info, new FilePartContent { FileName = "r.txt", BeginByte = 0, EndByte = 1, Content = new byte[] { content[0], content[1] } }, false));
                    Assert.Equal(2, client.GetUploadUncompletedFileInfo(info.Checksum + "_r.txt").Size);
                    client.DeleteServerTempFiles(info);
                    Assert.Null(client.GetUploadUncompletedFileInfo(info.Checksum + "_r.txt"));

                    // The final part returns the link of the stored file.
                    var link = client.UploadFileContent(info, new FilePartContent { FileName = "r.txt", BeginByte = 0, EndByte = content.Length - 1, Content = content, IsFinal = true }, false).ToString();
                    Assert.True(client.UploadThumbnail(new Thumbnail("r.png", new byte[] { 7, 8 }), link));
                    // The stored thumbnail's bytes {7, 8} come back rather than a newly made
                    // image.
                    Assert.Equal(new byte[] { 7, 8 }, client.GenerateThumbnail(link, 20).Content);
                }
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
