using System.Data;
using System.Reflection;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Selection;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.Views.ViewStates.Selection;
using Xunit;
using ViewProvider = Allabex.Core.Views.ViewProvider;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// How 031's screens are opened: a selection run opens (or reloads) its result screen, an older presenter's window title
    /// reaches its frame, the heat protocols' card is titled with its number and a dictionary the navigator opens by its
    /// code as an object code reads the records of that entity; the host's part (opening a presenter begun) kept by its extender.
    /// </summary>
    [Collection("CycleChooseBox")]
    public class CycleOpenScreens2Tests : CycleScreens
    {
        public CycleOpenScreens2Tests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        /// <summary>
        /// The saved selection <paramref name="link"/> on the open list of selections, the view the host makes for a result
        /// screen registered (a new one for each test).
        /// </summary>
        async Task<(SelectionListPresenter List, CycleView Result)> OpenSelectionListAsync(int link)
        {
            ViewProvider.RegisterView(CycleView.Create<ISelectionResultView>(out var result));
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            await m_db.ExecuteAsync($@"delete from dbo.selection_list where link = {link}; delete from dbo.base_dictionary_row where link = {link};
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values ({link}, 'SVOD_LIST_SELECTION', 'S{link}', 'Выборка по школам');
                insert into dbo.selection_list (link, link_user) values ({link}, 77)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<SelectionListModel>(() => new SelectionListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_LIST_SELECTION", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<SelectionListPresenter>(m_db.DataSource, "SVOD_LIST_SELECTION", model.Identifier);
            presenter.Open(CycleView.Create<ISelectionListView>(out _), model, null);
            m_opened.Clear();
            return (presenter, result);
        }

        static ObjectGroupOperationEventArgs Run(string operationCode, int link) =>
            new ObjectGroupOperationEventArgs { OperationCode = operationCode, ObjectLinks = new List<int> { link } };

        [Fact]
        public async Task SelectionList_RunningASelectionOpensItsResultTitledWithItsName()
        {
            var (list, _) = await OpenSelectionListAsync(3701);

            list.BackgroundOperation(Run("SELECT", 3701));

            var result = Assert.IsType<SelectionResultPresenter>(Assert.Single(m_opened));
            Assert.Equal(3701, Assert.IsType<SelectionResultIdentifier>(result.Identifier).SelectionLink);
            Assert.Equal("Результат выборки Выборка по школам", ((FrameContext)result.ViewContext).FrameInfo.Text);
            Assert.False(Assert.IsType<SelectionResultViewState>(result.OpenViewState).OpenInExcel);
        }

        [Fact]
        public async Task SelectionList_RunningAnOpenSelectionAgainReloadsItsResultInExcel()
        {
            var (list, resultCalls) = await OpenSelectionListAsync(3702);
            list.BackgroundOperation(Run("SELECT", 3702));
            var result = (SelectionResultPresenter)Assert.Single(m_opened);
            // the host opens the result screen on the view it made
            result.Open(result.View, result.SimpleModel, result.OpenViewState);
            var properties = (Dictionary<string, object>)typeof(CycleView).GetField("m_properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(resultCalls);
            properties["IsOpened"] = true;
            // a new screen would get a view of its own
            ViewProvider.RegisterView(CycleView.Create<ISelectionResultView>(out _));

            list.BackgroundOperation(Run("OPEN_IN_EXCEL", 3702));

            Assert.Same(result, Assert.Single(m_opened));
            var refresh = Assert.Single(resultCalls.Calls, c => c.Name == "RefreshView");
            Assert.True(Assert.IsType<SelectionResultViewState>(refresh.Args[0]).OpenInExcel);
            result.Close();
        }

        [Fact]
        public void ScheduleOrganization_TheGeneralCalendarOpensInAFrameTitledWithItsName()
        {
            PresenterProvider.RegisterPresenter<SchedulePresenter>();
            var calendar = CycleView.Create<CycleCalendarSelectionTests.IScheduleTestView>(out var calendarCalls);
            ViewProvider.RegisterView<IScheduleView>(calendar);
            var presenter = PresenterProvider.ResolvePresenter(typeof(ScheduleOrganizationPresenter), m_db.DataSource, "SCHEDULE");
            presenter.Open(CycleView.Create<IScheduleOrganizationView>(out var calls));

            calls.Raise("CallHandler", new ViewEventArgs<object[]>("LOAD_PLAN", new object[0]));

            var frame = Assert.IsType<FrameContext>(Assert.Single(calendarCalls.Calls, c => c.Name == "set_ViewContext").Args[0]);
            Assert.Equal("Общий календарь сдачи", frame.FrameInfo.Text);
        }

        [Fact]
        public async Task HeatProtocol_EditingAProtocolOpensItsCardTitledWithItsNumber()
        {
            await LoadAsync("base_dictionary.sql", "heat.sql", "dictionary_columns.sql");
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'SVOD_HEAT_PROTOCOL'; delete from dbo.heat_protocol;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (4601, 'SVOD_HEAT_PROTOCOL', '7', 'Протокол заседания');
                insert into dbo.heat_protocol (link_protocol, number, date) values (4601, '7-п', '2024-06-01')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryHeatProtocolModel>(() => new DictionaryHeatProtocolModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_HEAT_PROTOCOL", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatProtocolPresenter>(m_db.DataSource, "SVOD_HEAT_PROTOCOL", model.Identifier,
                new FrameContext(FrameType.Window));
            presenter.Open(CycleView.Create<IDictionaryHeatProtocolView>(out _), model, null);
            m_opened.Clear();

            presenter.TryEditRecord(new EditBaseDictionaryEntityArgs { Link = 4601 });

            var card = Assert.IsType<DictionaryHeatProtocolEditPresenter>(Assert.Single(m_opened));
            Assert.Equal("Протокол №7-п", ((FrameContext)card.ViewContext).FrameInfo.Text);
        }

        [Fact]
        public async Task Navigator_TheUpdateFilterOpenedByItsCodeListsTheRecordsOfThatEntity()
        {
            await LoadAsync("base_dictionary.sql");
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id in ('UPDATE_FILTER_DICT', 'UPDATE_FILTER_DICT_MDKS');
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values
                    (4701, 'UPDATE_FILTER_DICT', '01', 'Все муниципалитеты'), (4702, 'UPDATE_FILTER_DICT_MDKS', '02', 'Муниципалитеты МДКС')");
            SynchronizationContext.SetSynchronizationContext(null);

            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "UPDATE_FILTER_DICT", null);

            // the host makes the model of the screen for its relation and identifier, as the screen opens
            var presenter = Assert.IsType<UpdateFilterDictionaryPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<UpdateFilterDictionaryModel>(() => new UpdateFilterDictionaryModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            Assert.Equal(new[] { "4701|01|Все муниципалитеты" }, model.Data.Rows.Cast<DataRow>().Select(r => r["LINK"] + "|" + r["CODE"] + "|" + r["NAME"]));
        }
    }
}
