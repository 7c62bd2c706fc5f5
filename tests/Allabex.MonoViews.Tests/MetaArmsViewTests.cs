/*
 * Builds a flat tree of three ARM items with user counts of 1, 0 and 3 and resolves the registered
 * ARM view. It then gives the view an outcome in multi-user mode with three checked user links and
 * draws it. Finally it checks each row's check state and the title, then deletes one item.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Items;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.Tree;
using Allabex.Core.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's ARM tree (a DocumentTreeView): setting one ARM for several users at once.
    public class MetaArmsViewTests
    {
        // The ARM all the chosen users hold is checked, one only some hold is shown half-checked, one none
        // holds unchecked; deleted ARMs leave the tree.
        [Fact]
        public void ArmsViewMarksTheArmsTheChosenUsersHoldAndDeletesArms()
        {
            Application.Init();
            // Registers the views from the assembly that holds ArmsView, so that ResolveView can
            // return it for IArmsView.
            ViewProvider.RegisterViews(typeof(ArmsView).Assembly);
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            tree.AddChild(new ArmsItem { NodeId = "1", Link = "1", Name = "Бухгалтер", UserCount = 1 });
            tree.AddChild(new ArmsItem { NodeId = "2", Link = "2", Name = "Кассир", UserCount = 0 });
            tree.AddChild(new ArmsItem { NodeId = "3", Link = "3", Name = "Экономист", UserCount = 3 });
            var view = (ArmsView)ViewProvider.ResolveView<IArmsView>();
            view.OutcomeInfo = new DocumentTreeOutcomeInfo
            {
                Outcome = new DocumentEditOutcome(),
                OutcomeIdentifier = new ArmsIdentifier { IsUserMode = true, IsMultiUserMode = true, CheckedLinks = new List<int> { 7, 8, 9 } },
                TreeOutcome = new TreeOutcome<INavigationItem> { Tree = tree }
            };

            view.Draw(new ToolbarViewState());

            // With three chosen users, a count of 1 gives Indeterminate, 0 gives Unchecked and 3
            // gives Checked.
            Assert.Equal(new[] { CheckState.Indeterminate, CheckState.Unchecked, CheckState.Checked },
                view.MainTree.Nodes.Cast<MonoTreeNode>().Select(node => node.CheckedState).ToArray());
            // The 3 in the title equals the number of CheckedLinks.
            Assert.EndsWith("Настройка АРМов для 3 пользователей", view.Text);
            // Delete takes item links; link 2 removes "Кассир".
            view.Delete(new List<int> { 2 });
            Assert.Equal(new[] { "Бухгалтер", "Экономист" }, view.MainTree.Nodes.Cast<MonoTreeNode>().Select(node => node.Text).ToArray());
        }
    }
}
