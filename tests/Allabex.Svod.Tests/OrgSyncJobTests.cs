/*
 * Runs the organisation-sync scheduler jobs once each against the shared test database. Each test
 * seeds tables with SQL and resolves the job type by its name through SchedulerTaskTypesProvider.
 * It then builds the job with Activator.CreateInstance from the dependencies the job takes, runs
 * it, and reads the outcome back with SQL. The first job compares organisations with the
 * dbo.eb_dict_ubp rows. The two counterparty tests query a local EgrulServer stub over HTTP, and
 * the stub's address is written into the options only after it has started.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Settings.EOD;
using EgrulServiceStub;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class OrgSyncJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public OrgSyncJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task SyncOrgsWithRUBP_UpdatesTheMarkedOrganisationsFromTheRegisterAndWritesTheProtocol()
        {
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "org_rubp.sql")));
            // Worked cases: A's inn 0101 has one register row ('01', 'Школа 1'), so its name and
            // code_eb change. B has no inn. C already matches '03' on name, inn, kpp and code_eb.
            // D's inn 0404 has two register rows and E's inn 0909 has none. F has is_check_rubp =
            // 0. C's inn 0202 also has two register rows yet is not reported as ambiguous; unlike
            // D, it already carries a code_eb.
            await m_db.ExecuteAsync(@"insert into dbo.eb_dict_ubp (code, name, inn, kpp) values
                ('01', 'Школа 1', '0101', '111'), ('02', 'Школа 2', '0202', '222'), ('03', 'Школа 3', '0202', '333'), ('04', 'Сад', '0404', '444'), ('05', 'Сад 2', '0404', '555');
                insert into dbo.organization (code, name, inn, kpp, code_eb, is_check_rubp) values
                ('A', 'Школа', '0101', '111', null, 1), ('B', 'Без инн', null, null, null, 1), ('C', 'Школа 3', '0202', '333', '03', 1),
                ('D', 'Сад', '0404', '444', null, 1), ('E', 'Нет в реестре', '0909', null, null, 1), ('F', 'Не отмечена', '0101', null, null, 0)");

            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("SyncOrgsWithRUBP", out var type));
            var deps = new SvodSchedulerTaskDeps<ServerJobSettings>(new ServerJobSettings(), null, m_db.DataSource, null);
            await ((SvodSchedulerTask<ServerJobSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy())).RunAsync(CancellationToken.None);

            // There is one protocol row per marked organisation, ordered by code, and the unmarked
            // F gets none.
            Assert.Equal(new[]
            {
                "A: Реквизиты организации обновлены: NAME,CODE_EB", "B: Не заполнен инн", "C: Обновление не требуется",
                "D: Найдено более 1 записи для инн = 0404", "E: Нет данных для инн = 0909"
            }, await m_db.QueryAsync("select code || ': ' || result from dbo.org_sync_protocol where source = 'RUBP' order by code"));
            // A took the register's values: 'Школа' became 'Школа 1' and code_eb went from null to
            // '01', the two fields its protocol row lists.
            Assert.Equal(new[] { "Школа 1|01" }, await m_db.QueryAsync("select name || '|' || code_eb from dbo.organization where code = 'A'"));
        }

        [Fact]
        public async Task SyncContrAgentWithEGRUL_MarksEachCounterpartyFoundOrNotInTheRegisterWithItsNames()
        {
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "egrul_check.sql")));
            // 7701234567 and 7801987654 are in the stub register and 5405123456 is not;
            // SYNC_EGRUL_IGNORE_DATE_END = '0' keeps the register's end dates in force.
            await m_db.ExecuteAsync(@"delete from dbo.contr_agent; insert into dbo.contr_agent (inn, name) values ('7701234567', 'Ромашка'), ('5405123456', 'Сибирь'), ('7801987654', 'Нева');
                select dbo.set_val('SYNC_EGRUL_ENABLED', 'CHAR_VALUE', '1'); select dbo.set_val('SYNC_EGRUL_IGNORE_DATE_END', 'CHAR_VALUE', '0')");
            var register = Path.GetTempFileName();
            await File.WriteAllTextAsync(register, @"[{ ""INN"": ""7701234567"", ""NAME"": ""ООО Ромашка"", ""SNAME"": ""Ромашка"", ""DATE_REG"": ""2002-07-01"" },
                { ""INN"": ""7801987654"", ""NAME"": ""ООО Нева"", ""DATE_REG"": ""2002-01-01"", ""DATE_END"": ""2010-01-01"" }]");
            // Port 0 lets the system choose a free port, so the real address is known only from
            // Urls after StartAsync; that is why EGRUL_SERVICE_URL is set inside the try, as that
            // address plus '/egrul'.
            var egrul = EgrulServer.Create(["--urls", "http://127.0.0.1:0", "--Data", register]);
            await egrul.StartAsync();
            try
            {
                await m_db.ExecuteAsync("select dbo.set_val('EGRUL_SERVICE_URL', 'CHAR_VALUE', @url || '/egrul')", new Npgsql.NpgsqlParameter("url", egrul.Urls.First()));
                Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("SyncContrAgentWithEGRUL", out var type));
                var deps = new SvodSchedulerTaskDeps<SendProtocolSettings>(new SendProtocolSettings(), null, m_db.DataSource, null);
                using var http = new HttpClient();
                var models = new ModelProvider<EgrulDictionaryModel>(() => new EgrulDictionaryModel(new BaseModelDeps(), new OptionsLoader(), http));
                // Afterwards 7701234567 should have check_status 1 and the register's NAME, SNAME
                // and DATE_REG. 5405123456 (absent) and 7801987654 (with a DATE_END) should get 2
                // and keep their own names.
                await ((SvodSchedulerTask<SendProtocolSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy(), new OptionsLoader(), models)).RunAsync(CancellationToken.None);
            }
            finally
            {
                // Stopping the stub and deleting the temporary register file run even when the job
                // throws.
                await egrul.StopAsync();
                File.Delete(register);
            }

            // the ended record of the third counts as none: the register's end dates are not ignored
            Assert.Equal(new[] { "1|ООО Ромашка|Ромашка|2002-07-01", "2|Сибирь||", "2|Нева||" },
                await m_db.QueryAsync("select check_status || '|' || name || '|' || coalesce(name_short, '') || '|' || coalesce(date_reg::date::text, '') from dbo.contr_agent where date_check is not null order by link_contr_agent"));
        }

        [Fact]
        public async Task SyncContrAgentWithEGRUL_StopsWithTheServiceErrorWhenTheFirstCounterpartyFails()
        {
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "egrul_check.sql")));
            // Inn '12' comes first, and this stub is started with no --Data register.
            await m_db.ExecuteAsync(@"delete from dbo.contr_agent; insert into dbo.contr_agent (inn, name) values ('12', 'Ошибка'), ('7701234567', 'Ромашка');
                select dbo.set_val('SYNC_EGRUL_ENABLED', 'CHAR_VALUE', '1')");
            var egrul = EgrulServer.Create(["--urls", "http://127.0.0.1:0"]);
            await egrul.StartAsync();
            try
            {
                await m_db.ExecuteAsync("select dbo.set_val('EGRUL_SERVICE_URL', 'CHAR_VALUE', @url || '/egrul')", new Npgsql.NpgsqlParameter("url", egrul.Urls.First()));
                Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("SyncContrAgentWithEGRUL", out var type));
                var deps = new SvodSchedulerTaskDeps<SendProtocolSettings>(new SendProtocolSettings(), null, m_db.DataSource, null);
                using var http = new HttpClient();
                var models = new ModelProvider<EgrulDictionaryModel>(() => new EgrulDictionaryModel(new BaseModelDeps(), new OptionsLoader(), http));
                var task = (SvodSchedulerTask<SendProtocolSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy(), new OptionsLoader(), models);
                // The service's message reaches the caller as a SoftException prefixed "Сервис
                // ЕГРЮЛ: ", thrown out of RunAsync rather than recorded against the counterparty.
                var error = await Assert.ThrowsAsync<Allabex.Core.Exceptions.SoftException>(() => task.RunAsync(CancellationToken.None));
                Assert.Equal("Сервис ЕГРЮЛ: Неверный ИНН/ОГРН: '12'", error.Message);
            }
            finally
            {
                await egrul.StopAsync();
            }
            // No row has date_check set, so nothing was marked: the failure ended the run before
            // 7701234567 was checked or any result was written.
            Assert.Empty(await m_db.QueryAsync("select inn from dbo.contr_agent where date_check is not null"));
        }
    }
}
