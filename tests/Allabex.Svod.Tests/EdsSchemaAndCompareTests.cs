/*
 * Three screens are checked: the editor of an EDS scheme, the dictionary list of schemes while a
 * new scheme is saved on the editor, and the report task list's command that opens the
 * version-compare screen. Presenters and models are resolved as the menu commands resolve them,
 * then opened on recording views. The base is built with keepsOpened. The tests read the
 * presenters a screen opens by itself from m_opened, and the message boxes from m_box.Shown.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EDS;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.EDS;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.EDS;
using Allabex.Svod.Views.UI.Report.TaskList;
using Xunit;
using Frame = Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// Screens of 031's report, check-sum and signature folders, opened as their menu
    /// commands open them, over the schema their models read (031/sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class EdsSchemaAndCompareTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        /// <summary>
        /// Scheme 3101 is read with its form and its budget, then renamed and given form 47. The
        /// save must write both changes without showing a message.
        /// </summary>
        [Fact]
        public async Task EdsSchema_ShowsTheSchemeWithItsFormsAndSavesItsEdits()
        {
            await LoadAsync("base_dictionary.sql", "eds_schema.sql");
            // Every scheme is deleted first, leaving 3101 as the only one, so the name check can
            // query the whole table.
            await m_db.ExecuteAsync(@"delete from dbo.eds_schema;
                insert into dbo.eds_schema (link, name) values (3101, 'Схема 1');
                insert into dbo.eds_schema_form (link_eds_schema, link_form) values (3101, 31);
                insert into dbo.eds_schema_budget (link_eds_schema, link_budget, link_organization) values (3101, 5, 0)");
            SynchronizationContext.SetSynchronizationContext(null);
            // as Svod.OpenEdsSchema opens it
            var identifier = new EdsSchemaIdentifier { SchemaLink = 3101 };
            // The presenter is resolved before the model. It is given a main-control frame titled
            // with the scheme's name.
            var presenter = DomainProvider.ResolvePresenter<EdsSchemaPresenter>(m_db.DataSource, identifier,
                new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new Frame.FrameInfo.FrameInfo { Text = "Схема 1" } });
            var model = new ModelProvider<EdsSchemaModel>(() => new EdsSchemaModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // Build reads the scheme into Outcome.Data. The asserts use its tables tabEdsSchema,
            // tabEdsSchemaForm and tabEdsSchemaBudget.
            model.Build(null);
            presenter.Open(RecordingView.Create<IEdsSchemaView>(out _), model, null);

            var data = model.Outcome.Data;
            Assert.Equal("Схема 1", data.Tables["tabEdsSchema"].Rows[0]["NAME"]);
            // Assert.Single fails on zero or several rows and returns the one row, whose LINK_FORM
            // must be 31.
            Assert.Equal(31, Assert.Single(data.Tables["tabEdsSchemaForm"].Rows.Cast<DataRow>())["LINK_FORM"]);
            Assert.Equal(5, Assert.Single(data.Tables["tabEdsSchemaBudget"].Rows.Cast<DataRow>())["LINK_BUDGET"]);

            data.Tables["tabEdsSchema"].Rows[0]["NAME"] = "Схема годовой отчетности";
            // The values go by column position, scheme link then form link, so this adds form 47
            // to scheme 3101.
            data.Tables["tabEdsSchemaForm"].Rows.Add(3101, 47);
            presenter.Save(null);

            // An empty Shown means the save raised no message.
            Assert.Empty(m_box.Shown);
            Assert.Equal(new[] { "3101|Схема годовой отчетности" }, await m_db.QueryAsync("select link || '|' || name from dbo.eds_schema"));
            // Both forms are stored: 31, read at the start, and 47, added on the screen.
            Assert.Equal(new[] { "31", "47" }, await m_db.QueryAsync("select link_form from dbo.eds_schema_form where link_eds_schema = 3101 order by link_form"));
        }
    

        /// <summary>
        /// With the scheme list open, a scheme created on the editor and saved twice must show once
        /// in the list, under its latest name.
        /// </summary>
        [Fact]
        public async Task EdsSchemas_TheOpenListShowsTheSchemeCreatedOnItsEditor()
        {
            await LoadAsync("base_dictionary.sql", "eds_schema.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var listIdentifier = new DomainObjects.ModelIdentifiers.Dictionary.SystemDictions.BaseDictionaryIdentifier();
            // The list is the generic dictionary model under the entity EDS_SCHEMA_LIST_MODEL.
            var list = new ModelProvider<DomainModels.Dictionary.Abstract.BaseDictionaryModel>(() => new(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "EDS_SCHEMA_LIST_MODEL", listIdentifier);
            await list.ReloadAsync(listIdentifier);
            // The list is opened and left open. The test never reloads it, so any row it holds
            // later comes from the editor's saves.
            DomainProvider.ResolvePresenter<DomainPresenters.Presenters.Dictionary.Abstract.BaseDictionaryPresenter>(m_db.DataSource, "EDS_SCHEMA_LIST_MODEL", listIdentifier)
                .Open(RecordingView.Create<Views.UI.Dictionary.Abstract.IBaseDictionaryView>(out _), list, null);
            // as Svod.CreateEdsSchema opens it
            var identifier = new EdsSchemaIdentifier { SchemaLink = Utils.Constants.SvodConstants.GetFakeLink() };
            var presenter = DomainProvider.ResolvePresenter<EdsSchemaPresenter>(m_db.DataSource, identifier);
            var model = new ModelProvider<EdsSchemaModel>(() => new EdsSchemaModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            presenter.Open(RecordingView.Create<IEdsSchemaView>(out _), model, null);

            // The new row has a null link and the name. It is added to the editor's table only;
            // nothing is written to the database directly.
            model.Outcome.Data.Tables["tabEdsSchema"].Rows.Add(null, "Схема годовой отчетности");
            presenter.Save(null);
            // saved again, the new scheme is updated (it was added twice)
            model.Outcome.Data.Tables["tabEdsSchema"].Rows[0]["NAME"] = "Схема квартальной отчетности";
            // The second save must update the row the first save inserted. An insert would leave
            // two rows and fail Assert.Single below.
            presenter.Save(null);

            var row = Assert.Single(list.Data.Rows.Cast<DataRow>());
            Assert.Equal("Схема квартальной отчетности", row["name"]);
            // The link the list shows must find the same scheme in the table, under the latest
            // name.
            Assert.Equal(new[] { "Схема квартальной отчетности" }, await m_db.QueryAsync($"select name from dbo.eds_schema where link = {row["link"]}"));
        }

        /// <summary>
        /// The compare command on the task list must open a compare screen with its own task list
        /// in version-compare mode for the same period, together with its navigation.
        /// </summary>
        [Fact]
        public async Task CompareReport_OpensTheNavigationAndTheListOfTheVersionsOfTheListsPeriod()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            // The period is built from type 2, number 1 and year 2026, the order in which the
            // check below prints it.
            var identifier = new ReportTaskListIdentifier { Periods = new List<Period> { new Period(2, 1, 2026) } };
            var model = new ModelProvider<ReportTaskListModel>(() => new ReportTaskListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var list = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(m_db.DataSource, identifier);
            list.Open(RecordingView.Create<IReportTaskListView>(out _), model, null);

            // the list's command "compare versions": the compare screen the pick names, opened by the host on its model
            list.OnValuesSelecting(new SelectingViewEventArgs("COMPARE_REPORT", null));
            // A picked screen is opened by the host on its model. Here the test opens it with the
            // presenter's own SimpleModel and OpenViewState.
            var compare = Assert.IsType<CompareReportPresenter>(Assert.Single(m_opened));
            compare.Open(RecordingView.Create<ICompareReportView>(out _), compare.SimpleModel, compare.OpenViewState);

            // The compare screen's task list has its own identifier, switched to VersionCompare
            // and keeping the period. The list's identifier stays in its own mode.
            var versions = (ReportTaskListIdentifier)compare.TaskListPresenter.Identifier;
            Assert.Equal(ReportNavigationMode.VersionCompare, versions.NavigationMode);
            Assert.Equal(new[] { "2|1|2026" }, versions.Periods.Select(p => $"{p.Type}|{p.Number}|{p.Year}"));
            Assert.NotEqual(ReportNavigationMode.VersionCompare, identifier.NavigationMode);
            // the navigation in the compare mode drives that list and is opened
            Assert.Same(compare.TaskListPresenter, compare.NavigationPresenter.CompareTaskListPresenter);
            // Opening the compare screen also opened its navigation presenter, after itself.
            Assert.Equal(new SimplePresenter[] { compare, compare.NavigationPresenter }, m_opened);
            Assert.Empty(m_box.Shown);
            list.Close();
        }
    }
}
