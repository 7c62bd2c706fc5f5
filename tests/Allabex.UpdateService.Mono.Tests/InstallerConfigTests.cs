/*
 * Checks that the update service installer's settings file keeps what is saved to it. Each test
 * writes a bare configuration file to a unique temp path, opens it, sets values, saves, and opens
 * it again to read them back. The finally blocks remove the file even when an assertion fails.
 */
using System;
using System.IO;
using System.Net;
using Allabex.UpdateService.Installers;
using Xunit;

namespace Allabex.UpdateService.Mono.Tests
{
    public class InstallerConfigTests
    {
        [Fact]
        public void UpdateServiceConfig_WritesDefaultsAndChoices()
        {
            string file = Path.Combine(Path.GetTempPath(), "us035-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file, "<configuration />");
            try
            {
                var config = UpdateServiceConfig.Open(file);
                // With no settings in the file, basic authorization reads as on.
                Assert.True(config.AuthorizationBasic);
                config.StorageLocation = @"\\server\updates";
                config.StorageCredentials = new NetworkCredential("svc", "p1");
                config.AuthorizationBasic = false;
                config.Save();

                var saved = UpdateServiceConfig.Open(file);
                // The storage type was never set, yet the saved file reads FileSystem as its
                // default.
                Assert.Equal("FileSystem", saved.StorageType);
                Assert.Equal(@"\\server\updates", saved.StorageLocation);
                Assert.Equal("p1", saved.StorageCredentials.Password);
                Assert.False(saved.AuthorizationBasic);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UpdateServiceConfig_KeepsAPasswordWithASemicolon()
        {
            string file = Path.Combine(Path.GetTempPath(), "us035-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file, "<configuration />");
            try
            {
                var config = UpdateServiceConfig.Open(file);
                // These settings write credentials as semicolon-separated UserName and Password
                // pairs, as SiteFixture's web.config shows. "p;w" checks that the password's own
                // semicolon is not read as a separator on the way back.
                config.AuthorizationCredentials = new NetworkCredential("upd", "p;w");
                config.Save();

                var saved = UpdateServiceConfig.Open(file);
                Assert.Equal("upd", saved.AuthorizationCredentials.UserName);
                Assert.Equal("p;w", saved.AuthorizationCredentials.Password);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
