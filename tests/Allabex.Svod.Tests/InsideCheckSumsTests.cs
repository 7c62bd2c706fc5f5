/*
 * Opens the check sums rules screen the way the report form list's "inside KS" command opens it,
 * then drives group commands on it and checks the database or the list's view. OpenInsideKSAsync
 * is the shared setup for every test: it seeds rules and groups, raises the command on the list
 * and builds the rules model from the opened presenter. It returns the presenter, the model and
 * the recording of the rules view. Each test closes the rules presenter in finally, whatever the
 * asserts do.
 */
using System.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Generator;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Generator;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Report;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The screens of 031's Presenters/CheckSums, Selection, Schedule and EOD opened as the program's commands open them.</summary>
    [Collection("ChooseBox")]
    public class InsideCheckSumsTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        /// <summary>
        /// The core ModelProvider creates an instance of T by type, and the generic provider binds
        /// it to the data source with no entity name and the given identifier.
        /// </summary>
        T ResolveModel<T>(object identifier) where T : class =>
            new ModelProvider<T>(() => (T)ModelProvider.ResolveModel(typeof(T))).ResolveModel(m_db.DataSource, null, identifier);

        /// <summary>
        /// The rules inside the form 31 (921; 922 is of form 32, 923 between documents; group 915 of form 31 holds 921) opened by the form
        /// list's "inside KS" command, on the model the host makes of the entity the opener names (the relation) and the identifier it passes.
        /// </summary>
        async Task<(CheckSumsPresenter Presenter, CheckSumsModel Model, RecordingView Calls)> OpenInsideKSAsync()
        {
            await LoadAsync("base_dictionary.sql", "report_forms.sql", "check_sums.sql");
            // The check sum tables are emptied first so that each test starts from the same three
            // rules, one group and one link.
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_group_rule; delete from dbo.check_sum_rule; delete from dbo.check_sum_group;
                insert into dbo.check_sum_rule (link_rule, entity_id, link_form, code, name, rule) values
                    (921, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k1', 'Строка 010', 'r010 = r020'), (922, 'CHECK_SUMS_DOCUMENT_INSIDE', 32, 'k2', 'Строка 040', 'r040 >= 0'),
                    (923, 'CHECK_SUMS_BETWEEN_DOCUMENT', 31, 'm1', 'Сверка', 'a = b');
                insert into dbo.check_sum_group (link_group, entity_id, link_form, code, name) values (915, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'g1', 'Раздел 1');
                insert into dbo.check_sum_group_rule values (915, 921)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var list = Assert.IsType<ReportFormListPresenter>(DomainProvider.ResolvePresenter(typeof(ReportFormListPresenter), m_db.DataSource, identifier));
            var listModel = ResolveModel<ReportFormListModel>(identifier);
            listModel.Build(null);
            list.Open(RecordingView.Create<ReportScreensTests.IReportFormListTestView>(out var listCalls), listModel, null);
            // Presenters opened while the list was set up are dropped, so Assert.Single below sees
            // only what OpenInsideKS opens.
            m_opened.Clear();

            listCalls.Raise("OpenInsideKS", new OpenInsideKSEventArgs { FormLink = 31, FormCode = "F0503117" });

            var rules = Assert.IsType<CheckSumsPresenter>(Assert.Single(m_opened));
            // The model is built by hand from the presenter's RelationID as its entity and the
            // presenter's identifier as its outcome identifier, before ReadRules fills it.
            var model = new CheckSumsModel { DataSource = m_db.DataSource, EntityID = new EntityIdentifier(rules.RelationID), OutcomeIdentifier = (CheckSumsIdentifier)rules.Identifier };
            model.ReadRules(null);
            rules.Open(RecordingView.Create<ScreenTests.ICheckSumsImportView>(out var calls), model, null);
            // Emptied again so that each test sees only the presenters its own command opens.
            m_opened.Clear();
            return (rules, model, calls);
        }

        [Fact]
        public async Task FormList_InsideKSOpensTheRulesAndGroupsOfThePickedForm()
        {
            var (rules, model, _) = await OpenInsideKSAsync();
            try
            {
                // Only rows of the inside entity and of form 31 may appear in the rules and groups
                // tables.
                Assert.Equal(new[] { "921|k1" }, model.Outcome.Data.Tables["RULES"].Rows.Cast<DataRow>().Select(r => r["LINK_RULE"] + "|" + r["CODE"]));
                Assert.Equal(new[] { "915|g1" }, model.Outcome.Data.Tables["GROUPS"].Rows.Cast<DataRow>().Select(r => r["LINK_GROUP"] + "|" + r["CODE"]));
            }
            finally
            {
                rules.Close();
            }
        }

        [Fact]
        public async Task CheckSums_ANewGroupOfTheInsideListIsWrittenOfItsKindAndForm()
        {
            var (rules, _, calls) = await OpenInsideKSAsync();
            try
            {
                var values = new DataTable();
                values.Columns.Add("CODE");
                values.Columns.Add("NAME");
                values.Rows.Add("g2", "Раздел 2");

                // GroupLink 0 asks for a new group, and its values give only code and name.
                calls.Raise("ModifyKSGroup", new ModifyKSGroupEventArgs { GroupLink = 0, Data = values.Rows[0] });

                Assert.Empty(m_box.Shown);
                // The entity and form of the new row come from the open list, not from the event's
                // values.
                Assert.Equal(new[] { "CHECK_SUMS_DOCUMENT_INSIDE|31|g1", "CHECK_SUMS_DOCUMENT_INSIDE|31|g2" },
                    await m_db.QueryAsync("select entity_id || '|' || link_form || '|' || code from dbo.check_sum_group order by code"));
            }
            finally
            {
                rules.Close();
            }
        }

        [Fact]
        public async Task CheckSums_ACopiedGroupWithItsRulesIsWrittenOnTheNextSave()
        {
            var (rules, _, calls) = await OpenInsideKSAsync();
            try
            {
                // CopyRules set to true makes the copy take over the group's rule links as well.
                calls.Raise("CopyKSGroup", new ModifyKSGroupEventArgs { GroupLink = 915, Code = "g1c", CopyRules = true });
                // The copy reaches the database only through this save.
                rules.Save(null);

                Assert.Empty(m_box.Shown);
                // The copy g1c must be linked to the same rule 921 as its source group g1.
                Assert.Equal(new[] { "g1|921", "g1c|921" },
                    await m_db.QueryAsync("select g.code || '|' || r.link_rule from dbo.check_sum_group g join dbo.check_sum_group_rule r on r.link_group = g.link_group order by g.code"));
            }
            finally
            {
                rules.Close();
            }
        }

        [Fact]
        public async Task CheckSums_ARowsSpreadsheetEditOfAGroupSavedReloadsTheOpenListOfItsForm()
        {
            var (rules, _, calls) = await OpenInsideKSAsync();
            try
            {
                // The command opens the spreadsheet editor of rows for group 915 as a separate
                // presenter.
                calls.Raise("OnExcelEditR", new TransferCheckSumsRulesEventArgs { GroupLink = 915 });

                var editor = Assert.IsType<CheckSumsExcelEditRPresenter>(Assert.Single(m_opened));
                var identifier = (CheckSumsExcelEditRIdentifier)editor.Identifier;
                editor.Open(RecordingView.Create<ICheckSumsExcelEditRView>(out _), new CheckSumsExcelEditRModel(identifier) { DataSource = m_db.DataSource }, null);
                // The rules view's earlier calls are cleared, so the next assert sees only calls
                // caused by the editor's save.
                calls.Calls.Clear();

                editor.Save(null);

                Assert.Empty(m_box.Shown);
                // Saving the editor must make the open rules list refresh its view.
                Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
            }
            finally
            {
                rules.Close();
            }
        }
    }
}
