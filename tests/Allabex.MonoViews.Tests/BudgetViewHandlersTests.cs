/*
 * Drives the budget views' event handlers by raising the events they follow: activating tree
 * nodes, switching tabs, picking combo entries and ticking check editors. The views' private
 * controls are then read through reflection. Each test calls Application.Init and builds the
 * view's outcome in memory, with the Tree helper or a NavigationTreeOutcome. It then calls either
 * Draw or RefreshView and CreateControl before raising any event. Views built with CreateControl
 * are closed in a finally block, so a failing assertion still closes them.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Budget.Views.Objects;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainObjects.Items;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's view handlers that nothing hooked (the node, level, tab and check changes they follow now reach them).
    public class BudgetViewHandlersTests
    {
        /// <summary>
        /// Reads only non-public instance fields that the runtime type declares itself, and casts
        /// the value to T.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Builds a fresh tree and adds each item as a direct child of its root, in the order
        /// given; with no items the tree has only its root.
        /// </summary>
        private static ITree<INavigationItem> Tree(params INavigationItem[] items)
        {
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            foreach (var item in items)
                tree.AddChild(item);
            return tree;
        }

        // The automat's columns: switching to their tab tells the presenter (064's tab control now reports it);
        // activating a function column opens its formula for editing, a constant closes it.
        [Fact]
        public void AutomatCtrlColumnActivatedSetsItsFormulaEditor()
        {
            Application.Init();
            var data = new DataSet();
            for (var i = 0; i < 4; i++)
                data.Tables.Add();
            // Five unnamed tables go into the data set, and only the last is given columns,
            // HOTKEYTEXT and FULL_NAME.
            data.Tables.Add().Columns.AddRange(new[] { new DataColumn("HOTKEYTEXT"), new DataColumn("FULL_NAME") });
            // Each protocol item's DataRow comes from Rows.Add() on this table, so each is an
            // empty row already inside it.
            var prot = new DataTable("prot");
            // The main tree holds one item, g1. The protocol tree holds the columns: p1 a constant
            // and p2 a function.
            var view = new AutomatCtrlView
            {
                OutcomeInfo = new AutomatCtrlInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    MenuTree = new AccStateLeaf(),
                    TreeOutcome = new TreeOutcome<INavigationItem> { Tree = Tree(new AutomatCtrlItem { NodeId = "g1", Name = "Счет" }) },
                    ProtocolTreeOutcome = new TreeOutcome<INavigationItem>
                    {
                        Tree = Tree(new AutomatCtrlItem { NodeId = "p1", Name = "Сумма", ColumnType = AutomatCtrlItem.CtrlColumnType.CONST, DataRow = prot.Rows.Add() },
                            new AutomatCtrlItem { NodeId = "p2", Name = "Итог", ColumnType = AutomatCtrlItem.CtrlColumnType.FUNCTION, DataRow = prot.Rows.Add() })
                    }
                }
            };
            var tabChanged = 0;
            // The counter records each TabChanged raise.
            view.TabChanged += (sender, e) => tabChanged++;
            try
            {
                // CreateControl is called instead of Draw, and it builds the controls the test
                // reaches next.
                view.CreateControl();
                var tabs = Field<MonoTabControl>(view, "ultraTabControl1");
                // Moving to the second tab must raise TabChanged exactly once.
                tabs.ActiveTab = tabs.Tabs[1];
                var columns = Field<MonoTree>(view, "_mainTree2");
                var formula = Field<MonoTextEditor>(view, "uteColumnExp");
                columns.ActivateNode(columns.GetNode("p2"));
                // The editor's state is captured right away, because the next activation changes
                // it.
                var openForFunction = formula.Enabled && !formula.ReadOnly;
                // Activating the constant p1 after the function leaves the formula editor
                // disabled.
                columns.ActivateNode(columns.GetNode("p1"));

                Assert.Equal(1, tabChanged);
                Assert.True(openForFunction);
                Assert.False(formula.Enabled);
            }
            finally
            {
                view.Close();
            }
        }

        // A document's relations: Remove follows the activated document (off on a deleted one, on on a live one).
        [Fact]
        public void DocumentRelationRemoveFollowsTheActivatedDocument()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            // The first relation is marked deleted and the second is live; both are children of
            // the tree's root.
            outcome.Tree.AddChild(new DocumentRelationItem { Code = "INVOICE", Name = "Счёт 5", Link = "1", DocLink = "5", Deleted = true });
            outcome.Tree.AddChild(new DocumentRelationItem { Code = "PAYMENT", Name = "Платёж 7", Link = "2", DocLink = "7" });
            // The identifier carries link 7, the same value as the payment's DocLink.
            var view = new DocumentRelationView
            {
                OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome, OutcomeIdentifier = new DocumentRelationIdentifier { Link = "7" } },
            };
            view.Draw(null);
            var tree = Field<MonoTree>(view, "utRelation");
            // SharedProps is taken once and read after each activation, so both readings come from
            // the same tool.
            var remove = Field<ToolbarsManager>(view, "ultraToolbarsManager").Tools["btnRemove"].SharedProps;

            tree.ActiveNode = tree.Nodes[0];
            // Read before the next activation, while the deleted invoice is active.
            var onDeleted = remove.Enabled;
            tree.ActiveNode = tree.Nodes[1];

            Assert.False(onDeleted);
            Assert.True(remove.Enabled);
        }

        // Closed days: another level for a closed day is a change to save; coming back to the account tab
        // (064's tab control now reports the switch) asks for the account's days again.
        [Fact]
        public void LockedDayLevelChangeEnablesSaveAndTheAccountTabReloads()
        {
            Application.Init();
            // This registers LockedDayView's own assembly.
            ViewProvider.RegisterViews(typeof(LockedDayView).Assembly);
            var view = (LockedDayView)ViewProvider.ResolveView<ILockedDayView>();
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "BCORR_N", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("1", "40201", "Бюджет", "1", "1");
            var levels = new DataTable();
            levels.Columns.Add("LEVELS");
            levels.Rows.Add("1");
            // Two levels are available, 1 and 2.
            levels.Rows.Add("2");
            var days = new DataTable();
            foreach (var column in new[] { "NUM_DAY", "LEVELS", "CHECKED" })
                days.Columns.Add(column, column == "NUM_DAY" ? typeof(int) : typeof(string));
            // One stored day, day 3, at level "1" and checked "1".
            days.Rows.Add(3, "1", "1");
            var outcome = new LockedDayOutcome { Year = 2025, Month = 3, Date = new System.DateTime(2025, 3, 1), Levels = levels, LockedDayAccounts = accounts, CurrentLockedDays = days, AllowClose = true };
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome };
            var asked = 0;
            // The handler is hooked before Draw, so any AccountChanged raised during Draw or
            // SetLockedDays would count too.
            view.AccountChanged += (sender, e) => asked++;

            view.Draw(null);
            view.SetLockedDays();
            var save = Field<ToolbarsManager>(view, "utmBudgetAccount").Tools["btnSave"].SharedProps;
            // Save starts disabled right after the days are loaded.
            var savedAtFirst = save.Enabled;
            // Choosing entry 1 in the third of the view's level combos changes a level, which the
            // test expects to enable Save.
            Field<List<MonoComboEditor>>(view, "m_combos")[2].SelectedIndex = 1;
            var savedAfterLevel = save.Enabled;
            typeof(LockedDayView).GetField("m_initialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, true); // as the grid's first paint
            var tabs = Field<MonoTabControl>(view, "tabControl");
            // Leaving the account tab for the second and coming back must raise AccountChanged
            // exactly once.
            tabs.ActiveTab = tabs.Tabs[1];
            tabs.ActiveTab = tabs.Tabs[0];

            Assert.False(savedAtFirst);
            Assert.True(savedAfterLevel);
            Assert.Equal(1, asked);
        }

        // The payer format: ticking "text expression" for ИНН or КПП shows its text in place of the list, and an
        // activated expression item shows the expression text in place of prefix and postfix.
        [Fact]
        public void AutomatFpoSwitchesEditorsByTicksAndActivatedItem()
        {
            Application.Init();
            var data = new DataSet();
            var fpo = data.Tables.Add("fpo");
            foreach (var column in new[] { "name", "delimiter", "pref_str", "post_str", "pref_grp", "post_grp", "txt01", "txt02" })
                fpo.Columns.Add(column, typeof(string));
            foreach (var column in new[] { "chk01", "chk02", "chk03" })
                fpo.Columns.Add(column, typeof(bool));
            fpo.Columns.Add("obj01", typeof(int));
            fpo.Columns.Add("obj02", typeof(int));
            // One payer row: name, delimiter ";", six empty strings, all three ticks off, and
            // obj01 and obj02 both 1, the only key each dictionary below offers.
            fpo.Rows.Add("Платёжка", ";", "", "", "", "", "", "", false, false, false, 1, 1);
            var grp = data.Tables.Add("grp");
            foreach (var column in new[] { "chk1", "chk2", "chk3", "chk4", "chk5" })
                grp.Columns.Add(column, typeof(bool));
            foreach (var column in new[] { "pref", "post", "ftxt" })
                grp.Columns.Add(column, typeof(string));
            // The two tree items differ in Object: r1 has "5" and r2 is empty. Each has its own
            // all-unticked row in grp.
            var view = new AutomatFPOView
            {
                OutcomeInfo = new AutomatFPOInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    TreeOutcome = new TreeOutcome<INavigationItem>
                    {
                        Tree = Tree(new AutomatTreeItem { NodeId = "r1", Name = "Счет", Object = "5", DataRow = grp.Rows.Add(false, false, false, false, false, "", "", "") },
                            new AutomatTreeItem { NodeId = "r2", Name = "Текст", Object = "", DataRow = grp.Rows.Add(false, false, false, false, false, "", "", "") })
                    },
                    ValuesInn = new Dictionary<int, string> { { 1, "ИНН плательщика" } },
                    ValuesCpp = new Dictionary<int, string> { { 1, "КПП плательщика" } },
                    MenuTree = new AccStateLeaf(),
                },
            };
            try
            {
                // RefreshView runs before CreateControl here.
                view.RefreshView(null);
                view.CreateControl();
                Field<MonoCheckEditor>(view, "uceInn").Checked = true;
                // Both ticks are set before any item is activated.
                Field<MonoCheckEditor>(view, "uceCpp").Checked = true;
                // r2, the item with an empty Object, is the one activated.
                view.MainTree.ActivateNode(view.MainTree.GetNode("r2"));

                // The INN text shows while both lists hide.
                Assert.True(Field<MonoTextEditor>(view, "uteInn").Visible);
                Assert.False(Field<MonoComboEditor>(view, "ucmbInn").Visible);
                Assert.False(Field<MonoComboEditor>(view, "ucmbCpp").Visible);
                // The expression text shows in place of the prefix editor.
                Assert.True(Field<MonoTextEditor>(view, "uteFtxt").Visible);
                Assert.False(Field<MonoTextEditor>(view, "utePref").Visible);
            }
            finally
            {
                view.Close();
            }
        }
    }
}
