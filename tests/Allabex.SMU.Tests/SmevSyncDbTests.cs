/*
 * Reads named connection strings from the test configuration into ConnectionSettings through
 * ServiceDbHelper and SmevSyncDb. The two helpers set a different application name and different
 * timeouts on the same SQL Server entry.
 */
using System;
using Allabex.DbClient;
using Allabex.Smev.Sync.Service;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmevSyncDbTests
    {
        [Fact]
        public void ServiceDbHelper_ReadsSqlServerConnectionFromConfig()
        {
            var settings = ServiceDbHelper.GetConnectionSettings("SmuTestMssql");

            Assert.Equal(DataSourceTypes.SqlServer, settings.DataSourceType);
            Assert.Equal("AllabexSmevSyncService", settings.AppName);
            Assert.Equal("srv", settings.Server);
            Assert.Equal("db", settings.DataBase);
            Assert.True(settings.IsNtlm);
            Assert.Equal(ServiceDbHelper.CommandTimeout, settings.CommandTimeout);
        }

        [Fact]
        public void SmevSyncDb_TakesServiceTimeoutsAndSkipsIncompleteEntries()
        {
            var settings = SmevSyncDb.GetConnectionSettings("SmuTestMssql");
            Assert.Equal("Allabex.Smev", settings.AppName);
            Assert.Equal(SmevSyncDb.ClientFromServiceSideTimeout, settings.ClientFromServiceSideTimeout);

            // For an entry SmevSyncDb cannot use (SmuTestNoProvider) and for an absent name the
            // method returns null; only an empty name throws.
            Assert.Null(SmevSyncDb.GetConnectionSettings("SmuTestNoProvider"));
            Assert.Null(SmevSyncDb.GetConnectionSettings("absent"));
            Assert.Throws<ArgumentNullException>(() => SmevSyncDb.GetConnectionSettings(""));
        }
    }
}
