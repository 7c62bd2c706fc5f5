/*
 * Puts a file under a temporary folder named by a uuid and exposes that folder through the
 * FtpClient root variable. It then builds a SMEV 3 GetResponseResponse envelope whose FSAttachment
 * names /uuid/a.txt. A Message built from that envelope fetches the attachment through a
 * connected, logged-in FtpClient, and the downloaded file's text is compared.
 */
using System;
using System.IO;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.DomainObjects.Data.Smev;
using BytesRoad.Net.Ftp;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class Smev3AttachmentFetchTests
    {
        // 012's SMEV 3 answer job (GetResponseFromQueue) fetches the answer's file attachments by the path
        // FSAttachment's FileName gives ("/<uuid>/<name>", as 011's and 012's SMEV 3 workers fetch it): 017's
        // GetAttachment put the uuid folder in front a second time, so no file was found (mended).
        [Fact]
        public void GetAttachment_FetchesTheFileAtThePathTheAnswerGives()
        {
            const string T = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2";
            // Unique per run. The file sits at root/uuid/a.txt, matching the FileName path in the
            // answer.
            var root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            var uuid = Guid.NewGuid().ToString();
            Directory.CreateDirectory(Path.Combine(root, uuid));
            File.WriteAllText(Path.Combine(root, uuid, "a.txt"), "data");
            // Set before connecting and cleared in finally, so no later test inherits it.
            Environment.SetEnvironmentVariable(FtpClient.RootVariable, root);
            try
            {
                var doc = new XmlDocument();
                // The attachment list uses the basic namespace, derived from T by replacing 1.2
                // with basic/1.2.
                doc.LoadXml("<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body><GetResponseResponse xmlns='" + T + "'><ResponseMessage><Response Id='R'>" +
                    "<OriginalMessageId>" + Guid.NewGuid() + "</OriginalMessageId><b:FSAttachmentsList xmlns:b='" + T.Replace("1.2", "basic/1.2") + "'><b:FSAttachment><b:uuid>" + uuid +
                    "</b:uuid><b:FileName>/" + uuid + "/a.txt</b:FileName></b:FSAttachment></b:FSAttachmentsList></Response></ResponseMessage></GetResponseResponse></s:Body></s:Envelope>");
                using (var client = new FtpClient())
                {
                    client.Connect(1000, "127.0.0.1", 21);
                    client.Login(1000, "u", "p");
                    // Result means the fetch succeeded; files receives one local path per
                    // downloaded attachment.
                    Assert.Equal(AdapterOperationResult.Result, new Message(doc, "3.1.2").GetAttachment(out var files, client));
                    Assert.Equal("data", File.ReadAllText(Assert.Single(files)));
                    // The downloaded copy's folder is removed here; root itself is removed in
                    // finally.
                    Directory.Delete(Path.GetDirectoryName(files[0]), true);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(FtpClient.RootVariable, null);
                Directory.Delete(root, true);
            }
        }
    }
}
