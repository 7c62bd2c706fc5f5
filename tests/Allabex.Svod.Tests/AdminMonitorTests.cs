/*
 * Tests the Svod administration screens against the shared database fixture. Each screen's model
 * and presenter are resolved for the fixture's data source and opened on a RecordingView, which
 * records view calls by name and lets the test raise view events. Scripts loaded per test set up
 * the tables, and each test seeds its own rows. The synchronization context is cleared before
 * opening, so background operations run on the test thread and their results can be asserted right
 * after the call. The "ChooseBox" collection provides m_box, which records the message boxes
 * shown.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.SystemJournal;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The administration and monitoring screens of 031: the system monitor, the working schedules of the users, the rights on forms of a group, the system journal.</summary>
    [Collection("ChooseBox")]
    public class AdminMonitorTests : SvodScreens
    {
        public AdminMonitorTests(SvodDatabase db) : base(db)
        {
        }

        /// <summary>The system monitor opened as the form-sync settings open it, with its log of three records.</summary>
        async Task<(SvodMonitorPresenter Presenter, SvodMonitorModel Model, RecordingView Calls)> OpenMonitorAsync()
        {
            // The scripts are loaded in this order before the log is seeded.
            await LoadAsync("base_dictionary.sql", "svod_monitor.sql", "sys_monitor_value.sql");
            // The log is emptied first, so only these three records exist: two LOGIN records, in
            // March and May, and one 243n_request_log record that holds an HTML-escaped message.
            await m_db.ExecuteAsync(@"delete from dbo.svod_monitor_log;
                insert into dbo.svod_monitor_log (link, code, event_date, login, message) values
                (901, 'LOGIN', '2026-03-01 10:00', 'ivanov', '<b>Вход</b>'),
                (902, 'LOGIN', '2026-05-01 10:00', 'petrov', 'Вход'),
                (903, '243n_request_log', '2026-03-02 10:00', 'sidorov', '&lt;request id=&quot;7&quot;&gt;')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier { OpenMode = Utils.Enums.BaseDictionaryOpenMode.Join };
            // The same identifier resolves both the model and the presenter, so they belong to one
            // screen.
            var model = new ModelProvider<SvodMonitorModel>(() => new SvodMonitorModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            var presenter = DomainProvider.ResolvePresenter<SvodMonitorPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<ISvodMonitorView>(out var calls);
            // the host's view carries what it shows (the protocol is read from its data source)
            view.OutcomeInfo = new Core.Tasks.Abstract.BaseOutcomeInfo { DataSource = m_db.DataSource };
            // Open binds the presenter to the recording view and the model; the tests then call
            // the presenter's operations directly.
            presenter.Open(view, model, null);
            return (presenter, model, calls);
        }

        [Fact]
        public async Task SvodMonitor_LoadsTheLogOfTheModePickedOverThePeriod()
        {
            var (presenter, model, calls) = await OpenMonitorAsync();

            // With mode LOGIN and the period 1 Feb to 1 Apr, record 901 (1 Mar) is in, 902 (1 May)
            // falls after the end, and 903 has another mode, so one row remains.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs
            {
                OperationCode = "LOGIN",
                Additional = new Dictionary<string, object> { ["BEGIN_DATE"] = new DateTime(2026, 2, 1), ["END_DATE"] = new DateTime(2026, 4, 1) }
            });

            // the record of May is past the period, the one of another mode is not shown
            var row = Assert.Single(model.LocalDbOutcome.Data.Tables[0].Rows.Cast<DataRow>());
            Assert.Equal("ivanov", row["login"]);
            // The view is told when the operation has finished.
            Assert.Contains(calls.Calls, c => c.Name == "AfterBackgroundOperation");
        }

        [Fact]
        public async Task SvodMonitor_ShowsTheProtocolOfTheRecordPicked()
        {
            var (presenter, _, calls) = await OpenMonitorAsync();

            // MODE, COLUMN and LINK pick the MESSAGE of log record 901. It is shown as HTML
            // unchanged, tags included, with the monitor's caption as the second argument.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs
            {
                OperationCode = "SHOW_HTML_PROTOCOL",
                Additional = new Dictionary<string, object> { ["MODE"] = "LOGIN", ["COLUMN"] = "MESSAGE", ["LINK"] = "901" }
            });

            var shown = Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol");
            Assert.Equal(new object[] { "<b>Вход</b>", "Системный монитор" }, shown.Args);
        }

        [Fact]
        public async Task SvodMonitor_TheRequestLogOf243nIsShownDecodedAsPlainText()
        {
            var (presenter, _, calls) = await OpenMonitorAsync();

            // For the 243n request log the message is HTML-decoded, so &lt;request
            // id=&quot;7&quot;&gt; becomes <request id="7">. It is sent to ShowPlainText, whose
            // arguments put the caption first.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs
            {
                OperationCode = "SHOW_HTML_PROTOCOL",
                Additional = new Dictionary<string, object> { ["MODE"] = "243n_request_log", ["COLUMN"] = "MESSAGE", ["LINK"] = "903" }
            });

            var shown = Assert.Single(calls.Calls, c => c.Name == "ShowPlainText");
            Assert.Equal(new object[] { "Системный монитор", "<request id=\"7\">" }, shown.Args);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "ShowHtmlProtocol");
        }

        [Fact]
        public async Task SvodMonitor_AnArchiveProtocolWithoutTheArchiveModuleSaysSo()
        {
            var (presenter, _, calls) = await OpenMonitorAsync();

            // Mode EXPORT_EARC is answered with a message box about the electronic archive module,
            // and no protocol is shown; link 904 is not in the log.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs
            {
                OperationCode = "SHOW_HTML_PROTOCOL",
                Additional = new Dictionary<string, object> { ["MODE"] = "EXPORT_EARC", ["COLUMN"] = "MESSAGE", ["LINK"] = "904" }
            });

            Assert.Contains(m_box.Shown, s => s.Text == "Модуль \"Электронный архив\" не подключен или не может быть использован текущим пользователем...");
            Assert.DoesNotContain(calls.Calls, c => c.Name == "ShowHtmlProtocol");
        }

        [Fact]
        public async Task UserWorkingShedule_TheUsersPickedForAScheduleAreSavedOnce()
        {
            await LoadAsync("user_admin.sql", "user_working_schedule.sql");
            // Seeds two users and schedule 51, with user 541 already linked to it.
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name) values (541, 'ivanov', 'Иванов'), (542, 'petrov', 'Петров');
                insert into dbo.user_working_schedule (link, name) values (51, 'Дневная смена');
                insert into dbo.user_working_link values (51, 541)");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new ModelProvider<UserWorkingSheduleModel>(() => new UserWorkingSheduleModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource);
            // The model is reloaded before Open, so the existing link of 541 is already in Links
            // when the selection arrives.
            await model.ReloadAsync(null);
            var presenter = DomainProvider.ResolvePresenter<UserWorkingShedulePresenter>(m_db.DataSource);
            var view = RecordingView.Create<IUserWorkingSheduleView>(out var calls);
            presenter.Open(view, model, null);

            // the user already in the schedule is picked again with a new one
            presenter.OnValuesSelected(view, new DictionaryList
            {
                new Dictionary<string, object> { ["LINK_USER"] = 541, ["LOGIN"] = "ivanov", ["FIO"] = "Иванов" },
                new Dictionary<string, object> { ["LINK_USER"] = 542, ["LOGIN"] = "petrov", ["FIO"] = "Петров" }
            }, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST", Current = 51 });
            // Save writes the links to the database, and the query below reads them back.
            presenter.Save(null);

            // 541 was already linked and 542 is new, so the model holds two links, not three, and
            // the table holds 51|541 and 51|542.
            Assert.Equal(2, model.Links.Rows.Count);
            Assert.Equal(new[] { "51|541", "51|542" }, await m_db.QueryAsync("select link_owner || '|' || link_user from dbo.user_working_link order by 1"));
            // The view received a Select call while the users were picked and saved.
            Assert.Contains(calls.Calls, c => c.Name == "Select");
        }

        /// <summary>The screen of the rights on forms of a group, as the user screen opens it for its group picked.</summary>
        async Task<(FormSFAcessPresenter Presenter, FormSFAccessModel Model, RecordingView Calls)> OpenFormAccessAsync()
        {
            await LoadAsync("user_admin.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var view = RecordingView.Create<IFormSFAccessView>(out var calls);
            // User 559 is the group whose form rights the tests load.
            var identifier = new UserIdentifier { UserLink = 559 };
            var model = new ModelProvider<FormSFAccessModel>(() => new FormSFAccessModel(new BaseModelDeps(),
                new ModelProvider<UserModel>(() => new UserModel(new BaseModelDeps(), new LoadDataProxy())))).ResolveModel(m_db.DataSource, identifier);
            // UiDataRunner creates the presenter from its dependencies, which hold the recording
            // view and the model with the rest null, then opens and builds it for the identifier.
            var presenter = await new UiDataRunner<FormSFAcessPresenter>(() => new FormSFAcessPresenter(
                new SvodPresenterDeps<IFormSFAccessView, FormSFAccessModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, null)))
                .OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);
            return (presenter, model, calls);
        }

        [Fact]
        public async Task FormSFAccess_LoadsTheRightsOnFormsTheGroupGives()
        {
            var (_, model, calls) = await OpenFormAccessAsync();
            // The rights are seeded after the screen opens: group 559 has forms 7 and 8, and 560
            // has form 9.
            await m_db.ExecuteAsync(@"delete from dbo.svod_user_form_access;
                insert into dbo.svod_user_form_access (link_user, link_budget, link_organization, link_form) values
                (559, 1, 11, 7), (559, 1, 12, 8), (560, 1, 11, 9)");

            await RaiseAsync(calls, new ObjectGroupOperationEventArgs { OperationCode = "LOAD_GROUP_RIGHTS", ObjectLinks = new List<int> { 559 } });

            // Only the rights of 559 are loaded into the user model, so the forms are 7 and 8.
            Assert.Equal(new[] { 7, 8 }, model.UserModel.FormAccess.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["link_form"])).OrderBy(f => f));
            Assert.Contains(calls.Calls, c => c.Name == "AfterBackgroundOperation");
        }

        [Fact]
        public async Task FormSFAccess_WithNoGroupPickedTheErrorIsShownAndNothingLoaded()
        {
            var (_, model, calls) = await OpenFormAccessAsync();

            // The code comes in lower case with no link picked. The load error's caption shows the
            // request still reached the group-rights load, which then filled nothing.
            await RaiseAsync(calls, new ObjectGroupOperationEventArgs { OperationCode = "load_group_rights", ObjectLinks = new List<int>() });

            Assert.Contains(m_box.Shown, s => s.Caption == "Ошибка при загрузке прав на формы");
            Assert.Null(model.UserModel.FormAccess);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "AfterBackgroundOperation");
        }

        [Fact]
        public void SystemJournal_APageAskedForKeepsTheFiltersOfTheJournalItLeavesEmpty()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var view = RecordingView.Create<ISystemJournalView>(out var calls);
            // The view is registered so that the presenter resolved below can find it, since Open
            // is given no view.
            Core.Views.ViewProvider.RegisterView(view);
            var presenter = (SystemJournalPresenter)PresenterProvider.ResolvePresenter(typeof(SystemJournalPresenter), m_db.DataSource, "SYSTEM_JOURNAL");
            // The journal opens with its own filters: type Uchreditel, user ivanov and the year
            // 2026.
            presenter.Open(null, null, new SystemJournalIdentifier
            {
                SystemJournalType = SystemJournalType.Uchreditel, Users = "ivanov", BeginDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31)
            });
            var outcome = view.OutcomeInfo;

            // The page event sets page 2, the description and a begin date of 1 Mar, and leaves
            // the rest empty. The presenter writes the merged identifier back into the outcome.
            calls.Raise("LoadPage", new SystemJournalPageLoadEventArgs { OutcomeInfo = outcome, Page = 2, Description = "Вход", BeginDate = new DateTime(2026, 3, 1) });

            var page = Assert.IsType<SystemJournalIdentifier>(outcome.OutcomeIdentifier);
            Assert.Equal((2, "Вход", new DateTime(2026, 3, 1)), (page.Page, page.Description, page.BeginDate));
            // what the page leaves empty is the journal's
            Assert.Equal((SystemJournalType.Uchreditel, "ivanov", new DateTime(2026, 12, 31)), (page.SystemJournalType, page.Users, page.EndDate));
        }

        /// <summary>Raises the view's asynchronous background operation as the view does and waits for it.</summary>
        static Task RaiseAsync(RecordingView calls, ObjectGroupOperationEventArgs args)
        {
            // The presenter's subscription to BackgroundOperationAsync is kept in RecordingView's
            // private m_properties dictionary under "event BackgroundOperationAsync", so it is
            // read out by reflection.
            var properties = (Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(calls);
            var handler = (Core.Views.Events.AsyncViewEventHandler<IFormSFAccessView, ObjectGroupOperationEventArgs>)properties["event BackgroundOperationAsync"];
            // Calling the handler directly returns the presenter's task, which the test awaits so
            // the operation has finished before the asserts.
            return handler((IFormSFAccessView)(object)calls, args, CancellationToken.None);
        }
    }
}
