/*
 * Builds the main-menu toolbar from a navigation tree and checks what comes out. One pad node with
 * two button children goes in. Only the child without a view-deny mask comes out, as a tool inside
 * a single popup named after the pad.
 */
using System.Linq;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Tree;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    public class ToolbarBuilderTests
    {
        // The main menu from the server's navigation nodes: a pad becomes a popup of its runnable
        // items; an item the user may not see is not made.
        [Fact]
        public void MainMenuIsBuiltFromNavigationNodes()
        {
            // Init is called before the toolbars manager or any control is created in the test.
            Application.Init();
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var pad = tree.AddChild(new NavigatorNode { Code = "MENU_PAD_FILE", Name = "Файл", NodeStyle = UINodeStyle.PopupMenu });
            pad.AddChild(new NavigatorNode { Code = "MENU_ITEM_EXIT", Name = "Выход", NodeStyle = UINodeStyle.SimpleButton, PluginName = "Exit@Allabex.Core.Plugins.dll" });
            // This node differs from the exit item only in Mask = AccessMask.ViewAccessDeny, so
            // its absence from the popup shows the mask alone keeps it out.
            pad.AddChild(new NavigatorNode { Code = "MENU_ITEM_SECRET", Name = "Скрытый", NodeStyle = UINodeStyle.SimpleButton, PluginName = "Secret@Allabex.Core.Plugins.dll", Mask = AccessMask.ViewAccessDeny });
            var utm = new ToolbarsManager();

            utm.BuildMenu(tree);

            var menu = utm.Toolbars["MAINMENU"];
            // Single asserts the menu holds exactly one tool, the pad, and IsType asserts that the
            // pad became a popup rather than a button.
            var popup = Assert.IsType<PopupMenuTool>(menu.Tools.Cast<ToolBase>().Single());
            Assert.Equal("Файл", popup.SharedProps.Caption);
            Assert.Equal(new[] { "Выход" }, popup.Tools.Cast<ToolBase>().Select(t => t.SharedProps.Caption).ToArray());
        }
    }
}
