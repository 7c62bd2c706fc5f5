/*
 * Checks that update settings read from a PlatformConfigSection reach AppUpdate and show the same
 * through AppUpdateProxy: the mode, the source type and the folder. It also checks that the proxy
 * can start and stop a scheduled update.
 */
using System;
using System.IO;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.Core.Configuration;
using Allabex.Core.MonoViews.Utils;
using Xunit;
using UpdateMode = Allabex.Core.Configuration.Update.UpdateMode;

namespace Allabex.MonoViews.Tests
{
    public class AppUpdateTests
    {
        // The configured update (mode, folder source) reaches the 058 updater, which the proxy
        // starts by schedule and stops; a mode the updater has no name for is refused.
        [Fact]
        public void ProxyRunsConfiguredUpdateFromFolder()
        {
            // A temporary folder with a random name serves as the file-server source and is
            // deleted in finally.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var appUpdate = new AppUpdate();
            try
            {
                // The configuration stores the source type as an int, so the enum value is cast.
                var config = new PlatformConfigSection { UpdateMode = UpdateMode.BySchedule, UpdateDataSource = (int)UpdateSourceType.FileServer, UpdateFileServerCatalog = folder };
                appUpdate.LoadConfigurationFrom(config);
                appUpdate.Schedule = new IntervalSchedule(TimeSpan.FromHours(1));
                var proxy = new AppUpdateProxy(appUpdate);

                // The configuration's UpdateMode maps to the updater's UpdateMode2, and the proxy
                // maps it back.
                Assert.Equal(UpdateMode2.BySchedule, appUpdate.Mode);
                Assert.Equal(UpdateMode.BySchedule, proxy.UpdateMode);
                Assert.Equal(UpdateSourceType.FileServer, appUpdate.UpdateSourceType);
                // Both sides are compared as full paths because the updater holds the folder as a
                // DirectoryInfo.
                Assert.Equal(new DirectoryInfo(folder).FullName, appUpdate.FileServer.FullName);
                proxy.StartUpdate();
                proxy.StopUpdate();
                Assert.Throws<ArgumentException>(() => proxy.UpdateMode = UpdateMode.ConnectAndSchedule);
            }
            finally
            {
                appUpdate.Dispose();
                Directory.Delete(folder, true);
            }
        }
    }
}
