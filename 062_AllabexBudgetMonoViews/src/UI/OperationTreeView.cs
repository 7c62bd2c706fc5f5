/*
 * Fills the operation tree control from the navigation tree in OutcomeInfo.Outcome each time the
 * view is drawn, and turns toolbar clicks into OnToolClick events. Each tree node keeps its source
 * INode in Tag, so the edit handler can read the navigation item behind the active node. The print
 * button raises its event with a ToolbarNode instead of tree data. The constructor sets the images
 * for the tools registered in InitializeComponent, so it must run after that call.
 */
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.MonoViews.UI {

    public partial class OperationTreeView {

        public OperationTreeView() {
            InitializeComponent();
            this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("heracly");
            // The tool keys must match the keys given to the tools in InitializeComponent.
            ultraToolbarsManager.Tools["btnEdit"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("edit");
            ultraToolbarsManager.Tools["btnPrintTree"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("print");
            ToolbarUtils.Configure(ultraToolbarsManager);
        }

        public override void Draw(IViewState viewState) {
            // The control is configured and rebuilt on every Draw, before base.Draw runs.
            TreeUtils.Configure(ultraOperationTree, true);
            BuildUltraTree();
            base.Draw(viewState);
        }

        private void BuildUltraTree() {
            // EndUpdate sits in finally so the control resumes painting even if building throws.
            ultraOperationTree.BeginUpdate();
            try {
                ultraOperationTree.Nodes.Clear();
                // The cast throws if Outcome is not a NavigationTreeOutcome.
                NavigationTreeOutcome outcome = (NavigationTreeOutcome)OutcomeInfo.Outcome;
                TreeBuilder.Build(ultraOperationTree, outcome.Tree, true, (string)null, CreateUltraTreeNode);
            } finally {
                ultraOperationTree.EndUpdate();
            }
            // If the builder left an active node, it is also marked selected.
            if (ultraOperationTree.ActiveNode != null) {
                ultraOperationTree.ActiveNode.Selected = true;
            }
        }

        private MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item) {
            MonoTreeNode treeNode = new MonoTreeNode(item.Data.Link, item.Data.Name);
            // Tag holds the source node so ToolClick can cast it back, and DataKey repeats the
            // link.
            treeNode.Tag = item;
            treeNode.DataKey = item.Data.Link;
            return treeNode;
        }

        public void PrintTree() {
        }

        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e) {
            switch (e.Tool.Key) {
                case "btnEdit":
                    // Edit does nothing without an active node, or when the item's SelfLink is
                    // null or empty.
                    if (ultraOperationTree.ActiveNode == null) {
                        return;
                    }
                    INode<INavigationItem> node = (INode<INavigationItem>)ultraOperationTree.ActiveNode.Tag;
                    if (string.IsNullOrEmpty(node.Data.SelfLink)) {
                        return;
                    }
                    OnToolClick(this, new ToolbarEventArgs("Meta.Document.Edit", node.Data, e.Tool.Key, false, OutcomeInfo));
                    break;
                case "btnPrintTree":
                    OnToolClick(this, new ToolbarEventArgs("Core.Tree.Print", new ToolbarNode(), e.Tool.Key, false, OutcomeInfo));
                    break;
            }
        }
    }
}
