/*
 * Tests the budget views for task settings, closing days, import, scanning, access and extra
 * attributes. Each test builds its outcome data in memory, draws the view, then reads the view's
 * private controls back through reflection. Every test calls Application.Init first. Some resolve
 * the view through ViewProvider after registering the assembly that holds CheckDocILView; the rest
 * construct the view directly. Tests that need an application context install a bare TestContext
 * only when none is set, so a context set earlier is kept. Field reaches fields declared on base
 * classes too, and Gate builds the navigation nodes that PrimaryImageView's tool checks take.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainControllers.Models.EOD;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.MonoViews.UI.EOD;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Core.Collections;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Meta.MonoViews.KSControls;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's settings, closing-days and import views, found by their view contracts as 061's start-up registers them.
    public class BudgetTaskViewsTests
    {
        [Fact]
        public void ReportExportViewShowsThePackagesAndTakesTheChosenReports()
        {
            // A read-only task shows its packages joined line by line; the reports chosen become the settings' rows.
            Application.Init();
            // Registering the assembly that holds CheckDocILView is what lets ResolveView find an
            // implementation of the contract on the next line.
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<IReportExportTaskView>();
            var settings = new ReportExportTaskSettings();
            // The two packages are keyed 1 and 2, and the test expects only their names to appear
            // in the editor.
            settings.ReportExport.Add(1, "Баланс");
            settings.ReportExport.Add(2, "Отчет о доходах");

            // ReadOnlySettings set here is what the test expects to turn into a read-only reports
            // editor.
            view.Draw(new TaskSettingsViewState { Settings = settings, ReadOnlySettings = true });
            // One available report, link 5 and name Форма 1, is chosen after Draw, and the row
            // lands in the very settings object Draw was given.
            view.SetReports(new List<Dictionary<string, object>> { new Dictionary<string, object> { { "link", 5 }, { "name", "Форма 1" } } });
            var reports = (MonoTextEditor)Field(view, "uteReports");

            // The names are joined by a semicolon plus CRLF, with no separator after the last:
            // Баланс, then ";\r\n", then Отчет о доходах.
            Assert.Equal("Баланс;\r\nОтчет о доходах", reports.Text);
            Assert.True(reports.ReadOnly);
            // Exactly one data row is expected: the chosen report's link 5 and name sit among a
            // leading 0 and two empty strings.
            Assert.Equal(new object[] { 0, 5, "", "Форма 1", "" }, settings.ReportData.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void CurrencySettingsViewShowsTheCurrenciesAndEditsTheProxy()
        {
            Application.Init();
            // The view is built directly, not through ViewProvider.
            var view = new LoadCurrencySettingsView();
            // UseProxy starts on, and the test then writes the proxy server only through the
            // view's editor.
            var settings = new LoadCurrencySettings { UseProxy = true };

            view.Draw(new TaskSettingsViewState { Settings = settings });
            // The keys are not shown; only the names appear, in the order they were added, joined
            // the same way as the report list.
            view.SetCurrency(new SerializableDictionary<int, string> { { 840, "USD" }, { 978, "EUR" } });
            ((MonoTextEditor)Field(view, "uteProxyServer")).Text = "127.0.0.1";

            Assert.Equal("USD;\r\nEUR", ((MonoTextEditor)Field(view, "uteCurrency")).Text);
            // Typing into the proxy editor writes straight through to settings.ProxyServer, and no
            // save step is called in between.
            Assert.Equal("127.0.0.1", settings.ProxyServer);
        }

        [Fact]
        public void LockedDayViewMarksTheAccountsAndOffersTheMarkButtons()
        {
            // Every account starts marked for a period; the accounts' toolbar gets the grid's mark tasks.
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            // The cast to LockedDayView lets Field reach the grid declared on the concrete view.
            var view = (LockedDayView)ViewProvider.ResolveView<ILockedDayView>();
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "BCORR_N", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            // Two accounts share every column but ACCOUNT and CACCOUNT.
            accounts.Rows.Add("1", "40201", "Бюджет", "1", "1");
            accounts.Rows.Add("2", "40204", "Бюджет", "1", "1");
            var levels = new DataTable();
            levels.Columns.Add("LEVELS");
            levels.Rows.Add("1");
            // CurrentLockedDays is accounts.Clone(), which copies the columns but no rows, so no
            // day is stored for the period.
            var outcome = new LockedDayOutcome { Year = 2025, Date = new System.DateTime(2025, 3, 1), Levels = levels, LockedDayAccounts = accounts, CurrentLockedDays = accounts.Clone() };
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome };

            // Draw gets no view state; everything it shows comes from the OutcomeInfo set above.
            view.Draw(null);
            var grid = (KSGrid2)Field(view, "accountsDateGrid");
            // Only toolbar tools whose Tag is a navigation node are kept, and each contributes its
            // node's plugin name; tools with any other tag drop out.
            var plugins = grid.ToolbarsManager.Tools.Cast<ToolBase>().Select(t => t.Tag).OfType<Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem>>().Select(n => n.Data.PluginName);

            // The outcome's Year, 2025, is what appears in the title.
            Assert.Equal("Закрытие периода [ год закрытия - 2025 ]", view.Text);
            // Both account rows, though no day is stored for them, must show CHECKED as "1".
            Assert.All(grid.MonoGrid.Rows.Cast<Allabex.Core.MonoControls.Grid.MonoGridRow>(), row => Assert.Equal("1", row.Cells["CHECKED"].Value.ToString()));
            // The two mark tasks are expected in this order and no others.
            Assert.Equal(new[] { "Core.Grid.SelectAll", "Core.Grid.UnSelectAll" }, plugins.ToArray());
        }

        [Fact]
        public void LockedDayViewFindsNoChangeInADayLeftOpen()
        {
            // A day stored as open ("0") and left unchecked is no change to save.
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = (LockedDayView)ViewProvider.ResolveView<ILockedDayView>();
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "BCORR_N", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("1", "40201", "Бюджет", "1", "1");
            var levels = new DataTable();
            levels.Columns.Add("LEVELS");
            levels.Rows.Add("1");
            var days = new DataTable();
            days.Columns.Add("NUM_DAY", typeof(int));
            days.Columns.Add("CHECKED");
            days.Columns.Add("LEVELS");
            // The one stored day is day 5, CHECKED "0" for open, at level "1".
            days.Rows.Add(5, "0", "1");
            // Both AllowOpen and AllowClose are on here.
            var outcome = new LockedDayOutcome { Year = 2025, Date = new System.DateTime(2025, 3, 1), Levels = levels, LockedDayAccounts = accounts, CurrentLockedDays = days, AllowOpen = true, AllowClose = true };
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome };

            view.Draw(null);
            // SetLockedDays runs after Draw, once the accounts grid exists, and loads the stored
            // days into it.
            view.SetLockedDays();
            // GetChangesFirstTab is private, so it is reached through reflection; its result is an
            // array of change rows, each an object array.
            var changes = (object[][])typeof(LockedDayView).GetMethod("GetChangesFirstTab", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);

            // Day 5 stored as "0" and still unchecked after loading yields no change row at all.
            Assert.Empty(changes);
        }

        [Fact]
        public void LockedDayForUserViewOffersOpeningAndClosingAsTheOutcomeAllows()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = (LockedDayForUserView)ViewProvider.ResolveView<ILockedDayForUserView>();
            var users = new DataTable();
            foreach (var column in new[] { "UID", "NAME", "NOTE_ID" })
                users.Columns.Add(column);
            // CHECKED is added with type int, unlike the string columns before it.
            users.Columns.Add("CHECKED", typeof(int));
            // One user, UID "5", starts unchecked.
            users.Rows.Add("5", "ivanov", "", 0);
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("1", "40201", "1", "1");
            // Opening is refused and closing allowed; the two grids' buttons are expected to
            // follow these flags separately.
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new LockedDayOutcome { Year = 2025, Month = 3, DbUSers = users, LockedDayAccounts = accounts, AllowOpen = false, AllowClose = true } };

            view.Draw(null);

            Assert.Equal("Открытие/закрытие периода (на пользователя) [год закрытия - 2025]", view.Text);
            // With AllowOpen false, the open button of the locked-users grid is disabled.
            Assert.False(((KSGrid2)Field(view, "lockedUsersGrid")).ToolbarsManager.Tools["LOCKED_USERS_BTNOPEN"].SharedProps.Enabled);
            // With AllowClose true, the lock button of the opened-users grid is enabled.
            Assert.True(((KSGrid2)Field(view, "openedUsersGrid")).ToolbarsManager.Tools["OPENED_USERS_BTNLOCK"].SharedProps.Enabled);
        }

        [Fact]
        public void ImportDocumentViewTakesItsSettingsAndPutsTheFileMaskFirst()
        {
            Application.Init();
            // Title, FileFilter and ShowList are read back from the view after Draw; InputDir is
            // set but not checked.
            var view = new ImportDocumentView { OutcomeInfo = new ImportDocumentModel { Title = "Импорт выписок", InputDir = "/tmp", FileFilter = "*.xml", ShowList = true } };

            view.Draw(null);

            Assert.Equal("Импорт выписок", view.Title);
            // The given mask *.xml leads the filter as its own description-and-pattern pair, and
            // an all-files pair follows it.
            Assert.Equal("xml файлы (*.xml)|*.xml|Все файлы (*.*)|*.*", view.FileFilter);
            Assert.True(view.ShowList);
        }

        [Fact]
        public void ApsScanViewListsTheFoundDocumentsAndStopsScanningOnceInitialized()
        {
            Application.Init();
            var found = new DataTable();
            found.Columns.Add("link");
            found.Columns.Add("name");
            // The two found documents are the only table of the data set the model carries.
            found.Rows.Add("11", "Платежное поручение 1");
            found.Rows.Add("12", "Платежное поручение 2");
            var data = new DataSet();
            data.Tables.Add(found);
            var view = new ApsScanView { OutcomeInfo = new ApsScanModel { Data = data, OutcomeIdentifier = new ApsScanIdentifier { Title = "Сканирование" } } };

            view.Draw(null);
            // Initialize comes after Draw; the test expects its message in a label and the scan
            // tool disabled afterwards.
            view.Initialize(true, "Найдено 2 документа");

            // Both found rows reach the grid.
            Assert.Equal(2, ((KSGrid2)Field(view, "ksGrid2")).MonoGrid.Rows.Count);
            Assert.Equal("Найдено 2 документа", ((MonoLabel)Field(view, "ultraLabel3")).Text);
            Assert.False(((ToolbarsManager)Field(view, "ultraToolbarsManager")).Tools["ButtonToolScan"].SharedProps.Enabled);
        }

        [Fact]
        public void CorrSelectionsAccessViewTakesTheSelectionsNameAndReportsTheAccessOnOk()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = (CorrSelectionsAccessView)ViewProvider.ResolveView<ICorrSelectionsAccessView>();
            view.OutcomeInfo = new BaseViewableOutcomeInfo { OutcomeIdentifier = new CorrSelectionsAccessIdentifier { Name = "Отбор 1", AccSuffix = "1" } };
            var set = 0;
            // The counter records each UsersAccessSet raise, so more than one raise per click
            // would fail the test.
            view.UsersAccessSet += (sender, e) => set++;

            view.Draw(null);
            // The caption is read after Draw and before OK is clicked; it comes from the
            // identifier's Name.
            var caption = view.Caption;
            ((MonoButton)Field(view, "btnOK")).PerformClick();

            Assert.Equal("Отбор 1", caption);
            // One click on OK raises UsersAccessSet exactly once and leaves the dialog result OK.
            Assert.Equal(1, set);
            Assert.Equal(MonoDialogResult.OK, view.DialogResult);
        }

        [Fact]
        public void ExtraAttributesViewHidesTheToolsNotGrantedAndCountsTheRemainder()
        {
            // The remainder is the document's sum less the rows' sums; tools the rights mask lacks are hidden.
            Application.Init();
            // A bare TestContext is installed only when no context is set, so one set by an
            // earlier test is kept.
            Allabex.Core.ApplicationContext.Current = Allabex.Core.ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var attrs = data.Tables.Add("ATTR");
            attrs.Columns.Add("summa", typeof(decimal));
            attrs.Rows.Add(300m);
            // The row sums are 300 + 450 = 750.
            attrs.Rows.Add(450m);
            var view = new DocExttraAttrView
            {
                OutcomeInfo = new Allabex.Budget.Views.Objects.DocExttraAttrOutcomeInfo
                {
                    Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data },
                    DocumentSchema = new Allabex.Meta.DomainObjects.DocumentSchemaOutcome2 { ControlSchemas = new Allabex.Meta.DomainObjects.ControlSchemasDictionary() },
                    DocumentSettings = new Allabex.Core.DomainObjects.DocumentSettingsOutcome { Title = "Доп. атрибуты" },
                    ShowSum = true,
                    Summa = 1000m,
                },
            };

            // Only the CanAdd bit is in the mask.
            view.Draw(new Allabex.Budget.Views.ViewStates.DocExttraAttrViewState { BitMask = (int)DocExttraAttrControllerStateBits.CanAdd });
            var tools = (ToolbarsManager)Field(view, "ultraToolbarsManager");

            Assert.Equal("Доп. атрибуты", view.Text);
            // The status bar shows the allowed 750 and the remainder 1000 − 750 = 250, separated
            // by three spaces.
            Assert.Equal("Разрешено на сумму: 750   Остаток: 250", ((MonoControl)Field(view, "ultraStatusBar")).Text);
            Assert.True(tools.Tools["btnAddRow"].SharedProps.Visible);
            // The remove tool is hidden because its bit is absent from the mask.
            Assert.False(tools.Tools["btnRemoveRow"].SharedProps.Visible);
        }

        [Fact]
        public void ExtraAttributesViewCountsTheRemainderAgainWhenARowIsDeleted()
        {
            // A deleted row no longer counts toward the rows' sums.
            Application.Init();
            Allabex.Core.ApplicationContext.Current = Allabex.Core.ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var attrs = data.Tables.Add("ATTR");
            attrs.Columns.Add("summa", typeof(decimal));
            attrs.Rows.Add(300m);
            attrs.Rows.Add(450m);
            var view = new DocExttraAttrView
            {
                OutcomeInfo = new Allabex.Budget.Views.Objects.DocExttraAttrOutcomeInfo
                {
                    Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data },
                    DocumentSchema = new Allabex.Meta.DomainObjects.DocumentSchemaOutcome2 { ControlSchemas = new Allabex.Meta.DomainObjects.ControlSchemasDictionary() },
                    DocumentSettings = new Allabex.Core.DomainObjects.DocumentSettingsOutcome { Title = "Доп. атрибуты" },
                    ShowSum = true,
                    Summa = 1000m,
                },
            };

            view.Draw(new Allabex.Budget.Views.ViewStates.DocExttraAttrViewState { BitMask = (int)DocExttraAttrControllerStateBits.CanAdd });
            // The 300 row is deleted after Draw, so the status bar must recount without any
            // further call: 450 allowed and 1000 − 450 = 550 left.
            attrs.Rows[0].Delete();

            Assert.Equal("Разрешено на сумму: 450   Остаток: 550", ((MonoControl)Field(view, "ultraStatusBar")).Text);
        }

        [Fact]
        public void ExtraAttributesViewShowsTheActiveRowsCodeAfterARowIsDeleted()
        {
            // The status bar and the data index follow the table row bound to the active grid row, not the row's place in the grid.
            Application.Init();
            Allabex.Core.ApplicationContext.Current = Allabex.Core.ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var attrs = data.Tables.Add("ATTR");
            // The table holds only the add_bk_n codes, with ShowAddBK on and no sums.
            attrs.Columns.Add("add_bk_n");
            attrs.Rows.Add("БК 1");
            attrs.Rows.Add("БК 2");
            var view = new DocExttraAttrView
            {
                OutcomeInfo = new Allabex.Budget.Views.Objects.DocExttraAttrOutcomeInfo
                {
                    Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data },
                    DocumentSchema = new Allabex.Meta.DomainObjects.DocumentSchemaOutcome2 { ControlSchemas = new Allabex.Meta.DomainObjects.ControlSchemasDictionary() },
                    DocumentSettings = new Allabex.Core.DomainObjects.DocumentSettingsOutcome { Title = "Доп. атрибуты" },
                    ShowAddBK = true,
                },
            };

            view.Draw(new Allabex.Budget.Views.ViewStates.DocExttraAttrViewState { BitMask = (int)DocExttraAttrControllerStateBits.CanAdd });
            // The first row is deleted after Draw, so the grid must adjust to a change made
            // straight in the table.
            attrs.Rows[0].Delete();
            var grid = ((KSGrid2)Field(view, "ksGrid")).MonoGrid;
            // The grid's first row is made active, and the test expects it to be bound to БК 2.
            grid.ActiveRow = grid.Rows[0];

            Assert.Equal("БК 2", ((MonoControl)Field(view, "ultraStatusBar")).Text);
            // GetDataRowIndex gives 1, the table position of БК 2, while the grid holds it at
            // position 0.
            Assert.Equal(1, view.GetDataRowIndex("ATTR"));
        }

        [Fact]
        public void PrimaryImageViewRefusesTheGatesTheUserHasNoRightToAndAllInLimitedMode()
        {
            Application.Init();
            Allabex.Core.ApplicationContext.Current = Allabex.Core.ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var list = data.Tables.Add("LIST");
            list.Columns.Add("link");
            list.Rows.Add("11");
            // KBK and cAlias are given only the columns kbk and excl_doc, and no rows.
            data.Tables.Add("KBK").Columns.Add("kbk");
            data.Tables.Add("cAlias").Columns.Add("excl_doc", typeof(int));
            // The schemas tie the two grid codes to the LIST and KBK tables.
            var schemas = new Allabex.Meta.DomainObjects.ControlSchemasDictionary
            {
                { "COLUMN_DOC_X401002_SHOW_GRID", new Allabex.Meta.DomainObjects.ControlSchema2 { ObjectCode = "COLUMN_DOC_X401002_SHOW_GRID", Type = Allabex.Meta.DomainObjects.ControlType.Grid, TableName = "LIST" } },
                { "CDX401002_SHOW_KBK_GRID", new Allabex.Meta.DomainObjects.ControlSchema2 { ObjectCode = "CDX401002_SHOW_KBK_GRID", Type = Allabex.Meta.DomainObjects.ControlType.Grid, TableName = "KBK" } },
            };
            var info = new Allabex.Budget.Views.Objects.PrimaryImageOutcomeInfo
            {
                Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data },
                DocumentSchema = new Allabex.Meta.DomainObjects.DocumentSchemaOutcome2 { ControlSchemas = schemas },
                ButtonAcceptAccess = true,
            };
            var view = new PrimaryImageView { OutcomeInfo = info };
            // The info is given a reference back to the view, so the two refer to each other.
            info.View = view;

            view.Draw(new Allabex.Budget.Views.ViewStates.PrimaryImageViewState());
            // This check runs before LimitedMode is set, so the refusal here comes from the user's
            // rights alone.
            var backToDraft = view.IsEnabledTool(Gate("BACK2DRAFT"));
            // LimitedMode is switched on after Draw, and the EDIT check that follows runs under
            // it.
            info.LimitedMode = true;

            Assert.False(backToDraft);
            Assert.False(view.IsEnabledTool(Gate("EDIT")));
        }

        /// <summary>
        /// Each call builds a fresh tree and returns its single child, a toolbar node whose Code
        /// and GateCode both equal the given code.
        /// </summary>
        private static Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem> Gate(string gateCode)
        {
            var tree = Allabex.Core.Tree.NodeTree<Allabex.Core.DomainObjects.Nodes.INavigationItem>.Provider.NewTree();
            return tree.AddChild(new Allabex.Core.DomainObjects.Nodes.ToolbarNode { Code = gateCode, GateCode = gateCode });
        }

        /// <summary>
        /// A bare subclass whose only role is to give ApplicationContext.Current a value when none
        /// is set.
        /// </summary>
        private class TestContext : Allabex.Core.ApplicationContext
        {
        }

        /// <summary>
        /// Looks through the runtime type and then each base type for a public or non-public
        /// instance field with the given name, and returns its value; if no type declares it,
        /// MissingFieldException is thrown with the name.
        /// </summary>
        private static object Field(object owner, string name)
        {
            // GetField on a derived type does not return private fields declared by a base class,
            // hence the walk up through BaseType.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(owner);
            }
            throw new System.MissingFieldException(name);
        }
    }
}
