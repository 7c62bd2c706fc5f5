/*
 * Tests the control-sum rule screens against a database seeded inside each test.
 * OpenCheckSumsAsync fills the rule, group and group-link tables, reads the rules into a
 * CheckSumsModel and opens the resolved presenter on a recording view. Each test then raises a
 * view event by name and checks the resulting rows with SQL. The mass edit raises two
 * GroupOperation codes in order on the same view: the first returns the picked rules and the
 * second sends back the edited copy. The last test seeds rules of one form, opens the
 * form-designer presenter, picks two rules and expects copies under another form plus a message.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.ReportStruct;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The control-sum rules beyond their list (031 Presenters/CheckSums: the mass edit of the rules, the moves of
    /// rules between groups, the deletion of groups) and the copy of rules in the form designer (Presenters/ReportStruct),
    /// over 031/sql/check_sums.sql and check_sum_rules_copy.sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class CheckSumsTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>The list of the rules between documents with three rules, groups 910 (rules 901, 902) and 911 (rule 903).</summary>
        async Task<(CheckSumsPresenter Presenter, RecordingView Calls)> OpenCheckSumsAsync()
        {
            // The deletes clear any rule and group rows already in the shared database, so the
            // lists and counts asserted by the tests hold only these three rules and two groups.
            await LoadAsync("check_sums.sql");
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_rule; delete from dbo.check_sum_group;
                insert into dbo.check_sum_rule (link_rule, entity_id, code, name, rule) values
                    (901, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'r1', 'Итог', 'a = b'), (902, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'r2', 'Остаток', 'c = d'),
                    (903, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'r3', 'Сверка', 'e = f');
                insert into dbo.check_sum_group (link_group, entity_id, code, name) values
                    (910, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'g1', 'Первая'), (911, 'CHECK_SUMS_BETWEEN_DOCUMENT', 'g2', 'Вторая');
                insert into dbo.check_sum_group_rule values (910, 901), (910, 902), (911, 903)");
            // Clears any synchronization context, so awaited work inside the model and presenter
            // is not posted to a context that the test never runs.
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new CheckSumsModel { DataSource = m_db.DataSource, OutcomeIdentifier = new CheckSumsIdentifier("CHECK_SUMS_BETWEEN_DOCUMENT", "Контрольные соотношения", null) };
            // The rules are read before Open, so the presenter starts with the three seeded rules
            // already in its model.
            model.ReadRules(null);
            var presenter = DomainProvider.ResolvePresenter<CheckSumsPresenter>(m_db.DataSource, model.OutcomeIdentifier);
            // The view is a proxy of the import view interface; calls records each call made on it
            // and lets the test raise the view's events by name.
            var view = RecordingView.Create<ScreenTests.ICheckSumsImportView>(out var calls);
            presenter.Open(view, model, null);
            return (presenter, calls);
        }

        [Fact]
        public async Task CheckSums_MassEditShowsThePickedRulesAndWritesTheirChangedColumns()
        {
            var (_, calls) = await OpenCheckSumsAsync();

            // the view asks for the rules picked, and gets them back to edit
            calls.Raise("GroupOperation", new GroupOperationArgs { Code = "GET_RULES_DATA", Links = new List<int> { 901, 902 } });
            // Assert.Single requires exactly one AfterGroupOperation call; its first argument
            // carries a DataSet whose RULES table holds only the two picked rules.
            var shown = (GroupOperationArgs)Assert.Single(calls.Calls, c => c.Name == "AfterGroupOperation").Args[0];
            var rules = ((DataSet)shown.Data).Tables["RULES"];
            Assert.Equal(new[] { "901|r1|Итог", "902|r2|Остаток" },
                rules.Rows.Cast<DataRow>().Select(r => r["LINK_RULE"] + "|" + r["CODE"] + "|" + r["NAME"]));

            // the names the user changed are sent back as they were edited
            var changes = rules.Copy();
            // The RULE column is dropped from the changes, and the query below still finds every
            // rule text unchanged, so the save is expected to write only the columns the change
            // table carries.
            changes.Columns.Remove(changes.Columns["RULE"]);
            changes.Rows[0]["NAME"] = "Итог по разделу";
            changes.Rows[1]["NAME"] = "Остаток на конец";
            // Data passes the set as it was shown and Additional the edited copy, both for links
            // 901 and 902.
            calls.Raise("GroupOperation", new GroupOperationArgs { Code = "CHANGE_RULES", Links = new List<int> { 901, 902 }, Data = shown.Data, Additional = changes });

            // Rule 903 was not picked and keeps its name; 901 and 902 get the new names while
            // their codes and rule texts stay.
            Assert.Equal(new[] { "901|r1|Итог по разделу|a = b", "902|r2|Остаток на конец|c = d", "903|r3|Сверка|e = f" },
                await m_db.QueryAsync("select link_rule || '|' || code || '|' || name || '|' || rule from dbo.check_sum_rule order by link_rule"));
            // the list is read again after the change
            Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
        }

        [Fact]
        public async Task CheckSums_MovingRulesTakesThemOutOfTheirOtherGroups()
        {
            var (_, calls) = await OpenCheckSumsAsync();

            // IsCopy false asks for a move of rule 902 into group 911.
            calls.Raise("TransferRules", new TransferCheckSumsRulesEventArgs { GroupLink = 911, RuleLinks = new[] { 902 }, IsCopy = false });

            // Before the move the links are 910|901, 910|902 and 911|903; the move drops 910|902
            // and adds 911|902.
            Assert.Equal(new[] { "910|901", "911|902", "911|903" },
                await m_db.QueryAsync("select link_group || '|' || link_rule from dbo.check_sum_group_rule order by link_group, link_rule"));
        }

        [Fact]
        public async Task CheckSums_CopyingRulesLeavesThemInTheirGroups()
        {
            var (_, calls) = await OpenCheckSumsAsync();

            // IsCopy true asks for the same transfer as a copy.
            calls.Raise("TransferRules", new TransferCheckSumsRulesEventArgs { GroupLink = 911, RuleLinks = new[] { 902 }, IsCopy = true });

            // The copy keeps 910|902 and adds 911|902, so there are four links instead of three.
            Assert.Equal(new[] { "910|901", "910|902", "911|902", "911|903" },
                await m_db.QueryAsync("select link_group || '|' || link_rule from dbo.check_sum_group_rule order by link_group, link_rule"));
        }

        [Fact]
        public async Task CheckSums_DeletingAGroupKeepsItsRules()
        {
            var (_, calls) = await OpenCheckSumsAsync();

            // Group 910 holds rules 901 and 902.
            calls.Raise("DeleteKSGroup", new DeleteKSGroupEventArgs { GroupLinks = new List<int> { 910 } });

            Assert.Equal(new[] { "911" }, await m_db.QueryAsync("select link_group from dbo.check_sum_group order by link_group"));
            // Both links of group 910 go with it, leaving only the link of group 911.
            Assert.Equal(new[] { "911|903" }, await m_db.QueryAsync("select link_group || '|' || link_rule from dbo.check_sum_group_rule"));
            // The rules themselves stay: 901 and 902 lose their group but all three rows remain.
            Assert.Equal(3, (await m_db.QueryAsync("select link_rule from dbo.check_sum_rule")).Count);
        }

        [Fact]
        public async Task ReportStruct_CopiesThePickedRulesIntoTheFormAndSaysSo()
        {
            // check_sum_rules_copy.sql is loaded on top of check_sums.sql for the copy of rules
            // between forms.
            await LoadAsync("check_sums.sql", "check_sum_rules_copy.sql");
            // Three rules of form 31 are the source; none exists yet under form 32.
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_rule;
                insert into dbo.check_sum_rule (link_rule, entity_id, link_form, code, name, rule) values
                    (921, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k1', 'Строка 010', 'r010 = r020 + r030'),
                    (922, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k2', 'Строка 040', 'r040 >= 0'),
                    (923, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k3', 'Строка 050', 'r050 >= 0')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // ModelProvider builds the model with the given factory and resolves it for the data
            // source and identifier.
            var model = new ModelProvider<ReportStructDictionaryModel>(() => new ReportStructDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            var presenter = DomainProvider.ResolvePresenter<ReportStructDictionaryPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IReportStructDictionaryView>(out var calls);
            presenter.Open(view, model, null);
            // Rules 921 and 923 are picked and 922 is left out.
            var picked = new DictionaryList
            {
                new Dictionary<string, object> { ["LINK_RULE"] = 921 },
                new Dictionary<string, object> { ["LINK_RULE"] = 923 }
            };
            // The copies are expected under link_form 32, the LINK_FORM value and not LINK, and
            // NAME appears in the message shown afterwards.
            var current = new Dictionary<string, object> { ["LINK"] = 31, ["LINK_FORM"] = 32, ["NAME"] = "Форма 0503317" };

            // OnValuesSelected is called directly, as the rule dialog's result would reach it,
            // with CHECK_SUMS_SELECT telling the presenter which selection the values come from.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = ReportStructDictionaryViewSelectRelations.CHECK_SUMS_SELECT, Current = current });

            // Only k1 and k3 are copied, each with its code, name and rule text.
            Assert.Equal(new[] { "k1|Строка 010|r010 = r020 + r030", "k3|Строка 050|r050 >= 0" },
                await m_db.QueryAsync("select code || '|' || name || '|' || rule from dbo.check_sum_rule where link_form = 32 order by code"));
            // The source form keeps all three of its rules.
            Assert.Equal(3, (await m_db.QueryAsync("select link_rule from dbo.check_sum_rule where link_form = 31")).Count);
            Assert.Contains(("Внимание", "Правила успешно скопированы в форму Форма 0503317"), m_box.Shown);
        }
    }
}
