/*
 * The form designer's menu commands and screens and the calculation setup are checked here. Menu
 * commands are called as static methods, and the presenters they open are read from m_opened. The
 * designer is opened by OpenReportStruct over an in-memory form row, an empty print-form table and
 * any table models given. It is then driven through raised view events, Save or OnValuesSelected.
 * Message boxes are read from m_box.Shown. Static settings such as SvodApplication.CurrentUser and
 * IsWebClient are set by the tests that need them, and IsWebClient is put back afterwards.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.CalculateOptions;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.CalculateOptions;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The form designer (031 Presenters/ReportStruct and the menu commands of Tasks/ReportStructTasks.cs) and the
    /// calculation plan (Presenters/CalculateOptions), over 031/sql (unidict.sql, unidict_item.sql, check_sums.sql,
    /// check_sum_rules_copy.sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class FormDesignerTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        /// <summary>
        /// The new-form command must open a designer with a negative link, not copied from any
        /// form, under the current user's data source, in a background frame titled for a new form.
        /// </summary>
        [Fact]
        public void NewReportStruct_OpensTheDesignerOfANewFormOverTheUsersDataSource()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The command's parent data source is checked against the test database, so the
            // current user is given it before the call.
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };

            ReportStructTasks.NewReportStruct();

            var presenter = Assert.IsType<ReportStructPresenter>(Assert.Single(m_opened));
            var identifier = (ReportStructIdentifier)presenter.Identifier;
            // The link is negative and LinkCopyFrom is null, so the designer holds a blank form of
            // its own.
            Assert.True(identifier.Link < 0);
            Assert.Null(identifier.LinkCopyFrom);
            Assert.Same(m_db.DataSource, presenter.Parent);
            var frame = (FrameContext)presenter.ViewContext;
            Assert.Equal(FrameType.Background, frame.FrameType);
            Assert.Equal("Новая форма", frame.FrameInfo.Text);
        }

        /// <summary>
        /// A form without package access is refused by both the open and the copy command: one
        /// warning each, and no presenter opened.
        /// </summary>
        [Fact]
        public void OpenAndCopyReportStruct_RefuseAFormOutsideTheLicensedPackage()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var form = new FormInfo(1, 31) { IsPackageAccess = false };

            ReportStructTasks.OpenReportStruct(form, m_db.DataSource);
            ReportStructTasks.CopyReportStruct(form);

            // Two identical warnings are shown, one per command, in call order.
            Assert.Equal(new[] { ("Внимание", ReportStructTasks.PACKAGE_NOT_SUPPORTED), ("Внимание", ReportStructTasks.PACKAGE_NOT_SUPPORTED) }, m_box.Shown);
            Assert.Empty(m_opened);
            // the form is not even looked up
            Assert.Null(form.FormCode);
        }

        /// <summary>A table of the form: its link, name, sidewall dictionary and whether it was deleted.</summary>
        static ReportTableStructModel Table(int link, string name, int? sidewallDictionLink, bool deleted = false) =>
            new ReportTableStructModel(new ReportTableStructIdentifier { FormLink = 31, TableLink = link })
            {
                TableDescription = new TableDescription { TableLink = link, Name = name, SidewallDictionLink = sidewallDictionLink, WasDeleted = deleted }
            };

        /// <summary>The designer of form 31 (F0503117) opened over its description and tables.</summary>
        ReportStructPresenter OpenReportStruct(ReportStructIdentifier identifier, out ReportStructModel model, out RecordingView calls, params ReportTableStructModel[] tables)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The FORM table has one row whose link is the identifier's link, so the designer's
            // row and its identifier agree.
            var form = new DataTable("FORM");
            form.Columns.Add("LINK_FORM", typeof(int));
            form.Columns.Add("CODE");
            form.Columns.Add("NAME");
            form.Rows.Add(identifier.Link, "F0503117", "Отчет об исполнении бюджета");
            // AcceptChanges moves the row from Added to Unchanged, so it does not count as a
            // pending insert.
            form.AcceptChanges();
            // FORM_PRINT starts empty, and the new-template event adds its row.
            var print = new DataTable("FORM_PRINT");
            print.Columns.Add("LINK_PRINT_FORM", typeof(int));
            print.Columns.Add("LINK_FORM", typeof(int));
            print.Columns.Add("TEMPLATE");
            model = new ReportStructModel(identifier) { DataSource = m_db.DataSource, TabForm = form, TabFormPrint = print };
            foreach (var table in tables)
                model.ReportTables.Add(table);
            var presenter = DomainProvider.ResolvePresenter<ReportStructPresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<IReportStructView>(out calls), model, null);
            return presenter;
        }

        /// <summary>
        /// A new print template is given the rows of each sidewall dictionary of the form's tables,
        /// once per dictionary. Deleted tables and tables without a dictionary are skipped.
        /// </summary>
        [Fact]
        public async Task ReportStruct_ANewPrintTemplateIsGivenTheRowsOfTheSidewallDictionariesOfTheFormsTables()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // Dictionaries 1601 to 1603 are replaced: 1601 gets two rows, 1602 one and 1603 one.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction in (1601, 1602, 1603);
                insert into dbo.unidict (link_diction, code, name) values (1601, 'KBK', 'КБК'), (1602, 'KOSGU', 'КОСГУ'), (1603, 'OKVED', 'ОКВЭД');
                insert into dbo.unidict_row (link_diction, code, name) values (1601, '100', 'Доходы'), (1601, '200', 'Расходы'), (1602, '211', 'Заработная плата'), (1603, '01', 'Растениеводство')");
            // two tables share the dictionary 1601; the deleted one binds 1603
            OpenReportStruct(new ReportStructIdentifier { Link = 31 }, out var model, out var calls,
                Table(3101, "Доходы", 1601), Table(3102, "Расходы", 1601), Table(3103, "Операции", 1602), Table(3104, "Источники", 1603, deleted: true), Table(3105, "Справка", null));

            // This is the event the view raises when a new print template is asked for.
            calls.Raise("LoadDataForNewTemplate", EventArgs.Empty);

            Assert.Empty(m_box.Shown);
            var created = Assert.Single(calls.Calls, c => c.Name == "CreateNewTemplate");
            // the template is made for a new print form of the form
            var printForm = Assert.Single(model.TabFormPrint.Rows.Cast<DataRow>());
            // A new print form row with a negative link is added, and that same link is the first
            // argument to CreateNewTemplate.
            Assert.True((int)printForm["LINK_PRINT_FORM"] < 0);
            Assert.Equal(printForm["LINK_PRINT_FORM"], created.Args[0]);
            // The second argument maps each dictionary link to a DataSet of its rows.
            var dictionaries = (SerializableDictionary<int, DataSet>)created.Args[1];
            // 1601 appears once though two tables bind it. 1603 is left out because its table is
            // deleted, and the table with no dictionary adds nothing.
            Assert.Equal(new[] { 1601, 1602 }, dictionaries.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "100|Доходы", "200|Расходы" }, dictionaries[1601].Tables[0].Rows.Cast<DataRow>().Select(r => r["code"] + "|" + r["name"]));
            Assert.Equal(new[] { "211" }, dictionaries[1602].Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["code"])));
        }

        /// <summary>
        /// Names that differ only in letter case count as the same. The warning names the first
        /// table, and no template or print form is made.
        /// </summary>
        [Fact]
        public void ReportStruct_TwoTablesOfOneNameStopTheTemplateBuild()
        {
            OpenReportStruct(new ReportStructIdentifier { Link = 31 }, out var model, out var calls,
                Table(3101, "Раздел 1", null), Table(3102, "РАЗДЕЛ 1", null));

            calls.Raise("LoadDataForNewTemplate", EventArgs.Empty);

            // The text has a CR LF between its two sentences and quotes the first table's name as
            // written.
            Assert.Equal(new[] { ("Внимание", "Форма [F0503117] содержит две таблицы с одинаковым наименованием - 'Раздел 1'.\r\nАвтоматическое построение шаблона невозможно") }, m_box.Shown);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "CreateNewTemplate");
            // No print-form row is added when the build stops.
            Assert.Empty(model.TabFormPrint.Rows);
        }

        /// <summary>
        /// While the form is being developed, updating the lock writes a row for the entity and the
        /// form link, and releasing it removes that row.
        /// </summary>
        [Fact]
        public async Task ReportStruct_TheLockOfAFormDevelopedIsReleasedWhenTheViewAsks()
        {
            await LoadAsync("object_lock.sql");
            await m_db.ExecuteAsync("delete from dbo.object_lock");
            OpenReportStruct(new ReportStructIdentifier { Link = 31 }, out var model, out var calls);
            // IsDevelop and EntityID are set after Open and before either event is raised.
            model.IsDevelop = true;
            model.EntityID = new Allabex.Core.Identifiers.EntityIdentifier("REPORT_STRUCT");

            calls.Raise("UpdateReportLock", EventArgs.Empty);
            // The lock row is REPORT_STRUCT|31: the model's entity id and the form's link.
            Assert.Equal(new[] { "REPORT_STRUCT|31" }, await m_db.QueryAsync("select entity_id || '|' || link from dbo.object_lock"));
            calls.Raise("ReleaseReportLock", EventArgs.Empty);

            Assert.Empty(await m_db.QueryAsync("select link from dbo.object_lock"));
        }

        /// <summary>
        /// The first save of a form copied from form 31 asks whether to copy the rules. It opens a
        /// picker over form 31's rules and copies only the rule picked to the new form, and a later
        /// save does not ask again.
        /// </summary>
        [Fact]
        public async Task ReportStruct_ACopiedFormsFirstSaveOffersTheRulesOfTheFormCopiedAndCopiesThosePicked()
        {
            await LoadAsync("check_sums.sql", "check_sum_rules_copy.sql");
            // All rules are deleted first, then form 31 gets k1 and k2.
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_rule;
                insert into dbo.check_sum_rule (link_rule, entity_id, link_form, code, name, rule) values
                    (1701, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k1', 'Строка 010', 'r010 = r020 + r030'),
                    (1702, 'CHECK_SUMS_DOCUMENT_INSIDE', 31, 'k2', 'Строка 040', 'r040 >= 0')");
            // the copy of form 31, saved as form 32
            var presenter = OpenReportStruct(new ReportStructIdentifier { Link = 32, LinkCopyFrom = 31 }, out var model, out var calls);

            // This first save of the copy shows the question.
            presenter.Save(null);

            Assert.Equal(new[] { ("Внимание", "Скопировать контрольные соотношения?") }, m_box.Shown);
            // on Yes the rules of the form copied are offered to pick
            var picker = Assert.IsType<CheckSumsSelectPresenter>(Assert.Single(m_opened));
            // The picker is built for the form copied from, 31, and lists both of its rules.
            Assert.Equal(31, ((CheckSumsSelectIdentifier)picker.Identifier).LinkForm);
            Assert.Equal(new[] { "1701|k1", "1702|k2" }, picker.SimpleModel.Rules.Rows.Cast<DataRow>().Select(r => r["LINK_RULE"] + "|" + r["CODE"]));
            Assert.Null(model.CopyLink);

            // the picker gives back the rule picked with the selection the designer began
            var current = new Dictionary<string, object> { ["LINK_FORM"] = 32, ["NAME"] = "Отчет об исполнении бюджета", ["LINK"] = 31 };
            // The picked rule 1702 comes back under the relation CHECK_SUMS_SELECT. Current
            // carries the new form's link 32 and its name, and LINK 31, the form copied from.
            presenter.OnValuesSelected(calls, new DictionaryList { new Dictionary<string, object> { ["LINK_RULE"] = 1702 } },
                new BaseSelectModifyingContext { RelationID = "CHECK_SUMS_SELECT", Current = current });

            // Rule 1702 is copied to form 32 with its code, name and rule text, and 1701 is not
            // copied.
            Assert.Equal(new[] { "k2|Строка 040|r040 >= 0" }, await m_db.QueryAsync("select code || '|' || name || '|' || rule from dbo.check_sum_rule where link_form = 32"));
            // Form 31 keeps both of its rules, so copying does not move them.
            Assert.Equal(2, (await m_db.QueryAsync("select link_rule from dbo.check_sum_rule where link_form = 31")).Count);
            // The last message names the form by the NAME given in Current.
            Assert.Equal(("Внимание", "Правила успешно скопированы в форму Отчет об исполнении бюджета"), m_box.Shown.Last());

            // the offer is made once
            m_box.Shown.Clear();
            // A second save must not ask again.
            presenter.Save(null);
            Assert.Empty(m_box.Shown);
        }

        /// <summary>
        /// Setting dictionary 1801 as a table's sidewall appends one sidewall column per dictionary
        /// column, in the dictionary's ord order, after the data columns.
        /// </summary>
        [Fact]
        public async Task ReportTableStruct_ASidewallSetGivesTheTableAColumnForEachColumnOfTheDictionary()
        {
            await LoadAsync("unidict.sql");
            // Dictionary 1801 has NAME with ord 1 and CODE with ord 0. They are seeded out of
            // order, so the resulting order can only come from ord.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 1801;
                insert into dbo.unidict (link_diction, code, name) values (1801, 'KBK_SIDEWALL', 'КБК');
                insert into dbo.unidict_col (link_diction, code, name, ord) values (1801, 'NAME', 'Наименование', 1), (1801, 'CODE', 'Код', 0)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ReportTableStructIdentifier { FormLink = 31, TableLink = 3101 };
            var model = new ReportTableStructModel(identifier)
            {
                DataSource = m_db.DataSource,
                TableDescription = new TableDescription { TableLink = 3101, Name = "Доходы" },
                Columns = new List<ColumnDescription> { new ColumnDescription { Name = "Сумма", IsData = true, Order = 1 } }
            };
            var presenter = DomainProvider.ResolvePresenter<ReportTableStructPresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<IReportTableStructView>(out var calls), model, null);

            calls.Raise("SetSidewall", new SetTableSidewallEventArgs { SidewallDictionLink = 1801 });

            Assert.Empty(m_box.Shown);
            Assert.Equal(1801, model.TableDescription.SidewallDictionLink);
            // Worked through: the data column keeps order 1, CODE (ord 0) gets order 2 and NAME
            // (ord 1) gets order 3. Each sidewall column is marked as such and named by its
            // dictionary column's name.
            Assert.Equal(new[] { "Сумма|False|1", "Код|True|2", "Наименование|True|3" }, model.Columns.Select(c => c.Name + "|" + c.IsSidewall + "|" + c.Order));
            // The DictionColOrderSidewall of each sidewall column holds its dictionary ord: 0 for
            // CODE, 1 for NAME.
            Assert.Equal(new byte[] { 0, 1 }, model.Columns.Where(c => c.IsSidewall).Select(c => c.DictionColOrderSidewall));
            Assert.Contains(calls.Calls, c => c.Name == "AfterSetSidewall");
        }

        /// <summary>
        /// The calculation setup command opens the setup screen. Opening each of its three tabs
        /// opens, in the container given, the rule groups, the form options list or the address
        /// book, each a child of the setup.
        /// </summary>
        [Fact]
        public void CalculationPlan_TheMenuOpensTheSetupWhoseTabsOpenTheRuleGroupsTheFormsOptionsAndTheAddressBook()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // IsWebClient is static. It is forced to false for the command and put back in
            // finally, so a failing call does not leave it changed for later tests.
            var web = SvodApplication.IsWebClient;
            SvodApplication.IsWebClient = false;
            try
            {
                NavigatorTasks.CalculateFormOptSettings(m_db.DataSource, "CALCULATE_SETUP");
            }
            finally
            {
                SvodApplication.IsWebClient = web;
            }
            // The command opens one presenter, the setup, under the data source passed.
            var setup = Assert.IsType<CalculateSetupPresenter>(Assert.Single(m_opened));
            Assert.Same(m_db.DataSource, setup.Parent);
            // The test opens the setup itself, on a new model over the test database.
            setup.Open(RecordingView.Create<ICalculateSetupView>(out var calls), new CalculateSetupModel { DataSource = m_db.DataSource }, null);
            // m_opened is emptied so that only the presenters the tabs open are counted next.
            m_opened.Clear();
            // Opening the setup subscribes a handler to the view's OpenTab event. The recording
            // view records the add_OpenTab call with that delegate as its argument.
            var openTab = (Delegate)Assert.Single(calls.Calls, c => c.Name == "add_OpenTab").Args[0];
            var tabs = new[] { RecordingView.Create<IHostContainer>(out _), RecordingView.Create<IHostContainer>(out _), RecordingView.Create<IHostContainer>(out _) };

            // The handler is invoked with tab index 0, 1 and 2 and a container for each.
            for (var tab = 0; tab < tabs.Length; tab++)
                openTab.DynamicInvoke(tab, tabs[tab]);

            Assert.Collection(m_opened,
                p => Assert.IsType<CalculateRuleGroupPresenter>(p),
                p => Assert.IsType<CalculateFormOptListPresenter>(p),
                p => Assert.IsType<CalculateAddrBookPresenter>(p));
            // Each tab presenter is placed in the container passed for its tab.
            Assert.Equal(tabs, m_opened.Select(p => ((HostContainerContext)p.ViewContext).HostContainer));
            // Every tab presenter has the setup as its parent.
            Assert.All(m_opened, p => Assert.Same(setup, p.Parent));
        }
    }
}
