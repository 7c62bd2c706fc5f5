/*
 * Tests run three automat views without a window. Each test builds an outcome by hand from flat
 * navigation trees or a DataSet, hands it to the view, and then reads back the view's trees,
 * checked nodes, tool gates and private editors. Tree and Tool build these in-memory node trees,
 * and Field reads private controls by reflection. Every test calls Application.Init first. The
 * analyze and control views are resolved through ViewProvider after their assembly is registered,
 * while the payer view is constructed directly.
 */
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views;
using Allabex.Meta.DomainObjects.Items;
using Allabex.Meta.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's automat views over 072's DocumentTreeView: the tree built from the outcome, the check modes,
    // the toolbar gates and the node operations the presenters call.
    public class BudgetAutomatViewsTests
    {
        /// <summary>
        /// Each item becomes a top-level child in argument order, so node order in the views
        /// follows the order the items are passed in.
        /// </summary>
        private static ITree<INavigationItem> Tree<T>(params T[] items) where T : INavigationItem
        {
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            foreach (var item in items)
                tree.AddChild(item);
            return tree;
        }

        /// <summary>
        /// IsEnabledTool takes a tree node rather than a code, so a toolbar node whose code and
        /// gate code are both the given string is wrapped in a one-node tree and that node is
        /// returned.
        /// </summary>
        private static INode<INavigationItem> Tool(string gateCode)
        {
            return Tree(new ToolbarNode { Code = gateCode, GateCode = gateCode }).Nodes.First();
        }

        // Checking "down" from the active node marks its unchecked neighbours up to the checked ones on both
        // sides; a field column cannot be deleted, an expression can; removing a node activates the next one.
        [Fact]
        public void AnalyzeViewChecksDownGatesToolsAndRemovesNodes()
        {
            Application.Init();
            // Registering the assembly lets ResolveView find the concrete type behind the
            // interface; the cast then reaches members the interface lacks.
            ViewProvider.RegisterViews(typeof(AutomatAnalyzeView).Assembly);
            var view = (AutomatAnalyzeView)ViewProvider.ResolveView<IAutomatAnalyzeView>();
            // Items a and d carry Access 1 and act as the checked bounds below, and c has an empty
            // Object, which makes it an expression rather than a field column.
            view.OutcomeInfo = new DocumentTreeOutcomeInfo
            {
                TreeOutcome = new TreeOutcome<INavigationItem>
                {
                    Tree = Tree(
                        new AutomatTreeItem { NodeId = "a", Name = "A", Access = 1, Object = "F1" },
                        new AutomatTreeItem { NodeId = "b", Name = "B", Object = "F2" },
                        new AutomatTreeItem { NodeId = "c", Name = "C", Object = "" },
                        new AutomatTreeItem { NodeId = "d", Name = "D", Access = 1, Object = "F4" },
                        new AutomatTreeItem { NodeId = "e", Name = "E", Object = "F5" })
                }
            };

            // The tree has to be built before any node can be looked up or activated by id.
            view.BuildUltraTree(true);
            TreeUtils.ActivateNode(view.MainTree, TreeUtils.GetNode(view.MainTree, "c"));
            // Worked trace: from active c, b is checked going up until a (already checked), and
            // going down d is already checked, so the walk stops there and e stays unchecked,
            // giving a, b, c, d.
            view.CheckNodes(CheckingMode.Down);

            Assert.Equal(new[] { "a", "b", "c", "d" }, view.GetCheckedNodes());
            // DEL_ITEM is enabled because the active node c is an expression.
            Assert.True(view.IsEnabledTool(Tool("DEL_ITEM")));
            Assert.True(view.IsEnabledTool(Tool("UP")));
            // Removing c moves activation to d, a field column (Object F4), so DEL_ITEM turns off
            // and five top nodes drop to four.
            view.RemoveNode("c");
            Assert.Equal("d", view.GetActiveNode());
            Assert.False(view.IsEnabledTool(Tool("DEL_ITEM")));
            Assert.Equal(4, view.MainTree.Nodes.Count);
        }

        // The control settings build the grouping tree and the protocol's column tree; a column is added to
        // the column tree whichever tab is shown, and adding columns is off on the grouping tab.
        [Fact]
        public void CtrlViewBuildsBothTreesAndAddsColumnsToTheProtocol()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(AutomatCtrlView).Assembly);
            var view = (AutomatCtrlView)ViewProvider.ResolveView<IAutomatCtrlView>();
            // In the grouping tree only g1 has Access 1, and it is the one node reported as
            // checked below; the protocol tree starts with the single column p1.
            view.OutcomeInfo = new AutomatCtrlInfo
            {
                TreeOutcome = new TreeOutcome<INavigationItem> { Tree = Tree(new AutomatCtrlItem { NodeId = "g1", Name = "Счет", Access = 1 }, new AutomatCtrlItem { NodeId = "g2", Name = "КБК" }) },
                ProtocolTreeOutcome = new TreeOutcome<INavigationItem> { Tree = Tree(new AutomatCtrlItem { NodeId = "p1", Name = "Сумма", ColumnType = AutomatCtrlItem.CtrlColumnType.CONST }) }
            };
            // The column tree is a private field, read by reflection before the build so that the
            // same control can be inspected afterwards.
            var columns = (MonoTree)Field(view, "_mainTree2");

            view.BuildUltraTree(true);
            // With a null parent the node is added at the top level, after p1, and it becomes the
            // column tree's active node.
            view.AddNode(null, Tree(new AutomatCtrlItem { NodeId = "p2", Name = "Остаток", ColumnType = AutomatCtrlItem.CtrlColumnType.Link }).Nodes.First());

            Assert.Equal(new[] { "g1" }, view.GetCheckedNodes());
            Assert.Equal(new[] { "p1", "p2" }, columns.Nodes.Cast<MonoTreeNode>().Select(TreeUtils.GetNodeId).ToArray());
            Assert.Equal("p2", TreeUtils.GetNodeId(columns.ActiveNode));
            Assert.False(view.IsEnabledTool(Tool("ADD_ITEM")));
        }
            // The payer settings fill the INN and KPP lists from the outcome's choices and show the format's row.
        [Fact]
        public void FpoViewFillsTheInnAndKppListsAndShowsTheFormat()
        {
            Application.Init();
            // Rows.Add fills columns by position, so each row's values follow the order the loops
            // added the columns: for fpo that is eight strings, three bools, then obj01 = 2 and
            // obj02 = 1.
            var data = new System.Data.DataSet();
            var fpo = data.Tables.Add("fpo");
            foreach (var column in new[] { "name", "delimiter", "pref_str", "post_str", "pref_grp", "post_grp", "txt01", "txt02" })
                fpo.Columns.Add(column, typeof(string));
            foreach (var column in new[] { "chk01", "chk02", "chk03" })
                fpo.Columns.Add(column, typeof(bool));
            fpo.Columns.Add("obj01", typeof(int));
            fpo.Columns.Add("obj02", typeof(int));
            fpo.Rows.Add("Платёжка", ";", "", "", "", "", "", "", false, false, false, 2, 1);
            var grp = data.Tables.Add("grp");
            foreach (var column in new[] { "chk1", "chk2", "chk3", "chk4", "chk5" })
                grp.Columns.Add(column, typeof(bool));
            foreach (var column in new[] { "pref", "post", "ftxt" })
                grp.Columns.Add(column, typeof(string));
            // This grp row is set as the DataRow of tree item r1, tying the tree node to its row
            // of settings.
            var row = grp.Rows.Add(true, false, false, false, false, "сч.", "", "");
            var view = new AutomatFPOView
            {
                OutcomeInfo = new AutomatFPOInfo
                {
                    Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data },
                    TreeOutcome = new TreeOutcome<INavigationItem> { Tree = Tree(new AutomatTreeItem { NodeId = "r1", Name = "Счет", Object = "5", DataRow = row }) },
                    ValuesInn = new System.Collections.Generic.Dictionary<int, string> { { 1, "ИНН плательщика" }, { 2, "ИНН получателя" } },
                    ValuesCpp = new System.Collections.Generic.Dictionary<int, string> { { 1, "КПП плательщика" } }
                }
            };

            // RefreshView fills the editors, lists and tree from OutcomeInfo.
            view.RefreshView(null);

            // The name editor shows the fpo row's name column.
            Assert.Equal("Платёжка", ((Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor)Field(view, "uteName")).Text);
            // The INN list holds both entries of ValuesInn, and the KPP list holds the single
            // entry of ValuesCpp.
            Assert.Equal(2, ((Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor)Field(view, "ucmbInn")).Items.Count);
            Assert.Equal(1, ((Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor)Field(view, "ucmbCpp")).Items.Count);
            Assert.Equal(new[] { "r1" }, view.MainTree.Nodes.Cast<MonoTreeNode>().Select(TreeUtils.GetNodeId).ToArray());
        }

        /// <summary>
        /// GetField returns null for a missing name, so a wrong name ends in a
        /// NullReferenceException; callers cast the result themselves.
        /// </summary>
        private static object Field(object view, string name)
        {
            return view.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }
    }
}
