/*
 * Shows the budget hierarchy as a tree and turns node opening and context-menu item clicks into
 * the NodeOpen and ContextMenuClick events, each carrying the node's navigation item and id.
 * SetContextMenu builds one ContextMenuView per budget node type from its model and subscribes to
 * each one's item clicks. CallContextMenu then draws the menu for the node's type. Budget nodes
 * get their leading parenthesised prefix coloured.
 */
using System;
using System.Collections.Generic;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.Views;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.MonoViews.UI
{
    public class BudgetHierarchyView : TreeView, IBudgetHierarchyView
    {
        /// <summary>
        /// Menu model keyed by budget node type, as last passed to SetContextMenu.
        /// </summary>
        private Dictionary<BudgetNodeType, TreeStructure> m_contextMenuModel;

        protected override string ProfileKey
        {
            get { return "BUDGET"; }
        }

        protected override string IconName
        {
            get { return "tree"; }
        }

        public event ViewEventHandler<IBudgetHierarchyView, NavigatorNodeOpenEventArgs> NodeOpen;

        public event ViewEventHandler<IBudgetHierarchyView, NavigatorContextMenuClickEventArgs> ContextMenuClick;

        /// <summary>
        /// Built menus, one per model key; a node type with no entry gets no context menu.
        /// </summary>
        private readonly Dictionary<BudgetNodeType, ContextMenuView<ILeaf>> m_contextMenu =
            new Dictionary<BudgetNodeType, ContextMenuView<ILeaf>>();

        public BudgetHierarchyView()
        {
            Text = "Бюджеты";
        }

        public void SetContextMenu(Dictionary<BudgetNodeType, TreeStructure> contextMenu)
        {
            m_contextMenuModel = contextMenu;
            // The menus must exist before the loop below subscribes to them; a null model throws
            // here when its keys are enumerated.
            BuildContextMenu();

            foreach (ContextMenuView<ILeaf> view in m_contextMenu.Values)
            {
                view.CallItemClicked += contextMenu_CallItemClicked;
            }
        }

        protected override void OpenNode(MonoTreeNode node)
        {
            if (NodeOpen != null)
                NodeOpen(this, new NavigatorNodeOpenEventArgs((INode<Core.DomainObjects.Nodes.INavigationItem>)node.Tag, GetIdByNode(node)));
        }

        void contextMenu_CallItemClicked(object sender, ViewEventArgs<ILeaf> e)
        {
            // The event reports MainTree's active node, not anything from the sender menu, so the
            // node passed on is whichever node is active when the item is clicked.
            if (ContextMenuClick != null)
                ContextMenuClick(this, new NavigatorContextMenuClickEventArgs((INode<Core.DomainObjects.Nodes.INavigationItem>)MainTree.ActiveNode.Tag, GetIdByNode(MainTree.ActiveNode), e.Data));
        }

        private void BuildContextMenu()
        {
            foreach (BudgetNodeType nodeType in m_contextMenuModel.Keys)
            {
                m_contextMenu[nodeType] = new ContextMenuView<ILeaf>();
                m_contextMenu[nodeType].Build(m_contextMenuModel[nodeType]);
            }
        }

        public override void Draw(IViewState viewState)
        {
            base.Draw(viewState);
            MainTree.AllowDrop = true;
        }
        
        protected override MonoTreeNode CreateMonoTreeNode(INode<Core.DomainObjects.Nodes.INavigationItem> item)
        {
            MonoTreeNode result = base.CreateMonoTreeNode(item);

            string nodeText = result.Text;
            // The cast assumes every item's Data is a BudgetHierarchyItem; any other type throws
            // InvalidCastException.
            if (((BudgetHierarchyItem)item.Data).BudgetNodeType == BudgetNodeType.Budget)
            {
                int i = nodeText.IndexOf(")");
                // i > 0 needs a ")" after the leading "(", and i < Length - 1 needs text after it:
                // "(12) Plan" becomes "<span color='DarkGreen'>(12)</span> Plan", while "(12)"
                // alone stays plain. Only the first ")" counts.
                if (nodeText.StartsWith("(") && i > 0 && i < nodeText.Length - 1)
                {
                    nodeText = "<span color='DarkGreen'>" + nodeText.Substring(0, i + 1) + "</span>" + nodeText.Substring(i + 1);
                }
            }

            result.Text = nodeText;

            return result;
        }

        protected override void CallContextMenu(MonoTreeNode node, int x, int y)
        {
            BudgetHierarchyItem panelTag = (BudgetHierarchyItem)((INode<Core.DomainObjects.Nodes.INavigationItem>)node.Tag).Data;
            // Nodes whose type has no built menu, including every node before SetContextMenu runs,
            // show nothing.
            if (!m_contextMenu.ContainsKey(panelTag.BudgetNodeType)) return;

            m_contextMenu[panelTag.BudgetNodeType].Draw(0, 0);
        }
    }
}
