/*
 * Shows the navigator view in a real GTK window over three folders, each holding one document, and
 * hides the first folder. It then checks that expanding, collapsing and activating the second
 * folder act on that folder's own row in the filtered GTK view. Private fields are reached by
 * reflection, and Pump runs pending GTK events after each step so that the widgets are up to date
 * before they are read.
 */
using System.Linq;
using System.Reflection;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tree;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's navigator over 064's tree, shown in a window, with a node hidden by the tree's filter.
    public class NavigatorHiddenNodeTests
    {
        // Expanding, collapsing and choosing a node by code reach that node's row although a hidden node stands
        // before it (064 passed the store's path to the filtered view: the next row was opened or chosen).
        [Fact]
        public void NavigatorExpandsAndChoosesTheNodeBehindAHiddenOne()
        {
            Application.Init();
            var branch = NodeTree<INavigationItem>.Provider.NewTree();
            foreach (var code in new[] { "A", "B", "C" })
                branch.AddChild(new NavigatorNode { Code = code, Name = code, IsFold = true, NodeSType = "NODE_FOLDER" })
                    .AddChild(new NavigatorNode { Code = code + "1", Name = code + "1", NodeSType = "NODE_DOC" });
            var view = new NavigatorView { OutcomeInfo = new NavigatorModel { Outcome = new TreeOutcome<INavigationItem> { Tree = branch } } };
            var window = new Gtk.Window("nav") { DefaultWidth = 300, DefaultHeight = 300 };
            try
            {
                view.Draw(null);
                // The view's root GTK widget sits in MonoControl's private Bin field. Adding that
                // widget to a shown window lets the tree realize its rows.
                window.Add((Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
                window.ShowAll();
                Pump();
                var tree = (MonoTree)typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView).GetField("MainTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                var gtkTree = (Gtk.TreeView)typeof(MonoTree).GetField("TreeView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
                var nodes = tree.Nodes.Cast<MonoTreeNode>().ToList();
                // With folder A hidden, the filtered view shows B at path "0" and C at path "1".
                nodes[0].Visible = false;
                Pump();

                nodes[1].Expanded = true;
                Pump();
                // The expected result is {true, false}: expanding B opens the row at "0" and
                // leaves C's row at "1" closed.
                var opened = new[] { gtkTree.GetRowExpanded(new Gtk.TreePath("0")), gtkTree.GetRowExpanded(new Gtk.TreePath("1")) };
                nodes[1].Expanded = false;
                Pump();
                var closed = gtkTree.GetRowExpanded(new Gtk.TreePath("0"));
                tree.ActiveNode = nodes[1];
                Pump();

                Assert.Equal(new[] { true, false }, opened);
                Assert.False(closed);
                Assert.Equal("B", view.GetActiveNodeItem().Data.Code);
            }
            finally
            {
                window.Destroy();
            }
        }

        private static void Pump()
        {
            // Pump runs at most 200 non-blocking iterations, so a source that keeps posting events
            // cannot hang the test.
            for (var i = 0; i < 200 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }
    }
}
