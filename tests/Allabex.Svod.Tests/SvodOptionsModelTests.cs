/*
 * Checks the options model against the class database. Settings rows are seeded, read as the
 * global table and as user 7's table, edited and saved. They are then read back as calculated
 * values for user 7, where the user's own value wins over the common one and a missing option
 * falls back to the caller's default. A second test checks that the progress message read for an
 * operation id is the last one set.
 */
using System.Data;
using Allabex.Core.Data;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class SvodOptionsModelTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public SvodOptionsModelTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task Options_AreReadSavedAndCalculatedForTheUser()
        {
            // OTHER is seeded but is not expected among the global options. MAIL_SSL has a common
            // '0' and a '1' for user 7, so user 7 reads true.
            await m_db.ExecuteAsync(@"insert into dbo.sys_obj_settings values ('MAIL_PORT', 'CHAR_VALUE', -1, '25'),
                ('MAIL_SSL', 'CHAR_VALUE', -1, '0'), ('MAIL_SSL', 'CHAR_VALUE', 7, '1'), ('OTHER', 'VALUE', -1, 'x')");
            var model = new SvodOptionsModel(m_db.DataSource);
            model.ReadGlobalOptions(null);
            model.ReadUserOptions(null, 7);
            Assert.Equal(new[] { "MAIL_PORT", "MAIL_SSL" }, model.GlobalOptions.Rows.Cast<DataRow>().Select(r => r["CODE"].ToString()));
            Assert.True(SvodOptionsModel.GetValue<bool>(model.UserOptions, "MAIL_SSL"));

            model.GlobalOptions.Rows[0]["VALUE"] = "587";
            // Deletes user 7's only row, the MAIL_SSL '1'. The calculated MAIL_SSL then falls back
            // to the common '0', and GetLogicalValue returns false instead of its default true.
            model.UserOptions.Rows[0].Delete();
            model.UserOptions.Rows.Add(7, "MAIL_SERVER", "smtp.local");
            model.Save(null);

            var c = m_db.DataSource.ConnectionSettings;
            // The same connection settings with UserLink 7, so the calculated options are the ones
            // user 7 sees.
            var user = new DataSource(new Allabex.DbClient.ConnectionSettings { DataSourceType = c.DataSourceType, Server = c.Server, DataBase = c.DataBase, UserName = c.UserName, Password = c.Password, UserLink = 7 });
            var options = LoadDataModel2.GetCalculatedOptionsValues(null, new List<string> { "MAIL_PORT", "MAIL_SSL", "MAIL_SERVER", "MAIL_USER" }, new LoadDataContext2(user));
            Assert.Equal(587, SvodOptionsModel.GetValue<int>(options, "MAIL_PORT"));
            Assert.False(SvodOptionsModel.GetLogicalValue(options, "MAIL_SSL", true));
            Assert.Equal("smtp.local", SvodOptionsModel.GetString(options, "MAIL_SERVER"));
            // MAIL_USER has no row at all, so the default 10 is returned.
            Assert.Equal(10m, SvodOptionsModel.GetNumericValue(options, "MAIL_USER", 10));

            // clearing the users' own values leaves the common ones
            SaveDataModel.ClearUserOptions(null, m_db.DataSource, null, "MAIL_SERVER");
            model.ReadGlobalOptions(null);
            Assert.Null(SvodOptionsModel.GetString(LoadDataModel2.GetCalculatedOptionsValues(null, new List<string> { "MAIL_SERVER" }, new LoadDataContext2(user)), "MAIL_SERVER"));
            Assert.Equal(2, model.GlobalOptions.Rows.Count);
        }

        [Fact]
        public async Task ProgressMessage_IsTheLastTheOperationLeft()
        {
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "progress_message.sql")));
            var guid = Guid.NewGuid();
            var context = new LoadDataContext2(m_db.DataSource);
            // Before any message is set, the result is the empty string, not null.
            Assert.Equal(string.Empty, LoadDataModel2.GetStrProgressMessage(null, guid, context));
            await m_db.ExecuteAsync("select dbo.set_str_progress_message(@guid, 'a'); select dbo.set_str_progress_message(@guid, 'b')", new Npgsql.NpgsqlParameter("guid", guid));
            Assert.Equal("b", LoadDataModel2.GetStrProgressMessage(null, guid, context));
        }
    }
}
