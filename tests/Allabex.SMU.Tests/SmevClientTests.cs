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
            // A random host name keeps each run's folders apart from other runs.
            var host = "smev-" + Guid.NewGuid().ToString("N");
            var root = Path.Combine(Path.GetTempPath(), "bytesroad-ftp", host + "_2121");
            var download = Path.Combine(Path.GetTempPath(), host);
            try
            {
                Directory.CreateDirectory(Path.Combine(root, "uuid1"));
                File.WriteAllText(Path.Combine(root, "uuid1", "a.xml"), "<a/>");
                // a second attachment in a folder of its own (its folder was looked for inside the first one's)
                Directory.CreateDirectory(Path.Combine(root, "uuid2"));
                File.WriteAllText(Path.Combine(root, "uuid2", "b.xml"), "<b/>");
                Directory.CreateDirectory(download);
                var client = new SmevClient(new SmevServer { Server = "http://127.0.0.1/smev" },
                    new SmevFtpServer { Server = "ftp://" + host + ":2121" });

                // Each attachment carries its own UUID, file name and login; DownloadPath is the
                // folder the files are written into.
                var response = client.DownloadFiles(new SmevFtpRequest
                {
                    DownloadPath = download,
                    AttachmentFiles = new List<AttachmentFileRequest>
                    {
                        new AttachmentFileRequest { UUID = "uuid1", FileName = "a.xml", Login = "u", Password = "p" },
                        new AttachmentFileRequest { UUID = "uuid2", FileName = "b.xml", Login = "u", Password = "p" }
                    }
                });

                Assert.Equal(2, response.Files.Count);
                // Files come back in request order with full paths under DownloadPath: the first
                // is download/a.xml.
                Assert.Equal(Path.Combine(download, "a.xml"), response.Files[0].FileName);
                Assert.Equal("<a/>", File.ReadAllText(response.Files[0].FileName));
                Assert.Equal("<b/>", File.ReadAllText(response.Files[1].FileName));
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
                if (Directory.Exists(download)) Directory.Delete(download, true);
            }
        }
    }
}
