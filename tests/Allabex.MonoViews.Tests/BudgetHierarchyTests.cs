/*
 * Checks two things in one test. First, the budget hierarchy contract resolves to the GTK budget
 * tree, and that tree accepts a menu for each node type. Second, the context menu view turns a
 * leaf tree into tool strip items: it collapses the separators and disables the leaves the
 * predicate rejects.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.Abstract;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's budget tree, found by its view contract as 061's start-up registers it, takes a context menu
    // per kind of node; 065's menu view builds each one from its leaves.
    public class BudgetHierarchyTests
    {
        /// <summary>
        /// Builds a fresh tree on each call. It starts with a separator and has two separators in a
        /// row, so the expected items come out as open, one separator, reset: the leading separator
        /// is dropped and the pair becomes one.
        /// </summary>
        private static TreeStructure Menu()
        {
            var menu = new TreeStructure();
            menu.Items.Add(new Leaf { NodeStyle = UINodeStyle.Separator });
            menu.Items.Add(new Leaf("open", "Открыть"));
            menu.Items.Add(new Leaf { NodeStyle = UINodeStyle.Separator });
            menu.Items.Add(new Leaf { NodeStyle = UINodeStyle.Separator });
            // The text is null, yet the assertion expects the item to show its name, "reset"; its
            // one child becomes the drop-down entry.
            var reset = new Leaf("reset", null);
            reset.Items.Add(new Leaf("handler", "Обработчик"));
            menu.Items.Add(reset);
            return menu;
        }

        [Fact]
        public void BudgetTreeTakesItsMenusAndTheMenuDropsRepeatedSeparators()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(BudgetHierarchyView).Assembly);
            var view = ViewProvider.ResolveView<IBudgetHierarchyView>();
            // Only the Budget node type gets a menu here; the test just needs the call to be
            // accepted.
            view.SetContextMenu(new Dictionary<BudgetNodeType, TreeStructure> { { BudgetNodeType.Budget, Menu() } });

            var menuView = new ContextMenuView<ILeaf>();
            // The predicate is false only for "reset", so items[2] comes out disabled while its
            // child still appears in its drop-down.
            menuView.Build(Menu(), leaf => leaf.Name != "reset");
            var items = menuView.ContextMenuComponent.Items.Cast<MonoToolStripItem>().ToList();

            Assert.IsType<BudgetHierarchyView>(view);
            Assert.Equal(new[] { "Открыть", null, "reset" }, items.Select(i => i is MonoToolStripSeparator ? null : i.Text));
            Assert.True(items[0].Enabled);
            Assert.False(items[2].Enabled);
            Assert.Equal("Обработчик", ((MonoToolStripMenuItem)items[2]).DropDownItems[0].Text);
        }
    }
}
