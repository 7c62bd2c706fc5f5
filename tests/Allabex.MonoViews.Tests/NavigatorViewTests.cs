/*
 * Appends a folder with two documents to the navigator presenter and resolves the navigator view
 * through its interface. It draws the view over the presenter's tree and appends counts to both
 * documents, then checks the markup the tree shows. The expected texts show BUDGETS' count of 3
 * summed into the DICT folder, while the VRNFLT_BUDGETS node keeps its plain name and adds nothing
 * to the folder.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tree;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.UI;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The navigator view, found by its contract, shows the navigator's nodes the add-ins appended;
    // a count of new items on a node is summed up into its folder.
    public class NavigatorViewTests
    {
        private static IEnumerable<MonoTree> Trees(MonoControl control)
        {
            // Walks child controls depth-first and returns each MonoTree found without looking
            // inside it.
            return control.Controls.Cast<MonoControl>().SelectMany(c => c is MonoTree ? new[] { (MonoTree)c } : Trees(c));
        }

        [Fact]
        public void NavigatorShowsTheNavigationNodesAndSumsNewItemsIntoFolders()
        {
            Application.Init();
            var branch = NodeTree<INavigationItem>.Provider.NewTree();
            var folder = branch.AddChild(new NavigatorNode { Code = "DICT", Name = "Справочники", IsFold = true, NodeSType = "NODE_FOLDER" });
            folder.AddChild(new NavigatorNode { Code = "BUDGETS", Name = "Бюджеты", NodeSType = "NODE_DOC" });
            folder.AddChild(new NavigatorNode { Code = "VRNFLT_BUDGETS", Name = "Фильтр", NodeSType = "NODE_DOC" });
            var presenter = NavigatorPresenter.GetInstance();
            // The branch goes into the presenter's own tree, which the view is then given as its
            // outcome.
            presenter.AppendBranch(null, branch);
            ViewProvider.RegisterViews(typeof(NavigatorView).Assembly);
            var view = ViewProvider.ResolveView<INavigatorView>();
            var form = Assert.IsType<NavigatorView>(view);
            form.OutcomeInfo = new NavigatorModel { Outcome = new TreeOutcome<INavigationItem> { Tree = presenter.Tree } };
            try
            {
                view.Draw(null);
                form.AppendNodeTextAction("BUDGETS", "3");
                form.AppendNodeTextAction("VRNFLT_BUDGETS", "5");

                // Single fails if the form holds more than one tree or the tree more than one DICT
                // row.
                var top = Trees(form).Single().Nodes.Cast<MonoTreeNode>().Single(n => ((INode<INavigationItem>)n.Tag).Data.Code == "DICT");
                var children = top.Nodes.Cast<MonoTreeNode>().ToList();
                // The folder shows its name in bold plus the blue sum of its children's counts: 3
                // from BUDGETS and nothing from the filter node, so (3).
                Assert.Equal("<b>Справочники</b><font color=\"Blue\"> (3)</font>", top.Text);
                Assert.Equal(new[] { "<b>Бюджеты</b><font color=\"Blue\"> (3)</font>", "Фильтр" }, children.Select(n => n.Text));
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
