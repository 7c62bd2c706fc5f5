/*
 * Checks KSLocalFileSettingsProvider through the standard SettingsProvider calls. One instance
 * writes a value, a new instance reads it back, and Reset returns the property to its default. The
 * static LocalSettingsFolder is set to a unique name, so the files land in a fresh folder under
 * the local application data and product name, which the finally block deletes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Allabex.SQLAdmin.Configuration;
using Xunit;

namespace Allabex.SqlAdministrator.Tests
{
    /// <summary>
    /// The older tool's (022/023) settings provider: settings saved by one provider are read by the
    /// next, per settings folder, and Reset forgets them.
    /// </summary>
    public class SQLAdminSettingsProviderTests
    {
        [Fact]
        public void SavedSettings_AreReadBackPerFolderUntilReset()
        {
            var folder = "sqladmin-" + Guid.NewGuid().ToString("N");
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.ProductName, folder);
            // The default "local" is what the read after Reset must return.
            var property = new SettingsProperty("Server") { PropertyType = typeof(string), SerializeAs = SettingsSerializeAs.String, DefaultValue = "local" };
            var properties = new SettingsPropertyCollection { property };
            var context = new SettingsContext();
            try
            {
                KSLocalFileSettingsProvider.LocalSettingsFolder = folder;
                var values = new SettingsPropertyValueCollection { new SettingsPropertyValue(property) { PropertyValue = "srv1" } };
                // A separate instance writes, so the read below goes through another provider
                // object.
                new KSLocalFileSettingsProvider().SetPropertyValues(context, values);

                var provider = new KSLocalFileSettingsProvider();
                Assert.Equal("srv1", provider.GetPropertyValues(context, properties)["Server"].PropertyValue);

                provider.Reset(context);
                Assert.Equal("local", provider.GetPropertyValues(context, properties)["Server"].PropertyValue);
            }
            finally
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}
