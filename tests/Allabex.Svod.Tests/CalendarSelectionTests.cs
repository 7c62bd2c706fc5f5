/*
 * Tests the schedule screens and the selection screens. Schedule presenters are resolved through
 * PresenterProvider, and the views they open for themselves come from ViewProvider. Register gives
 * ViewProvider a RecordingView for a view interface, so when a presenter shows a screen its calls,
 * such as ShowView or set_OutcomeInfo, are recorded and can be checked. Commands reach these
 * presenters through the view's CallHandler event as a named ViewEventArgs with an object array,
 * built by Command. The selection tests instead open domain presenters on a view and read the test
 * database; the generic RaiseAsync awaits their asynchronous events, and Desktop supplies the
 * application environment that the dictionary presenter deps require.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.Views.ViewStates;
using Xunit;
using ViewProvider = Allabex.Core.Views.ViewProvider;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The calendar and planning screens of 031 (Presenters/Schedule: presenters of the older kind, driven by the commands of
    /// their views) and the selection screens (Presenters/Selection) opened with a view, over 031/sql where they read the database.
    /// </summary>
    [Collection("ChooseBox")]
    public class CalendarSelectionTests : SvodScreens
    {
        /// <summary>
        /// Passes only the database, so the base class's other arguments keep their defaults.
        /// </summary>
        public CalendarSelectionTests(SvodDatabase db) : base(db)
        {
        }

        // the views of the program are base views (they tell their presenter of their closing); the lists of the planner
        // and of the reminders update and disable their rows, the editors are told of the values picked
        public interface IScheduleTestView : IScheduleView, IBaseView
        {
        }

        /// <summary>
        /// Also implements IUpdateListView, so the recorded list view can receive
        /// DisableRowWithLink from the planner.
        /// </summary>
        public interface IPlannerResultTestView : IPlannerResultView, IUpdateListView, IBaseView
        {
        }

        /// <summary>
        /// Also implements ISelectedView, so the editor view can be told of the values that were
        /// picked.
        /// </summary>
        public interface IPlanEditTestView : IPlanEditView, ISelectedView, IBaseView
        {
        }

        /// <summary>
        /// Also implements ISelectedView; the reminder test counts the Selected calls recorded on
        /// this view.
        /// </summary>
        public interface IReminderTestView : IReminderView, ISelectedView, IBaseView
        {
        }

        /// <summary>
        /// Combines the templates view with IBaseView, the same way the other test interfaces do.
        /// </summary>
        public interface IReminderTemplatesTestView : IReminderTemplatesView, IBaseView
        {
        }

        /// <summary>The view the host makes for the screens of <typeparamref name="TView"/> that a presenter opens itself (the older kind).</summary>
        static RecordingView Register<TView, TTestView>() where TTestView : class, TView
        {
            // The recording view implements the richer test interface but is registered under
            // TView, which is the interface the presenter asks ViewProvider for.
            var view = RecordingView.Create<TTestView>(out var calls);
            ViewProvider.RegisterView<TView>(view);
            // Only the call record is returned, because the presenter gets the view itself from
            // ViewProvider.
            return calls;
        }

        /// <summary>A command of the view, as the view sends it to its presenter.</summary>
        static ViewEventArgs<object[]> Command(string name, params object[] data) => new ViewEventArgs<object[]>(name, data);

        [Fact]
        public void ScheduleOrganization_TheCalendarCommandOpensTheGeneralCalendar()
        {
            // The organization screen's LOAD_PLAN command resolves SchedulePresenter, so that type
            // has to be registered beforehand.
            PresenterProvider.RegisterPresenter<SchedulePresenter>();
            var calendar = Register<IScheduleView, IScheduleTestView>();
            var presenter = PresenterProvider.ResolvePresenter(typeof(ScheduleOrganizationPresenter), m_db.DataSource, "SCHEDULE");
            // This view is created directly; only the calendar's view comes from ViewProvider.
            presenter.Open(RecordingView.Create<IScheduleOrganizationView>(out var calls));

            // LOAD_PLAN is sent with no data, so the calendar that opens is not tied to an
            // organization.
            calls.Raise("CallHandler", Command("LOAD_PLAN"));

            Assert.Contains(calendar.Calls, c => c.Name == "ShowView");
            var info = (BaseViewableOutcomeInfo)Assert.Single(calendar.Calls, c => c.Name == "set_OutcomeInfo").Args[0];
            var identifier = Assert.IsType<ScheduleIdentifier>(info.OutcomeIdentifier);
            // A null OrganizationLink is what marks the calendar as the general one and not one
            // organization's calendar.
            Assert.Null(identifier.OrganizationLink);
            Assert.Same(m_db.DataSource, info.DataSource);
        }

        [Fact]
        public void Schedule_RefreshRedrawsTheCalendarForTheYearAndPeriodTypeChosen()
        {
            PresenterProvider.RegisterPresenter<SchedulePresenter>();
            var calls = Register<IScheduleView, IScheduleTestView>();
            var presenter = m_db.DataSource.ResolvePresenter<SchedulePresenter>();
            // BeginOpen opens the calendar with this identifier, and SingleOutcomeInfo returns the
            // one outcome info that the presenter holds.
            presenter.BeginOpen(new ScheduleIdentifier { Year = 2025, PeriodType = 1 });
            var info = presenter.SingleOutcomeInfo();

            // REFRESH carries the outcome info, a year and a period type; the presenter writes
            // these into the info's identifier, which changes period type 1 into 2 here.
            calls.Raise("CallHandler", Command("REFRESH", info, 2026, 2));

            var identifier = Assert.IsType<ScheduleIdentifier>(info.OutcomeIdentifier);
            Assert.Equal((2026, 2), (identifier.Year, identifier.PeriodType));
            // The view is redrawn through RefreshView, not shown again.
            Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
        }

        [Fact]
        public void Schedule_RefreshKeepsTheOrganizationOfItsCalendar()
        {
            PresenterProvider.RegisterPresenter<SchedulePresenter>();
            var calls = Register<IScheduleView, IScheduleTestView>();
            var presenter = m_db.DataSource.ResolvePresenter<SchedulePresenter>();
            // The organization link and name are set here so the test can show that REFRESH keeps
            // them.
            presenter.BeginOpen(new ScheduleIdentifier { Year = 2025, PeriodType = 1, OrganizationLink = 301, OrganizationName = "Финансовое управление" });
            var info = presenter.SingleOutcomeInfo();

            calls.Raise("CallHandler", Command("REFRESH", info, 2026, 2));

            var identifier = Assert.IsType<ScheduleIdentifier>(info.OutcomeIdentifier);
            // Only the year and the period type change; organization 301 and its name survive the
            // refresh.
            Assert.Equal((2026, 2, 301, "Финансовое управление"), (identifier.Year, identifier.PeriodType, identifier.OrganizationLink, identifier.OrganizationName));
        }

        [Fact]
        public void PlannerResult_LoadPlanOpensTheEditorOfTheRowAndDisablesTheRowInTheList()
        {
            // LOAD_PLAN on the list opens the plan editor, so both presenter types have to be
            // registered.
            PresenterProvider.RegisterPresenter<PlannerResultPresenter>();
            PresenterProvider.RegisterPresenter<PlanEditPresenter>();
            var list = Register<IPlannerResultView, IPlannerResultTestView>();
            var editor = Register<IPlanEditView, IPlanEditTestView>();
            var presenter = m_db.DataSource.ResolvePresenter<PlannerResultPresenter>();
            // The cast picks the BeginOpen overload that takes an outcome identifier.
            presenter.BeginOpen(null, (Core.Identifiers.IOutcomeIdentifier)null);
            // The table and its two columns are built here because the command reads the row's
            // LINK_SCHEDULER.
            var rows = new DataTable("tabScheduler");
            rows.Columns.Add("LINK_SCHEDULER", typeof(int));
            rows.Columns.Add("NAME", typeof(string));
            var row = rows.Rows.Add(4101, "Квартальная отчетность");

            list.Raise("CallHandler", Command("LOAD_PLAN", row));

            // The editor receives the row's link, 4101, in a PlanEditIdentifier.
            var info = (BaseViewableOutcomeInfo)Assert.Single(editor.Calls, c => c.Name == "set_OutcomeInfo").Args[0];
            Assert.Equal(4101, Assert.IsType<PlanEditIdentifier>(info.OutcomeIdentifier).Link);
            // The edit state's CurrentGroup is the same row object as the one in the list, not a
            // copy of it.
            Assert.Same(row, Assert.IsType<EditViewState>(Assert.Single(editor.Calls, c => c.Name == "ShowView").Args[0]).CurrentGroup);
            // the period edited stays disabled in the list while its editor is open
            Assert.Equal(new object[] { 4101 }, Assert.Single(list.Calls, c => c.Name == "DisableRowWithLink").Args);
        }

        [Fact]
        public void HTMLEditor_SynchronizeOpensTheTemplatesModallyOnlyFromTheMiddleScreen()
        {
            // A middle-screen synchronise opens the templates presenter, so that type has to be
            // registered.
            PresenterProvider.RegisterPresenter<ReminderTemplatesPresenter>();
            var templates = Register<IReminderTemplatesView, IReminderTemplatesTestView>();
            var presenter = m_db.DataSource.ResolvePresenter<HTMLEditorPresenter>("HTML_EDITOR");
            presenter.Open(RecordingView.Create<Allabex.Svod.Views.UI.IHTMLEditorView>(out var calls));

            // an editor in a window of its own does not synchronise
            calls.Raise("CallHandler", Command("SYNCHRONIZE", new HTMLMessageViewState("<p>Срок</p>", EditorPlacement.ChildWindow)));
            // A ChildWindow placement leaves the templates view untouched; not a single call is
            // recorded on it.
            Assert.Empty(templates.Calls);

            var state = new HTMLMessageViewState("<p>Срок сдачи</p>", EditorPlacement.MiddleScreen);
            calls.Raise("CallHandler", Command("SYNCHRONIZE", state));

            // The view state that was sent is passed on to ShowView as the same object.
            Assert.Same(state, Assert.Single(templates.Calls, c => c.Name == "ShowView").Args[0]);
            var context = (Core.Views.Abstract.ViewContext.FrameContext)Assert.Single(templates.Calls, c => c.Name == "set_ViewContext").Args[0];
            // The templates screen opens in a modal frame, so the editor waits for it to close.
            Assert.Equal(Core.Views.Abstract.Frame.FrameType.Modal, context.FrameType);
        }

        [Fact]
        public void Reminder_TheSenderAndTheTemplatePickedAreWrittenIntoTheReminder()
        {
            PresenterProvider.RegisterPresenter<ReminderPresenter>();
            var calls = Register<IReminderView, IReminderTestView>();
            var presenter = m_db.DataSource.ResolvePresenter<ReminderPresenter>();
            presenter.BeginOpen(new ReminderIdentifier { Link = 4201 });
            // The columns are added without a type, so the DataTable stores them as strings; the
            // picked values 501 and 12 therefore come back as "501" and "12".
            var reminders = new DataTable();
            foreach (var column in new[] { "SENDER_LINK_USER", "SENDER_NAME", "LINK_MESSAGE", "MESSAGE_CODE", "MESSAGE" })
                reminders.Columns.Add(column);
            var reminder = reminders.Rows.Add();

            // The SENDER relation copies LINK_USER and USER into SENDER_LINK_USER and SENDER_NAME
            // of the current row.
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_USER"] = 501, ["USER"] = "ivanov" } },
                new BaseSelectModifyingContext { RelationID = "SENDER", Current = reminder }, presenter.SingleOutcomeInfo());
            // The TEMPLATE relation copies LINK_MESSAGE, CODE and MESSAGE into the row's
            // LINK_MESSAGE, MESSAGE_CODE and MESSAGE.
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_MESSAGE"] = 12, ["CODE"] = "SROK", ["MESSAGE"] = "Сдайте отчет" } },
                new BaseSelectModifyingContext { RelationID = "TEMPLATE", Current = reminder }, presenter.SingleOutcomeInfo());

            Assert.Equal(new object[] { "501", "ivanov", "12", "SROK", "Сдайте отчет" }, reminder.ItemArray);
            // The view is told through Selected once for each of the two picks.
            Assert.Equal(2, calls.Calls.Count(c => c.Name == "Selected"));
        }

        [Fact]
        public void PlanEdit_ABudgetPickedClearsTheBudgetTypeAndATypePickedClearsTheBudget()
        {
            PresenterProvider.RegisterPresenter<PlanEditPresenter>();
            var calls = Register<IPlanEditView, IPlanEditTestView>();
            var presenter = m_db.DataSource.ResolvePresenter<PlanEditPresenter>();
            presenter.BeginOpen(new PlanEditIdentifier { Link = 4301 });
            var budgets = new DataTable();
            budgets.Columns.Add("LINK_BUDGET_TYPE", typeof(int));
            budgets.Columns.Add("LINK_BUDGET", typeof(int));
            budgets.Columns.Add("LINK_ORGANIZATION", typeof(int));
            // The row starts with budget type 3 and no budget or organization.
            var row = budgets.Rows.Add(3, null, null);

            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_BUDGET"] = 1, ["LINK_ORGANIZATION"] = 301 } },
                new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY", Current = row }, presenter.SingleOutcomeInfo());
            // Picking budget 1 of organization 301 clears the type, so the row changes from (3,
            // null, null) to (null, 1, 301).
            Assert.Equal(new object[] { DBNull.Value, 1, 301 }, row.ItemArray);

            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_BUDGET_TYPE"] = 2 } },
                new BaseSelectModifyingContext { RelationID = "DICTIONARY_BUDG_TYPE", Current = row }, presenter.SingleOutcomeInfo());
            // Picking type 2 then clears both the budget and the organization, which gives (2,
            // null, null).
            Assert.Equal(new object[] { 2, DBNull.Value, DBNull.Value }, row.ItemArray);
        }

        [Fact]
        public async Task SidewallSelection_LoadSidewallGivesTheViewTheRowsOfTheDictionary()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // The dictionary's rows are inserted out of code order, so the assertion below can
            // show that they are returned sorted by code.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 4401;
                insert into dbo.unidict (link_diction, code, name) values (4401, 'KBK', 'КБК');
                insert into dbo.unidict_row (link_diction, code, name) values (4401, '0702', 'Общее образование'), (4401, '0701', 'Дошкольное образование')");
            SynchronizationContext.SetSynchronizationContext(null);
            var presenter = (SidewallSelectionPresenter)DomainProvider.ResolvePresenter(typeof(SidewallSelectionPresenter), m_db.DataSource);
            var view = RecordingView.Create<ISidewallSelectionView>(out var calls);
            // This presenter is opened on its own SimpleModel, not on a model resolved separately.
            presenter.Open(view, presenter.SimpleModel, null);

            calls.Raise("LoadSidewall", new LoadSidewallEventArgs { DictionLink = 4401 });

            var loaded = Assert.Single(calls.Calls, c => c.Name == "AfterLoadSidewall").Args;
            Assert.Equal(4401, loaded[0]);
            // The rows come back ordered by code, with 0701 before 0702, even though they were
            // inserted the other way round.
            Assert.Equal(new[] { "0701", "0702" }, ((DataSet)loaded[1]).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["code"])));
            // An empty m_box.Shown shows that no message box was raised while loading.
            Assert.Empty(m_box.Shown);
        }

        /// <summary>The desktop client the dictionary screens run in.</summary>
        sealed class Desktop : Allabex.Core.IAppEnvironment
        {
            /// <summary>
            /// Only the desktop values matter to the screens; the version and the path are fixed
            /// placeholders that nothing asserts.
            /// </summary>
            public Version AppAssemblyVersion => new Version(1, 0);
            public string ApplicationVersion => "1.0";
            public string AppDataPath => Path.GetTempPath();
            public bool IsWebApplication => false;
            public bool IsDesktopApplication => true;
            public bool IsWebSide => false;
            public Allabex.Core.ApplicationType ApplicationType => Allabex.Core.ApplicationType.Windows;
        }

        /// <summary>Raises the view's asynchronous event <paramref name="name"/> as the view does and waits for it.</summary>
        static Task RaiseAsync<TView, TArgs>(RecordingView calls, string name, TArgs args) where TArgs : EventArgs
        {
            // Works like the update manager's version but is generic over the view, so any
            // screen's asynchronous event can be awaited.
            var properties = (Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calls);
            var handler = (AsyncViewEventHandler<TView, TArgs>)properties["event " + name];
            return handler((TView)(object)calls, args, CancellationToken.None);
        }

        [Fact]
        public async Task SelectionTemplate_LoadingTheTreeWithNoVersionChosenTakesTheLatestAndNamesItsNodes()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql");
            // Two tree versions are seeded, 802 dated after 801; version 802 has a root and a
            // child that is tied to organization 301. The user is created with session_user as its
            // login and is given access to budget 1, so the connection's own database user can see
            // that budget.
            await m_db.ExecuteAsync(@"delete from dbo.budget_hierarchy; delete from dbo.budget_tree_history; delete from dbo.budget; delete from dbo.organization;
                delete from dbo.svod_user_org_access; delete from dbo.svod_user;
                insert into dbo.budget (link_budget, code, name) values (1, '01', 'Областной бюджет');
                insert into dbo.organization (link_organization, code, name) values (301, '301', 'Школа');
                insert into dbo.budget_tree_history (link_history, date) values (801, '2026-01-01'), (802, '2026-03-01');
                insert into dbo.budget_hierarchy (link_budget_hierarchy, link_history, link_parent, ""order"", type, link_budget, link_organization) values
                    (8101, 801, null, 0, 0, 1, null), (8201, 802, null, 0, 0, 1, null), (8202, 802, 8201, 0, 1, 1, 301);
                insert into dbo.svod_user (link, login) values (4501, session_user);
                insert into dbo.svod_user_org_access (link_user, link_budget) values (4501, 1)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<SelectionTemplateModel>(() => new SelectionTemplateModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SELECTION_TEMPLATE", identifier);
            var view = RecordingView.Create<ISelectionTemplateView>(out var calls);
            // The presenter is built with dictionary deps that include Desktop and with a
            // BudgetTreeBuilder; OpenAndBuildAsync then opens and builds it under the same
            // identifier as the model.
            await new UiDataRunner<SelectionTemplatePresenter>(() => new SelectionTemplatePresenter(
                new BaseDictionaryPresenterDeps<ISelectionTemplateView, SelectionTemplateModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, new Desktop(), null, null, null),
                new BudgetTreeBuilder())).OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);

            // The event arguments name no version, which is the case being tested.
            await RaiseAsync<ISelectionTemplateView, LoadBudgetHierarchyVersionEventArgs>(calls, "LoadBudgetTreeAsync", new LoadBudgetHierarchyVersionEventArgs());

            Assert.Empty(m_box.Shown);
            var loaded = Assert.Single(calls.Calls, c => c.Name == "AfterLoadBudgetTree").Args;
            // The first argument lists the tree versions; both seeded versions are there.
            Assert.Equal(2, ((DataTable)loaded[0]).Rows.Count);
            // With no version chosen, 802, the later of the two, is the one loaded.
            Assert.Equal(802, loaded[2]);
            // Each node of version 802 gets its budget's name, and the child also gets its
            // organization's name; the root's organization name is empty, which is why its string
            // ends with a bare separator.
            Assert.Equal(new[] { "8201|Областной бюджет|", "8202|Областной бюджет|Школа" },
                ((DataTable)loaded[1]).Rows.Cast<DataRow>().Select(r => r["link_budget_hierarchy"] + "|" + r["BUDGET_NAME"] + "|" + r["ORGANIZATION_NAME"]));
        }
    }
}
