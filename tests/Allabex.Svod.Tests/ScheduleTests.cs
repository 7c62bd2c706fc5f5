/*
 * Opens the planning, news and wiki screens on a test database and drives them as a user would,
 * then reads the tables back to check what was stored. Each test loads its SQL scripts through the
 * base class and rewrites the rows it needs. It then resolves a model and a presenter under the
 * same code and identifier and opens the presenter on a RecordingView. Actions go either through
 * calls.Raise, as the view's event would fire, or straight to the presenter. The recorded view
 * calls show what the presenter asked the view to display.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.News;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainModels.RouteAgreement;
using Allabex.Svod.DomainModels.Wiki;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.News;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.DomainPresenters.Presenters.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.Wiki;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.News;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.RouteAgreement;
using Allabex.Svod.Views.UI.Wiki;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The planning, news and route agreement screens of 031 opened with a view, over 031/sql.</summary>
    [Collection("ChooseBox")]
    public class ScheduleTests(SvodDatabase db) : SvodScreens(db, answers: false)
    {
        [Fact]
        public async Task NotCreatedReports_CreateAllMakesTheMissingReportsOfTheScheduleAndShowsTheProtocol()
        {
            await LoadAsync("base_dictionary.sql", "planner.sql", "report_task_list.sql", "planner_reports.sql");
            // Clears the four tables and builds schedule 920, which has one form (timing_form
            // 921), organisations 301 and 302 in its budget tree and one period of type 2, number
            // 1. A saved form already exists for 301 only, so exactly one report is missing.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.timing_form; delete from dbo.timing_period; delete from dbo.timing_budget_tree;
                insert into dbo.timing_form (link_timing_form, link_timing, link_form) values (921, 920, 41);
                insert into dbo.timing_budget_tree (link_timing, link_budget, link_organization) values (920, 1, 301), (920, 1, 302);
                insert into dbo.timing_period (link_timing, period_type, period_number, date_begin) values (920, 2, 1, '2026-01-01');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, link_organization, ""year"", period_type, period_number) values (9301, 921, 41, 301, 2026, 2, 1)");
            // The presenter is opened with no synchronization context on the test thread.
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The model and the presenter are resolved under the same code, NOT_CREATED_REPORTS,
            // and the same identifier instance.
            var model = new ModelProvider<NotCreatedReportsShowModel>(() => new NotCreatedReportsShowModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "NOT_CREATED_REPORTS", identifier);
            var presenter = DomainProvider.ResolvePresenter<NotCreatedReportsShowPresenter>(m_db.DataSource, "NOT_CREATED_REPORTS", identifier);
            var view = RecordingView.Create<INotCreatedReportsShowView>(out var calls);
            // Raise finds a handler only for events the presenter has already subscribed to on the
            // view, so it must come after Open. The operation is raised with an empty ObjectLinks
            // list, and the missing report is still made for the schedule's organisations.
            presenter.Open(view, model, null);

            // the list's command, as its view raises it
            calls.Raise("BackgroundOperation", new ObjectGroupOperationEventArgs { OperationCode = "CREATE_ALL_REPORTS", ObjectLinks = new List<int>() });

            // the organisation 301 had its report already; only 302's is made
            Assert.Equal(new[] { "301|2026|2|1", "302|2026|2|1" },
                await m_db.QueryAsync(@"select link_organization || '|' || ""year"" || '|' || period_type || '|' || period_number from dbo.saved_form order by link_organization"));
            // Exactly one protocol is shown. Its text names 302, whose report was made, and not
            // 301, which was skipped.
            var protocol = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
            Assert.Contains("302", protocol);
            Assert.DoesNotContain("301", protocol);
        }

        [Fact]
        public async Task NewsEdit_UsersPickedTwiceAreSavedOnceWithTheNews()
        {
            await LoadAsync("base_dictionary.sql", "wiki_news_notice.sql");
            // Leaves news item 951 as the only item in dbo.news, so the title check below sees
            // only it.
            await m_db.ExecuteAsync(@"delete from dbo.news; insert into dbo.news (link, title, news_text) values (951, 'Сроки сдачи', 'До 10 числа')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new NewsEditIdentifier { NewsLink = 951 };
            var model = new ModelProvider<NewsEditModel>(() => new NewsEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<NewsEditPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<INewsEditView>(out _);
            presenter.Open(view, model, null);

            // Two users, 501 and 502, as a picker hands them back, each a SerializableDictionary
            // keyed by column name.
            var users = new Core.Collections.DictionaryList
            {
                new Core.Collections.SerializableDictionary<string> { ["LINK_USER"] = 501, ["USER"] = "ivanov", ["FIO"] = "Иванов", ["TYPE"] = 0 },
                new Core.Collections.SerializableDictionary<string> { ["LINK_USER"] = 502, ["USER"] = "petrov", ["FIO"] = "Петров", ["TYPE"] = 0 }
            };
            // The same two users arrive twice, once from the user list and once from the user
            // group list. The assert below requires each to be stored once, not twice.
            presenter.OnValuesSelected(view, users, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            presenter.OnValuesSelected(view, users, new BaseSelectModifyingContext { RelationID = "SVOD_USER_GROUP_LIST" });
            // Save(null) writes the item and its users. The title is read back unchanged, so only
            // the user list was touched.
            presenter.Save(null);

            // Each user appears once with its login and name, ordered by link.
            Assert.Equal(new[] { "501|ivanov|Иванов", "502|petrov|Петров" },
                await m_db.QueryAsync("select link_user || '|' || user_name || '|' || fio from dbo.news_user where link_news = 951 order by link_user"));
            Assert.Equal(new[] { "Сроки сдачи" }, await m_db.QueryAsync("select title from dbo.news"));
        }

        [Fact]
        public async Task NewsList_TheOpenListShowsTheNewsItemCreatedOnTheEditor()
        {
            await LoadAsync("base_dictionary.sql", "wiki_news_notice.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var listIdentifier = new BaseDictionaryIdentifier();
            // The news list is a generic dictionary model resolved under NEWS_LIST_MODEL.
            // ReloadAsync fills it before its presenter opens, and the test never reloads it
            // afterwards.
            var list = new ModelProvider<Allabex.Svod.DomainModels.Dictionary.Abstract.BaseDictionaryModel>(() => new(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "NEWS_LIST_MODEL", listIdentifier);
            await list.ReloadAsync(listIdentifier);
            DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract.BaseDictionaryPresenter>(m_db.DataSource, "NEWS_LIST_MODEL", listIdentifier)
                .Open(RecordingView.Create<IBaseDictionaryView>(out _), list, null);
            // The editor starts on a link from GetFakeLink rather than on one of a stored item, so
            // what it saves is a new item.
            var identifier = new NewsEditIdentifier { NewsLink = Allabex.Svod.Utils.Constants.SvodConstants.GetFakeLink() };
            var model = new ModelProvider<NewsEditModel>(() => new NewsEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<NewsEditPresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<INewsEditView>(out _), model, null);

            // The new row goes into tabNews by column position, with a null first column, a title
            // and a text. The first Save inserts it.
            model.Outcome.Data.Tables["tabNews"].Rows.Add(null, "Новая форма", "С 1 числа");
            presenter.Save(null);
            // saved again, the new item is updated (it was added twice)
            model.Outcome.Data.Tables["tabNews"].Rows[0]["TITLE"] = "Новая форма отчета";
            presenter.Save(null);

            // The open list was not reloaded by the test, yet it holds exactly one row with the
            // latest title, so the editor's saves reached it. Its link then finds the unchanged
            // text in dbo.news.
            var row = Assert.Single(list.Data.Rows.Cast<System.Data.DataRow>());
            Assert.Equal("Новая форма отчета", row["name"]);
            Assert.Equal(new[] { "С 1 числа" }, await m_db.QueryAsync($"select news_text from dbo.news where link = {row["link"]}"));
        }

        [Fact]
        public async Task NewsCheck_AtLoginLeavesOutOperativeAndEndedNews()
        {
            await LoadAsync("wiki_news_notice.sql", "news_check.sql");
            // Both items are assigned to user 501: item 961 is operative with no end, and item 962
            // is not operative and ended a day before now().
            await m_db.ExecuteAsync(@"delete from dbo.news;
                insert into dbo.news (link, title, date_end, is_operative) values (961, 'оперативная', null, true), (962, 'прошлая', now() - interval '1 day', false);
                insert into dbo.news_user (link_news, link_user) values (961, 501), (962, 501)");
            // NewsModel is used with no presenter or view. Initialize sets its data source and
            // identifier and is called again on the same instance below.
            var model = new NewsModel();

            // For the same user and rows, CheckNews gives false with CheckOperative set and true
            // with it cleared.
            model.Initialize(m_db.DataSource, new NewsIdentifier { UserLink = 501, CheckOperative = true });
            Assert.False(model.CheckNews());
            model.Initialize(m_db.DataSource, new NewsIdentifier { UserLink = 501, CheckOperative = false });
            Assert.True(model.CheckNews());
        }

        [Fact]
        public async Task Wiki_DownloadFileReadsTheArticlesFileIntoItsRecord()
        {
            await LoadAsync("base_dictionary.sql", "wiki_news_notice.sql");
            // Adds the WIKI entity unless the scripts already made it, then two articles, 981 and
            // 982, each with a stored file.
            await m_db.ExecuteAsync(@"insert into dbo.svod_entity (entity_id, title, close_code) values ('WIKI', 'Справка', 'link') on conflict do nothing;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (981, 'WIKI', 'guide', 'Руководство'), (982, 'WIKI', 'faq', 'Вопросы');
                insert into dbo.wiki_file (link, file_name, file_data) values (981, 'guide.pdf', '\x255044462d'::bytea), (982, 'faq.pdf', '\x00'::bytea)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<WikiModel>(() => new WikiModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "WIKI", identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<WikiPresenter>(m_db.DataSource, "WIKI", identifier);
            var view = RecordingView.Create<IWikiView>(out var calls);
            presenter.Open(view, model, null);

            // Only 981 is in ObjectLinks, so only its file is read. The presenter's method is
            // called directly here, not through the view's event.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "DOWNLOAD_FILE", ObjectLinks = new List<int> { 981 } });

            // The model's rows are keyed by their link column. FILE_DATA of 981 must hold exactly
            // the stored bytes, while 982 keeps DBNull even though it has a file in the table.
            var rows = model.Data.Rows.Cast<System.Data.DataRow>().ToDictionary(r => Convert.ToInt32(r["link"]));
            Assert.Equal(new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2d }, (byte[])rows[981]["FILE_DATA"]);
            Assert.Equal(DBNull.Value, rows[982]["FILE_DATA"]);
            // the view saves or opens the file once it is read
            Assert.Contains(calls.Calls, c => c.Name == "AfterBackgroundOperation");
        }
    }
}
