/*
 * Opens the planner list, the regulations-dates dictionary and the control-sum rules screen over
 * seeded data, each through its model and a presenter on a RecordingView. The tests then act as
 * the user would: they select values, raise view events or save, and check the model tables or the
 * database. The regulations-dates tests share one setup that seeds two dates and opens the screen.
 * Their selections go to OnValuesSelected with the date row being edited, and Save(null) writes
 * them. One test installs a queued synchronization context to see that the view reads the tables
 * only after the background load posts back.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Planner;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The lists that read columns of their own (031 Presenters/Planner/PlannerListPresenter over planner.sql,
    /// Presenters/Dictionary/SystemDictions/DictionaryRegulationsDatePresenter over regulations_date.sql) and the
    /// control-sum rules written with the column names the screens give them (check_sums.sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class PlannerRegulationsTests(SvodDatabase db) : SvodScreens(db, answers: false)
    {
        [Fact]
        public async Task PlannerList_ShowsTheTasksWithTheirLinkTiming()
        {
            await LoadAsync("base_dictionary.sql", "planner.sql");
            // Two timings are inserted in link order, 1301 then 1302.
            await m_db.ExecuteAsync(@"delete from dbo.timing;
                insert into dbo.timing (link_timing, code, name) values (1301, 'Q1', 'Квартальная отчетность'), (1302, 'M1', 'Месячная отчетность')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<PlannerListModel>(() => new PlannerListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<PlannerListPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IPlannerListView>(out var calls);
            presenter.Open(view, model, null);

            // The rows come back 1302 before 1301, in the order of their codes M1, Q1, not in
            // insertion or ascending link order.
            Assert.Equal(new[] { "1302|M1|Месячная отчетность", "1301|Q1|Квартальная отчетность" },
                model.Data.Rows.Cast<DataRow>().Select(r => r["LINK_TIMING"] + "|" + r["CODE"] + "|" + r["NAME"]));
            // the task of a link is found among the rows as the list's operations look it up
            Assert.Equal("Квартальная отчетность", model.Data.Select("LINK_TIMING=1301")[0]["NAME"]);
        }

        /// <summary>
        /// The dates 1401 (forms 31 and 32, PPP codes of the organisations 301 and 303) and 1402 (none), opened; the form 33 has
        /// the attributes 21 and 22.
        /// </summary>
        async Task<(DictionaryRegulationsDatePresenter Presenter, DictionaryRegulationsDateModel Model, RecordingView Calls)> OpenRegulationsDatesAsync()
        {
            await LoadAsync("base_dictionary.sql", "report_svod_settings.sql", "form_task_attributes.sql", "regulations_date.sql");
            // Date 1401 has its regulations_date row, two forms (31 as 0503117, 32 as 0503127) and
            // PPP codes 101 and 103 for organisations 301 and 303. Date 1402 has only its
            // dictionary row. Form 33 belongs to no date, and its attributes 21 and 22 are what
            // picking it should bring along.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_REGULATIONS_DATE';
                delete from dbo.regulations_date; delete from dbo.regulations_date_form; delete from dbo.regulations_date_ppp;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values
                    (1401, 'DICTIONARY_REGULATIONS_DATE', '10', 'До 10 числа'), (1402, 'DICTIONARY_REGULATIONS_DATE', '20', 'До 20 числа');
                insert into dbo.regulations_date (link, form_list, ppp, org_type, budget_code) values (1401, '0503117, 0503127', '101,103', '03', '01');
                insert into dbo.regulations_date_form (form_row_link, link_up, link_form, code, name) values
                    (14011, 1401, 31, '0503117', 'Отчет об исполнении бюджета'), (14012, 1401, 32, '0503127', 'Отчет главного распорядителя');
                insert into dbo.regulations_date_ppp (link_up, link_organization, link_budget, code) values (1401, 301, 1, '101'), (1401, 303, 1, '103');
                delete from dbo.svod_attribute; delete from dbo.report_form_attribute;
                insert into dbo.svod_attribute (link_attribute, code, name) values (21, 'VB', 'Вид бюджета'), (22, 'UR', 'Уровень');
                insert into dbo.report_form_attribute (link_form, link_attribute) values (33, 21), (33, 22)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryRegulationsDateModel>(() => new DictionaryRegulationsDateModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryRegulationsDatePresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IDictionaryRegulationsDateView>(out var calls);
            presenter.Open(view, model, null);
            return (presenter, model, calls);
        }

        [Fact]
        public async Task RegulationsDates_ShowADatesFormsAndBudgetLevels()
        {
            var (_, model, _) = await OpenRegulationsDatesAsync();

            // 1402 has no regulations_date row, so its FORM_LIST and BUDGET_CODE are DBNull, which
            // concatenates as an empty string and gives "20||".
            Assert.Equal(new[] { "10|0503117, 0503127|01", "20||" },
                model.Data.Rows.Cast<DataRow>().Select(r => r["CODE"] + "|" + r["FORM_LIST"] + "|" + r["BUDGET_CODE"]));
            // The forms are kept apart in the model's Forms table and tied to their date through
            // LINK_UP.
            Assert.Equal(new[] { "0503117", "0503127" }, model.Forms.Select("LINK_UP = 1401").Select(r => Convert.ToString(r["CODE"])));
        }

        [Fact]
        public async Task RegulationsDates_OrganisationsPickedAreSavedWithTheirPppCodesAndBudgets()
        {
            var (presenter, model, calls) = await OpenRegulationsDatesAsync();
            var record = model.GetRowByLink(1401);
            // Picked are 301, with the values it already has, and the new 302; 303, present
            // before, is left out.
            var picked = new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 301, ["LINK_BUDGET"] = 1, ["PPP"] = "101", ["ORGANIZATION_TYPE_CODE"] = "03", ["BUDGET_CODE"] = "01" },
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 302, ["LINK_BUDGET"] = 2, ["PPP"] = "102", ["ORGANIZATION_TYPE_CODE"] = "04", ["BUDGET_CODE"] = "02" }
            };

            // RelationID names the key column of the picked rows, and Current is the date row they
            // apply to.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "LINK_ORGANIZATION", Current = record });
            presenter.Save(null);

            // the organisation 303 not picked again is dropped, 302 is added
            Assert.Equal(new[] { "301|1|101", "302|2|102" },
                await m_db.QueryAsync("select link_organization || '|' || link_budget || '|' || code from dbo.regulations_date_ppp where link_up = 1401 order by link_organization"));
            // Worked values: ppp was '101,103', org_type '03' and budget_code '01'. Each is
            // rebuilt as the comma-joined list over the picked organisations in order: 101,102,
            // then 03,04, then 01,02.
            Assert.Equal(new[] { "101,102|03,04|01,02" },
                await m_db.QueryAsync("select ppp || '|' || org_type || '|' || budget_code from dbo.regulations_date where link = 1401"));
        }

        [Fact]
        public async Task RegulationsDates_AFormPickedJoinsTheDatesFormListAndIsSavedWithItsAttributes()
        {
            var (presenter, model, calls) = await OpenRegulationsDatesAsync();
            var picked = new DictionaryList { new SerializableDictionary<string> { ["LINK_FORM"] = 33, ["CODE"] = "0503151", ["NAME"] = "Отчет по поступлениям" } };

            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "LINK_FORM", Current = model.GetRowByLink(1401) });
            presenter.Save(null);

            // The new form's code is appended to the text list with the same ', ' separator as the
            // existing entries.
            Assert.Equal(new[] { "0503117, 0503127, 0503151" }, await m_db.QueryAsync("select form_list from dbo.regulations_date where link = 1401"));
            // Both attributes of form 33, 21 and 22, are stored with their names against the new
            // form row.
            Assert.Equal(new[] { "0503151|21|Вид бюджета", "0503151|22|Уровень" },
                await m_db.QueryAsync(@"select f.code || '|' || a.link_attribute || '|' || a.name from dbo.regulations_date_form f
                    join dbo.regulations_date_form_attribute a on a.form_row_link = f.form_row_link where f.link_up = 1401 order by a.link_attribute"));
        }

        /// <summary>The user-interface thread's context: what is posted to it waits until the test runs it.</summary>
        sealed class QueuedContext : SynchronizationContext
        {
            /// <summary>
            /// Posted callbacks are queued instead of run, and BlockingCollection lets the test
            /// wait for one with a timeout; Send is not overridden and so still runs its callback
            /// at once.
            /// </summary>
            public readonly System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback Callback, object State)> Posted = new();

            public override void Post(SendOrPostCallback d, object state) => Posted.Add((d, state));
        }

        [Fact]
        public async Task RegulationsDates_AFormPickedIsShownOnlyOnceItsAttributesAreLoaded()
        {
            var (presenter, model, calls) = await OpenRegulationsDatesAsync();
            var picked = new DictionaryList { new SerializableDictionary<string> { ["LINK_FORM"] = 33, ["CODE"] = "0503151", ["NAME"] = "Отчет по поступлениям" } };
            var ui = new QueuedContext();
            // The context is installed before the selection, so the completion of the background
            // load is posted to this queue.
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "LINK_FORM", Current = model.GetRowByLink(1401) });

                // the attributes load in the background: the view does not read the tables while they are filled
                Assert.DoesNotContain(calls.Calls, c => c.Name == "Select");
                // The test waits up to 10 seconds for the posted completion and then runs it on
                // the test's thread, standing in for the user-interface thread's message loop.
                Assert.True(ui.Posted.TryTake(out var completed, 10000));
                completed.Callback(completed.State);
            }
            finally
            {
                // The context is reset even on failure, so later tests do not post to a queue that
                // nobody drains.
                SynchronizationContext.SetSynchronizationContext(null);
            }

            // Only after the callback ran does the view read the tables, exactly once, and the
            // model then holds both attribute rows of form 0503151.
            Assert.Single(calls.Calls, c => c.Name == "Select");
            Assert.Equal(2, model.FormAttributes.Select("FORM_CODE = '0503151'").Length);
        }

        [Fact]
        public async Task CheckSums_ChangedRulesWrittenUnderTheScreensColumnNamesAreReadBack()
        {
            await LoadAsync("check_sums.sql");
            // Two rules of form 31 under CHECK_SUMS_DOCUMENT_INSIDE; only 1502 is changed below.
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_rule; delete from dbo.check_sum_group;
                insert into dbo.check_sum_rule (link_rule, entity_id, link_form, code, name, rule) values
                    (1501, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k1', 'Строка 010', 'r010 = r020'), (1502, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k2', 'Строка 040', 'r040 = 0')");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new CheckSumsModel { DataSource = m_db.DataSource, OutcomeIdentifier = new CheckSumsIdentifier("CHECK_SUMS_DOCUMENT_INSIDE", "Контрольные соотношения", 31) };
            model.ReadRules(null);
            var presenter = DomainProvider.ResolvePresenter<CheckSumsPresenter>(m_db.DataSource, model.OutcomeIdentifier);
            var view = RecordingView.Create<ScreenTests.ICheckSumsImportView>(out var calls);
            presenter.Open(view, model, null);
            // the rules' changes as the screen names their columns
            var changes = new DataTable("RULES");
            // The change table carries only LINK_RULE, NAME and RULE, so CODE must come from the
            // stored row.
            changes.Columns.Add("LINK_RULE", typeof(int));
            changes.Columns.Add("NAME", typeof(string));
            changes.Columns.Add("RULE", typeof(string));
            changes.Rows.Add(1502, "Строка 040 & 050", "r040 >= r050");

            // CHANGE_RULES gets the links of the rules to change and, in Additional, the table of
            // their new values.
            calls.Raise("GroupOperation", new GroupOperationArgs { Code = "CHANGE_RULES", Links = new List<int> { 1502 }, Additional = changes });

            // Reading again from the database shows the change was written, not just kept on
            // screen: 1502 keeps code k2 and takes the new name and rule, while 1501 is unchanged.
            model.ReadRules(null);
            Assert.Equal(new[] { "1501|k1|Строка 010|r010 = r020", "1502|k2|Строка 040 & 050|r040 >= r050" },
                model.Outcome.Data.Tables["RULES"].Rows.Cast<DataRow>().Select(r => r["LINK_RULE"] + "|" + r["CODE"] + "|" + r["NAME"] + "|" + r["RULE"]));
        }
    }
}
