/*
 * Adapts an Infragistics UltraTree to the SQL administration navigator: each tree node carries a
 * NavigatorLeaf in its Tag, and most methods cast the untyped node back and read that leaf.
 * InitView must run first; it hooks BeforeExpand and AfterActivate, which raise this view's
 * BeforeNodeExpand and SelectedNodeChanged events. Server and database names are found by climbing
 * parent nodes according to the leaf's node type. Property display, Excel export and enable checks
 * are handed to PropertiesView.
 */
using System;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Views;

namespace Allabex.SqlAdministrator.WinViews
{
	public class SqlAdminNavigatorView : ISqlAdminNavigatorView
	{
		/// <summary>
		/// The supplied UI that owns the tree; the constructor rejects null, so later calls can use
		/// it without checks.
		/// </summary>
		private readonly INavigatorViewUI m_viewUi;

		public ArgumentValueGetter ValueGetter
		{
			// Read: the properties window's arguments (PROPERTIES, GRID, VALUES), then the navigator's.
			get { return PropertiesView.PropertiesForm.ArgumentValueGetter; }
			set { PropertiesView.ValueGetter = value; }
		}

		public SqlAdminNavigatorView(INavigatorViewUI viewUi)
		{
			if (viewUi == null)
				throw new ArgumentNullException("viewUi", "Не инициализировано базовое представление");

			m_viewUi = viewUi;
		}

		/// <summary>
		/// The node must be an UltraTreeNode whose Tag is a NavigatorLeaf; any other object fails
		/// the cast and throws.
		/// </summary>
		public NavigatorLeaf GetNodeDescription(object node)
		{
			var winTreeNode = (UltraTreeNode)node;
			return (NavigatorLeaf)winTreeNode.Tag;
		}

		private UltraTreeNode m_activeNode;
		private UltraTreeNode m_lastExpandedNode;

		public event NodeHandler BeforeNodeExpand;

		public event NodeHandler SelectedNodeChanged;

		/// <summary>
		/// Raising SelectedNodeChanged for TopNode right after subscribing gives listeners an
		/// initial selection before the user activates anything.
		/// </summary>
		public void InitView()
		{
			var tree = (UltraTree)m_viewUi.GetTree();
			tree.BeforeExpand += NavigatorOnBeforeNodeExpand;
			tree.AfterActivate += TreeOnAfterActivate;

			OnSelectedNodeChanged(tree.TopNode);
		}

		/// <summary>
		/// Recursive upward walk: Server and OracleServer nodes answer with their own name, listed
		/// descendant types ask their parent, and any other type yields an empty string. Example: a
		/// DbTable under DbCategory under Database under Server climbs three times and returns the
		/// server's Name.
		/// </summary>
		public string GetNodeServer(object node)
		{
			var winNode = (UltraTreeNode)node;
			var leaf = GetNodeDescription(winNode);

			switch (leaf.SqlAdminNodeType)
			{
				case SqlAdminNodeType.Server:
					return leaf.Name;

				case SqlAdminNodeType.OracleServer:
					return leaf.Name;

				case SqlAdminNodeType.ServerCategory:
				case SqlAdminNodeType.Category:
				case SqlAdminNodeType.Database:
				case SqlAdminNodeType.DbCategory:
				case SqlAdminNodeType.DbTable:
				case SqlAdminNodeType.DbView:
				case SqlAdminNodeType.DbProcedure:
				case SqlAdminNodeType.DbFunction:
				case SqlAdminNodeType.Login:
				case SqlAdminNodeType.Job:

				case SqlAdminNodeType.PostgreSqlServer:

				case SqlAdminNodeType.OracleInstance:
				case SqlAdminNodeType.OracleUser:
				case SqlAdminNodeType.OracleUserCategory:
				case SqlAdminNodeType.OracleTable:
					return GetNodeServer(winNode.Parent);

				default:
					return "";
			}
		}

		private void NavigatorOnBeforeNodeExpand(object sender, CancelableNodeEventArgs args)
		{
			// Skips a repeat expand of the same node, so listeners are asked to load a node once
			// until UpdateNode clears m_lastExpandedNode.
			if (m_lastExpandedNode == args.TreeNode)
				return;

			var leaf = GetNodeDescription(args.TreeNode);
			m_lastExpandedNode = args.TreeNode;
			if (BeforeNodeExpand != null)
				BeforeNodeExpand(args.TreeNode, leaf);
		}

		/// <summary>
		/// Same upward walk as GetNodeServer, stopping at a Database (DataBase) or PostgreSqlDatabase node. A
		/// server-level node (Server, Login, Job) is not listed and so returns an empty string
		/// rather than climbing.
		/// </summary>
		public string GetNodeDB(object node)
		{
			var winNode = (UltraTreeNode)node;
			var leaf = GetNodeDescription(winNode);

			switch (leaf.SqlAdminNodeType)
			{
				case SqlAdminNodeType.Database:
				case SqlAdminNodeType.DataBase:
					return leaf.Name;

				case SqlAdminNodeType.PostgreSqlDatabase:
					return leaf.Name;

				case SqlAdminNodeType.SqlBaseContainer:
				case SqlAdminNodeType.Users:
				case SqlAdminNodeType.Logins:
				case SqlAdminNodeType.ReportServers:
				case SqlAdminNodeType.MessagingServers:
				case SqlAdminNodeType.PrimaryStore:
				case SqlAdminNodeType.Category:
				case SqlAdminNodeType.DbCategory:
				case SqlAdminNodeType.DbTable:
				case SqlAdminNodeType.DbView:
				case SqlAdminNodeType.DbProcedure:
				case SqlAdminNodeType.DbFunction:
				case SqlAdminNodeType.PostgreSqlServer:
				case SqlAdminNodeType.PostgreSqlCategory:
				case SqlAdminNodeType.OracleInstance:
				case SqlAdminNodeType.OracleUser:
				case SqlAdminNodeType.OracleUserCategory:
				case SqlAdminNodeType.OracleTable:
					return GetNodeDB(winNode.Parent);

				default:
					return "";
			}
		}

		/// <summary>
		/// Returns null until the first AfterActivate, because InitView raises the event without
		/// setting m_activeNode.
		/// </summary>
		public NavigatorLeaf GetActiveLeaf()
		{
			return m_activeNode == null ? null : GetNodeDescription(m_activeNode);
		}

		private void OnSelectedNodeChanged(UltraTreeNode node)
		{
			if(SelectedNodeChanged != null)
				SelectedNodeChanged(node, GetNodeDescription(node));
		}

		private void TreeOnAfterActivate(object sender, NodeEventArgs e)
		{
			m_activeNode = e.TreeNode;
			OnSelectedNodeChanged(e.TreeNode);
		}

		public void ShowNodeInfo(object sender, NavigatorLeaf leaf, object info)
		{
			var winTreeNode = sender as UltraTreeNode;
			object nodeIcon = null;

			// The icon is passed only when the node's own override defines an appearance image;
			// otherwise null is passed.
			if(winTreeNode != null && winTreeNode.Override.HasNodeAppearance && winTreeNode.Override.NodeAppearance.Image != null)
				nodeIcon = winTreeNode.Override.NodeAppearance.Image;
			
			PropertiesView.ShowObjectInfo(nodeIcon, info, GetNodeDB(winTreeNode), null);
		}

		public object GetParentNode(object childNode)
		{
			var childWinNode = childNode as UltraTreeNode;
			return childWinNode == null ? null : childWinNode.Parent;
		}

		public bool IsNodeLoaded(object node)
		{
			// Accepts either a tree node or the leaf itself; any other object counts as not
			// loaded.
			if (node is UltraTreeNode)
			{
				var leaf = GetNodeDescription(node);
				return leaf.SqlAdminNodesLoaded;
			}
			return node is NavigatorLeaf && ((NavigatorLeaf)node).SqlAdminNodesLoaded;
		}

		public void SetNodeExpanded(object node, bool expanded)
		{
			var winNode = (UltraTreeNode)node;
			winNode.Expanded = expanded;
		}

		public void UpdateNode(object node)
		{
			var winNode = (UltraTreeNode) node;
			// Drops the children and the loaded flag so the node is rebuilt, and clears
			// m_lastExpandedNode so its next BeforeExpand reaches listeners again.
			winNode.Nodes.Clear();
			if (m_lastExpandedNode == winNode)
				m_lastExpandedNode = null;

			var leaf = GetNodeDescription(winNode);
			leaf.SqlAdminNodesLoaded = false;
			OnSelectedNodeChanged(winNode);

			// Only nodes reporting children are expanded again, which starts the reload through
			// the expand handler.
			if(leaf.SqlAdminHasNodes)
				SetNodeExpanded(winNode, true);
		}

		public void RenameNode(object node, string newName)
		{
			var winNode = node as UltraTreeNode;
			if(winNode == null) return;
			
			var leaf = GetNodeDescription(winNode);

			// Text, leaf Name and the Name property are updated together; GetNodeServer and
			// GetNodeDB return leaf.Name, so they see the new name.
			winNode.Text = newName;
			leaf.Name = newName;
			leaf.SqlAdminProperties["Name"] = newName;
		}

		public void SaveGridToExcel()
		{
			PropertiesView.SaveGridToExcel();
		}

		public object GetRootNode()
		{
			var tree = (UltraTree)m_viewUi.GetTree();
			// Returns the first top-level node of the tree.
			return tree.Nodes[0];
		}

		public string GetNeighbourNodeName(object node)
		{
			var winNode = node as UltraTreeNode;
			if(winNode == null) return null;

			// Prefers the next visible node if it is a sibling at the same level; otherwise falls
			// back to the previous visible node, which may be the parent. Example: for the last
			// child of a folder, the previous sibling's text or the parent's is returned.
			if(winNode.NextVisibleNode != null && winNode.Parent == winNode.NextVisibleNode.Parent
				&& winNode.NextVisibleNode.Level == winNode.Level)
				return winNode.NextVisibleNode.Text;
			if(winNode.PrevVisibleNode != null)
				return winNode.PrevVisibleNode.Text;
			return null;
		}

		public void SelectChildNode(object node, string name)
		{
			var parent = node as UltraTreeNode;
			if(parent == null) return;

            foreach (var child in parent.Nodes)
            {
                // Exact, case-sensitive match; only the first matching direct child is activated.
                if (child.Text.Equals(name))
                {
                    m_viewUi.ActivateNode(child);
                    break;
                }
            }
		}

        public bool HasNodeItems(object node)
        {
            return PropertiesView.HasItemsList;
        }

		public bool EnableByKey(string key)
		{
			return PropertiesView.KeyAllowsEnable(key);
		}
	}
}
