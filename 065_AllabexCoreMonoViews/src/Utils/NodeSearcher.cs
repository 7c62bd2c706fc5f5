/*
 * Finds tree nodes whose text contains a search string, ignoring case. It scans forward in
 * pre-order from a start node to the end of the tree, or backward to its start, and never wraps
 * around. The FindByText overloads fill in defaults and lead into one method. That method picks a
 * comparer (visible nodes only, by default), runs the static walk, and on a miss fires the
 * callback and shows a message. In quick-search mode an instance records which ancestors of the
 * last hit were collapsed, and collapses them again before the next search.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.Utils
{
	/// <summary>
	/// Invoked when a search finds nothing, before any message box is shown.
	/// </summary>
	public delegate void SearchComplete();

	public class NodeSearcher
	{
		public delegate Boolean NodeComparer(MonoTreeNode node, object obj);

		/// <summary>
		/// Ancestors of the last result that were collapsed when it was found; they are
		/// re-collapsed and cleared at the next quick search.
		/// </summary>
		private readonly List<MonoTreeNode> m_collapsedParents = new List<MonoTreeNode>();
		private readonly Boolean m_quickSearch = true;
		private Boolean m_ignoreHiddenNodes = true;

		public NodeSearcher()
		{
			m_quickSearch = true;
			m_ignoreHiddenNodes = true;
		}

		public NodeSearcher(Boolean quickSearch, Boolean ignoreHiddenNodes)
		{
			m_quickSearch = quickSearch;
			m_ignoreHiddenNodes = ignoreHiddenNodes;
		}

		/// <summary>
		/// This comparer reads m_nodeComparerByText only when it is invoked, so declaring it first
		/// is harmless.
		/// </summary>
		private static readonly NodeComparer m_visibleNodeComparerByText =
			(node_, text_) => node_.Visible && m_nodeComparerByText(node_, text_);

		/// <summary>
		/// Both sides are upper-cased before the substring test, so "Sales" matches "LES". A
		/// non-string value never matches, and an empty string matches every node.
		/// </summary>
		private static readonly NodeComparer m_nodeComparerByText =
			(node_, text_) => text_ is String ? node_.Text.ToUpper().Contains(((String) text_).ToUpper()) : false;

		/// <summary>
		/// The caller states emptiness directly; passing false with empty text makes every
		/// candidate match, so the first one in search order is returned.
		/// </summary>
		public MonoTreeNode FindByText(MonoTreeNode startNode, String searchText, Boolean showMsg, Boolean emptyText)
		{
			return FindByText(startNode, searchText, showMsg, null, emptyText, true);
		}

		public MonoTreeNode FindByText(MonoTreeNode startNode, String searchText, Boolean showMsg)
		{
			return FindByText(startNode, searchText, showMsg, true, null);
		}

		public MonoTreeNode FindByText(MonoTreeNode startNode, String searchText, Boolean showMsg, Boolean directSearch,
			SearchComplete searchComplete)
		{
			// Emptiness is derived from the text here, so null or empty text returns null with no
			// callback and no message.
			return FindByText(startNode, searchText, showMsg, searchComplete, String.IsNullOrEmpty(searchText), directSearch);
		}

		public MonoTreeNode FindByText(MonoTreeNode startNode, String searchText, Boolean showMsg, SearchComplete searchComplete)
		{
			return FindByText(startNode, searchText, showMsg, true, searchComplete);
		}

		public MonoTreeNode FindByText(MonoTreeNode startNode, String searchText, Boolean showMsg, SearchComplete searchComplete,
			Boolean emptyText, Boolean directSearch)
		{
			return FindByText(startNode, searchText, showMsg, searchComplete, emptyText, directSearch,
				m_ignoreHiddenNodes ? m_visibleNodeComparerByText : m_nodeComparerByText);
		}

		public MonoTreeNode FindByText(MonoTreeNode startNode, String searchText, Boolean showMsg, SearchComplete searchComplete,
			Boolean emptyText, Boolean directSearch, NodeComparer nodeComparer)
		{
			// An empty search returns at once, skipping the collapse restore, the callback and the
			// message.
			if (emptyText)
			{
				return null;
			}

			if (m_quickSearch)
			{
				RestoreCollapsedParents();
			}
			// A null start node is handled as a miss.
			MonoTreeNode result = startNode != null ? FindFirstNode(startNode, searchText, directSearch, nodeComparer) : null;
			if (result == null)
			{
				if (searchComplete != null) searchComplete();
				if (showMsg) ChooseBox.Show("Поиск в дереве завершен.", "Поиск", ChooseIcons.Information);
				return null;
			}

			if (m_quickSearch)
			{
				// Only ancestors collapsed right now are recorded, so ancestors that were already
				// expanded stay open after the next restore.
				SaveCollapsedParents(result);
			}
			return result;
		}

		public static Boolean CompareByText(MonoTreeNode node, String searchText)
		{
			return m_nodeComparerByText(node, searchText);
		}

		public static MonoTreeNode FindFirstNode(MonoTreeNode treeNode, object obj, NodeComparer comparer)
		{
			return FindFirstNode(treeNode, obj, true, comparer);
		}

		/// <summary>
		/// Forward: the start node's descendants first (not the node itself), then later siblings'
		/// subtrees, then later siblings of each ancestor. Backward: earlier nodes in exact reverse
		/// pre-order, and the start node's descendants are skipped. With tree A(A1, A2), B: forward
		/// from A1 checks A2 then B; backward from B checks A2, A1, A.
		/// </summary>
		public static MonoTreeNode FindFirstNode(MonoTreeNode treeNode, object obj, Boolean directSearch, NodeComparer comparer)
		{
			MonoTreeNode result;
			if (directSearch)
				result = FindChildNode(treeNode, obj, false, true, comparer) ?? FindParentNode(treeNode, obj, true, comparer);
			else
				result = FindParentNode(treeNode, obj, false, comparer);

			return result;
		}

		/// <summary>
		/// Collects every match in pre-order across all root nodes, collapsed branches included;
		/// hidden nodes count unless the comparer checks Visible.
		/// </summary>
		public static List<MonoTreeNode> FindAllNodes(MonoTree tree, object obj, NodeComparer comparer)
		{
			var list = new List<MonoTreeNode>();
			foreach (MonoTreeNode node in tree.Nodes)
			{
				FindAllNodes(node, obj, comparer, list);
			}
			return list;
		}

		private static void FindAllNodes(MonoTreeNode node, object obj, NodeComparer comparer, List<MonoTreeNode> nodes)
		{
			if (comparer(node, obj))
			{
				nodes.Add(node);
			}
			foreach (MonoTreeNode childNode in node.Nodes)
			{
				FindAllNodes(childNode, obj, comparer, nodes);
			}
		}

		/// <summary>
		/// Once the siblings are exhausted, the search climbs one level. Forward skips the parent,
		/// which comes before the start in pre-order; backward tests the parent, because it is the
		/// next node back.
		/// </summary>
		private static MonoTreeNode FindParentNode(MonoTreeNode treeNode, object obj, Boolean directSearch, NodeComparer comparer)
		{
			return FindSiblingNode(treeNode, obj, directSearch, comparer) ??
			       (treeNode.Parent != null
				       ? (directSearch
					       ? FindParentNode(treeNode.Parent, obj, true, comparer)
					       : (comparer(treeNode.Parent, obj) ? treeNode.Parent : FindParentNode(treeNode.Parent, obj, false, comparer)))
				       : null);
		}

		private static MonoTreeNode FindSiblingNode(MonoTreeNode treeNode, object obj, Boolean directSearch, NodeComparer comparer)
		{
			if (directSearch)
			{
				var nextSibling = treeNode.GetSibling(MonoTreeNode.NodePosition.Next);
				// The sibling run ends when no node is returned or the returned node has a
				// different parent.
				return nextSibling == null || treeNode.Parent != nextSibling.Parent
					       ? null
					       : FindChildNode(nextSibling, obj, true, true, comparer) ?? FindSiblingNode(nextSibling, obj, true, comparer);
			}

			var sibling = treeNode.GetSibling(MonoTreeNode.NodePosition.Previous);
			return sibling == null || treeNode.Parent != sibling.Parent
				       ? null
				       : FindChildNode(sibling, obj, true, false, comparer) ?? FindSiblingNode(sibling, obj, false, comparer);
		}

		private static MonoTreeNode FindChildNode(MonoTreeNode treeNode, object obj, Boolean checkSelf, Boolean directSearch,
			NodeComparer comparer)
		{
			// Forward order checks a node before its descendants, in child order, which gives
			// pre-order.
			if (directSearch)
			{
				if (checkSelf && comparer(treeNode, obj)) return treeNode;
				foreach (MonoTreeNode childNode in treeNode.Nodes)
				{
					MonoTreeNode subChildNode = FindChildNode(childNode, obj, true, true, comparer);
					if (subChildNode != null)
					{
						return subChildNode;
					}
					if (comparer(childNode, obj))
					{
						return childNode;
					}
				}
			}
			else
			{
				// Children are taken last to first, and each subtree is checked before its root,
				// which mirrors the forward order exactly.
				for (int idx = treeNode.Nodes.Count - 1; idx >= 0; idx--)
				{
					MonoTreeNode childNode = treeNode.Nodes[idx];
					MonoTreeNode subChildNode = FindChildNode(childNode, obj, true, false, comparer);
					if (subChildNode != null)
					{
						return subChildNode;
					}
					if (comparer(childNode, obj))
					{
						return childNode;
					}
				}

				if (checkSelf && comparer(treeNode, obj))
					return treeNode;
			}
			return null;
		}

		private void SaveCollapsedParents(MonoTreeNode node)
		{
			m_collapsedParents.Clear();
			if (node == null)
			{
				return;
			}
			// Walks from the direct parent up to the root; the found node itself is never
			// recorded.
			for (MonoTreeNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (!parent.Expanded)
				{
					m_collapsedParents.Add(parent);
				}
			}
		}

		private void RestoreCollapsedParents()
		{
			foreach (MonoTreeNode collapsedParent in m_collapsedParents)
			{
				if (collapsedParent != null)
				{
					collapsedParent.Expanded = false;
				}
			}
			m_collapsedParents.Clear();
		}
	}
}
