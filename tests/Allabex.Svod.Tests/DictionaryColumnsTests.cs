/*
 * Tests dictionary screens whose records carry extra columns kept in a table of their own beside
 * dbo.base_dictionary_row. SeedAsync clears an entity's records and its own table and inserts the
 * given records, ReadAsync builds the model and reloads it, and each test opens the presenter on a
 * recording view, hands it picked values through OnValuesSelected as the selection dialogs would,
 * saves, and checks the joined rows with SQL. The older screens are resolved through
 * DomainProvider and saved with Save; the EOD sources and CSR filter screens are built through
 * UiDataRunner with Deps and the Desktop environment, and saved by invoking the view's stored
 * SaveEventAsync handler through SaveAsync.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.RRO;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary._86N;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary._86N;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.RRO;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary._86N;
using Allabex.Svod.Views.UI.Selection;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The dictionaries whose screens read and write columns of their own beside the generic records (031/sql/dictionary_columns.sql,
    /// rro_npa.sql): opened as the program opens them, a value picked as the screen's code does, saved, and the database checked.
    /// </summary>
    [Collection("ChooseBox")]
    public class DictionaryColumnsTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>The view of the EOD sources as the program's view is: a list that is told of the values picked.</summary>
        public interface IEODSourcesSelectedView : IEODSourcesDictionaryView, ISelectedView
        {
        }

        /// <summary>The view of the CSR filters with the rows the user has marked (<see cref="Checked"/>).</summary>
        public class CheckedRowsView : RecordingView
        {
            /// <summary>
            /// The rows the test marks as checked; the presenter gets this same list when it asks
            /// the view for its checked rows.
            /// </summary>
            public List<DataRow> Checked { get; } = new();

            /// <summary>
            /// DispatchProxy routes every call on the view interface through Invoke, so overriding
            /// it intercepts a single method by name.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Any other method goes to RecordingView, which keeps recording it as before.
                return method.Name == "GetCheckedRows" ? Checked : base.Invoke(method, args);
            }
        }

        /// <summary>The records of <paramref name="entity"/> (link, code, name), after the entity's records and their own columns are cleared.</summary>
        async Task SeedAsync(string entity, string ownTable, params (int Link, string Code, string Name)[] records)
        {
            // Both scripts are loaded on every seed, before the rows are cleared and inserted.
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // The own table is cleared entirely, while base_dictionary_row loses only the records
            // of this entity.
            await m_db.ExecuteAsync($"delete from {ownTable}; delete from dbo.base_dictionary_row where entity_id = '{entity}'");
            // One insert per record, with the link given, so the tests can refer to those links
            // later.
            foreach (var record in records)
                await m_db.ExecuteAsync($"insert into dbo.base_dictionary_row (link, entity_id, code, name) values ({record.Link}, '{entity}', '{record.Code}', '{record.Name}')");
        }

        /// <summary>The records of the entity read by its model, as the dictionary list reads them before it is opened.</summary>
        async Task<TModel> ReadAsync<TModel>(string entity, Func<TModel> create) where TModel : Allabex.Svod.DomainModels.Dictionary.Abstract.BaseDictionaryModel
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The model is resolved for the entity code, which selects the dictionary the model
            // reads.
            var model = new ModelProvider<TModel>(create).ResolveModel(m_db.DataSource, entity, identifier);
            // ReloadAsync reads the records before the presenter is opened, as the dictionary list
            // does.
            await model.ReloadAsync(identifier);
            return model;
        }

        [Fact]
        public async Task Budgets_TheBudgetTypePickedForARowIsSavedWithTheBudget()
        {
            await SeedAsync("DICTIONARY_BUDG", "dbo.budgets_dictionary", (3101, "01", "Бюджет субъекта"), (3102, "02", "Бюджет района"));
            // Only budget 3101 has a row in budgets_dictionary, with type 1; 3102 has none yet.
            await m_db.ExecuteAsync("insert into dbo.budgets_dictionary (link, link_budget_type) values (3101, 1)");
            var model = await ReadAsync("DICTIONARY_BUDG", () => new BudgetsDictionaryModel(new BaseModelDeps(), new LoadDataProxy()));
            var presenter = DomainProvider.ResolvePresenter<BudgetsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_BUDG", model.Identifier);
            var view = RecordingView.Create<IBudgetsDictionaryView>(out var calls);
            presenter.Open(view, model, null);

            // the second row of the grid gets the type 3
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_BUDGET_TYPE"] = 3 } },
                new BaseSelectModifyingContext { RelationID = "DICTIONARY_BUDG_TYPE", Current = 1 });
            // Save writes the grid, including the own-table column set by the selection.
            presenter.Save(null);

            // 3101 keeps type 1 and 3102, the grid row at index 1 given by Current, now has type
            // 3, so the save created its budgets_dictionary row.
            Assert.Equal(new[] { "3101|01|1", "3102|02|3" },
                await m_db.QueryAsync("select r.link || '|' || r.code || '|' || d.link_budget_type from dbo.base_dictionary_row r join dbo.budgets_dictionary d on d.link = r.link order by r.link"));
            // The view's Select call is expected after the type is picked.
            Assert.Contains(calls.Calls, c => c.Name == "Select");
        }

        [Fact]
        public async Task OrganizationAccessExclusion_OrganisationsPickedAreAddedOnceAndSaved()
        {
            await SeedAsync("ORG_ACCESS_EXCLUSION_DICT", "dbo.org_access_exclusion", (3201, "001", "Школа 1"));
            // Record 3201 already excludes organisation 301.
            await m_db.ExecuteAsync("insert into dbo.org_access_exclusion (link, link_organization) values (3201, 301)");
            var model = await ReadAsync("ORG_ACCESS_EXCLUSION_DICT", () => new OrganizationAccessExclusionDictionaryModel(new BaseModelDeps(), new LoadDataProxy()));
            var presenter = DomainProvider.ResolvePresenter<OrganizationAccessExclusionDictionaryPresenter>(m_db.DataSource, "ORG_ACCESS_EXCLUSION_DICT", model.Identifier);
            var view = RecordingView.Create<IOrganizationAccessExclusionDictionaryView>(out var calls);
            presenter.Open(view, model, null);
            // The pick repeats organisation 301 and adds 302.
            var picked = new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 301, ["CODE"] = "001", ["NAME"] = "Школа 1" },
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 302, ["CODE"] = "002", ["NAME"] = "Школа 2" }
            };

            // DICTIONARY_UCHR is the relation of the organisation picker; no Current is given, so
            // the picked values become records rather than filling a row.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "DICTIONARY_UCHR" });
            presenter.Save(null);

            // the organisation 301 already excluded is not added again
            Assert.Equal(new[] { "001|Школа 1|301", "002|Школа 2|302" },
                await m_db.QueryAsync(@"select r.code || '|' || r.name || '|' || d.link_organization from dbo.base_dictionary_row r
                    join dbo.org_access_exclusion d on d.link = r.link where r.entity_id = 'ORG_ACCESS_EXCLUSION_DICT' order by r.code"));
        }

        [Fact]
        public async Task Exclusion_EachFurtherFormPickedGoesIntoACopyOfTheRowSavedAsARecordOfItsOwn()
        {
            // Record 3301 has no form yet in exclusion_dictionary.
            await SeedAsync("EXCLUSION_DICT_MDK", "dbo.exclusion_dictionary", (3301, "E1", "Исключение"));
            var model = await ReadAsync("EXCLUSION_DICT_MDK", () => new ExclusionDictionaryModel(new BaseModelDeps(), new LoadDataProxy()));
            var presenter = DomainProvider.ResolvePresenter<ExclusionDictionaryPresenter>(m_db.DataSource, "EXCLUSION_DICT_MDK", model.Identifier);
            var view = RecordingView.Create<IExclusionDictionaryView>(out var calls);
            presenter.Open(view, model, null);
            var picked = new DictionaryList
            {
                new SerializableDictionary<string> { ["CODE"] = "0503117" },
                new SerializableDictionary<string> { ["CODE"] = "0503127" }
            };

            // Current carries the link 3301 of the row the forms are picked for.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "REPORT_GENERATOR", Current = 3301 });
            presenter.Save(null);

            // The first form fills record 3301 and the second goes into a new record with the same
            // code E1; the query prints a link only for 3301, since the new record's link is
            // generated.
            Assert.Equal(new[] { "3301|E1|0503117", "E1|0503127" },
                await m_db.QueryAsync(@"select case when r.link = 3301 then '3301|' else '' end || r.code || '|' || d.form_code from dbo.base_dictionary_row r
                    join dbo.exclusion_dictionary d on d.link = r.link where r.entity_id = 'EXCLUSION_DICT_MDK' order by d.form_code"));
        }

        [Fact]
        public async Task RRONpa_AnOrganizationPickedForAnActOfTheListIsSavedAndReadBackWithItsName()
        {
            // The organisation scripts are loaded with rro_npa.sql, since the act's organisation
            // is read back with its name.
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "rro_npa.sql");
            // One organisation 3401 and one act 3411 are left to work with.
            await m_db.ExecuteAsync(@"delete from dbo.rro_npa_organization; delete from dbo.organization;
                delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_RRO_SUB_NPA';
                insert into dbo.organization (link_organization, code, name) values (3401, '020', 'Министерство финансов');
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3411, 'DICTIONARY_RRO_SUB_NPA', '7-ОЗ', 'Закон о бюджете')");
            var model = await ReadAsync("DICTIONARY_RRO_SUB_NPA", () => new DictionaryRRONpaModel(new BaseModelDeps(), new LoadDataProxy()));
            var presenter = DomainProvider.ResolvePresenter<DictionaryRRONpaPresenter>(m_db.DataSource, "DICTIONARY_RRO_SUB_NPA", model.Identifier);
            var view = RecordingView.Create<IDictionaryRRONpaView>(out var calls);
            presenter.Open(view, model, null);

            // the act is given by its link, as the grid gives it
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 3401 } },
                new BaseSelectModifyingContext { RelationID = "LINK_ORGANIZATION", Current = 3411 });

            // No Save is called, yet the link is already in rro_npa_organization, so the selection
            // itself writes it.
            Assert.Equal(new[] { "3411|3401" }, await m_db.QueryAsync("select link_diction_row_history || '|' || link_organization from dbo.rro_npa_organization"));
            // Reading again fills ORG_NAME from the organisation table for the act's row.
            await model.ReloadAsync(model.Identifier);
            Assert.Equal(new[] { "3411|3401|Министерство финансов" },
                model.DataTable.Rows.Cast<DataRow>().Select(r => r["LINK_DICTION_ROW_HISTORY"] + "|" + r["LINK_ORGANIZATION"] + "|" + r["ORG_NAME"]));
        }

        [Fact]
        public async Task OGS_AnOrganizationPickedIsAddedAndTheOgsRowPickedForARowIsSavedWithIt()
        {
            await SeedAsync("ID_SYNC_ORGANIZATION_OGS", "dbo.ogs_organization", (3501, "001", "Школа 1"));
            // Record 3501 is organisation 301 with no OGS columns filled.
            await m_db.ExecuteAsync("insert into dbo.ogs_organization (link, link_organization, organization_code) values (3501, 301, '001')");
            var model = await ReadAsync("ID_SYNC_ORGANIZATION_OGS", () => new OGSDictionaryEditModel(new BaseModelDeps(), new LoadDataProxy()));
            var presenter = DomainProvider.ResolvePresenter<OGSDictionaryEditPresenter>(m_db.DataSource, "ID_SYNC_ORGANIZATION_OGS", model.Identifier);
            var view = RecordingView.Create<IOGSDictionaryEditView>(out var calls);
            presenter.Open(view, model, null);
            // Organisation 302 comes with a short name, which the assert expects in name_short.
            var organization = new DictionaryList { new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 302, ["CODE"] = "002", ["NAME"] = "Муниципальная школа 2", ["NAME_SHORT"] = "Школа 2" } };
            var ogsRow = new DictionaryList
            {
                new SerializableDictionary<string>
                {
                    // Of these values the assert expects CODE as ogs_regnum, COL2 as ogs_name,
                    // COL7 as ogs_okpo and LINK_DICTION_ROW_HISTORY as link_diction_row_history.
                    ["CODE"] = "03201", ["COL1"] = "1", ["COL2"] = "МБОУ Школа 1", ["COL3"] = "7701000001/770101001", ["COL4"] = "45000000",
                    ["COL5"] = "Бюджет города", ["COL6"] = "075", ["COL7"] = "12345678", ["LINK_DICTION_ROW"] = 91, ["LINK_DICTION_ROW_HISTORY"] = 911
                }
            };

            // a new organisation (no row given), then the OGS row of the first row of the grid
            presenter.OnValuesSelected(calls, organization, new BaseSelectModifyingContext { RelationID = "DICTIONARY_UCHR" });
            // INDEX 0 points at the first row of the grid, organisation 301, which gets the OGS
            // row.
            presenter.OnValuesSelected(calls, ogsRow, new BaseSelectModifyingContext
            {
                RelationID = "UNIDICT_SELECT",
                Current = new SerializableDictionary<string, object> { { "LINK_DICTION", 90 }, { "INDEX", 0 } }
            });
            presenter.Save(null);

            // Row 301 keeps an empty short name and gains the OGS columns; row 302 has its short
            // name and no OGS columns. Each coalesce keeps an empty field in place, since
            // concat_ws would otherwise skip a null and shift the columns.
            Assert.Equal(new[] { "301|001||03201|МБОУ Школа 1|12345678|911", "302|002|Школа 2||||" },
                await m_db.QueryAsync(@"select concat_ws('|', d.link_organization, d.organization_code, coalesce(d.name_short, ''), coalesce(d.ogs_regnum, ''),
                    coalesce(d.ogs_name, ''), coalesce(d.ogs_okpo, ''), coalesce(d.link_diction_row_history::text, '')) from dbo.ogs_organization d
                    join dbo.base_dictionary_row r on r.link = d.link where r.entity_id = 'ID_SYNC_ORGANIZATION_OGS' order by d.link_organization"));
        }

        [Fact]
        public async Task SelectionList_DeletingAnotherUsersSelectionIsRefusedAndKeepsIt()
        {
            await SeedAsync("SVOD_LIST_SELECTION", "dbo.selection_list", (3601, "S1", "Выборка по школам"));
            // Selection 3601 belongs to user 77.
            await m_db.ExecuteAsync("insert into dbo.selection_list (link, link_user) values (3601, 77)");
            // A current user who is not an administrator, so the selection of user 77 is another
            // user's.
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = false };
            var model = await ReadAsync("SVOD_LIST_SELECTION", () => new SelectionListModel(new BaseModelDeps(), new LoadDataProxy()));
            var presenter = DomainProvider.ResolvePresenter<SelectionListPresenter>(m_db.DataSource, "SVOD_LIST_SELECTION", model.Identifier);
            var view = RecordingView.Create<ISelectionListView>(out var calls);
            presenter.Open(view, model, null);

            // The row is only marked Deleted; the save decides whether it goes.
            model.Data.Select("LINK_SELECT = 3601")[0].Delete();
            presenter.Save(null);

            // The save refuses with this message instead of deleting.
            Assert.Contains(("Внимание", "Нельзя удалять выборки других пользователей."), m_box.Shown);
            // Reading NAME of a row still marked Deleted would throw, so this also requires the
            // row to be restored in model.Data with its values.
            Assert.Equal(new[] { "3601|Выборка по школам" }, model.Data.Rows.Cast<DataRow>().Select(r => r["LINK_SELECT"] + "|" + r["NAME"]));
        }

        /// <summary>Raises the view's asynchronous save as its button does and waits for it.</summary>
        static Task SaveAsync<TView>(RecordingView calls) where TView : class, IBaseSvodView
        {
            // The handlers the presenter attached are kept in RecordingView's private
            // m_properties, keyed by event name.
            var properties = (Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calls);
            // The handler is typed for IBaseSvodView, which every view used here extends.
            var handler = (AsyncViewEventHandler<IBaseSvodView, ViewEventArgs<SvodSaveResult>>)properties["event SaveEventAsync"];
            // The proxy is cast through object to TView; the save gets a fresh SvodSaveResult and
            // no cancellation.
            return handler((TView)(object)calls, new ViewEventArgs<SvodSaveResult>(new SvodSaveResult()), CancellationToken.None);
        }

        /// <summary>The desktop client the dictionary screens run in.</summary>
        sealed class Desktop : Allabex.Core.IAppEnvironment
        {
            /// <summary>
            /// The environment reports a Windows desktop client, not a web one, with the temporary
            /// folder as its data path.
            /// </summary>
            public Version AppAssemblyVersion => new Version(1, 0);
            public string ApplicationVersion => "1.0";
            public string AppDataPath => Path.GetTempPath();
            public bool IsWebApplication => false;
            public bool IsDesktopApplication => true;
            public bool IsWebSide => false;
            public Allabex.Core.ApplicationType ApplicationType => Allabex.Core.ApplicationType.Windows;
        }

        static BaseDictionaryPresenterDeps<TView, TModel> Deps<TView, TModel>(TView view, TModel model)
            where TView : Allabex.Svod.Views.UI.Dictionary.Abstract.IBaseDictionaryView where TModel : Allabex.Svod.DomainModels.Dictionary.Abstract.IDictionaryModel
        {
            // Only the view, the model, a LoadDataProxy and the Desktop environment are given; the
            // other positional dependencies are null, so their order must follow the constructor.
            return new BaseDictionaryPresenterDeps<TView, TModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, new Desktop(), null, null, null);
        }

        [Fact]
        public async Task EODSources_EachFurtherFormPickedGoesIntoACopyOfTheSourceSavedAsARecordOfItsOwn()
        {
            // Source 3801 has no form yet in eod_sources.
            await SeedAsync("EOD_SOURCES_SETTINGS", "dbo.eod_sources", (3801, "SRC", "Источник"));
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<EODSourcesDictionaryModel>(() => new EODSourcesDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // IEODSourcesSelectedView adds ISelectedView, so the recording proxy also answers the
            // calls made when values are picked.
            var view = RecordingView.Create<IEODSourcesSelectedView>(out var calls);
            var presenter = await new UiDataRunner<EODSourcesDictionaryPresenter>(() => new EODSourcesDictionaryPresenter(Deps<IEODSourcesDictionaryView, EODSourcesDictionaryModel>(view, model)))
                .OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);
            var picked = new DictionaryList
            {
                new SerializableDictionary<string> { ["CODE"] = "0503117" },
                new SerializableDictionary<string> { ["CODE"] = "0503127" }
            };

            // Current is the link 3801 of the source the forms are picked for.
            await presenter.OnValuesSelectedAsync(calls, picked, new BaseSelectModifyingContext { RelationID = "REPORT_GENERATOR", Current = 3801 });
            await SaveAsync<IEODSourcesDictionaryView>(calls);

            // As with the exclusions, 0503117 fills source 3801 and 0503127 goes into a new record
            // with code SRC.
            Assert.Equal(new[] { "3801|SRC|0503117", "SRC|0503127" },
                await m_db.QueryAsync(@"select case when r.link = 3801 then '3801|' else '' end || r.code || '|' || d.form_code from dbo.base_dictionary_row r
                    join dbo.eod_sources d on d.link = r.link where r.entity_id = 'EOD_SOURCES_SETTINGS' order by d.form_code"));
            // The view's SelectAsync call is expected after the forms are picked.
            Assert.Contains(calls.Calls, c => c.Name == "SelectAsync");
        }

        [Fact]
        public async Task CsrFilter_FormsPickedJoinTheFilterAndItsOrganisationsBecomeTheOnesPicked()
        {
            await SeedAsync("DICT_CSR_FILTER", "dbo.csr_filter", (3901, "0100", "Общегосударственные вопросы"));
            // csr_filter.sql is loaded after the seed, for the filter's organisation and budget
            // tables.
            await LoadAsync("csr_filter.sql");
            // Filter 3901 starts with form 0503117 and organisation 301, shown as "001 - Школа 1".
            await m_db.ExecuteAsync(@"delete from dbo.csr_filter_organization; delete from dbo.csr_filter_budget;
                insert into dbo.csr_filter (link, form_code, organization) values (3901, '0503117', '001 - Школа 1');
                insert into dbo.csr_filter_organization (link_csr_filter, link_organization) values (3901, 301)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryCSRFilterModel>(() => new DictionaryCSRFilterModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICT_CSR_FILTER", identifier);
            // The proxy is a CheckedRowsView, so GetCheckedRows returns the rows the test marks.
            var view = DispatchProxy.Create<IDictionaryCSRFilterView, CheckedRowsView>();
            var calls = (CheckedRowsView)(object)view;
            var presenter = await new UiDataRunner<DictionaryCSRFilterPresenter>(() => new DictionaryCSRFilterPresenter(Deps(view, model)))
                .OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);
            // The filter row is marked after the presenter has loaded model.Data, since it is
            // taken from that table.
            calls.Checked.Add(model.Data.Select("link = 3901")[0]);
            var forms = new DictionaryList { new SerializableDictionary<string> { ["CODE"] = "0503117" }, new SerializableDictionary<string> { ["CODE"] = "0503127" } };
            var organizations = new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 302, ["ORGANIZATION_CODE"] = "002", ["ORGANIZATION_NAME_SHORT"] = "Школа 2" }
            };

            // The forms picked are added to the checked filter's forms; 0503117 is already there
            // and is not repeated.
            await presenter.OnValuesSelectedAsync(calls, forms, new BaseSelectModifyingContext { RelationID = "REPORT_GENERATOR" });
            // The organisations picked replace those of the filter, and its text is built from
            // code and short name.
            await presenter.OnValuesSelectedAsync(calls, organizations, new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY" });
            await SaveAsync<IDictionaryCSRFilterView>(calls);

            // Traced: forms "0503117" plus the new "0503127" give "0503117, 0503127", and
            // organisation 302 gives "002 - Школа 2".
            Assert.Equal(new[] { "0503117, 0503127|002 - Школа 2" }, await m_db.QueryAsync("select form_code || '|' || organization from dbo.csr_filter where link = 3901"));
            // the organisation 301 not picked again is dropped
            Assert.Equal(new[] { "3901|302" }, await m_db.QueryAsync("select link_csr_filter || '|' || link_organization from dbo.csr_filter_organization"));
        }
    }
}
