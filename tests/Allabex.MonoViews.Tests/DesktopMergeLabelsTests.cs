/*
 * Drives the desktop sync conflict dialog without showing it, through reflection on its private
 * grid, toolbar and button. The conflict table holds one desktop row and one shortcut row, and the
 * asserts show that the columns with B in their names are the values the base choice writes. After
 * every row is ticked and the base tool and then the dialog's button are fired, the test reads the
 * result back from the outcome and its tree node.
 */
using System.Data;
using System.Drawing;
using System.Reflection;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tree;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's desktop sync conflict dialog: "base" on the rows ticked in the grid, then OK, writes the base side of the
    // desktop row and of the shortcut row into the desktop's tree.
    public class DesktopMergeLabelsTests
    {
        [Fact]
        public void BaseChoiceWritesTheBaseValuesIntoTheDesktop()
        {
            Application.Init();
            // The desktop tree starts with one shortcut node whose LinkBase is 7, named and placed
            // with values that differ from the base side.
            var outcome = new DesktopTreeOutcome { Name = "Мой стол", Tree = NodeTree<INavigationItem>.Provider.NewTree() };
            var node = new DesktopNode { LinkBase = 7, Name = "Ярлык", Position = new Point(1, 1) };
            outcome.Tree.AddChild(node);
            var conflict = new DataTable();
            // Every conflict column is a string column, so numbers and flags are given as text;
            // only CHECKED and Select are typed.
            foreach (var column in new[] { "Name", "TEXT", "IsDesktop", "Link", "DeskLName", "DeskBName", "DeskLImageMode", "DeskBImageMode",
                "LabelLName", "LabelBName", "LabelLWidth", "LabelLHeight", "LabelBWidth", "LabelBHeight", "LabelLX", "LabelLY", "LabelBX", "LabelBY" })
                conflict.Columns.Add(column);
            conflict.Columns.Add("CHECKED", typeof(bool));
            conflict.Columns.Add("Select", typeof(int));
            // The desktop row has IsDesktop "1", no Link and no label values; its base image mode
            // "Tile" is what later appears as DesktopBackgroundMode.Tile.
            var desk = conflict.Rows.Add("Стол", "", "1", null, "Мой стол", "Общий стол", "Single", "Tile");
            desk["Select"] = 0;
            // The shortcut row has IsDesktop "0" and Link "7", the same number as the node's
            // LinkBase; its base values are width 120, height 80 and position 40, 50.
            var label = conflict.Rows.Add("Ярлык", "", "0", "7", null, null, null, null, "Ярлык", "Отчёт", "90", "90", "120", "80", "1", "1", "40", "50");
            label["Select"] = 0;
            var dialog = new DesktopMergeLabels(new DesktopTreeSync { DesktopTreeOutcome = outcome, Conflict = conflict });
            var grid = (MonoGridControl)typeof(DesktopMergeLabels).GetField("ultraGrid1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            // Both rows are ticked, so the base choice applies to the desktop and to the shortcut.
            foreach (MonoGridRow row in grid.Rows)
                row.Cells["CHECKED"].Value = true;
            var toolbar = (ToolbarsManager)typeof(DesktopMergeLabels).GetField("ultraToolbarsManager1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);

            // Calls the private toolbar handler as a click on btnBase would, then clicks the
            // dialog's button, after which the asserts expect the tree to have been written.
            typeof(DesktopMergeLabels).GetMethod("DesktopToolBar_ToolClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(dialog, new object[] { toolbar, new ToolClickEventArgs(toolbar.Tools["btnBase"]) });
            ((MonoButton)typeof(DesktopMergeLabels).GetField("ultraButton1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();

            Assert.Equal("Общий стол", outcome.Name);
            Assert.Equal(DesktopBackgroundMode.Tile, outcome.BackgroundMode);
            Assert.Equal("Отчёт", node.Name);
            // The base label size and position, 120 by 80 at 40, 50, replace the node's previous
            // values.
            Assert.Equal(new Size(120, 80), new Size(node.Width, node.Height));
            Assert.Equal(new Point(40, 50), node.Position);
        }
    }
}
