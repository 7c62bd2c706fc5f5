extern alias wcf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;
using wcf::Allabex.WCF.UpdateService;
using Xunit;
using WcfUpdateService = wcf::Allabex.WCF.UpdateService.UpdateService;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The operations of the WCF update service (039) that WcfUpdateServiceTests leave out: the update
    /// descriptions, the streamed upload and download, and the administrator's methods.
    /// </summary>
    public class WcfUpdateServiceOperationsTests : IClassFixture<WcfFixture>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the static service is started before every
        /// test and stopped in Dispose after it.
        /// </summary>
        public WcfUpdateServiceOperationsTests()
        {
            WcfUpdateService.Start();
        }

        public void Dispose()
        {
            WcfUpdateService.Stop();
        }

        private static readonly Version V1 = new Version(1, 0, 0, 0);
        /// <summary>
        /// These credentials match the administrator set by WcfFixture. The tests get refusals by
        /// keeping the same user name and changing only the password.
        /// </summary>
        private static readonly CredentialInfo Admin = new CredentialInfo { UserName = "admin", Password = "secret" };

        [Fact]
        public void Updates_AreDescribedForTheApplication()
        {
            var service = new WcfUpdateService();
            Assert.Contains(service.GetUpdateFileInfoList("App", V1), f => f.ToString().Contains("a.txt"));
            Assert.Equal(V1, service.GetAvailableUpdates("App").Single().Version);
            Assert.Equal(V1, service.GetLastUpdateInfo("App").Version);
            Assert.Equal("App", service.GetApplicationInfo("App").AppName);
            // RelativeName uses the platform's separator, so the expected value is built with
            // Path.Combine rather than written as "sub/a.txt".
            Assert.Contains(service.GetUpdateInfo2("App", V1).Items, i => i.RelativeName == Path.Combine("sub", "a.txt"));
            Assert.Equal("1.0.0.0", service.GetLastUpdateInfo2("App").VersionDir);
        }

        [Fact]
        public void StreamedUpload_IsAdministratorsAndDownloadsBack()
        {
            var service = new WcfUpdateService();
            // An empty string means the check raised no objection.
            Assert.Equal("", service.CheckBeforeFileUpload(new UploadFileInfo { FileName = "new.txt", Size = 3 }));
            // The path puts up.txt in the version folder, which is why a download by file name
            // finds it below. Its Size of 3 matches the three bytes of "new".
            var upload = new UploadFileRequest { Credentials = Admin, ServerFilePath = "App/1.0.0.0/up.txt", FileInfo = new UploadFileInfo { FileName = "up.txt", Size = 3 }, Content = new MemoryStream(Encoding.UTF8.GetBytes("new")) };
            // A null Error means the upload was accepted.
            Assert.Null(service.UploadFile(upload).Error);

            var download = service.DownloadUpdateFile(new DownloadUpdateFileRequest { AppName = "App", Version = V1, FileName = "up.txt" });
            Assert.Equal("new", new StreamReader(download.Content).ReadToEnd());
            // Disposing the response releases the stream that was just read.
            download.Dispose();
            // The same user name with a wrong password must yield an error on the response rather
            // than an exception.
            var refused = new UploadFileRequest { Credentials = new CredentialInfo { UserName = "admin", Password = "x" }, ServerFilePath = "App/1.0.0.0/no.txt", FileInfo = new UploadFileInfo { FileName = "no.txt", Size = 1 }, Content = new MemoryStream(new byte[1]) };
            Assert.NotNull(service.UploadFile(refused).Error);
        }

        [Fact]
        public void AdminMethod_RunsTheManagersMethodForTheAdministrator()
        {
            var service = new WcfUpdateService();
            Assert.Contains("App", (string[])Call(service, "GetApplicationList", Admin));
            // IsType checks for exactly Exception, which is the deserialized object Call returns
            // for a refused administrator.
            Assert.IsType<Exception>(Call(service, "GetApplicationList", new CredentialInfo { UserName = "admin", Password = "x" }));
        }

        [Fact]
        public void AdminMethod_LocksTheFilesOfAFolderUntilUnlocked()
        {
            var service = new WcfUpdateService();
            string dir = Path.Combine(WcfFixture.Root, "Locks");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "b");

            Call(service, "LockPath", Admin, dir);
            Assert.True((bool)Call(service, "PathLocked", Admin, dir));
            // The files come back in no set order, so they are sorted before being compared.
            Assert.Equal(new[] { "a.txt", "b.txt" }, ((string[])Call(service, "GetLockedFiles", Admin, dir)).OrderBy(f => f));
            // While the folder is locked, opening a file for writing fails with IOException.
            Assert.Throws<IOException>(() => File.OpenWrite(Path.Combine(dir, "a.txt")).Dispose());
            Call(service, "UnlockPath", Admin, dir);
            Assert.False((bool)Call(service, "PathLocked", Admin, dir));
            // After unlocking, the same open must succeed; not throwing is the check.
            File.OpenWrite(Path.Combine(dir, "a.txt")).Dispose();
        }

        /// <summary>
        /// The params array is serialized as one object[]. For example, Call(service, "PathLocked",
        /// Admin, dir) sends {Admin, dir} and returns a boxed bool. A null reply, as from a method
        /// with no result, is returned as null.
        /// </summary>
        private static object Call(WcfUpdateService service, string method, params object[] args)
        {
            var formatter = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                formatter.Serialize(ms, args);
                byte[] result = service.ExecuteAdminMethod(method, ms.ToArray());
                return result == null ? null : formatter.Deserialize(new MemoryStream(result));
            }
        }
    }
}
