/*
 * Checks that the budget views registered through ViewProvider resolve to their forms, show the
 * settings or outcome they are given, and raise their events when controls change. Each test
 * builds its data in memory and draws or loads the view. It then reads private controls with Field
 * or walks the control tree with Flatten. xUnit creates and disposes one instance per test. The
 * field initializer therefore snapshots the profile directory before each test, and Dispose
 * deletes any file added since. The main-window test closes its form in a finally block.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.Views.Events;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core.Data;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Forms;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers;
using Allabex.Core.Views.Objects;
using Allabex.Core.Personalization;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's views are found by their view contracts, as 061's start-up registers the assembly, and show
    // the settings of their server task.
    public class BudgetViewsTests : System.IDisposable
    {
        // Closing a dialog saves its layout among the user's profiles; the files the tests add are removed.
        private readonly string[] m_profiles = ListProfiles();

        /// <summary>
        /// Lists the files in the profile directory, or an empty array when the directory does not
        /// exist yet.
        /// </summary>
        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return System.IO.Directory.Exists(path) ? System.IO.Directory.GetFiles(path) : new string[0];
        }

        /// <summary>
        /// Deletes each profile file present now that was absent when the instance was built; files
        /// that existed before the test are kept.
        /// </summary>
        public void Dispose()
        {
            foreach (var file in ListProfiles().Except(m_profiles))
                System.IO.File.Delete(file);
        }

        [Fact]
        public void RegisteredDocumentsMonitorViewEditsTheTaskSettings()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<IDocumentsMonitorTaskView>();
            // Two document codes, PP,PD, with modal display on.
            var settings = new DocumentsMonitorTaskSettings { Documents = "PP,PD", ShowNewDocumentsInModalWindow = true };

            view.Draw(new TaskSettingsViewState { Settings = settings });
            // Flatten walks every control under the view depth first, so the editors are found
            // whichever panel holds them.
            var controls = ((MonoControl)view).Controls.Cast<MonoControl>().SelectMany(Flatten).ToList();
            // Single requires exactly one text editor and one option set in the whole tree.
            var documents = controls.OfType<MonoTextEditor>().Single();
            var showMode = controls.OfType<MonoOptionSet>().Single();

            Assert.IsType<DocumentsMonitorTaskView>(view);
            Assert.Equal("PP,PD", documents.Text);
            // ShowNewDocumentsInModalWindow true shows as option index 1.
            Assert.Equal(1, showMode.CheckedIndex);
            // The documents are picked through a dictionary button, which only an editable view has.
            Assert.Single(documents.ButtonsRight);
            showMode.CheckedIndex = 0;
            // Choosing index 0 writes false into the settings at once.
            Assert.False(settings.ShowNewDocumentsInModalWindow);
        }

        [Fact]
        public void PortalNotifyViewInitializesItsTextEditorAndEditsTheAddress()
        {
            // The designer code brackets the text editor in ISupportInitialize.BeginInit/EndInit.
            Application.Init();
            var view = new PortalNotifySettingsView();
            var settings = new PortalNotifySettings();

            view.Draw(new TaskSettingsViewState { Settings = settings });
            // The view has exactly one text editor, the address.
            var address = view.Controls.Cast<MonoControl>().SelectMany(Flatten).OfType<MonoTextEditor>().Single();
            address.Text = "http://127.0.0.1/portal";

            Assert.Equal("http://127.0.0.1/portal", settings.PortalAddress);
        }

        [Fact]
        public void NewFinancialYearViewShowsItsDocumentsAndTheNextYears()
        {
            // The dialog names its documents after the outcome's rows and offers the three years after the
            // identifier's, the first of them chosen.
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<INewFinancialYearView>();
            var table = new DataTable();
            table.Columns.Add("name");
            table.Rows.Add("Платежные поручения");
            table.Rows.Add("Заявки");
            var data = new DataSet();
            data.Tables.Add(table);
            var form = (NewFinancialYearView)view;
            // The outcome carries two document names, and the identifier carries the year 2025.
            form.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new RelationalOutcome { Data = data }, OutcomeIdentifier = new NewFinancialYearIdentifier { Year = 2025 } };

            // LoadView is given no state, and the form is shown afterwards.
            view.LoadView(null);
            form.Show();
            var years = (MonoComboEditor)Field(form, "ultraComboEditor1");

            // ultraCheckEditor4 carries the second row's name, Заявки.
            Assert.Equal("Заявки", ((MonoCheckEditor)Field(form, "ultraCheckEditor4")).Text);
            // The years after 2025 are offered: 2026, 2027, 2028.
            Assert.Equal(new[] { 2026, 2027, 2028 }, years.DataSource);
            Assert.Equal("2026", years.Text);
            form.Close();
        }

        [Fact]
        public void LockedDayLocksViewGoesOnWithTheSaveOnceNoLockIsLeft()
        {
            // With automatic processing on, a refresh that finds no locking session hands the stopped save back.
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<ILockedDayLocksView>();
            var locks = new DataTable();
            foreach (var column in new[] { "SPID", "LOGINAME", "NAME", "HOSTNAME", "ACTION" })
                locks.Columns.Add(column);
            // One lock row, session 52, is listed at first.
            locks.Rows.Add("52", "ivanov", "", "host1", "save");
            var data = new DataSet();
            data.Tables.Add(locks);
            LockedDayLocksContinueSaveEventArgs continued = null;
            // The event args are captured so their fields can be checked after the refresh.
            view.ContinueSave += (sender, e) => continued = e;

            // ObjectCode PP and month 3 are given only in this first state.
            view.Draw(new LockedDayLocksViewState { Locks = data, ObjectCode = "PP", Month = 3 });
            var go = (MonoButton)Field(view, "continueButton");
            // With one lock listed, the continue button starts disabled.
            var blocked = go.Enabled;
            ((MonoCheckEditor)Field(view, "autoProcessCheck")).Checked = true;
            // The rows are cleared from the same table, so the data set the refresh gets lists no
            // locks.
            locks.Rows.Clear();
            // The refresh state has no ObjectCode or Month, yet the event carries PP and 3, so the
            // view keeps them from the state Draw received.
            view.RefreshView(new LockedDayLocksViewState { Locks = data });

            Assert.False(blocked);
            Assert.True(go.Enabled);
            Assert.Equal("PP", continued.ObjectCode);
            Assert.Equal(3, continued.Month);
            ((MonoForm)view).Close();
        }

        [Fact]
        public void LevelIsolationViewCountsTheDaysToCloseAgainAndReloadsForANewLevel()
        {
            // The chosen level goes into the identifier before the view asks for the days again.
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<ILevelIsolationSettingsView>();
            var days = new DataTable();
            foreach (var column in new[] { "DATE", "BACCOUNT", "CBACCOUNT", "LEVELS" })
                days.Columns.Add(column);
            days.Rows.Add("01.03.2025", "1", "40101", "1");
            // Two day rows at level 1.
            days.Rows.Add("02.03.2025", "1", "40101", "1");
            var data = new DataSet();
            data.Tables.Add(days);
            // LevelPrev and LevelNew both start at 1.
            var identifier = new LevelIsolationSettingsIdentifier { Title = "Платежное поручение", LevelPrev = 1, LevelNew = 1 };
            var form = (LevelIsolationSettingsView)view;
            // A ViewContext is set before Draw.
            form.ViewContext = new ViewContext();
            form.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new RelationalOutcome { Data = data }, OutcomeIdentifier = identifier };
            var reloads = 0;

            view.Draw(null);
            // Reload is hooked after Draw, so only the level change below is counted.
            view.Reload += (sender, e) => reloads++;
            ((MonoNumericEditor)Field(form, "uneLevelNew")).Value = 2;

            // Two day rows give the count 2.
            Assert.Equal("Количество дней, требующих перезакрытия - 2", ((MonoControl)Field(form, "ultraStatusBar")).Text);
            // Setting the editor to 2 wrote the level into the identifier.
            Assert.Equal(2, identifier.LevelNew);
            Assert.Equal(1, reloads);
            form.Close();
        }

        // Not started: closing its main window asks no open windows.
        private class UnstartedApplication : TestViewApplication
        {
            /// <summary>
            /// The override is empty, so closing the main window runs no check.
            /// </summary>
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        [Fact]
        public void BudgetsViewAsksForSavingInsteadOfDroppingTheBudgetsDown()
        {
            // The view's hidden toolbar on the main window holds a label, the budget box and a label; its handler of
            // the box's opening raises BudgetsSave and cancels the drop-down.
            Application.Init();
            var form = new MainForm();
            // The form is tied to an application that was never started, before the view is
            // resolved; the test then finds the view's toolbar on this form.
            SmartApplication.Create<UnstartedApplication>().InitMainForm(form);
            try
            {
                ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
                var view = (BudgetsView)ViewProvider.ResolveView<IBudgetsView>();
                var saves = 0;
                view.BudgetsSave += (sender, e) => saves++;
                var toolbar = form.ToolbarsManager.Toolbars["BUDGETS"];
                // Tools[1] is the budget box between the two labels.
                var box = (ComboBoxTool)toolbar.Tools[1];
                var opening = new BeforeToolDropdownEventArgs(box, null);

                // The handler is private and is called through reflection, with the box as sender
                // and the prepared opening args.
                typeof(BudgetsView).GetMethod("OnBeforeToolDropdown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { box, opening });

                Assert.False(toolbar.Visible);
                // Three tools are expected: a label, the box and a label.
                Assert.Equal(3, toolbar.Tools.Count);
                Assert.Equal(MonoDropDownStyle.DropDownList, box.DropDownStyle);
                Assert.Equal(1, saves);
                // Cancel set on the args is what stops the drop-down.
                Assert.True(opening.Cancel);
            }
            finally
            {
                // The form is closed even when an assertion fails.
                form.Close();
            }
        }

        /// <summary>
        /// Reads a non-public instance field that the object's runtime type declares itself; base
        /// types are not searched.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Yields the control itself, then each child's subtree in order, depth first; a control
        /// with no children yields only itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            return new[] { control }.Concat(control.Controls.Cast<MonoControl>().SelectMany(Flatten));
        }
    }
}
