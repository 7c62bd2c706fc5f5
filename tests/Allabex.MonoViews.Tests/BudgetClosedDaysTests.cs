/*
 * The closed-days view is run end to end without a window. The test builds the account, level and
 * day tables, draws the view, fires toolbar clicks through the toolbar manager's private
 * FireEvent, and collects each SaveChanges event. A choose box answering 1 to every question
 * stands in for the prompts during the clicks and is reset afterwards. Close is clicked with both
 * accounts marked; then all marks are cleared, one box is ticked by value, and Open is clicked.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's closed days: «Закрыть»/«Открыть» on the period tab hand on the accounts marked, as the view marks
    // them at start (064's grid wrote a column inserted in front, CHECKED, into the row's first field and read
    // that field back), as the mark buttons and a ticked box do (true, which the view neither counted nor
    // could save in its profile: mended).
    public class BudgetClosedDaysTests
    {
        /// <summary>
        /// Returns 1 for every prompt, so whatever the close and open actions ask is answered
        /// without showing a dialog.
        /// </summary>
        private class YesChooseBox : IChooseBox
        {
            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) => 1;
            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) => 1;
        }

        [Fact]
        public void LockedDayClosesAndOpensTheMarkedAccountsForThePeriod()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(LockedDayView).Assembly);
            var view = (LockedDayView)ViewProvider.ResolveView<ILockedDayView>();
            // The account columns hold strings, yet the assertions expect the ints 7 and 8 in each
            // change's first field.
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "BCORR_N", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("7", "40201", "Бюджет", "1", "1");
            accounts.Rows.Add("8", "40202", "Бюджет", "1", "1");
            var levels = new DataTable();
            levels.Columns.Add("LEVELS");
            levels.Rows.Add("1");
            var days = new DataTable();
            foreach (var column in new[] { "NUM_DAY", "LEVELS", "CHECKED" })
                days.Columns.Add(column, column == "NUM_DAY" ? typeof(int) : typeof(string));
            // The day table is empty, so no day starts locked; AllowOpen and AllowClose are both
            // true so that both buttons act.
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new LockedDayOutcome { Year = 2025, Month = 3, Date = new System.DateTime(2025, 3, 1), Levels = levels, LockedDayAccounts = accounts, CurrentLockedDays = days, AllowOpen = true, AllowClose = true } };
            view.Draw(null);
            view.SetLockedDays();
            void Click(string tool)
            {
                // The toolbar is re-read on each click, and firing ToolClick directly runs the
                // same handler a real button press would.
                var utm = (ToolbarsManager)typeof(LockedDayView).GetField("utmBudgetAccountAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools[tool]) });
            }
            var saved = new System.Collections.Generic.List<LockedDaySaveChangesEventArgs>();
            view.SaveChanges += (sender, e) => saved.Add(e);
            // The choose box is installed just before the clicks, and the finally block resets it
            // to null so later tests get no canned answers.
            ChooseBox.InitChooseBox(new YesChooseBox());
            try
            {
                // At start both accounts are marked, so this close carries 7 and 8.
                Click("btnClose");
                var marks = (Allabex.Meta.MonoViews.KSControls.KSGrid2)typeof(LockedDayView).GetField("accountsDateGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                // The marks grid is made the active control before CheckGrid, which is given only
                // a mode.
                view.ActiveControl = marks;
                view.CheckGrid(CheckingMode.UnSelectAll);
                // Row 1 is account 8, so only that account is marked when Open is clicked.
                marks.MonoGrid.Rows[1].Cells["CHECKED"].Value = true; // a box ticked
                Click("btnOpen");
                // Saving the profile runs over a CHECKED cell holding a boolean true; it raises no
                // SaveChanges, since only two events are counted.
                typeof(LockedDayView).GetMethod("SaveProfile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
            }

            Assert.Equal(2, saved.Count);
            Assert.Equal("close", saved[0].Mode);
            // Level 1 comes from the single row of the levels table.
            Assert.Equal(1, saved[0].Level);
            Assert.Equal(new object[] { 7, 8 }, saved[0].Changes.Select(c => c[0]));
            Assert.Equal("open", saved[1].Mode);
            Assert.Equal(new object[] { 8 }, saved[1].Changes.Select(c => c[0]));
        }
    }
}
