/*
 * Drives the heat, register-of-legal-entities, protocol, planner and organisation screens against
 * a test database seeded from SQL scripts, through the shared SvodScreens base whose m_opened and
 * m_box the tests read as the presenters a command opened and the message boxes it showed. Each
 * test seeds rows and clears the synchronization context so awaited work resumes on pool threads
 * instead of posting to a UI thread. It then opens a presenter on a RecordingView, fires one
 * command and asserts either what got opened or what ended up in the tables.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using EgrulServiceStub;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Tasks;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031's screens: the jump from a municipality of the heat tariffs to its links with the calculations, the synchronisation of the register of legal entities' dictionary, a form opened from the protocol of an exchange.</summary>
    [Collection("ChooseBox")]
    public class HeatEgrulAndCopyTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task HeatMO_FindMoOpensTheLinksOfTheCalculationsFilteredByTheCode()
        {
            // The scripts create the tables, and the next statement leaves exactly one heat
            // municipality row, with code 71, for the screen to show.
            await LoadAsync("base_dictionary.sql", "heat.sql", "dictionary_columns.sql");
            await m_db.ExecuteAsync("delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_HEAT_MO'; insert into dbo.base_dictionary_row (link, entity_id, code, name) values (4301, 'DICTIONARY_HEAT_MO', '71', 'Город')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryHeatMOModel>(() => new DictionaryHeatMOModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_HEAT_MO", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatMOPresenter>(m_db.DataSource, "DICTIONARY_HEAT_MO", identifier);
            // The view is only recorded, because this test looks at what FIND_MO opens and not at
            // what the screen draws.
            presenter.Open(RecordingView.Create<IDictionaryHeatMOView>(out _), model, null);
            // Opening the screen may itself register presenters, so the list is emptied to let
            // Assert.Single see only what FIND_MO opens.
            m_opened.Clear();

            // GRID_FILTER carries the municipality code picked in the grid, and the jump is
            // expected to turn it into a filter of the links screen.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "FIND_MO", Additional = new Dictionary<string, object> { ["GRID_FILTER"] = "71" } });

            var links = Assert.IsType<DictionaryHeatRelCalcMOPresenter>(Assert.Single(m_opened));
            // The links screen must open with exactly one column filter: the value 71 from
            // GRID_FILTER under the key CODE_MO.
            Assert.Equal(new KeyValuePair<string, object>("CODE_MO", "71"), Assert.Single(((BaseDictionaryViewState)links.OpenViewState).GridColumnFilters));
        }

        [Fact]
        public async Task Egrul_LoadWritesTheRecordsOfTheInnsAndShowsTheProtocol()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql");
            // Existing rows of the entity are removed so that the later query sees only what LOAD
            // writes.
            await m_db.ExecuteAsync("delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_EGRUL'");
            var register = Path.GetTempFileName();
            // The register file holds one organisation whose INN is the same one that LOAD asks
            // for below.
            await File.WriteAllTextAsync(register, @"[{ ""INN"": ""5405123456"", ""NAME"": ""АО Сибирь"", ""DATE_REG"": ""2020-01-15"" }]");
            // Port 0 lets the system pick a free port, and the address actually bound is read back
            // from egrul.Urls once the server has started.
            var egrul = EgrulServer.Create(["--urls", "http://127.0.0.1:0", "--Data", register]);
            await egrul.StartAsync();
            try
            {
                // The service URL option is pointed at the local server with the /egrul path
                // appended, so the model's HTTP calls reach it.
                await m_db.ExecuteAsync("select dbo.set_val('EGRUL_SERVICE_URL', 'CHAR_VALUE', @url || '/egrul')", new Npgsql.NpgsqlParameter("url", egrul.Urls.First()));
                SynchronizationContext.SetSynchronizationContext(null);
                using var http = new HttpClient();
                var identifier = new BaseDictionaryIdentifier();
                var model = new ModelProvider<EgrulDictionaryModel>(() => new EgrulDictionaryModel(new BaseModelDeps(), new OptionsLoader(), http)).ResolveModel(m_db.DataSource, "DICTIONARY_EGRUL", identifier);
                var view = RecordingView.Create<IEgrulDictionaryView>(out var calls);
                // Desktop and UserAccessor are the nested classes below; every other dependency
                // slot is left null.
                var presenter = new EgrulDictionaryPresenter(new BaseDictionaryPresenterDeps<IEgrulDictionaryView, EgrulDictionaryModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, new UserAccessor(), new Desktop(), null, null, null));
                await new UiDataRunner<EgrulDictionaryPresenter>(() => presenter).OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);

                // One known INN and one empty code are sent, so the load should write the first
                // and list the second as an error in the protocol.
                await presenter.BackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "LOAD", ObjectCodes = new List<string> { "5405123456", "" } }, CancellationToken.None);

                // Only the known INN becomes a row, with the name taken from the register file;
                // the empty code writes nothing.
                Assert.Equal(new[] { "5405123456|АО Сибирь" }, await m_db.QueryAsync("select code || '|' || name from dbo.base_dictionary_row where entity_id = 'DICTIONARY_EGRUL'"));
                // Exactly one ShowHtmlProtocol call is expected, and its first argument is the
                // protocol HTML that gets checked for the count of loaded records and the
                // missing-INN message.
                var html = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
                Assert.Contains("Загружено записей: 1", html);
                Assert.Contains("Не указан ИНН", html);
            }
            finally
            {
                // Stopping the server and deleting the file sit in finally, so they still happen
                // when an assertion above fails.
                await egrul.StopAsync();
                File.Delete(register);
            }
        }

        [Fact]
        public void ShowProtocol_OpenObjectOpensTheSavedFormOfTheProtocolLine()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // Brick presenters must be registered from their assembly before a step element can be
            // resolved to one.
            Allabex.Core.EOD.DomainControllers.Presenters.BrickPresenterProvider.RegisterBrickPresenters(typeof(Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.SavedFormShowProtocolPresenter).Assembly);
            // The element name and namespace alone select the presenter; the element has no
            // attributes or content.
            var step = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("show-protocol", "urn:allabex:svod:eod:transform"));
            var presenter = (Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.SavedFormShowProtocolPresenter)Allabex.Core.EOD.DomainControllers.Presenters.BrickPresenterProvider.ResolveBrickPresenter(step, m_db.DataSource, null);
            // The outcome is set before Open, which is why the view later receives its HtmlLog
            // through SetHTML.
            presenter.SimpleModel.Outcome = new Allabex.Svod.DomainModels.EOD.SavedForm.SavedFormProtocolOutcome { HtmlLog = "<p>Загружено</p>" };
            presenter.Open(RecordingView.Create<Allabex.Svod.Views.UI.EOD.ISvodShowProtocolView>(out var calls), presenter.SimpleModel, null);
            m_opened.Clear();

            // The event names saved form 9012, and the command should open that form's screen with
            // the same link.
            calls.Raise("OpenObject", new Allabex.Svod.Views.UI.EOD.OpenImportedObjectEventArgs { ObjectLink = 9012, Text = "F0503117" });

            var form = Assert.Single(m_opened);
            Assert.Equal(9012, ((Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm.ReportIdentifier2)form.Identifier).SavedFormLink);
            Assert.Contains(calls.Calls, c => c.Name == "SetHTML" && (string)c.Args[0] == "<p>Загружено</p>");
        }

        [Fact]
        public async Task CopyReportPlan_TheEditorSavesANewTaskWithTheFormsAndAttributesOfTheOneCopied()
        {
            await LoadAsync("base_dictionary.sql", "planner.sql", "planner_edit.sql");
            await m_db.ExecuteAsync(@"delete from dbo.timing; delete from dbo.timing_form; delete from dbo.timing_form_attribute; delete from dbo.timing_user;
                insert into dbo.timing (link_timing, code, name) values (1301, 'Q1', 'Квартальная отчетность');
                insert into dbo.timing_user values (1301, 77); insert into dbo.timing_form (link_timing_form, link_timing, link_form) values (1311, 1301, 31);
                insert into dbo.timing_form_attribute (link_timing_form, link_attribute, value) values (1311, 5, 'ГРБС')");
            SynchronizationContext.SetSynchronizationContext(null);

            // The copy only opens the planner editor; nothing new is written until the editor's
            // Save runs below.
            SystemDictionsTasks.CopyReportPlan(m_db.DataSource, 1301);

            var editor = Assert.IsType<Allabex.Svod.DomainPresenters.Presenters.Planner.PlannerEditPresenter>(Assert.Single(m_opened));
            // The editor's model is built by hand from the editor's own identifier, which carries
            // what is to be copied.
            var model = new Allabex.Svod.DomainModels.Planner.PlannerEditModel(m_db.DataSource, (Allabex.Svod.DomainObjects.ModelIdentifiers.Planner.PlannerEditIdentifier)editor.Identifier);
            model.Build(null);
            editor.Open(RecordingView.Create<Allabex.Svod.Views.UI.Planner.IPlannerEditView>(out _), model, null);
            editor.Save(null);

            Assert.Empty(m_box.Shown);
            // The joins put user, form and attribute on one line per plan, so the copy matches
            // only if it received all three; the original is labelled 1301 and any other plan new.
            Assert.Equal(new[] { "1301|Квартальная отчетность|77|31|ГРБС", "new|Квартальная отчетность|77|31|ГРБС" }, await m_db.QueryAsync(@"select case when t.link_timing = 1301 then '1301' else 'new' end || '|' || t.name || '|' || u.link_user || '|' || f.link_form || '|' || a.value
                from dbo.timing t join dbo.timing_user u using (link_timing) join dbo.timing_form f using (link_timing) join dbo.timing_form_attribute a using (link_timing_form) order by 1"));
        }

        [Fact]
        public async Task CopyOrganization_TheCardShowsTheRecordCopiedAndSavesItAsANewOrganisation()
        {
            await LoadAsync("org_rubp.sql", "org_egrul.sql", "org_requisites.sql");
            await m_db.ExecuteAsync("delete from dbo.organization; insert into dbo.organization (link_organization, code, name, inn) values (1501, '001', 'Школа 1', '7701000001')");
            SynchronizationContext.SetSynchronizationContext(null);
            // A plain SimplePresenter in a host container context serves as the caller from which
            // the organisation card is opened.
            var caller = DomainProvider.ResolvePresenter<SimplePresenter<Allabex.Core.Views.UI.Abstract.IView, ISimpleModel>>(m_db.DataSource, new Allabex.Core.Views.Abstract.ViewContext.HostContainerContext());
            // The presenter opened by resolving the caller is dropped so that only the card from
            // CopyOrganization stays in the list.
            m_opened.Clear();
            SystemDictionsTasks.CopyOrganization(caller, m_db.DataSource, 1501);
            var presenter = Assert.IsType<OrganizationPresenter>(Assert.Single(m_opened));
            // The core provider creates an OrganizationModel by type, and the generic provider
            // binds it to the data source and the identifier the card was opened with.
            var model = new ModelProvider<OrganizationModel>(() => (OrganizationModel)Core.DomainControllers.ModelProvider.ResolveModel(typeof(OrganizationModel)))
                .ResolveModel(m_db.DataSource, presenter.Identifier);

            model.Build(null);
            presenter.Open(RecordingView.Create<IOrganizationView>(out _), model, null);
            // The code is changed before saving, so the expected rows differ only in code: 001 for
            // the source and 002 for the copy, with name and INN carried over.
            model.HeaderRow["code"] = "002";
            presenter.Save(null);

            // An empty list means the save showed no message box, so any error or warning it
            // raised would fail the test here.
            Assert.Empty(m_box.Shown);
            Assert.Equal(new[] { "001|Школа 1|7701000001", "002|Школа 1|7701000001" }, await m_db.QueryAsync("select code || '|' || name || '|' || inn from dbo.organization order by code"));
        }

        sealed class UserAccessor : Allabex.Svod.Utils.ISvodUserAccessor
        {
            /// <summary>
            /// Every call returns a new SvodUserInfo with no properties set.
            /// </summary>
            public Task<Allabex.Svod.Utils.SvodUserInfo> GetCurrentUserAsync(CancellationToken cancellationToken = default) => Task.FromResult(new Allabex.Svod.Utils.SvodUserInfo());
        }

        /// <summary>The desktop client the dictionary screen runs in.</summary>
        sealed class Desktop : Allabex.Core.IAppEnvironment
        {
            /// <summary>
            /// Version 1.0, the temp folder as app data, and the Windows application type with the
            /// desktop flag on and both web flags off.
            /// </summary>
            public Version AppAssemblyVersion => new Version(1, 0);
            public string ApplicationVersion => "1.0";
            public string AppDataPath => Path.GetTempPath();
            public bool IsWebApplication => false;
            public bool IsDesktopApplication => true;
            public bool IsWebSide => false;
            public Allabex.Core.ApplicationType ApplicationType => Allabex.Core.ApplicationType.Windows;
        }
    }
}
