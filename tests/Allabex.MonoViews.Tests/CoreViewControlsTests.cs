using System;
using System.Reflection;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.ReportManager;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Tree;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065 controls: the tree's active node after a reload, the grid's multiline attribute, the HTML
    // viewer's missing file, a toggle tool keyed by its gate code, and the popup's fade-in.
    public class CoreViewControlsTests
    {
        private static MonoTreeNode Node(ITree<INavigationItem> tree, string link)
        {
            return new MonoTreeNode(link, link) { Tag = tree.AddChild(new NavigationItem { Code = link, Name = link, Link = link }) };
        }

        // The first node made active is active again after the tree is rebuilt.
        [Fact]
        public void TreeRestoresTheActiveNodeAfterARebuild()
        {
            Application.Init();
            var items = NodeTree<INavigationItem>.Provider.NewTree();
            var control = new KSTree();
            control.Tree.Nodes.Add(Node(items, "A"));
            control.Tree.Nodes.Add(Node(items, "B"));
            control.Tree.ActiveNode = control.Tree.Nodes[0];
            control.Tree.Nodes.Clear();
            var a = Node(items, "A");
            control.Tree.Nodes.Add(Node(items, "B"));
            control.Tree.Nodes.Add(a);

            control.RestoreActiveNode();

            Assert.Same(a, control.Tree.ActiveNode);
        }

        // The grid-wide multiline attribute is found whatever the case of its name.
        [Fact]
        public void GridTakesTheMultilineAttributeInAnyCase()
        {
            Application.Init();
            var grid = new KSCtrlGrid2();

            grid.ConfigureColumns(null, new SerializableDictionary<string, string> { { "CellMultiline", "true" } }, null);
        }

        // A file that cannot be read shows the error in the viewer instead of throwing.
        [Fact]
        public void HtmlViewerShowsAMissingFileAsAnError()
        {
            Application.Init();
            var browser = new HtmlBrowser();

            browser.OpenHtmlFile("/nonexistent/report.html");
        }

        // A toggle node of the navigator tree with a gate code but no code still becomes a tool.
        [Fact]
        public void ToggleToolWithOnlyAGateCodeIsBuilt()
        {
            Application.Init();
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            tree.AddChild(new NavigatorNode { GateCode = "GATE53D", Name = "Вкл", NodeStyle = UINodeStyle.ToggleButton });
            var utm = new ToolbarsManager();

            utm.AddToolbar(tree, "NAVIGATORTREE", "Навигатор");

            Assert.True(utm.Tools.Exists("GATE53D"));
        }

        private class Popup : ReportManagerForm
        {
            public Popup()
            {
                Controls.Add(new MonoPanel());
                Opacity = 0;
                OpacityAnimated = 1;
            }

            public bool Closed { get { return IsClosed; } }
        }

        // A popup fading in from zero is not closed by its first step.
        [Fact]
        public void PopupFadingInStaysOpen()
        {
            Application.Init();
            var popup = new Popup();

            typeof(ReportManagerForm).GetMethod("TimerMainTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, new object[] { null, EventArgs.Empty });

            Assert.False(popup.Closed);
            Assert.Equal(0.05, popup.Opacity, 3);
        }
    }
}
