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
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<IReportExportTaskView>();
            var settings = new ReportExportTaskSettings();
            settings.ReportExport.Add(1, "Баланс");
            settings.ReportExport.Add(2, "Отчет о доходах");

            view.Draw(new TaskSettingsViewState { Settings = settings, ReadOnlySettings = true });
            view.SetReports(new List<Dictionary<string, object>> { new Dictionary<string, object> { { "link", 5 }, { "name", "Форма 1" } } });
            var reports = (MonoTextEditor)Field(view, "uteReports");

            Assert.Equal("Баланс;\r\nОтчет о доходах", reports.Text);
            Assert.True(reports.ReadOnly);
            Assert.Equal(new object[] { 0, 5, "", "Форма 1", "" }, settings.ReportData.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void CurrencySettingsViewShowsTheCurrenciesAndEditsTheProxy()
        {
            Application.Init();
            var view = new LoadCurrencySettingsView();
            var settings = new LoadCurrencySettings { UseProxy = true };

            view.Draw(new TaskSettingsViewState { Settings = settings });
            view.SetCurrency(new SerializableDictionary<int, string> { { 840, "USD" }, { 978, "EUR" } });
            ((MonoTextEditor)Field(view, "uteProxyServer")).Text = "127.0.0.1";

            Assert.Equal("USD;\r\nEUR", ((MonoTextEditor)Field(view, "uteCurrency")).Text);
            Assert.Equal("127.0.0.1", settings.ProxyServer);
        }

        [Fact]
        public void LockedDayViewMarksTheAccountsAndOffersTheMarkButtons()
        {
            // Every account starts marked for a period; the accounts' toolbar gets the grid's mark tasks.
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = (LockedDayView)ViewProvider.ResolveView<ILockedDayView>();
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "BCORR_N", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("1", "40201", "Бюджет", "1", "1");
            accounts.Rows.Add("2", "40204", "Бюджет", "1", "1");
            var levels = new DataTable();
            levels.Columns.Add("LEVELS");
            levels.Rows.Add("1");
            var outcome = new LockedDayOutcome { Year = 2025, Date = new System.DateTime(2025, 3, 1), Levels = levels, LockedDayAccounts = accounts, CurrentLockedDays = accounts.Clone() };
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome };

            view.Draw(null);
            var grid = (KSGrid2)Field(view, "accountsDateGrid");
            var plugins = grid.ToolbarsManager.Tools.Cast<ToolBase>().Select(t => t.Tag).OfType<Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem>>().Select(n => n.Data.PluginName);

            Assert.Equal("Закрытие периода [ год закрытия - 2025 ]", view.Text);
            Assert.All(grid.MonoGrid.Rows.Cast<Allabex.Core.MonoControls.Grid.MonoGridRow>(), row => Assert.Equal("1", row.Cells["CHECKED"].Value.ToString()));
            Assert.Equal(new[] { "Core.Grid.SelectAll", "Core.Grid.UnSelectAll" }, plugins.ToArray());
        }

        [Fact]
        public void ImportDocumentViewTakesItsSettingsAndPutsTheFileMaskFirst()
        {
            Application.Init();
            var view = new ImportDocumentView { OutcomeInfo = new ImportDocumentModel { Title = "Импорт выписок", InputDir = "/tmp", FileFilter = "*.xml", ShowList = true } };

            view.Draw(null);

            Assert.Equal("Импорт выписок", view.Title);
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
            found.Rows.Add("11", "Платежное поручение 1");
            found.Rows.Add("12", "Платежное поручение 2");
            var data = new DataSet();
            data.Tables.Add(found);
            var view = new ApsScanView { OutcomeInfo = new ApsScanModel { Data = data, OutcomeIdentifier = new ApsScanIdentifier { Title = "Сканирование" } } };

            view.Draw(null);
            view.Initialize(true, "Найдено 2 документа");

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
            view.UsersAccessSet += (sender, e) => set++;

            view.Draw(null);
            var caption = view.Caption;
            ((MonoButton)Field(view, "btnOK")).PerformClick();

            Assert.Equal("Отбор 1", caption);
            Assert.Equal(1, set);
            Assert.Equal(MonoDialogResult.OK, view.DialogResult);
        }

        private static object Field(object owner, string name)
        {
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
