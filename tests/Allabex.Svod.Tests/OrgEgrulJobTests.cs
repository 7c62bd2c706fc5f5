/*
 * Tests the EGRUL synchronisation of organisations, both as the scheduled job SyncOrgsWithEGRUL
 * and as the EgrulTasks command. Each test writes the register records to a temporary JSON file
 * and starts the EgrulServiceStub server on a free local port serving that file. It points the
 * EGRUL_SERVICE_URL option at the server, then checks the sync protocol and the organisation rows.
 * The models are wired by hand: the organisation model's provider is given the EGRUL dictionary
 * model's provider, which makes its requests through one HttpClient. The view is a DispatchProxy
 * that records each HTML protocol it is asked to show.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using System.Reflection;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using EgrulServiceStub;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class OrgEgrulJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public OrgEgrulJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task SyncOrgsWithEGRUL_TakesTheOptionFieldsOfTheOneRecordOfEachMarkedOrganisationAndWritesTheProtocol()
        {
            foreach (var script in new[] { "org_rubp.sql", "org_egrul.sql", "org_requisites.sql" })
                await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
            // Trace of the expected protocol. A matches one record with a new name and KPP, so
            // both fields change. B has no INN. C's record equals its data. D's INN has two
            // records. E's INN has none. F has A's INN but is not marked for checking, so it gets
            // no protocol row and keeps its values.
            await m_db.ExecuteAsync(@"insert into dbo.organization (code, name, inn, kpp, is_check_egrul) values
                ('A', 'Ромашка', '7701234567', null, 1), ('B', 'Без инн', null, null, 1), ('C', 'ООО Нева', '7801987654', '780101001', 1),
                ('D', 'Двойник', '5405123456', null, 1), ('E', 'Нет в реестре', '1111111111', null, 1), ('F', 'Не отмечена', '7701234567', null, 0);
                select dbo.set_val('ORG_EGRUL_FIELDS', 'CHAR_VALUE', 'NAME,KPP')");
            var register = Path.GetTempFileName();
            await File.WriteAllTextAsync(register, @"[{ ""INN"": ""7701234567"", ""NAME"": ""ООО Ромашка"", ""KPP"": ""770101001"" },
                { ""INN"": ""7801987654"", ""NAME"": ""ООО Нева"", ""KPP"": ""780101001"" },
                { ""INN"": ""5405123456"", ""NAME"": ""АО Сибирь"" }, { ""INN"": ""5405123456"", ""NAME"": ""АО Сибирь 2"" }]");
            // Port 0 lets the system pick a free port; after StartAsync, Urls.First() gives the
            // address actually bound.
            var egrul = EgrulServer.Create(["--urls", "http://127.0.0.1:0", "--Data", register]);
            await egrul.StartAsync();
            try
            {
                // The option is set to the stub's address plus /egrul, passed as a query
                // parameter.
                await m_db.ExecuteAsync("select dbo.set_val('EGRUL_SERVICE_URL', 'CHAR_VALUE', @url || '/egrul')", new Npgsql.NpgsqlParameter("url", egrul.Urls.First()));
                Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("SyncOrgsWithEGRUL", out var type));
                var deps = new SvodSchedulerTaskDeps<ServerJobSettings>(new ServerJobSettings(), null, m_db.DataSource, null);
                using var http = new HttpClient();
                var registers = new ModelProvider<EgrulDictionaryModel>(() => new EgrulDictionaryModel(new BaseModelDeps(), new OptionsLoader(), http));
                var organizations = new ModelProvider<OrganizationModel>(() => new OrganizationModel(new BaseModelDeps(), new LoadDataProxy(), new OptionsLoader(), registers));
                // The task is built by reflection, so its constructor must take the dependencies,
                // load proxy, save proxy and organisation model provider in this order.
                await ((SvodSchedulerTask<ServerJobSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy(), new SaveDataProxy(), organizations)).RunAsync(CancellationToken.None);
            }
            finally
            {
                // The server is stopped and the temporary register deleted even when the run
                // throws.
                await egrul.StopAsync();
                File.Delete(register);
            }

            Assert.Equal(new[]
            {
                "A: Реквизиты организации обновлены: NAME,KPP", "B: Не заполнен инн", "C: Обновление не требуется",
                "D: Найдено более 1 записи для инн = 5405123456", "E: Нет данных для инн = 1111111111"
            }, await m_db.QueryAsync("select code || ': ' || result from dbo.org_sync_protocol where source = 'EGRUL' order by code"));
            // Of the two organisations with this INN, only the marked A was rewritten. F keeps its
            // name and still has no KPP.
            Assert.Equal(new[] { "A|ООО Ромашка|770101001", "F|Не отмечена|" }, await m_db.QueryAsync("select code || '|' || name || '|' || coalesce(kpp, '') from dbo.organization where inn = '7701234567' order by code"));
        }

        [Fact]
        public async Task SyncOrgsWithEGRULCommand_ShowsTheProtocolOfTheChosenOrganisationsInTheView()
        {
            foreach (var script in new[] { "org_rubp.sql", "org_egrul.sql", "org_requisites.sql" })
                await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
            // M1's INN matches one register record, and M2 has no INN. Only NAME is configured to
            // be taken.
            await m_db.ExecuteAsync(@"insert into dbo.organization (link_organization, code, name, inn) values (901, 'M1', 'Сибирь', '5405123456'), (902, 'M2', 'Без инн', null);
                select dbo.set_val('ORG_EGRUL_FIELDS', 'CHAR_VALUE', 'NAME')");
            var register = Path.GetTempFileName();
            await File.WriteAllTextAsync(register, @"[{ ""INN"": ""5405123456"", ""NAME"": ""АО Сибирь"" }]");
            var egrul = EgrulServer.Create(["--urls", "http://127.0.0.1:0", "--Data", register]);
            await egrul.StartAsync();
            // The view is a proxy whose calls all go to ViewRecorder.Invoke, so only
            // ShowHtmlProtocol leaves a trace.
            var view = DispatchProxy.Create<IBaseSvodView, ViewRecorder>();
            try
            {
                await m_db.ExecuteAsync("select dbo.set_val('EGRUL_SERVICE_URL', 'CHAR_VALUE', @url || '/egrul')", new Npgsql.NpgsqlParameter("url", egrul.Urls.First()));
                using var http = new HttpClient();
                var registers = new ModelProvider<EgrulDictionaryModel>(() => new EgrulDictionaryModel(new BaseModelDeps(), new OptionsLoader(), http));
                var organizations = new ModelProvider<OrganizationModel>(() => new OrganizationModel(new BaseModelDeps(), new LoadDataProxy(), new OptionsLoader(), registers));
                // Both ids are synchronised in one call and reported through the minimal presenter
                // wrapping the recording view.
                await new EgrulTasks(organizations, new UserAccessor()).SyncOrgsWithEGRULAsync(new Presenter(view, m_db.DataSource), [901, 902]);
            }
            finally
            {
                await egrul.StopAsync();
                File.Delete(register);
            }

            // Exactly one protocol is shown for the whole command, with one table row per
            // organisation.
            var html = Assert.Single(((ViewRecorder)(object)view).Protocols);
            Assert.Contains("<td>M1</td><td>Реквизиты организации обновлены: NAME</td>", html);
            Assert.Contains("<td>M2</td><td>Не заполнен инн</td>", html);
            // The register's name was written to M1.
            Assert.Equal(new[] { "АО Сибирь" }, await m_db.QueryAsync("select name from dbo.organization where code = 'M1'"));
        }

        /// <summary>
        /// Records the HTML passed to ShowHtmlProtocol and ignores every other view call.
        /// </summary>
        public class ViewRecorder : DispatchProxy
        {
            public List<string> Protocols { get; } = new();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IBaseSvodView.ShowHtmlProtocol))
                    Protocols.Add((string)args[0]);
                // DispatchProxy unboxes the returned object for value-type methods, so those get a
                // default instance; void and reference-type methods get null.
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        sealed class UserAccessor : ISvodUserAccessor
        {
            /// <summary>
            /// Every call returns a new, empty user info.
            /// </summary>
            public Task<SvodUserInfo> GetCurrentUserAsync(CancellationToken cancellationToken = default) => Task.FromResult(new SvodUserInfo());
        }

        /// <summary>
        /// A minimal presenter that carries only the view and data source. It has no model and a
        /// new ViewContext.
        /// </summary>
        sealed class Presenter(IView view, DataSource dataSource) : IPresenter
        {
            public IView View => view;
            public Allabex.Core.DomainModels.Abstract.IBaseModel Model => null;
            public ViewContext ViewContext { get; } = new ViewContext();
            public DataSource DataSource => dataSource;
        }
    }
}
