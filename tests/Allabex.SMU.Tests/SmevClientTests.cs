using System;
using System.Collections.Generic;
using System.IO;
using Allabex.SMU.Smev;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmevClientTests
    {
        [Fact]
        public void DownloadFiles_FetchesAttachmentFromFtpFolderIntoDownloadPath()
        {
            var host = "smev-" + Guid.NewGuid().ToString("N");
            var root = Path.Combine(Path.GetTempPath(), "bytesroad-ftp", host + "_2121");
            var download = Path.Combine(Path.GetTempPath(), host);
            try
            {
                Directory.CreateDirectory(Path.Combine(root, "uuid1"));
                File.WriteAllText(Path.Combine(root, "uuid1", "a.xml"), "<a/>");
                Directory.CreateDirectory(download);
                var client = new SmevClient(new SmevServer { Server = "http://127.0.0.1/smev" },
                    new SmevFtpServer { Server = "ftp://" + host + ":2121" });

                var response = client.DownloadFiles(new SmevFtpRequest
                {
                    DownloadPath = download,
                    AttachmentFiles = new List<AttachmentFileRequest>
                    {
                        new AttachmentFileRequest { UUID = "uuid1", FileName = "a.xml", Login = "u", Password = "p" }
                    }
                });

                var file = Assert.Single(response.Files);
                Assert.Equal(Path.Combine(download, "a.xml"), file.FileName);
                Assert.Equal("<a/>", File.ReadAllText(file.FileName));
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
                if (Directory.Exists(download)) Directory.Delete(download, true);
            }
        }
    }
}
