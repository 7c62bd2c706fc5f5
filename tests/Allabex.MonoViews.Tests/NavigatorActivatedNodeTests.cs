/*
 * Opens the navigator presenter on a two-node tree, a folder and a document, using a view resolved
 * from the registered view assembly. It then makes the second node active on the view's private
 * MainTree and checks that the view's AfterNodeActivate event reports that node. The view is
 * disposed in finally.
 */
using System.Reflection;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's tree handlers that nothing hooked (the node activation they follow now reaches them).
    public class NavigatorActivatedNodeTests
    {
        // The navigator the presenter opens tells its subscribers which node the user moved to.
        [Fact]
        public void NavigatorReportsTheActivatedNode()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            outcome.Tree.AddChild(new NavigatorNode { Link = "1", NodeId = "1", Code = "DOCS", Name = "Документы", IsFold = true, NodeSType = "NODE_FOLDER" });
            outcome.Tree.AddChild(new NavigatorNode { Link = "2", NodeId = "2", Code = "PAYS", Name = "Платежи", NodeSType = "NODE_DOC" });
            ViewProvider.RegisterViews(typeof(NavigatorView).Assembly);
            var presenter = NavigatorPresenter.GetInstance();
            var view = (NavigatorView)ViewProvider.ResolveView<INavigatorView>();
            string activated = null;
            try
            {
                presenter.Open(view, null, outcome, new ViewContext());
                // The handler joins the node id and the item's code, so activating the node with
                // NodeId "2" and Code "PAYS" yields "2:PAYS".
                presenter.View.AfterNodeActivate += (sender, e) => activated = e.NodeId + ":" + e.NavigationNodeItem.Data.Code;
                var tree = (MonoTree)typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView).GetField("MainTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                // Both nodes were added as direct children of the root, so Nodes[1] is the second
                // top-level row, the PAYS document.
                tree.ActiveNode = tree.Nodes[1];

                Assert.Equal("2:PAYS", activated);
            }
            finally
            {
                view.Dispose();
            }
        }
    }
}
