/*
 * Opens tool screens through navigator and task calls and takes the single presenter each one adds
 * to m_opened. It then builds that presenter's model, opens it on a recording view, and raises
 * view events to check data, recorded view calls and messages. OpenListAsync does this for five
 * list screens that share the base dictionary table, seeding one row under each code. The other
 * tests follow one screen further: a check-sum group saved from its editor, user options read and
 * cleared, a news file requested, users picked for a report, and an HTML protocol opened in a tab.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.CalculateOptions;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Xunit;
using SvodTasks = Allabex.Svod.DomainPresenters.Tasks.Tasks;

namespace Allabex.Svod.Tests
{
    /// <summary>The tool screens of 031 (its lists of updates and rules, options, news, print options, protocols, control-sum edits) opened as the navigator and the menu commands open them (Tasks/NavigatorTasks.cs, Tasks/Tasks.cs).</summary>
    [Collection("ChooseBox")]
    public class ToolScreensTests : SvodScreens
    {
        /// <summary>
        /// Unlike TaskTests, this passes keepsOpened: true; every test here reads m_opened to find
        /// the presenter a call opened.
        /// </summary>
        public ToolScreensTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        /// <summary>
        /// Seeds one row with link 6101 under the given entity code and opens the list through the
        /// navigator. It checks that exactly one presenter of the named type opened, then resolves
        /// the model from that presenter's relation and identifier, reloads it, and returns each
        /// row as LINK|NAME. For MDKS125 the result is one entry, "6101|Запись MDKS125".
        /// </summary>
        async Task<string[]> OpenListAsync<TModel>(string code, string presenterName, Func<BaseModelDeps, LoadDataProxy, TModel> create)
            where TModel : BaseDictionaryModel
        {
            await LoadAsync("base_dictionary.sql");
            // The delete comes first so a rerun leaves exactly one row for link 6101.
            await m_db.ExecuteAsync($@"delete from dbo.base_dictionary_row where link = 6101;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (6101, '{code}', '01', 'Запись {code}')");
            SynchronizationContext.SetSynchronizationContext(null);
            // Cleared so the single-presenter assert below sees only what the navigator call
            // opened.
            m_opened.Clear();

            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, code, null);

            var presenter = Assert.Single(m_opened);
            Assert.Equal(presenterName, presenter.GetType().Name);
            // The model is built here, not taken from the presenter, and is resolved by the same
            // relation and identifier the screen would use.
            var model = new ModelProvider<TModel>(() => create(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            return model.Data.Rows.Cast<DataRow>().Select(r => r["LINK"] + "|" + r["NAME"]).ToArray();
        }

        [Theory]
        [InlineData("UPDATE_HISTORY")]
        [InlineData("UPDATE_SCRIPTS_LOG")]
        [InlineData("UPDATE_STATISTICS")]
        [InlineData("MDKS125")]
        [InlineData("DATA_GARBAGE_CLEANER")]
        public async Task Navigator_TheToolListsReadTheRecordsOfTheirEntity(string code)
        {
            // Each code picks its model type and expected presenter name; the default arm covers
            // DATA_GARBAGE_CLEANER.
            var rows = code switch
            {
                "UPDATE_HISTORY" => await OpenListAsync<UpdateHistoryModel>(code, "UpdateHistoryPresenter", (d, p) => new UpdateHistoryModel(d, p)),
                "UPDATE_SCRIPTS_LOG" => await OpenListAsync<UpdateScriptsLogModel>(code, "UpdateScriptsLogPresenter", (d, p) => new UpdateScriptsLogModel(d, p)),
                "UPDATE_STATISTICS" => await OpenListAsync<UpdateStatisticsModel>(code, "UpdateStatisticsPresenter", (d, p) => new UpdateStatisticsModel(d, p)),
                "MDKS125" => await OpenListAsync<CheckSumsMdks125Model>(code, "CheckSumsMdks125Presenter", (d, p) => new CheckSumsMdks125Model(d, p)),
                _ => await OpenListAsync<DataGarbageCleanerModel>(code, "DataGarbageCleanerPresenter", (d, p) => new DataGarbageCleanerModel(d, p)),
            };
            Assert.Equal(new[] { $"6101|Запись {code}" }, rows);
        }
    
        [Fact]
        public async Task CheckSums_ASpreadsheetEditOfAGroupSavedReloadsTheOpenListOfItsForm()
        {
            await LoadAsync("check_sums.sql");
            // One rule (901) and one group (910) of the between-documents entity, linked through
            // check_sum_group_rule.
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_group_rule; delete from dbo.check_sum_rule; delete from dbo.check_sum_group;
                insert into dbo.check_sum_rule (link_rule, entity_id, code, name, rule) values (901, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'r1', 'Итог', 'a = b');
                insert into dbo.check_sum_group (link_group, entity_id, code, name) values (910, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'g1', 'Первая');
                insert into dbo.check_sum_group_rule values (910, 901)");
            SynchronizationContext.SetSynchronizationContext(null);
            // The list model reads its rules before its presenter is resolved and opened on a
            // recording view whose calls are kept.
            var listModel = new CheckSumsModel { DataSource = m_db.DataSource, OutcomeIdentifier = new CheckSumsIdentifier("CHECK_SUMS_BETWEEN_DOCUMENT", "Междокументные КС", null) };
            listModel.ReadRules(null);
            var list = DomainProvider.ResolvePresenter<CheckSumsPresenter>(m_db.DataSource, listModel.OutcomeIdentifier);
            list.Open(RecordingView.Create<ScreenTests.ICheckSumsImportView>(out var listCalls), listModel, null);
            // Cleared after the list opens, so m_opened holds only what the edit event opens.
            m_opened.Clear();
            try
            {
                // The view asks to edit group 910 in a spreadsheet, which opens an editor whose
                // identifier carries that group link.
                listCalls.Raise("OnExcelEdit", new TransferCheckSumsRulesEventArgs { GroupLink = 910 });

                var editor = Assert.IsType<CheckSumsExcelEditPresenter>(Assert.Single(m_opened));
                var identifier = (CheckSumsExcelEditIdentifier)editor.Identifier;
                Assert.Equal(910, identifier.GroupLink);
                editor.Open(RecordingView.Create<ICheckSumsExcelEditView>(out _), new CheckSumsExcelEditModel(identifier) { DataSource = m_db.DataSource }, null);
                // Earlier calls are dropped, so any RefreshView found below can only come from the
                // save.
                listCalls.Calls.Clear();

                editor.Save(null);

                Assert.Empty(m_box.Shown);
                // Saving the editor makes the still-open list refresh its view, and no message is
                // shown.
                Assert.Contains(listCalls.Calls, c => c.Name == "RefreshView");
            }
            finally
            {
                // Closed in finally, so the list stays open for the save but is shut even when an
                // assert fails.
                list.Close();
            }
        }

        [Fact]
        public async Task Options_TheScreenReadsAUsersOwnOptionsOnceAndClearsThemLeavingTheCommonOnes()
        {
            // MAIL_SERVER gets a common value under user -1 and an own value under user 7.
            await m_db.ExecuteAsync(@"delete from dbo.sys_obj_settings where obj_code = 'MAIL_SERVER';
                insert into dbo.sys_obj_settings values ('MAIL_SERVER', 'CHAR_VALUE', -1, 'smtp.common'), ('MAIL_SERVER', 'CHAR_VALUE', 7, 'smtp.own')");
            SynchronizationContext.SetSynchronizationContext(null);
            // Application-wide current user, set for the options screen to read from this
            // database.
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };
            m_opened.Clear();

            NavigatorTasks.OpenOptions(m_db.DataSource, "OPTIONS");

            var presenter = Assert.IsType<SvodOptionsPresenter>(Assert.Single(m_opened));
            var model = new SvodOptionsModel(m_db.DataSource);
            presenter.Open(RecordingView.Create<ISvodOptionsView>(out var calls), model, null);
            // The same load is raised twice. The model still ends with one row for user 7, so the
            // second read replaces the first instead of adding to it.
            var read = new ObjectGroupOperationEventArgs { OperationCode = "LOAD_USER_OPTION", Additional = new() { ["LINK_USER"] = 7 } };
            calls.Raise("BackgroundOperation", read);
            calls.Raise("BackgroundOperation", read);
            // Clears user 7's own MAIL_SERVER value.
            calls.Raise("BackgroundOperation", new ObjectGroupOperationEventArgs { OperationCode = "CLEAN_USER_OPTION", Additional = new() { ["CODE"] = "MAIL_SERVER", ["LINK_USER"] = 7 } });

            Assert.Empty(m_box.Shown);
            // The model keeps the row it read earlier, while the database below keeps only the
            // common row.
            Assert.Equal(new[] { "7|smtp.own" }, model.UserOptions.Rows.Cast<DataRow>().Select(r => r["LINK_USER"] + "|" + r["VALUE"]));
            // One AfterBackgroundOperation per raised event: two loads and one clean make three.
            Assert.Equal(3, calls.Calls.Count(c => c.Name == "AfterBackgroundOperation"));
            Assert.Equal(new[] { "-1|smtp.common" }, await m_db.QueryAsync("select user_id || '|' || value from dbo.sys_obj_settings where obj_code = 'MAIL_SERVER'"));
        }

        [Fact]
        public async Task News_TheFileAskedForOnTheNewsScreenIsReadAndTheScreenToldOfIt()
        {
            await LoadAsync("wiki_news_notice.sql");
            // File 1 of news 961 with a small bytea body for the screen to read.
            await m_db.ExecuteAsync(@"delete from dbo.news_file; insert into dbo.news_file values (961, 1, 'приказ.pdf', '\x2550'::bytea)");
            SynchronizationContext.SetSynchronizationContext(null);
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };
            // Application-wide context set before the navigator opens the news screen.
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            m_opened.Clear();

            NavigatorTasks.OpenNews(m_db.DataSource, "NEWS");

            var presenter = Assert.IsType<NewsPresenter>(Assert.Single(m_opened));
            // The identifier the navigator built carries ClientType 1.
            Assert.Equal(1, ((NewsIdentifier)presenter.Identifier).ClientType);
            var model = new NewsModel();
            model.Initialize(m_db.DataSource, presenter.Identifier);
            presenter.Open(RecordingView.Create<INewsView>(out var calls), model, null);
            // The view asks for file 1 of news 961 to be opened.
            calls.Raise("AttachedFileDataRequested", new AttachedFileDataRequestedEventArgs { NewsLink = 961, FileLink = 1, Action = "OPEN" });

            Assert.Empty(m_box.Shown);
            // The view is told once, with the same news link, file link and action it asked with,
            // and no message box appears.
            Assert.Equal(new object[] { 961, 1, "OPEN" }, Assert.Single(calls.Calls, c => c.Name == "OnAttachedFileDataLoaded").Args);
        }

        [Fact]
        public async Task GisZppReport_TheUsersPickedFromTheListByRegionAreKeptForThePrint()
        {
            await LoadAsync("base_dictionary.sql");
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where link = 6201 or entity_id = 'RPN_USERS_LIST_BY_REGION';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (6201, 'RPN_USERS_LIST_BY_REGION', 'ivanov', 'Иванов И. И.')");
            SynchronizationContext.SetSynchronizationContext(null);
            // Saved so the finally can put the application-wide database type back, whatever the
            // steps in between did to it.
            var databaseType = SvodApplication.DatabaseType;
            // A navigation node with the report's name and code GIS_ZPP, as the navigator would
            // pass it.
            var item = Core.Tree.NodeTree<Core.DomainObjects.Nodes.INavigationItem>.Provider.NewNode();
            item.Data = new Core.DomainObjects.Nodes.NavigationItem { Name = "Отчет ГИС ЖКХ", Code = "GIS_ZPP" };
            m_opened.Clear();
            try
            {
                NavigatorTasks.OpenGisZppReport(m_db.DataSource, null, item);

                var presenter = Assert.IsType<PrintOptionsPresenter>(Assert.Single(m_opened));
                var model = new ModelProvider<PrintOptionsModel>(() => new PrintOptionsModel(new BaseModelDeps())).ResolveModel(m_db.DataSource, presenter.Identifier);
                presenter.Open(RecordingView.Create<Allabex.Svod.Views.UI.Options.IPrintOptionsView>(out _), model, null);
                // Cleared again so the next assert sees only the users list opened by the
                // selection request.
                m_opened.Clear();
                // Asking to select values for USERS_LIST_AS_GRID opens the users-by-region list
                // presenter.
                presenter.OnValuesSelecting(new SelectingViewEventArgs("USERS_LIST_AS_GRID", null));
                var users = Assert.IsType<UsersListByRegionPresenter>(Assert.Single(m_opened));
                var usersModel = new ModelProvider<UsersListByRegionModel>(() => new UsersListByRegionModel(new BaseModelDeps(), new LoadDataProxy()))
                    .ResolveModel(m_db.DataSource, users.RelationID, users.Identifier);
                await usersModel.ReloadAsync(users.Identifier);
                Assert.Equal(new[] { "6201|Иванов И. И." }, usersModel.Data.Rows.Cast<DataRow>().Select(r => r["LINK"] + "|" + r["NAME"]));

                // The pick is shaped as a list holding one dictionary whose uids entry maps link
                // 6201 to its names.
                var picked = new DictionaryList { new SerializableDictionary<string> { ["uids"] = new Dictionary<int, string[]> { [6201] = new[] { "Иванов И. И." } } } };
                // Handing the pick back under the same relation stores the links, as strings, in
                // the print model and writes a count summary into the pick itself.
                presenter.OnValuesSelected(users, picked, new BaseSelectModifyingContext { RelationID = "USERS_LIST_AS_GRID" });

                Assert.Equal(new[] { "6201" }, model.UsersLinks);
                // One user was picked, so the summary reads "Выбрано: 1".
                Assert.Equal("Выбрано: 1", picked[0]["USERS"]);
            }
            finally
            {
                SvodApplication.SetDatabaseType(databaseType);
            }
        }

        [Fact]
        public async Task HtmlProtocol_InATabOpensTheProtocolOnTheHtmlScreenUnderItsTitle()
        {
            await LoadAsync("base_dictionary.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            m_opened.Clear();

            // Shows the HTML under the code IMPORT_PROTOCOL with the given tab title; the test
            // then checks the single presenter this opens.
            SvodTasks.ShowHtmlProtocolInTab(m_db.DataSource, "IMPORT_PROTOCOL", "<p>Загружено: 3</p>", "Протокол импорта");

            var presenter = Assert.IsType<HtmlViewPresenter>(Assert.Single(m_opened));
            // The presenter's view context is a frame: an MDI child whose text is the title passed
            // to the task.
            var frame = (Allabex.Core.Views.Abstract.ViewContext.FrameContext)presenter.ViewContext;
            Assert.Equal(Allabex.Core.Views.Abstract.Frame.FrameType.MDIChild, frame.FrameType);
            Assert.Equal("Протокол импорта", frame.FrameInfo.Text);
            var model = new ModelProvider<HtmlViewModel>(() => new HtmlViewModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            // Opened with the presenter's own OpenViewState, which holds the HTML passed to the
            // task, as the last assert confirms.
            presenter.Open(RecordingView.Create<Allabex.Svod.Views.UI.IHtmlViewView>(out _), model, presenter.OpenViewState);

            Assert.Empty(m_box.Shown);
            Assert.Equal("<p>Загружено: 3</p>", Assert.IsType<Allabex.Svod.Views.ViewStates.Report.TaskList.HtmlViewState>(presenter.OpenViewState).Html);
        }
}
}
