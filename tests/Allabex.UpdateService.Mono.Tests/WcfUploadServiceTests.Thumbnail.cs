/*
 * Checks the upload service's thumbnail call. A 100x50 PNG is written into the fixture's folder
 * and uploaded whole as one final part. The link the upload returns is passed to GenerateThumbnail
 * with size 20. The reply's bytes are decoded as an image and must be 20x10, the 2:1 picture
 * fitted to the asked size. The server is stopped in finally so the fixed endpoint is free for the
 * next test.
 */
extern alias upload;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Allabex.WCF.Common;
using upload::Allabex.WCF.UploadService;
using upload::Allabex.WCF.UploadService.Common;
using Xunit;
using UploadServiceClient = upload::Allabex.WCF.UploadService.Client.UploadService;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF upload service's (040) thumbnail of a stored picture, which no other test ran: made on the first
    /// request, within the size asked, keeping the picture's proportions.
    /// </summary>
    public partial class WcfUploadServiceTests
    {
        [Fact]
        public void Thumbnail_OfAStoredPicture_FitsTheSizeAndKeepsTheProportions()
        {
            var source = Path.Combine(Root, "p.png");
            using (var picture = new Bitmap(100, 50))
            {
                picture.Save(source, ImageFormat.Png);
            }
            var content = File.ReadAllBytes(source);
            var info = new TransferFileInfo(source, true) { FileName = "p.png" };

            var server = new UploadServiceServer();
            server.Start();
            try
            {
                using (var client = new UploadServiceClient(new ConnectionParams("http://127.0.0.1:8340/UploadService")) { Credentials = new CredentialInfo { UserName = "user" } })
                {
                    // One part from byte 0 through Length-1 (the end is inclusive) and marked
                    // final, so a single call completes the upload.
                    var part = new FilePartContent { FileName = "p.png", BeginByte = 0, EndByte = content.Length - 1, Content = content, IsFinal = true };
                    var link = client.UploadFileContent(info, part, false).ToString();

                    // The link is the text form of what the upload returned; the thumbnail call
                    // takes that same link.
                    var thumb = client.GenerateThumbnail(link, 20);

                    Assert.NotNull(thumb);
                    using (var image = Image.FromStream(new MemoryStream(thumb.Content)))
                    {
                        // A 100x50 picture scaled so its larger side is 20 uses a factor of 0.2,
                        // which gives 20x10.
                        Assert.Equal(new Size(20, 10), image.Size);
                    }
                }
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
