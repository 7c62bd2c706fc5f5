/*
 * Tests that open the report navigation, statistics, form list and saved-form screens over a
 * seeded database, raise view events and check the presenters' results. Each test loads SQL
 * scripts, rewrites the rows it depends on, clears the synchronization context and then opens a
 * screen. The helpers OpenNavigation, OpenStatistics and OpenSavedFormAsync all follow the same
 * order: an identifier, a model given that identifier, a presenter resolved through
 * DomainProvider, and Open with a recording view. The tests check the model's tables, the calls
 * recorded on the view, the message boxes in m_box and the rows left in the database. Being in the
 * "ChooseBox" collection, these tests do not run in parallel with others in that collection.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Generator;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.ViewStates.Selection;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The report screens of 031 besides the task list (the navigation, the statistics) opened with a view,
    /// over 031's report_task_list.sql, report_navigation.sql and report_statistics.sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class ReportScreensTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>The statistics' view whose mode and chart the test sets (the screen's own view only reads them).</summary>
        public interface IStatisticsTestView : IReportStatisticsView
        {
            /// <summary>
            /// Hides the base view's member with a settable one, so a test can assign the mode
            /// before it raises UpdateStatistics.
            /// </summary>
            new StatMode StatMode { get; set; }
        }

        /// <summary>The form list's view, an export and import view as well (the presenter listens to them).</summary>
        public interface IReportFormListTestView : IReportFormListView, Allabex.Svod.Views.UI.Abstract.IBaseExportView, Allabex.Svod.Views.UI.Abstract.IBaseImportView
        {
        }

        /// <summary>The reports: task 901 (form 31) in two versions in 2026 quarter 1, task 902 (form 31) in quarter 2, task 903 (form 32) in quarter 1.</summary>
        async Task LoadReportsAsync()
        {
            // The statements below replace the saved forms and statuses these scripts leave, so
            // the counts asserted depend only on the rows inserted here.
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "saved_form_batch_export.sql", "report_statistics.sql", "report_navigation.sql");
            // saved_form is emptied before saved_form_status so no saved form is left pointing at
            // a removed status; 9011 is the inactive draft of task 901, and 9012 is its active
            // accepted version.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.saved_form_status;
                insert into dbo.saved_form_status (link_saved_form_status, code, name) values (1, 'NEW', 'Черновик'), (2, 'OK', 'Принят');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, link_saved_form_status, is_active) values
                    (9011, 901, 31, 'F0503117', 2026, 2, 1, 1, false), (9012, 901, 31, 'F0503117', 2026, 2, 1, 2, true),
                    (9021, 902, 31, 'F0503117', 2026, 2, 2, 1, true),
                    (9031, 903, 32, 'F0503127', 2026, 2, 1, 1, true)");
            // Runs after the awaits, on the thread the test continues on, so the screens opened
            // next see no synchronization context.
            SynchronizationContext.SetSynchronizationContext(null);
        }

        /// <summary>
        /// The model receives the identifier through ModifyOutcomeIdentifier before the presenter
        /// is resolved with that same identifier; calls is how the test raises view events.
        /// </summary>
        ReportNavigationPresenter OpenNavigation(ReportNavigationMode mode, out RecordingView calls)
        {
            var identifier = new ReportNavigationIdentifier { Mode = mode };
            var model = new ReportNavigationModel { DataSource = m_db.DataSource };
            model.ModifyOutcomeIdentifier(identifier);
            var presenter = DomainProvider.ResolvePresenter<ReportNavigationPresenter>(m_db.DataSource, identifier);
            // The recording view implements the navigation view's interface and records every call
            // the presenter makes on it.
            var view = RecordingView.Create<Allabex.Svod.Views.UI.Report.TaskList.IReportNavigationView>(out calls);
            presenter.Open(view, model, null);
            return presenter;
        }

        [Fact]
        public async Task Navigation_LoadsTheGroupsOfFormsAsATree()
        {
            await LoadReportsAsync();
            // Groups 11 and 13 have no parent, and group 12 sits under 11, which gives a tree two
            // levels deep.
            await m_db.ExecuteAsync(@"delete from dbo.report_group;
                insert into dbo.report_group (link_group, link_parent, code, name) values (11, null, '1', 'Бюджетная'), (12, 11, '1.1', 'Квартальная'), (13, null, '2', 'Бухгалтерская')");
            OpenNavigation(ReportNavigationMode.Navigation, out var calls);
            var args = new LoadGroupsTreeEventArgs();

            // The presenter answers the event by filling args.Tree; args.Tree stays null until it
            // does.
            calls.Raise("LoadGroupsTree", args);

            Assert.NotNull(args.Tree);
            // Only the two groups without a parent are top-level nodes, in order 11 then 13; group
            // 12 is not among them.
            Assert.Equal(new[] { "Бюджетная", "Бухгалтерская" }, args.Tree.DirectChildren.Values.Select(g => g.Name));
            // The first root, group 11, holds its single child, group 12.
            Assert.Equal(new[] { "Квартальная" }, args.Tree.DirectChildren.Nodes.First().DirectChildren.Values.Select(g => g.Name));
        }

        /// <summary>
        /// The view comes back typed as IStatisticsTestView so the caller can set StatMode on it.
        /// </summary>
        ReportStatisticsPresenter OpenStatistics(ReportStatisticsIdentifier identifier, out IStatisticsTestView view, out RecordingView calls)
        {
            var model = new ReportStatisticsModel(new LoadDataProxy()) { DataSource = m_db.DataSource };
            model.ModifyOutcomeIdentifier(identifier);
            var presenter = DomainProvider.ResolvePresenter<ReportStatisticsPresenter>(m_db.DataSource, identifier);
            view = RecordingView.Create<IStatisticsTestView>(out calls);
            presenter.Open(view, model, null);
            return presenter;
        }

        [Fact]
        public async Task Statistics_CountsTheActiveReportsOfThePeriodByStatus()
        {
            await LoadReportsAsync();
            // Period 2026, type 2, number 1 covers the active rows 9012 (status 2) and 9031
            // (status 1).
            var presenter = OpenStatistics(new ReportStatisticsIdentifier { Year = 2026, PeriodType = 2, PeriodNumber = 1 }, out var view, out var calls);
            // Must be set before the event is raised, because the presenter reads the mode from
            // the view.
            view.StatMode = StatMode.OrganizationsStat;

            calls.Raise("UpdateStatistics", new ViewEventArgs());

            Assert.Empty(m_box.Shown);
            // 9011 is inactive and 9021 belongs to quarter 2, so neither is counted; that leaves
            // one row per status, draft first.
            Assert.Equal(new[] { "Черновик|1", "Принят|1" }, presenter.SimpleModel.ChartData.Rows.Cast<DataRow>().Select(r => r["Статус"] + "|" + r["Количество"]));
            // The view is notified after the chart data is filled.
            Assert.Contains(calls.Calls, c => c.Name == "AfterUpdateStatistics");
        }

        [Fact]
        public async Task Statistics_DoneCountsOnlyTheVersionsInTheStatusesAndFormsChosen()
        {
            await LoadReportsAsync();
            // No PeriodNumber is set, and only status 1 and form 31 are chosen.
            var presenter = OpenStatistics(new ReportStatisticsIdentifier
            {
                Year = 2026,
                PeriodType = 2,
                FormLinks = new List<FormStatisticsContext> { new FormStatisticsContext { FormLink = 31 } },
                SavedFormStatusesLinks = new List<int> { 1 }
            }, out var view, out var calls);
            // DoneStat groups the count by form code rather than by status.
            view.StatMode = StatMode.DoneStat;

            calls.Raise("UpdateStatistics", new ViewEventArgs());

            // The count of 2 takes in 9021 of quarter 2 and the inactive 9011, so neither the
            // quarter nor is_active narrows these rows.
            Assert.Empty(m_box.Shown);
            // 9011 and 9021 are drafts of form 31 (9012 is accepted; 9031 is of form 32)
            Assert.Equal(new[] { "F0503117|2" }, presenter.SimpleModel.ChartData.Rows.Cast<DataRow>().Select(r => r["CODE"] + "|" + r["Количество"]));
        }

        [Fact]
        public async Task FormList_DeletingAFormReportsUseAsksAndOnYesDeletesItWithItsReports()
        {
            // Of the three forms inserted below, only form 31 is used by a saved form (9011); form
            // 33 is named as empty.
            await LoadAsync("base_dictionary.sql", "report_forms.sql", "report_task_list.sql", "report_form_delete.sql");
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.report_form;
                insert into dbo.report_form (link_form, form_code, name) values (31, 'F0503117', 'Отчет об исполнении'), (32, 'F0503127', 'Отчет о кассе'), (33, 'F0503999', 'Пустая');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"") values (9011, 901, 31, 'F0503117', 2026)");
            SynchronizationContext.SetSynchronizationContext(null);
            // The current user is swapped for an administrator and restored in finally, so no
            // other test sees the change.
            var user = SvodApplication.CurrentUser;
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true };
            try
            {
                var identifier = new BaseDictionaryIdentifier();
                // The model is resolved for the identifier and built, so its Data is filled before
                // the presenter opens.
                var model = new ModelProvider<Allabex.Svod.DomainModels.Generator.ReportFormListModel>(() => new Allabex.Svod.DomainModels.Generator.ReportFormListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
                model.Build(null);
                // made over its model as DomainProvider.ResolvePresenter(Type, ...) makes it
                var presenter = new ReportFormListPresenter(model) { Parent = m_db.DataSource, Identifier = identifier, ViewContext = new Allabex.Core.Views.Abstract.ViewContext.ViewContext() };
                // The view also implements the export and import interfaces the presenter listens
                // to.
                presenter.Open(RecordingView.Create<IReportFormListTestView>(out _), model, null);
                Assert.Equal(3, model.Data.Rows.Count);
                // ToList takes the rows first, so the loop does not enumerate Rows while it marks
                // them deleted; forms 31 and 33 are deleted, and 32 is kept.
                foreach (var row in model.Data.Rows.Cast<DataRow>().Where(r => (int)r["link_form"] != 32).ToList())
                    row.Delete();

                // Saving the deletions is what raises the question about forms used in reports.
                presenter.Save(null);

                // Exactly one warning is shown: the deleted forms include form 31, which is used
                // by a report.
                Assert.Equal(new[] { ("Внимание", "Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?") }, m_box.Shown);
                // Both deleted forms are gone from the database, including 33, which no report
                // used.
                Assert.Equal(new[] { "32" }, await m_db.QueryAsync("select link_form from dbo.report_form order by 1"));
                // The saved form 9011 of the deleted form 31 is removed along with it.
                Assert.Empty(await m_db.QueryAsync("select link_saved_form from dbo.saved_form"));
                // The flag is back to false once the save is done.
                Assert.False(model.ForceDelete);
            }
            finally
            {
                SvodApplication.CurrentUser = user;
            }
        }

        /// <summary>The report screen of the saved form 9012 of task 901, opened over 031's report_saved_form.sql.</summary>
        async Task<(Allabex.Svod.DomainModels.Report.SavedForm.ReportModel2 Model, RecordingView Calls)> OpenSavedFormAsync()
        {
            // Two users are linked to task 901 and one to task 902, and the saved form 9012 starts
            // with an existing note.
            await LoadAsync("report_saved_form.sql");
            await m_db.ExecuteAsync(@"delete from dbo.report_task_user; delete from dbo.saved_form_note;
                insert into dbo.report_task_user (link_task, link_user, login, remind_on_task_edit) values (901, 502, 'petrov', true), (901, 501, 'ivanov', false), (902, 503, 'sidorov', false);
                insert into dbo.saved_form_note values (9012, 'старое')");
            SynchronizationContext.SetSynchronizationContext(null);
            // The saved form, task, form and form code match the rows the script provides for
            // 9012.
            var identifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm.ReportIdentifier2 { SavedFormLink = 9012, TaskLink = 901, FormLink = 31, FormCode = "F0503117" };
            // ReportTask and SavedForm are set by hand on the model; the presenter is opened with
            // this model instead of one it builds.
            var model = new Allabex.Svod.DomainModels.Report.SavedForm.ReportModel2(identifier)
            {
                DataSource = m_db.DataSource,
                ReportTask = new Allabex.Svod.DomainObjects.MetaData.ReportTask { TaskLink = 901 },
                SavedForm = new Allabex.Svod.DomainObjects.MetaData.SavedForm { LinkSavedForm = 9012, LinkTask = 901 }
            };
            var presenter = DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm.ReportPresenter2>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<Allabex.Svod.Views.UI.Report.SavedForm.IReportView2>(out var calls), model, null);
            return (model, calls);
        }

        [Fact]
        public async Task SavedForm_LoadTaskUsersShowsTheUsersOfTheTaskOfTheReport()
        {
            var (_, calls) = await OpenSavedFormAsync();

            calls.Raise("LoadTaskUsers", new ViewEventArgs());

            Assert.Empty(m_box.Shown);
            // Exactly one AfterLoadTaskUsers call is recorded, and its first argument is the table
            // of users.
            var users = (DataTable)Assert.Single(calls.Calls, c => c.Name == "AfterLoadTaskUsers").Args[0];
            // Only task 901's users appear, sorted by login rather than by insert order, each with
            // its reminder flag.
            Assert.Equal(new[] { "ivanov|False", "petrov|True" }, users.Rows.Cast<DataRow>().Select(r => r["login"] + "|" + r["remind_on_task_edit"]));
        }

        [Fact]
        public async Task SavedForm_SaveNoteWritesTheNoteOfTheSavedFormAndAnEmptyOneRemovesIt()
        {
            var (_, calls) = await OpenSavedFormAsync();

            // The note of 9012 already exists, so this save has to replace it.
            calls.Raise("SaveNote", new Allabex.Svod.Views.UI.Report.SavedForm.SaveNoteEventArgs { Note = "сдан с опозданием" });

            Assert.Empty(m_box.Shown);
            // A single row remains, holding the new text: the old note was replaced, not kept
            // alongside.
            Assert.Equal(new[] { "9012|сдан с опозданием" }, await m_db.QueryAsync("select link_saved_form || '|' || note from dbo.saved_form_note"));
            Assert.Contains(calls.Calls, c => c.Name == "OnNoteSaved");

            // An empty note deletes the row instead of storing an empty string.
            calls.Raise("SaveNote", new Allabex.Svod.Views.UI.Report.SavedForm.SaveNoteEventArgs { Note = "" });

            Assert.Empty(await m_db.QueryAsync("select note from dbo.saved_form_note"));
        }
    }
}
