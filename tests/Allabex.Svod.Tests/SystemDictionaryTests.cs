/*
 * Drives system dictionary screens through their presenters over the class database. The tests
 * check the rows saved, the rows changed in memory, the view calls made and the screens opened.
 * Each test loads the scripts it needs, reseeds the tables it touches, resolves the model through
 * ModelProvider and the presenter through DomainProvider, and opens the presenter on a recording
 * view. It then raises a pick, an event or a background operation. Because the base class keeps
 * opened presenters, any screen a command opens lands in m_opened instead of being shown, and
 * questions go to m_box. Both hooks are static, so the ChooseBox collection keeps these tests from
 * running in parallel.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The system dictionaries of 031 (Presenters/Dictionary/SystemDictions, Heat, the group and column
    /// choice screens), opened as the program opens them over the schema their models read (031/sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class SystemDictionaryTests : SvodScreens
    {
        /// <summary>
        /// keepsOpened registers the extender that records opened presenters. answers stays true,
        /// so m_box is set.
        /// </summary>
        public SystemDictionaryTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        [Fact]
        public async Task HeatRelCalcOrg_TheOrganisationPickedForALinkIsSavedWithIt()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // Link 3411 already has organisation 3401. Link 3412 has none and is the row the pick
            // fills.
            await m_db.ExecuteAsync(@"delete from dbo.heat_rel_calc_org; delete from dbo.base_dictionary_row where entity_id = 'HEAT_REL_CALC_ORG';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3411, 'HEAT_REL_CALC_ORG', '1', 'Т-1'), (3412, 'HEAT_REL_CALC_ORG', '2', 'Т-2');
                insert into dbo.heat_rel_calc_org (link, code_calc, link_organization, code_organization, name_organization, begin_date) values
                    (3411, 'Т-1', 3401, '101', 'Теплосеть', '2020-01-01'), (3412, 'Т-2', null, null, null, '2021-01-01')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The model comes from ModelProvider under the entity id HEAT_REL_CALC_ORG, the same
            // id the presenter is resolved with.
            var model = new ModelProvider<DictionaryHeatRelCalcOrgModel>(() => new DictionaryHeatRelCalcOrgModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "HEAT_REL_CALC_ORG", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatRelCalcOrgPresenter>(m_db.DataSource, "HEAT_REL_CALC_ORG", identifier);
            var view = RecordingView.Create<IDictionaryHeatRelCalcOrgView>(out var calls);
            presenter.Open(view, model, null);

            // the second row of the grid gets the organisation, shown by its short name
            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 3402, ["CODE"] = "102", ["NAME"] = "МУП Котельная N 2", ["NAME_SHORT"] = "Котельная" }
            }, new BaseSelectModifyingContext { RelationID = "DICTIONARY_UCHR", Current = 1 });
            // Save writes the grid's changes to the database, and the query below reads them back.
            presenter.Save(null);

            // 3411 stays as seeded. 3412 gets link 3402, code 102 and, as name_organization, the
            // picked NAME_SHORT "Котельная" instead of the full NAME. begin_date goes through
            // to_char, so the text does not depend on the server's date style.
            Assert.Equal(new[] { "3411|Т-1|3401|101|Теплосеть|2020-01-01", "3412|Т-2|3402|102|Котельная|2021-01-01" },
                await m_db.QueryAsync("select link || '|' || code_calc || '|' || link_organization || '|' || code_organization || '|' || name_organization || '|' || to_char(begin_date, 'YYYY-MM-DD') from dbo.heat_rel_calc_org order by link"));
            // The presenter also called Select on the view at least once.
            Assert.Contains(calls.Calls, c => c.Name == "Select");
        }

        [Fact]
        public void DictionaryGroup_ExportOpensTheExportOfTheCheckedItemsOfTheEntity()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // No scripts are loaded. The model is set up directly with its data source and entity
            // id instead of through ModelProvider.
            var model = new DictionaryGroupModel { DataSource = m_db.DataSource, EntityID = new Allabex.Core.Identifiers.EntityIdentifier("DICTIONARY_FORM_GROUP") };
            var presenter = DomainProvider.ResolvePresenter<DictionaryGroupPresenter>(m_db.DataSource);
            var view = RecordingView.Create<IDictionaryGroupView>(out var calls);
            presenter.Open(view, model, null);

            // Raises the view's Export event as if items 3501 and 3503 were checked.
            calls.Raise("Export", new BaseSvodExportEventArgs { CheckedItems = new List<int> { 3501, 3503 } });

            // Exactly one presenter was recorded, the export screen, so opening the group screen
            // itself added nothing to m_opened.
            var export = Assert.IsType<Allabex.Svod.DomainPresenters.Presenters.EOD.BaseDictionaryExportPresenter2>(Assert.Single(m_opened));
            var identifier = Assert.IsType<BaseDictionaryExportIdentifier2>(export.Identifier);
            Assert.Equal("DICTIONARY_FORM_GROUP", identifier.EntityID);
            // The export identifier carries the entity id and the checked links in their order.
            Assert.Equal(new[] { 3501, 3503 }, identifier.Links);
        }

        [Fact]
        public async Task DictOrgReq_PickingADictionaryGivesARequisiteWithNoTypeTheTypeOneAndClearsItsColumn()
        {
            await LoadAsync("base_dictionary.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictOrgReqModel>(() => new DictOrgReqModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_ORG_REQ", identifier);
            var presenter = DomainProvider.ResolvePresenter<DictOrgReqPresenter>(m_db.DataSource, "DICTIONARY_ORG_REQ", identifier);
            var view = RecordingView.Create<IDictRegOrqView>(out var calls);
            presenter.Open(view, model, null);
            // the requisites as the list shows them: one with no type, one of type 2, each bound to a column of another dictionary
            var requisites = new DataTable();
            requisites.Columns.Add("TYPE_DATA", typeof(int));
            requisites.Columns.Add("LINK_DICTION", typeof(int));
            requisites.Columns.Add("DICTION_COL_ORDER", typeof(int));
            // A null passed to Rows.Add is stored as DBNull, which gives the requisite with no
            // type.
            var untyped = requisites.Rows.Add(null, 3601, 2);
            var typed = requisites.Rows.Add(2, 3601, 3);
            var picked = new DictionaryList { new SerializableDictionary<string> { ["LINK_DICTION"] = 3602 } };

            // Here Current is the DataRow itself, not a row index, and each pick changes the row
            // it is given.
            presenter.OnValuesSelected(view, picked, new BaseSelectModifyingContext { RelationID = "ATTRIBUTE_UNIDICT_TREE", Current = untyped });
            presenter.OnValuesSelected(view, picked, new BaseSelectModifyingContext { RelationID = "ATTRIBUTE_UNIDICT_TREE", Current = typed });

            // The untyped row gets type 1 and the typed row keeps 2. Both now point at dictionary
            // 3602, and DICTION_COL_ORDER becomes DBNull in each.
            Assert.Equal(new object[] { 1, 3602, DBNull.Value }, untyped.ItemArray);
            Assert.Equal(new object[] { 2, 3602, DBNull.Value }, typed.ItemArray);
            // One Select call on the view per pick.
            Assert.Equal(2, calls.Calls.Count(c => c.Name == "Select"));
        }

        [Fact]
        public async Task DictionaryNPAForm6_7_243N_TheBudgetPickedIsGivenToEveryRowChecked()
        {
            await LoadAsync("base_dictionary.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryNPAForm6_7_243NModel>(() => new DictionaryNPAForm6_7_243NModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_NPA_FORM_6_7_243N", identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryNPAForm6_7_243NPresenter>(m_db.DataSource, "DICTIONARY_NPA_FORM_6_7_243N", identifier);
            // DispatchProxy.Create returns the interface type, so the proxy is cast through object
            // to its class to reach the Checked list that the test fills with rows.
            var view = System.Reflection.DispatchProxy.Create<IDictionaryNPAForm6_7_243NView, DictionaryColumnsTests.CheckedRowsView>();
            var calls = (DictionaryColumnsTests.CheckedRowsView)(object)view;
            presenter.Open(view, model, null);
            var acts = new DataTable();
            // Columns added without a type hold strings, which is why the expected values are "5"
            // and "3701" instead of numbers.
            foreach (var column in new[] { "LINK_BUDGET", "NPA_BUDGET", "LINK_ORGANIZATION", "NPA_ORGANIZATION" })
                acts.Columns.Add(column);
            calls.Checked.Add(acts.Rows.Add(null, null, null, null));
            // The second row already has another budget and organisation, and the pick overwrites
            // them as well.
            calls.Checked.Add(acts.Rows.Add(7, "[02] Бюджет района", 8, "[002] Школа 2"));

            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет субъекта", ["LINK_ORGANIZATION"] = 3701, ["ORGANIZATION_CODE"] = "010", ["ORGANIZATION_NAME"] = "Финансовое управление" }
            }, new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY" });

            // Each checked row gets the budget and organisation links plus a "[code] name" text.
            // BUDGET_CODE 01 with BUDGET_NAME "Бюджет субъекта" gives "[01] Бюджет субъекта".
            Assert.All(acts.Rows.Cast<DataRow>(), row => Assert.Equal(new object[] { "5", "[01] Бюджет субъекта", "3701", "[010] Финансовое управление" }, row.ItemArray));
        }

        [Fact]
        public async Task FormReglament_TheOrganisationsPickedFillTheRowAndACopyOfItEachAndAreSaved()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // One dictionary row, 3911, with form 0503737 and no organisation yet.
            await m_db.ExecuteAsync(@"delete from dbo.form_reglament; delete from dbo.base_dictionary_row where entity_id = 'SVOD_DICT_FORM_REGLAMENT';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3911, 'SVOD_DICT_FORM_REGLAMENT', '1', 'Квартальная');
                insert into dbo.form_reglament (link, form_code) values (3911, '0503737')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryFormReglamentModel>(() => new DictionaryFormReglamentModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_DICT_FORM_REGLAMENT", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryFormReglamentPresenter>(m_db.DataSource, "SVOD_DICT_FORM_REGLAMENT", identifier);
            var view = RecordingView.Create<IDictionaryFormReglamentView>(out var calls);
            presenter.Open(view, model, null);

            // Two organisations are picked for row 3911. The expected result is the row filled
            // with the first and another row, with the same name and form code, filled with the
            // second.
            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 3901, ["ORGANIZATION_CODE"] = "001", ["ORGANIZATION_NAME_SHORT"] = "Школа 1", ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет района" },
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 3902, ["ORGANIZATION_CODE"] = "002", ["ORGANIZATION_NAME_SHORT"] = "Школа 2", ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет района" }
            }, new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY", Current = 3911 });
            presenter.Save(null);

            // Ordered by link_organization, so 3901 comes first whatever link the copy received.
            // Organisation and budget are stored as "code - name", using the short name for the
            // organisation: 001 with Школа 1 gives "001 - Школа 1".
            Assert.Equal(new[] { "Квартальная|0503737|3901|001 - Школа 1|5|01 - Бюджет района", "Квартальная|0503737|3902|002 - Школа 2|5|01 - Бюджет района" },
                await m_db.QueryAsync(@"select r.name || '|' || d.form_code || '|' || d.link_organization || '|' || d.organization || '|' || d.link_budget || '|' || d.budget
                    from dbo.base_dictionary_row r join dbo.form_reglament d on d.link = r.link where r.entity_id = 'SVOD_DICT_FORM_REGLAMENT' order by d.link_organization"));
            Assert.Contains(calls.Calls, c => c.Name == "Select");
        }

        [Fact]
        public async Task FormReglament_TheBudgetHierarchyPickListsTheTreeOfTheVersionAskedAndTheNodePickedIsSaved()
        {
            // Loads the organisation, user and budget tree scripts in addition to the dictionary
            // ones.
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql", "org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql");
            // Seeds two tree versions: 3941 with school 3931 under budget 39, and the later 3942
            // with school 3932. "order" is quoted because it is a reserved word in SQL.
            await m_db.ExecuteAsync(@"delete from dbo.form_reglament; delete from dbo.base_dictionary_row where entity_id = 'SVOD_DICT_FORM_REGLAMENT';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3921, 'SVOD_DICT_FORM_REGLAMENT', '1', 'Годовая');
                insert into dbo.form_reglament (link, form_code) values (3921, '0503737');
                delete from dbo.budget_hierarchy; delete from dbo.budget_tree_history; delete from dbo.budget where link_budget = 39;
                delete from dbo.organization where link_organization in (3931, 3932);
                insert into dbo.budget (link_budget, code, name) values (39, '03', 'Бюджет города');
                insert into dbo.organization (link_organization, code, name, name_short) values (3931, '031', 'Школа № 31', 'Школа 31'), (3932, '032', 'Школа № 32', 'Школа 32');
                insert into dbo.budget_tree_history (link_history, date) values (3941, '2020-01-01'), (3942, '2021-01-01');
                insert into dbo.budget_hierarchy (link_budget_hierarchy, link_history, link_parent, ""order"", type, link_budget, link_organization) values
                    (39411, 3941, null, 0, 0, 39, null), (39412, 3941, 39411, 0, 1, 39, 3931), (39421, 3942, null, 0, 0, 39, null), (39422, 3942, 39421, 0, 1, 39, 3932)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryFormReglamentModel>(() => new DictionaryFormReglamentModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_DICT_FORM_REGLAMENT", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryFormReglamentPresenter>(m_db.DataSource, "SVOD_DICT_FORM_REGLAMENT", identifier);
            var view = RecordingView.Create<IDictionaryFormReglamentView>(out _);
            presenter.Open(view, model, null);

            // the pick opens the tree on the model made for it; the host reads it (today's version: 3942) and opens its view
            presenter.OnValuesSelecting(new SelectingViewEventArgs("BUDGET_HIERARCHY", null));
            var picker = Assert.IsType<BudgetHierarchyPresenter>(Assert.Single(m_opened));
            var tree = Assert.IsType<BudgetHierarchyModel>(picker.SimpleModel);
            // The test plays the host here: it loads the picker's model with the picker's
            // identifier and opens the picker on a recording view.
            await tree.ReloadAsync(picker.Identifier);
            picker.Open(RecordingView.Create<IBudgetHierarchyView>(out var pickerCalls), tree, null);
            // With no version asked for, the tree holds the root and school rows of version 3942.
            Assert.Equal(new[] { "39421", "39422" }, tree.Outcome.Data.Tables[0].Rows.Cast<DataRow>().Select(r => r["LINK_BUDGET_HIERARCHY"].ToString()));

            // the view asks for the tree of 1 June 2020 (version 3941); its school is picked
            pickerCalls.Raise("LoadBudgetTree", new OpenBudgetHierarchyTreeEventArgs { Version = new DateTime(2020, 6, 1) });
            // In the reloaded tree only the school node has an int LINK_ORGANIZATION; the root's
            // is DBNull. Single therefore finds node 39412, which holds school 3931.
            var node = tree.Outcome.Data.Tables[0].Rows.Cast<DataRow>().Single(r => r["LINK_ORGANIZATION"] is int);
            var picked = new SerializableDictionary<string>();
            // The keys are the column names in upper case, the same form as the picks in the other
            // tests of this class.
            foreach (DataColumn column in node.Table.Columns)
                picked[column.ColumnName.ToUpperInvariant()] = node[column];
            presenter.OnValuesSelected(view, new DictionaryList { picked }, new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY", Current = 3921 });
            presenter.Save(null);

            // Only row 3921 is read. It holds school 3931 from the earlier version, not 3932, with
            // texts in the form "code - short name".
            Assert.Equal(new[] { "3931|031 - Школа 31|39|03 - Бюджет города" },
                await m_db.QueryAsync("select link_organization || '|' || organization || '|' || link_budget || '|' || budget from dbo.form_reglament where link = 3921"));
        }

        /// <summary>The calculations of the heat tariffs opened, with the links of the calculations to the organisations of 3801 (in force) and 3802 (ended).</summary>
        async Task<(DictionaryHeatCalcPresenter Presenter, RecordingView Calls)> OpenHeatCalcAsync()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "dictionary_columns.sql");
            // Seeds two calculations: 3811, linked to organisation 3801 with no end date, and
            // 3812, linked to 3802 with an end date set.
            await m_db.ExecuteAsync(@"delete from dbo.heat_rel_calc_org; delete from dbo.base_dictionary_row where entity_id = 'HEAT_REL_CALC_ORG'; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (3801, '101', 'Теплосеть'), (3802, '102', 'Котельная');
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3811, 'HEAT_REL_CALC_ORG', '1', 'Т-1 Теплосеть'), (3812, 'HEAT_REL_CALC_ORG', '2', 'Т-2 Котельная');
                insert into dbo.heat_rel_calc_org (link, code_calc, link_organization, begin_date, end_date) values
                    (3811, 'Т-1', 3801, '2020-01-01', null), (3812, 'Т-2', 3802, '2020-01-01', '2021-12-31')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // Unlike the heat link and form rules tests, the model is not reloaded before Open.
            var model = new ModelProvider<DictionaryHeatCalcModel>(() => new DictionaryHeatCalcModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_HEAT_CALC", identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatCalcPresenter>(m_db.DataSource, "DICTIONARY_HEAT_CALC", identifier);
            var view = RecordingView.Create<IDictionaryHeatCalcView>(out var calls);
            presenter.Open(view, model, null);
            // Drops anything recorded while opening, so the tests see only what their own
            // operation opens.
            m_opened.Clear();
            return (presenter, calls);
        }

        [Fact]
        public async Task HeatCalc_FindOrgOpensTheOrganisationTheCalculationIsLinkedToNow()
        {
            var (presenter, _) = await OpenHeatCalcAsync();

            // FIND_ORG runs with the grid filter Т-1, the code_calc of link 3811, which has no end
            // date.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "FIND_ORG", Additional = new Dictionary<string, object> { ["GRID_FILTER"] = "Т-1" } });

            Assert.Empty(m_box.Shown);
            var organization = Assert.IsType<OrganizationPresenter>(Assert.Single(m_opened));
            // The organisation screen's identifier points at 3801, the organisation of link 3811.
            Assert.Equal(3801, ((OrganizationIdentifier)organization.Identifier).Link);
        }

        [Fact]
        public async Task HeatCalc_FindOrgOfACalculationWhoseLinkHasEndedSaysTheOrganisationIsNotFound()
        {
            var (presenter, _) = await OpenHeatCalcAsync();

            // Т-2 is the code_calc of link 3812, which carries an end date.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "FIND_ORG", Additional = new Dictionary<string, object> { ["GRID_FILTER"] = "Т-2" } });

            Assert.Equal(new[] { ("Внимание", "Не удалось найти организацию") }, m_box.Shown);
            // Nothing is opened when the organisation is not found.
            Assert.Empty(m_opened);
        }
    }
}
