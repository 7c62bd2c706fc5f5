/*
 * Covers the SQL administrator's connection settings. It builds connection strings from a
 * configuration section, saves and loads named profiles in both the current and the older dataset
 * format, and keeps application settings across a save and a reload. Each test gets its own
 * temporary directory, which Dispose deletes. The last two tests drive the static SystemSettings,
 * which must get its file path and a fresh config section before Initialize loads them.
 */
using System;
using System.Data;
using System.IO;
using Allabex.Core.Configuration;
using Allabex.SqlAdministrator.Configuration;
using Xunit;

namespace Allabex.SqlAdministrator.Tests
{
    public class SettingsTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "sqladmin-" + Guid.NewGuid().ToString("N"));

        public SettingsTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void Profiles_are_saved_and_loaded_with_their_connection()
        {
            var sect = new SQLAdminConfigurationSection { SqlServerName = "srv", UserName = "sa", ConnectionTimeout = 15 };
            // With no server type or login flags set, the section yields a SQL Server login with
            // uid and pwd, and the password comes from the argument.
            Assert.Equal("server = srv; uid = sa; pwd = p; Connection Timeout = 15;", SQLAdminSettings.BuildConnectionString(sect, "p"));

            var path = Path.Combine(_dir, "Profiles.xml");
            new ConnectionProfiles().SaveProfiles("main", sect, path);
            var loaded = ConnectionProfiles.LoadProfiles(path).ProfilesList["main"];

            Assert.Equal("srv", loaded.SqlServerName);
            Assert.Equal(ServerType.SQLServer, loaded.ServerType);
            // Comparing whole connection strings checks every field that goes into them, not only
            // the server name.
            Assert.Equal(SQLAdminSettings.BuildConnectionString(sect, "p"), SQLAdminSettings.BuildConnectionString(loaded, "p"));
        }

        /// <summary>
        /// The rows show that the app-server flag wins over NTLM and gives uid and pwd, and that
        /// SSAS uses only the analysis server name with no timeout. The timeout of 15 is not set on
        /// the section here.
        /// </summary>
        [Theory]
        [InlineData(ServerType.SQLServer, true, false, "data source = srv; Trusted_Connection = yes; Connection Timeout = 15;")]
        [InlineData(ServerType.SQLServer, true, true, "server = srv; uid = sa; pwd = p; Connection Timeout = 15;")]
        [InlineData(ServerType.SSAS, false, false, "data source = olap")]
        public void Connection_string_follows_server_type_and_login(ServerType type, bool ntlm, bool appServer, string expected)
        {
            var sect = new SQLAdminConfigurationSection { ServerType = type, SqlServerName = "srv", SSAServerName = "olap", UserName = "sa", IsNTLM = ntlm, UseAppServer = appServer };
            Assert.Equal(expected, SQLAdminSettings.BuildConnectionString(sect, "p"));
            Assert.Throws<ArgumentNullException>(() => SQLAdminSettings.BuildConnectionString(null, "p"));
        }

        [Fact]
        public void Old_profiles_are_read_from_their_dataset()
        {
            var table = new DataTable("Profile");
            // The old column names map onto the section: UserNameSQL to UserName, DirectConnection
            // True to UseAppServer false, and ConnectionTimeout_InSeconds to ConnectionTimeout.
            foreach (var column in new[] { "__name", "ServerType", "SSAServerName", "UserNameSQL", "DirectConnection", "ConnectionTimeout_InSeconds" })
                table.Columns.Add(column);
            table.Rows.Add("olap/main", "SSAS", "olap", "u", "True", "30");
            var set = new DataSet("Profiles");
            set.Tables.Add(table);
            var path = Path.Combine(_dir, "Old.xml");
            set.WriteXml(path);

            // The profile named "olap/main" is keyed as "olap_main", with the slash replaced by an
            // underscore.
            var loaded = ConnectionProfiles.LoadOldProfiles(path).ProfilesList["olap_main"];

            Assert.Equal(ServerType.SSAS, loaded.ServerType);
            Assert.Equal("olap", loaded.SSAServerName);
            Assert.Equal("u", loaded.UserName);
            Assert.False(loaded.UseAppServer);
            Assert.Equal(30, loaded.ConnectionTimeout);
        }

        [Fact]
        public void Application_settings_are_kept_between_runs()
        {
            SystemSettings.ConfigurationFile = Path.Combine(_dir, "settings.xml");
            SystemSettings.Config = new PlatformConfigSection();
            SystemSettings.Initialize("Allabex.SqlAdministrator.DomainObjects.dll", false);
            SQLAdminSettings.Instance.Accept(ServerType.SQLServer, false, "srv");
            SQLAdminSettings.Instance.UserName = "sa";
            // Writing the file and then initializing again from a fresh section acts as a second
            // run of the application.
            SystemSettings.Instance.ForceSaveConfiguration();

            SystemSettings.Config = new PlatformConfigSection();
            SystemSettings.Initialize("Allabex.SqlAdministrator.DomainObjects.dll", false);

            Assert.Equal("srv", SQLAdminSettings.Instance.Server);
            Assert.Equal(ServerAutorization.SQLServer, SQLAdminSettings.Instance.ServerAutorization);
            // The user name set on SQLAdminSettings before the save is read back through
            // SystemSettings after the reload.
            Assert.Equal("sa", SystemSettings.Instance.UserName);
        }

        [Fact]
        public void Accepting_a_new_sql_server_stores_its_name()
        {
            SystemSettings.ConfigurationFile = Path.Combine(_dir, "settings.xml");
            SystemSettings.Config = new PlatformConfigSection();
            SystemSettings.Initialize("Allabex.SqlAdministrator.DomainObjects.dll", false);
            SQLAdminSettings.Instance.SqlServerName = "old";

            // Accept replaces the server name that was set before it.
            SQLAdminSettings.Instance.Accept(ServerType.SQLServer, false, "srv");

            Assert.Equal("srv", SQLAdminSettings.Instance.SqlServerName);
        }
    }
}
