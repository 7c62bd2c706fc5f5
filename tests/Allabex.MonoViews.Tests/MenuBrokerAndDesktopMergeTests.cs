using System;
using System.Data;
using System.Reflection;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tree;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065 views: a menu item's own handler, a cancelled broker edit and a desktop merge whose shortcut has no node.
    public class MenuBrokerAndDesktopMergeTests
    {
        private const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;

        // A menu item made for a caller runs the caller's handler on click.
        [Fact]
        public void MenuItemRunsTheHandlerItWasGiven()
        {
            Application.Init();
            var clicked = false;
            var item = new ContextMenuView<ILeaf>().CreateItem(new Leaf("open", "Открыть"), (s, e) => clicked = true, true);
            typeof(MonoToolStripItem).GetMethod("OnClick", Flags).Invoke(item, new object[] { EventArgs.Empty });

            Assert.True(clicked);
        }

        // Closing the broker dialog without OK keeps the project's broker as it was.
        [Fact]
        public void BrokerEditClosedWithoutOkKeepsTheBroker()
        {
            Application.Init();
            var project = new ProjectClass { BrokerName = "Прежний" };
            var view = new BrokerEditView(project);
            ((MonoTextEditor)typeof(BrokerEditView).GetField("uteName", Flags).GetValue(view)).Text = "Новый";
            view.Close();

            Assert.Equal("Прежний", project.BrokerName);
        }

        // A shortcut row whose link has no node is passed over; the other rows are still applied.
        [Fact]
        public void MergeSkipsAShortcutWithoutNode()
        {
            Application.Init();
            var outcome = new DesktopTreeOutcome { Name = "Стол", Tree = NodeTree<INavigationItem>.Provider.NewTree() };
            var node = new DesktopNode { LinkBase = 7, Name = "Ярлык" };
            outcome.Tree.AddChild(node);
            var conflict = new DataTable();
            foreach (var column in new[] { "Name", "TEXT", "IsDesktop", "Link", "LabelLName", "LabelBName", "LabelLWidth", "LabelLHeight",
                "LabelBWidth", "LabelBHeight", "LabelLX", "LabelLY", "LabelBX", "LabelBY" })
                conflict.Columns.Add(column);
            conflict.Columns.Add("CHECKED", typeof(bool));
            conflict.Columns.Add("Select", typeof(int));
            conflict.Rows.Add("Нет", "", "0", "99", "Нет", "Нет");
            conflict.Rows.Add("Ярлык", "", "0", "7", "Отчёт", "Ярлык");
            var dialog = new DesktopMergeLabels(new DesktopTreeSync { DesktopTreeOutcome = outcome, Conflict = conflict });
            ((MonoButton)typeof(DesktopMergeLabels).GetField("ultraButton1", Flags).GetValue(dialog)).PerformClick();

            Assert.Equal("Отчёт", node.Name);
        }
    }
}
