/*
 * Opens dictionaries that keep columns in their own tables beside dbo.base_dictionary_row, and
 * feeds each a picked value the way the screen's picker would. The test then saves where needed
 * and reads the joined rows back from the database. SeedAndReadAsync is the common start: it loads
 * the schema, clears the entity's records and its own table, inserts the given records and returns
 * a model that has already read them. The presenter is then resolved with that model's identifier
 * and opened on a RecordingView. Two tests cover screens opened from another screen (an order's
 * card and its group picker), and the last one runs the task that renders a budget-tree node's
 * details as HTML into the view.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Xunit;
using SvodTasks = Allabex.Svod.DomainPresenters.Tasks.Tasks;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// Dictionaries whose screens read and write columns of their own beside the generic records (031/sql/dictionary_columns.sql),
    /// opened as the program opens them, a value picked as the screen's code does, saved and the database checked; and the menu
    /// command that shows a node of the tree of organisations and budgets (org_egrul.sql's dbo.get_dict_organizations).
    /// </summary>
    [Collection("ChooseBox")]
    public class DictionaryPickedValuesTests : SvodScreens
    {
        public DictionaryPickedValuesTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        /// <summary>The records of <paramref name="entity"/> (link, code, name) read by its model, after the entity's records and <paramref name="ownTable"/> are cleared.</summary>
        async Task<TModel> SeedAndReadAsync<TModel>(string entity, string ownTable, Func<TModel> create, params (int Link, string Code, string Name)[] records)
            where TModel : BaseDictionaryModel
        {
            // Loads the shared dictionary schema, the heat tables and the per-dictionary columns;
            // every model used here reads from them.
            await LoadAsync("base_dictionary.sql", "heat.sql", "dictionary_columns.sql");
            // Clears the own table completely and the base records of this entity only, so rows
            // from earlier runs cannot join to the new links.
            await m_db.ExecuteAsync($"delete from {ownTable}; delete from dbo.base_dictionary_row where entity_id = '{entity}'");
            // Each (link, code, name) tuple becomes one base record of the entity; an empty list
            // leaves the entity with no records.
            foreach (var record in records)
                await m_db.ExecuteAsync($"insert into dbo.base_dictionary_row (link, entity_id, code, name) values ({record.Link}, '{entity}', '{record.Code}', '{record.Name}')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The caller's factory builds the concrete model, and ModelProvider resolves it for
            // the data source, entity and a fresh identifier.
            var model = new ModelProvider<TModel>(create).ResolveModel(m_db.DataSource, entity, identifier);
            // The model holds the seeded records before it is returned, so callers can open a
            // presenter over it at once.
            await model.ReloadAsync(identifier);
            // Screens opened by earlier tests or by the load are dropped, so a later
            // Assert.Single(m_opened) counts only what the test's own command opened.
            m_opened.Clear();
            return model;
        }

        /// <summary>
        /// Picking an organisation for a calculation must save the organisation's link, code, INN
        /// and name into dbo.heat_calc for that calculation only.
        /// </summary>
        [Fact]
        public async Task HeatCalc_TheOrganisationPickedForACalculationIsSavedWithItsInnAndName()
        {
            var model = await SeedAndReadAsync("DICTIONARY_HEAT_CALC", "dbo.heat_calc", () => new DictionaryHeatCalcModel(new BaseModelDeps(), new LoadDataProxy()),
                (4101, "Т-1", "Расчёт 1"), (4102, "Т-2", "Расчёт 2"));
            // The presenter is resolved with the model's own identifier, so presenter and model
            // refer to the same dictionary instance.
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatCalcPresenter>(m_db.DataSource, "DICTIONARY_HEAT_CALC", model.Identifier);
            var view = RecordingView.Create<IDictionaryHeatCalcView>(out var calls);
            presenter.Open(view, model, null);

            // the second row of the grid gets the organisation
            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 4111, ["CODE"] = "101", ["INN"] = "7701000001", ["NAME"] = "Теплосеть" }
            }, new BaseSelectModifyingContext { RelationID = "DICTIONARY_UCHR", Current = 1 });
            // Nothing reaches dbo.heat_calc until Save runs.
            presenter.Save(null);

            // The inner join returns only records that got a dbo.heat_calc row: calculation 4102,
            // which Current = 1 pointed at, gets organisation 4111. Calculation 4101 gets none.
            Assert.Equal(new[] { "4102|Т-2|4111|101|7701000001|Теплосеть" },
                await m_db.QueryAsync("select r.link || '|' || r.code || '|' || d.link_organization || '|' || d.code_org || '|' || d.inn || '|' || d.name_org from dbo.base_dictionary_row r join dbo.heat_calc d on d.link = r.link"));
            // After a pick the presenter must call Select on the view.
            Assert.Contains(calls.Calls, c => c.Name == "Select");
        }

        /// <summary>
        /// Picking a calculation for a link record must store the calculation's link, code, tariff
        /// code and name in dbo.heat_rel_calc_mo.
        /// </summary>
        [Fact]
        public async Task HeatRelCalcMO_TheCalculationPickedIsSavedWithItsTariffAndName()
        {
            var model = await SeedAndReadAsync("HEAT_REL_CALC_MO", "dbo.heat_rel_calc_mo", () => new DictionaryHeatRelCalcMOModel(new BaseModelDeps(), new LoadDataProxy()),
                (4201, "1", "Связь 1"));
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatRelCalcMOPresenter>(m_db.DataSource, "HEAT_REL_CALC_MO", model.Identifier);
            var view = RecordingView.Create<IDictionaryHeatRelCalcMOView>(out var calls);
            presenter.Open(view, model, null);

            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_DICTION_ROW"] = 4101, ["CODE"] = "Т-1", ["CODE_TARIF"] = "ТЭ", ["NAME"] = "Расчёт 1" }
            }, new BaseSelectModifyingContext { RelationID = "DICTIONARY_HEAT_CALC", Current = 0 });
            // Save writes the picked values into the dictionary's own table.
            presenter.Save(null);

            // Record 4201 gets LINK_DICTION_ROW 4101 as link_calc, with the code 'Т-1', tariff
            // 'ТЭ' and name 'Расчёт 1' taken from the pick.
            Assert.Equal(new[] { "4201|4101|Т-1|ТЭ|Расчёт 1" },
                await m_db.QueryAsync("select link || '|' || link_calc || '|' || code_calc || '|' || code_tarif || '|' || name_calc from dbo.heat_rel_calc_mo"));
        }

        /// <summary>
        /// Picking an order under the "NumberNew" relation must fill only the chain's new-order
        /// fields and leave the old-order fields empty.
        /// </summary>
        [Fact]
        public async Task HeatPrikazChain_TheNewOrderPickedIsSavedWithItsNumberAndDate()
        {
            var model = await SeedAndReadAsync("DICTIONARY_HEAT_PRIKAZ_CHAIN", "dbo.heat_prikaz_chain", () => new DictionaryHeatPrikazChainModel(new BaseModelDeps(), new LoadDataProxy()),
                (4301, "1", "Цепочка 1"));
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatPrikazChainPresenter>(m_db.DataSource, "DICTIONARY_HEAT_PRIKAZ_CHAIN", model.Identifier);
            var view = RecordingView.Create<IDictionaryHeatPrikazChainView>(out var calls);
            presenter.Open(view, model, null);

            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_PRIKAZ"] = 4311, ["NUMBER"] = "15-т", ["DATE"] = new DateTime(2024, 3, 1) }
            }, new BaseSelectModifyingContext { RelationID = "NumberNew", Current = 0 });
            // The chain's own row is written only by this Save.
            presenter.Save(null);

            // concat_ws would drop nulls, so coalesce turns the empty old link and old number into
            // '' to keep their places. The expected value therefore ends in two separators, and
            // DATE 2024-03-01 is printed through to_char as '2024-03-01'.
            Assert.Equal(new[] { "4301|4311|15-т|2024-03-01||" },
                await m_db.QueryAsync("select concat_ws('|', link, link_prikaz_new, number_new, to_char(date_new, 'YYYY-MM-DD'), coalesce(link_prikaz_old::text, ''), coalesce(number_old, '')) from dbo.heat_prikaz_chain"));
        }

        /// <summary>
        /// Editing an order from the list must open its card, titled with the number stored in
        /// dbo.heat_prikaz, not the base record's code.
        /// </summary>
        [Fact]
        public async Task HeatPrikaz_EditingAnOrderOpensItsCardTitledWithItsNumber()
        {
            var model = await SeedAndReadAsync("DICTIONARY_HEAT_PRIKAZ", "dbo.heat_prikaz", () => new DictionaryHeatPrikazModel(new BaseModelDeps(), new LoadDataProxy()),
                (4401, "22", "Приказ о тарифах"));
            // The order's own row is inserted after SeedAndReadAsync has cleared dbo.heat_prikaz,
            // so the model reads again to see it.
            await m_db.ExecuteAsync("insert into dbo.heat_prikaz (link_prikaz, number, date) values (4401, '22-т', '2024-05-01')");
            await model.ReloadAsync(model.Identifier);
            // The list is opened in a plain window frame; this test checks only the title of the
            // card opened from it.
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatPrikazPresenter>(m_db.DataSource, "DICTIONARY_HEAT_PRIKAZ", model.Identifier,
                new FrameContext(FrameType.Window));
            presenter.Open(RecordingView.Create<IDictionaryHeatPrikazView>(out _), model, null);

            // Only the link is given, so the card must find the order by link 4401.
            presenter.TryEditRecord(new EditBaseDictionaryEntityArgs { Link = 4401 });

            var card = Assert.IsType<DictionaryHeatPrikazEditPresenter>(Assert.Single(m_opened));
            // The base code is '22' but the stored number is '22-т'; the expected title 'Приказ
            // №22-т' proves the number column is used.
            Assert.Equal("Приказ №22-т", ((FrameContext)card.ViewContext).FrameInfo.Text);
        }

        /// <summary>
        /// Asking the order card to pick its group must open the order-group dictionary; no
        /// database seeding is needed because only the opened screen is checked.
        /// </summary>
        [Fact]
        public void HeatPrikazEdit_TheGroupOfAnOrderIsPickedFromTheOrderGroups()
        {
            // Cleared by hand because this test does not go through SeedAndReadAsync.
            m_opened.Clear();
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatPrikazEditPresenter>(m_db.DataSource, new HeatPrikazIdentifier { LinkPrikaz = 4401 });

            // "PRIKAZ_GROUP" is the field being picked; the null second argument carries no
            // current value.
            presenter.OnValuesSelecting(new SelectingViewEventArgs("PRIKAZ_GROUP", null));

            Assert.IsType<DictionaryHeatPrikazGroupPresenter>(Assert.Single(m_opened));
        }

        /// <summary>
        /// Picking an act's type must write it to dbo.npa_form_6_7 at once, with no Save call, and
        /// leave the row unchanged in the model.
        /// </summary>
        [Fact]
        public async Task NPAForm6_7_TheTypePickedForAnActIsSavedAtOnce()
        {
            var model = await SeedAndReadAsync("DICTIONARY_NPA_FORM_6_7", "dbo.npa_form_6_7", () => new DictionaryNPAForm_6_7_Model(new BaseModelDeps(), new LoadDataProxy()),
                (4501, "7-ОЗ", "Закон о бюджете"));
            var presenter = DomainProvider.ResolvePresenter<DictionaryNPAForm_6_7_Presenter>(m_db.DataSource, "DICTIONARY_NPA_FORM_6_7", model.Identifier);
            presenter.Open(RecordingView.Create<IDictionaryNPAForm_6_7_View>(out _), model, null);

            // No view is passed, and Current is the model's first DataRow itself rather than a
            // grid index.
            presenter.OnValuesSelected(null, new DictionaryList { new SerializableDictionary<string> { ["CODE"] = "02", ["COL1"] = "Закон субъекта" } },
                new BaseSelectModifyingContext { RelationID = "UNIDICT_SELECT", Current = model.Data.Rows[0] });

            // The pick's CODE becomes npa_type and COL1 becomes npa_type_string for record 4501,
            // without any Save.
            Assert.Equal(new[] { "4501|02|Закон субъекта" }, await m_db.QueryAsync("select link || '|' || npa_type || '|' || npa_type_string from dbo.npa_form_6_7"));
            // Unchanged shows the model accepted the row after writing it, so a later Save has
            // nothing left to write.
            Assert.Equal(DataRowState.Unchanged, model.Data.Rows[0].RowState);
        }

        /// <summary>
        /// A second pick with a different code but the same name must still be written: the stored
        /// type moves from '02' to '03'.
        /// </summary>
        [Fact]
        public async Task NPAForm6_7_ATypeOfAnotherCodeButTheSameNameIsSavedToo()
        {
            var model = await SeedAndReadAsync("DICTIONARY_NPA_FORM_6_7", "dbo.npa_form_6_7", () => new DictionaryNPAForm_6_7_Model(new BaseModelDeps(), new LoadDataProxy()),
                (4501, "7-ОЗ", "Закон о бюджете"));
            var presenter = DomainProvider.ResolvePresenter<DictionaryNPAForm_6_7_Presenter>(m_db.DataSource, "DICTIONARY_NPA_FORM_6_7", model.Identifier);
            presenter.Open(RecordingView.Create<IDictionaryNPAForm_6_7_View>(out _), model, null);
            // Both picks share one context, so both target record 4501.
            var context = new BaseSelectModifyingContext { RelationID = "UNIDICT_SELECT", Current = model.Data.Rows[0] };

            presenter.OnValuesSelected(null, new DictionaryList { new SerializableDictionary<string> { ["CODE"] = "02", ["COL1"] = "Закон субъекта" } }, context);
            presenter.OnValuesSelected(null, new DictionaryList { new SerializableDictionary<string> { ["CODE"] = "03", ["COL1"] = "Закон субъекта" } }, context);

            // One row with '03' shows the second pick replaced the first instead of adding a row
            // or being skipped.
            Assert.Equal(new[] { "4501|03|Закон субъекта" }, await m_db.QueryAsync("select link || '|' || npa_type || '|' || npa_type_string from dbo.npa_form_6_7"));
        }

        /// <summary>
        /// Picking a column for a requisite must store its order, and the save must also store
        /// type_data as 1.
        /// </summary>
        [Fact]
        public async Task DictOrgReq_TheColumnPickedForARequisiteIsSavedWithTheTypeOne()
        {
            var model = await SeedAndReadAsync("DICTIONARY_ORG_REQ", "dbo.dict_org_req", () => new DictOrgReqModel(new BaseModelDeps(), new LoadDataProxy()),
                (4601, "OKVED", "Вид деятельности"));
            // The requisite already points at universal dictionary 4611; the pick below supplies
            // only the column order.
            await m_db.ExecuteAsync("insert into dbo.dict_org_req (link, link_diction) values (4601, 4611)");
            // The model reads again so it holds the seeded link_diction before the pick is
            // applied.
            await model.ReloadAsync(model.Identifier);
            var presenter = DomainProvider.ResolvePresenter<DictOrgReqPresenter>(m_db.DataSource, "DICTIONARY_ORG_REQ", model.Identifier);
            var view = RecordingView.Create<IDictRegOrqView>(out _);
            presenter.Open(view, model, null);

            presenter.OnValuesSelected(view, new DictionaryList { new SerializableDictionary<string> { ["DICTION_COL_ORDER"] = 2 } },
                new BaseSelectModifyingContext { RelationID = "ATTRIBUTE_UNIDICT_COLUMN", Current = model.Data.Rows[0] });
            // Save writes the picked column order together with the existing link_diction.
            presenter.Save(null);

            // Record 4601 must come back with type_data 1, link_diction 4611 unchanged and
            // diction_col_order 2 from the pick.
            Assert.Equal(new[] { "4601|1|4611|2" }, await m_db.QueryAsync("select link || '|' || type_data || '|' || link_diction || '|' || diction_col_order from dbo.dict_org_req"));
        }

        /// <summary>
        /// Showing a node of the budget tree must render an HTML protocol holding the budget's name
        /// and the organisation's codes and dates, with no message box.
        /// </summary>
        [Fact]
        public async Task ShowBudgetTreeNodeInfo_ShowsTheCodesAndDatesOfTheOrganisation()
        {
            await LoadAsync("org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql");
            // Both the budget and the organisation are deleted before they are inserted, so the
            // node is the same on every run.
            await m_db.ExecuteAsync(@"delete from dbo.budget where link_budget = 4701; delete from dbo.organization where link_organization = 4702;
                insert into dbo.budget (link_budget, code, name) values (4701, '47', 'Бюджет округа');
                insert into dbo.organization (link_organization, code, name, inn, kpp, code_eb, code_oktmo, kbp, code_okved, date_begin, date_end)
                values (4702, '470', 'Школа 47', '7701000047', '770101001', '03470', '45301000', '910', '85.14', '2019-02-01', '2030-12-31')");
            SynchronizationContext.SetSynchronizationContext(null);
            var view = RecordingView.Create<IBaseSvodView>(out var calls);
            // The outcome info is recorded too; the data source it carries is the only place the
            // database reaches the task, since the task's own arguments do not include it.
            var outcome = RecordingView.Create<Allabex.Core.DomainModels.IOutcomeInfo>(out _);
            outcome.DataSource = m_db.DataSource;
            view.OutcomeInfo = outcome;

            // The task gets the view, the budget link 4701, the organisation link 4702 and the
            // node's caption.
            SvodTasks.ShowBudgetTreeNodeInfo(view, 4701, 4702, "Узел");

            Assert.Empty(m_box.Shown);
            // ShowHtmlProtocol must be called exactly once, and its first argument is the HTML
            // text.
            var html = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
            // Each expected value must appear in the HTML. The dates are printed day first, so
            // '2019-02-01' must appear as '01.02.2019' and '2030-12-31' as '31.12.2030'.
            foreach (var value in new[] { "Бюджет округа", "Школа 47", "7701000047", "45301000", "770101001", "910", "85.14", "01.02.2019", "31.12.2030", "03470" })
                Assert.Contains(value, html);
        }
    }
}
