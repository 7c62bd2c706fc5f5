extern alias wcf;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Allabex.WCF.Common;
using wcf::Allabex.WCF.UpdateService;
using Allabex.WCF.UpdateService.Common;
using wcf::Allabex.WCF.UpdateService.Configuration;
using Allabex.WCF.Services.Configuration;
using Xunit;
using UpdateServiceClient = Allabex.WCF.UpdateService.Client.UpdateService;
using WcfUpdateService = wcf::Allabex.WCF.UpdateService.UpdateService;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF update service (039) over a folder of updates: App/1.0.0.0 with a file and a history.
    /// The settings live in a configuration file of the test's own folder; the service is started
    /// as its server shell starts it.
    /// </summary>
    public sealed class WcfFixture : IDisposable
    {
        /// <summary>
        /// The root is static so tests reach it without the fixture instance. The GUID makes the
        /// folder unique to this run.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "us039-" + Guid.NewGuid().ToString("N"));

        public WcfFixture()
        {
            Directory.CreateDirectory(Path.Combine(Root, "Updates", "App", "1.0.0.0", "sub"));
            File.WriteAllText(Path.Combine(Root, "Updates", "App", "1.0.0.0", "sub", "a.txt"), "hello");
            File.WriteAllText(Path.Combine(Root, "Updates", "App", "1.0.0.0", "history.txt"), "fixed");
            // Binds the settings to service.config under Root before Current is read. The
            // assignments that follow change Current in memory only, since no Save is called.
            UpdateServiceSettings.Initialize(Allabex.WCF.Common.Configuration.ConfigurationSettingsBase.GetExeConfiguration(Path.Combine(Root, "service.config")));
            var settings = UpdateServiceSettings.Current;
            settings.CommonParams.UpdatesDir = Path.Combine(Root, "Updates");
            settings.CommonParams.CacheDir = Path.Combine(Root, "Cache");
            settings.Administrator.UserName = "admin";
            settings.Administrator.Password = "secret";
        }

        public void Dispose()
        {
            // The recursive delete also removes the cache and any files the tests wrote into the
            // version folder.
            Directory.Delete(Root, true);
        }
    }

    public class WcfUpdateServiceTests : IClassFixture<WcfFixture>, IDisposable
    {
        private static readonly string Root = WcfFixture.Root;
        private static readonly string VersionDir = Path.Combine(Root, "Updates", "App", "1.0.0.0");
        private static readonly Version V1 = new Version(1, 0, 0, 0);

        /// <summary>
        /// Stops the static service after each test, whether the test started it directly or
        /// through a server.
        /// </summary>
        public void Dispose()
        {
            WcfUpdateService.Stop();
        }

        [Fact]
        public void Server_ServesVersionsItemsAndFilesOverHttp()
        {
            var server = new UpdateServiceServer();
            server.Start();
            try
            {
                Assert.Equal(ServiceState.On, server.State);
                using (var client = new UpdateServiceClient(new ConnectionParams("http://127.0.0.1:8339/UpdateService")))
                {
                    // Only the fixture's version folder exists, so exactly one version is listed.
                    Assert.Equal(new[] { "1.0.0.0" }, client.GetAvailableUpdateVersions("App"));
                    var items = client.GetUpdateItems("App", V1);
                    var file = items.Single(i => i.IsFile && i.RelativeName == Path.Combine("sub", "a.txt"));
                    // The checksum reported for an item is the MD5 of the file's bytes.
                    Assert.Equal(ServiceUtils.CalcMD5Hash(Encoding.UTF8.GetBytes("hello")), file.Checksum);
                    Assert.Equal("hello", Encoding.UTF8.GetString(client.GetFileContent("App", V1, Path.Combine("sub", "a.txt"), true)));
                    // Version 2.0 has no folder, yet its history still yields the only history.txt
                    // ("fixed").
                    Assert.Equal("fixed", Encoding.UTF8.GetString(client.GetVersionHistory("App", new Version(2, 0)).FileContent));
                }
            }
            finally
            {
                server.Stop();
            }
            // After Stop the server reports Off.
            Assert.Equal(ServiceState.Off, server.State);
        }

        [Fact]
        public void Client_ConnectsWithASessionCookieAndDisconnectsByIt()
        {
            var events = new List<ConnectionEventArgs>();
            // One handler records both events, so their order can be checked below.
            ConnectionEventHandler onEvent = (s, e) => events.Add(e);
            WcfUpdateService.ClientConnected += onEvent;
            WcfUpdateService.ClientDisconnected += onEvent;
            var server = new UpdateServiceServer();
            server.Start();
            // A raw channel is used rather than the client class, so the test can set HTTP request
            // headers itself.
            var factory = new ChannelFactory<IUpdateService>(new BasicHttpBinding(), "http://127.0.0.1:8339/UpdateService");
            try
            {
                var channel = factory.CreateChannel();
                Assert.True(channel.Connect(new ClientInfo()));
                // the session id goes back as the response's Set-Cookie; Mono's client does not show response headers
                string cookie = ConnectionManager.Sessions.Single().SessionId;
                using (new OperationContextScope((IContextChannel)channel))
                {
                    var request = new HttpRequestMessageProperty();
                    // The Cookie header carries the bare session id.
                    request.Headers[HttpRequestHeader.Cookie] = cookie;
                    // Inside the scope, this property goes out with the next call, which is
                    // Disconnect.
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = request;
                    channel.Disconnect();
                }
                // Disconnect found the session by the cookie and removed it.
                Assert.Empty(ConnectionManager.Sessions);
                Assert.Equal(new[] { ConnectionAction.Connect, ConnectionAction.Disconnect }, events.Select(e => e.Action).ToArray());
                Assert.All(events, e => Assert.Equal(cookie, e.ClientSessionId));
            }
            finally
            {
                // Abort is used rather than Close so that cleanup cannot throw over a channel in a
                // bad state.
                factory.Abort();
                server.Stop();
                WcfUpdateService.ClientConnected -= onEvent;
                WcfUpdateService.ClientDisconnected -= onEvent;
            }
        }

        [Fact]
        public void ZippedFile_IsCachedAndVersionLockedDuringDownload()
        {
            // No server hosts these direct calls, so the static service is started here and
            // stopped by Dispose.
            WcfUpdateService.Start();
            var service = new WcfUpdateService();
            var updated = new List<UpdateInfo2>();
            AfterUpdateEventHandler2 onAfter = (s, e) => updated.Add(e.UpdateInfo);
            WcfUpdateService.AfterUpdate2 += onAfter;
            try
            {
                // Asking for the zipped file returns GZip content, which is unpacked below. The
                // path uses "/" even though it is split into folders.
                var file = service.GetUpdateFile("App", V1, "sub/a.txt", true);
                using (var gz = new GZipStream(new MemoryStream(file.Content), CompressionMode.Decompress))
                    Assert.Equal("hello", new StreamReader(gz).ReadToEnd());
                // The cached copy mirrors the update path under Cache, with ".cache" added to the
                // file name.
                Assert.True(File.Exists(Path.Combine(Root, "Cache", "App", "1.0.0.0", "sub", "a.txt.cache")));

                service.UpdateDownloadingBegin("App", V1, null);
                // The count is taken at run time, so files written into the version folder by
                // other tests are included. Beginning the download locks each of them.
                Assert.Equal(Directory.GetFiles(VersionDir, "*", SearchOption.AllDirectories).Length, WcfUpdateService.LockedFiles.Count);
                // Ending the download releases the locks and raises AfterUpdate2 once for this
                // version.
                service.UpdateDownloadingEnd("App", V1, null);
                Assert.Empty(WcfUpdateService.LockedFiles);
                Assert.Equal(V1, updated.Single().Version);
            }
            finally
            {
                WcfUpdateService.AfterUpdate2 -= onAfter;
            }
        }

        [Fact]
        public void CachedFile_IsDroppedWhenItsUpdateFileChanges()
        {
            string source = Path.Combine(VersionDir, "cached.txt");
            string cached = Path.Combine(Root, "Cache", "App", "1.0.0.0", "cached.txt.cache");
            // The old content is written before the first request, so the cache is built from it.
            File.WriteAllText(source, "old");
            WcfUpdateService.Start();
            var service = new WcfUpdateService();
            service.GetUpdateFile("App", V1, "cached.txt", true);
            Assert.True(File.Exists(cached));

            // Changing the source drops the cached copy asynchronously, hence the polling below.
            File.WriteAllText(source, "newer");
            // The loop waits at most 100 × 100 ms, about 10 s, and stops as soon as the cache file
            // is gone.
            for (int i = 0; i < 100 && File.Exists(cached); i++)
                System.Threading.Thread.Sleep(100);

            Assert.False(File.Exists(cached));
            // The next request rebuilds the cache from the new content.
            using (var gz = new GZipStream(new MemoryStream(service.GetUpdateFile("App", V1, "cached.txt", true).Content), CompressionMode.Decompress))
                Assert.Equal("newer", new StreamReader(gz).ReadToEnd());
        }

        [Fact]
        public void DestroyedServer_NoLongerPassesOnTheServicesErrors()
        {
            var errors = new List<ServiceErrorEventArgs>();
            var server = new UpdateServiceServer();
            server.Error += (s, e) => errors.Add(e);
            // After Destroy, the server's Error event no longer receives the service's errors.
            server.Destroy();

            // a Connect outside a WCF call fails and the service reports it
            Assert.False(new WcfUpdateService().Connect(new ClientInfo()));
            Assert.Empty(errors);
        }

        [Fact]
        public void HostCanRefuseUpdate()
        {
            // Setting CancelUpdate means the begin call locks nothing and GetUpdate returns null.
            BeforeUpdateEventHandler veto = (s, e) => e.CancelUpdate = true;
            WcfUpdateService.BeforeUpdate += veto;
            try
            {
                var service = new WcfUpdateService();
                service.UpdateDownloadingBegin("App", V1, null);
                Assert.Empty(WcfUpdateService.LockedFiles);
                Assert.Null(service.GetUpdate("App", V1, new List<UpdateFileInfo>()));
            }
            finally
            {
                WcfUpdateService.BeforeUpdate -= veto;
            }
        }

        /// <summary>
        /// The user name is sent as "ADMIN", so the first row shows that the name is accepted in
        /// any case when the password is right.
        /// </summary>
        [Theory]
        [InlineData("secret", "sub/b.txt", null)]
        [InlineData("wrong", "sub/c.txt", "Неверное имя или пароль администратора сервиса обновлений.")]
        public void SaveUpdateFile_OnlyForAdministrator(string password, string name, string error)
        {
            // Each row uses its own file name, so one row's saved file cannot satisfy the other
            // row's existence check.
            var item = new UpdateItemInfo { RelativeName = name, Size = 3 };
            var response = new WcfUpdateService().SaveUpdateFile(new CredentialInfo { UserName = "ADMIN", Password = password }, "App", V1, item, Encoding.UTF8.GetBytes("new"), false, false);

            // The error is trimmed before comparison.
            Assert.Equal(error, response.Error == null ? null : response.Error.Trim());
            // The file exists exactly when no error came back.
            Assert.Equal(error == null, File.Exists(Path.Combine(VersionDir, name)));
        }

        [Fact]
        public void SaveFile_RefusesPathOutsideUpdates()
        {
            // The server path climbs out of the updates folder with "..", and the service must
            // refuse it.
            var response = new WcfUpdateService().SaveFile(new CredentialInfo { UserName = "admin", Password = "secret" }, new UploadFileInfo { FileName = "x", Size = 1 }, new byte[] { 1 }, "../outside.bin", false, true);

            Assert.Contains("Недопустимое имя файла", response.Error);
            // Root/outside.bin is where the climbing path would have led, one level above Updates.
            Assert.False(File.Exists(Path.Combine(Root, "outside.bin")));
        }
    }
}
