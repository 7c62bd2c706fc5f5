/*
 * Tests that open the report task list for 2026 quarter 1 and drive its ExecuteOperation event
 * with different operation codes. OpenAsync seeds three saved-form versions, resolves and builds
 * the model for one period before the presenter opens it, and returns the presenter with the
 * recorded view calls. The deletion and business-process tests send saved forms whose link is -1
 * or 0, which the presenter treats as reports not created yet. They check the warning text in
 * m_box and the saved-form rows that remain.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The report list of 031 (Report/TaskList/ReportTaskListPresenter) opened with a view, over 031's report_task_list.sql.</summary>
    [Collection("ChooseBox")]
    public class ReportTaskListTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>The task list of the period 2026, quarter 1 (type 2), over the reports: two versions of task 901 in that period, one of task 902 in the next.</summary>
        async Task<(ReportTaskListPresenter Presenter, RecordingView Calls)> OpenAsync()
        {
            // the description of the list's entity (dbo.svod_entity_get) and the versions of the reports
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            // Two versions of task 901 fall in the chosen period, and only 9012 of them is active;
            // 9021 of task 902 lies in quarter 2.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, is_active) values
                    (9011, 901, 31, 'F0503117', 2026, 2, 1, false), (9012, 901, 31, 'F0503117', 2026, 2, 1, true),
                    (9021, 902, 31, 'F0503117', 2026, 2, 2, true)");
            SynchronizationContext.SetSynchronizationContext(null);
            // A single period, matching the rows' period_type 2, period_number 1 and year 2026.
            var identifier = new ReportTaskListIdentifier { Periods = new List<Period> { new Period(2, 1, 2026) } };
            var model = new ModelProvider<ReportTaskListModel>(() => new ReportTaskListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // The model is built before Open, so its Tasks and Versions are already filled when
            // the view is shown.
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IReportTaskListView>(out var calls);
            presenter.Open(view, model, null);
            return (presenter, calls);
        }

        [Fact]
        public async Task Open_ShowsTheActiveVersionOfTheReportOfThePeriodChosen()
        {
            var (presenter, calls) = await OpenAsync();

            // Opening the presenter shows the view.
            Assert.Contains(calls.Calls, c => c.Name == "ShowView");
            // Versions holds both versions of task 901, including the inactive 9011, and leaves
            // out 9021 of the other quarter.
            Assert.Equal(new[] { 9011, 9012 }, presenter.SimpleModel.Versions.Rows.Cast<DataRow>().Select(r => (int)r["link_saved_form"]));
            // Tasks holds one row for task 901, and that row is its active version.
            var task = Assert.Single(presenter.SimpleModel.Tasks.Rows.Cast<DataRow>());
            Assert.Equal(9012, task["link_saved_form"]);
            Assert.Equal("F0503117", task["form_code"]);
        }

        [Fact]
        public async Task DeleteVersions_RefusesReportsNotCreatedYetAndDeletesNothing()
        {
            var (_, calls) = await OpenAsync();

            // A SavedFormLink of -1 marks a report not created yet.
            calls.Raise("ExecuteOperation", new SavedFormsOperationEventArgs
            {
                OperationCode = "DELETE_VERSIONS",
                SavedForms = new List<SavedFormOpenInfo> { new SavedFormOpenInfo { SavedFormLink = -1, TaskLink = 903 } }
            });

            // The text is the operation's refusal followed by
            // ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM.
            Assert.Equal(new[] { ("Внимание", "Удаление невозможно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM) }, m_box.Shown);
            // The refusal deletes nothing: all three versions remain.
            Assert.Equal(new[] { "9011", "9012", "9021" }, await m_db.QueryAsync("select link_saved_form from dbo.saved_form order by 1"));
        }

        [Fact]
        public async Task DeleteVersions_DeletesTheCreatedVersionsPickedAndReadsTheListAgain()
        {
            var (_, calls) = await OpenAsync();

            // A created version (9011) and an uncreated one (link -1) are picked together.
            calls.Raise("ExecuteOperation", new SavedFormsOperationEventArgs
            {
                OperationCode = "DELETE_VERSIONS",
                SavedForms = new List<SavedFormOpenInfo> { new SavedFormOpenInfo { SavedFormLink = 9011, TaskLink = 901 }, new SavedFormOpenInfo { SavedFormLink = -1, TaskLink = 903 } }
            });

            // Unlike the case with only an uncreated report, no warning is shown: the uncreated
            // entry is passed over.
            Assert.Empty(m_box.Shown);
            // Only 9011 is removed.
            Assert.Equal(new[] { "9012", "9021" }, await m_db.QueryAsync("select link_saved_form from dbo.saved_form order by 1"));
            // the list is shown again after the deletion
            Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
        }

        [Fact]
        public async Task BusinessProcess_RefusesAReportNotCreatedYetWhoseLinkIsZero()
        {
            var (_, calls) = await OpenAsync();

            // A link of 0 counts as not created too, the same as -1.
            calls.Raise("ExecuteOperation", new SavedFormsOperationEventArgs
            {
                OperationCode = "BUTTOM_BPMS_RUN_PLT",
                SavedForms = new List<SavedFormOpenInfo> { new SavedFormOpenInfo { SavedFormLink = 0, TaskLink = 903 } }
            });

            Assert.Equal(new[] { ("Внимание", "Бизнес-процессы недоступны для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM) }, m_box.Shown);
        }

        [Fact]
        public async Task CreateNotifications_WithNoPeriodInTheFilterAsksForOnePeriod()
        {
            var (_, calls) = await OpenAsync();

            // An empty filter state under "VIEW_STATE" carries no period, and no saved forms are
            // picked.
            calls.Raise("ExecuteOperation", new SavedFormsOperationEventArgs
            {
                OperationCode = "CREATE_NOTIFICATION",
                SavedForms = new List<SavedFormOpenInfo>(),
                Additional = new Dictionary<string, object> { ["VIEW_STATE"] = new Allabex.Svod.Views.ViewStates.ReportFilterViewState() }
            });

            // The operation stops with a request to choose one period.
            Assert.Equal(new[] { ("Внимание", "Выберите один период") }, m_box.Shown);
        }
    }
}
