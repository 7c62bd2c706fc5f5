/*
 * Shows navigation nodes in a tree and turns user actions into events for a presenter: node
 * activation, opening, context menu calls and clicks, and drag-and-drop moves inside the same
 * tree. New-item counts are shown by rewriting a node's text as markup, with the name in bold and
 * a blue "(n)" after it. Each parent's text is then rebuilt from the sum of counts parsed back out
 * of its children's text, level by level up the tree. AppendNodeText reaches the tree through the
 * main form's Invoke. Draw attaches the drag and activation handlers after the base drawing; the
 * context menu view is created on first use and released on Dispose.
 */
namespace Allabex.Core.MonoViews.UI
{
	using Allabex.Core.DomainControllers.Presenters;
	using Allabex.Core.DomainModels;
	using Allabex.Core.DomainObjects.Nodes;
	using Allabex.Core.MonoControls;
	using Allabex.Core.MonoControls.MonoWinTree;
	using Allabex.Core.MonoViews.UI.Abstract;
	using Allabex.Core.MonoViews.Utils;
	using Allabex.Core.Tree;
	using Allabex.Core.Views.Events;
	using Allabex.Core.Views.UI;
	using Allabex.Core.Views.ViewStates;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Drawing;
	using System.Text.RegularExpressions;

	/// <summary>
	/// View для навигатора (древовидный список).
	/// </summary>
	public class NavigatorView : TreeView, INavigatorView
	{
		#region Поля

		/// <summary>
		/// View для контекстного меню.
		/// </summary>
		private ContextMenuView<ILeaf> m_contextMenuView = null;

		#region События

		/// <summary>
		/// Событие попадания в фокус узла.
		/// </summary>
		private ViewEventHandler<INavigatorView, NavigatorNodeEventArgs> m_afterNodeActivate = null;

		/// <summary>
		/// Format for a node with new items: name "Docs" and count "12" give
		/// "&lt;b&gt;Docs&lt;/b&gt;&lt;font color="Blue"&gt; (12)&lt;/font&gt;".
		/// </summary>
		private const string NODE_WITH_NEW_ITEMS_PATTERN = "<b>{0}</b><font color=\"Blue\"> ({1})</font>";
		/// <summary>
		/// NodeHasNewItems needs this marker in the text left after the bold name is removed, so
		/// parentheses with digits in a plain name are not read as a count.
		/// </summary>
		private const string NODE_WITH_NEW_ITEMS_UNIQUE_STRING = "<font color=\"Blue\">";

		/// <summary>
		/// Событие для запроса данных у presenter'а.
		/// </summary>
		private ViewEventHandler<INavigatorView, NavigatorRequestDataEventArgs> m_requestData = null;

		/// <summary>
		/// Событие для открытия узла.
		/// </summary>
		private ViewEventHandler<INavigatorView, NavigatorNodeOpenEventArgs> m_nodeOpen = null;

		/// <summary>
		/// Событие для отображения контекстного меню.
		/// </summary>
		private ViewEventHandler<INavigatorView, NavigatorContextMenuCallEventArgs> m_contextMenuCall = null;

		/// <summary>
		/// Событие для обработки результатов контекстного меню.
		/// </summary>
		private ViewEventHandler<INavigatorView, NavigatorContextMenuClickEventArgs> m_contextMenuClick = null;

		/// <summary>
		/// Событие для проведения перетаскивания с узла дерева.
		/// </summary>
		private ViewEventHandler<INavigatorView, NavigationItemDragDropEventArgs> m_navigatorDragDrop = null;

		#endregion

		#endregion

		#region Свойства

		protected override string ProfileKey
		{
			get { return "NAVIGATOR"; }
		}

		protected override string IconName
		{
			get { return "folder"; }
		}

		#endregion

		#region Конструкторы

		/// <summary>
		/// Only sets the caption; the tree's event handlers are attached later, in Draw.
		/// </summary>
		public NavigatorView()
		{
			this.Text = "Навигатор";
		}

		#endregion

		#region События

		/// <summary>
		/// Событие попадания в фокус узла.
		/// </summary>
		public event ViewEventHandler<INavigatorView, NavigatorNodeEventArgs> AfterNodeActivate
		{
			// Each event keeps its handlers in the matching private field, so the view can
			// null-check the field and call it directly when raising the event.
			add { m_afterNodeActivate += value; }
			remove { m_afterNodeActivate -= value; }
		}

		/// <summary>
		/// Событие для запроса данных у presenter'а.
		/// </summary>
		public event ViewEventHandler<INavigatorView, NavigatorRequestDataEventArgs> RequestData
		{
			add { m_requestData += value; }
			remove { m_requestData -= value; }
		}

		/// <summary>
		/// Событие для открытия узла.
		/// </summary>
		public event ViewEventHandler<INavigatorView, NavigatorNodeOpenEventArgs> NodeOpen
		{
			add { m_nodeOpen += value; }
			remove { m_nodeOpen -= value; }
		}

		/// <summary>
		/// Событие для отображения контекстного меню.
		/// </summary>
		public event ViewEventHandler<INavigatorView, NavigatorContextMenuCallEventArgs> ContextMenuCall
		{
			add { m_contextMenuCall += value; }
			remove { m_contextMenuCall -= value; }
		}

		/// <summary>
		/// Событие для обработки результатов контекстного меню.
		/// </summary>
		public event ViewEventHandler<INavigatorView, NavigatorContextMenuClickEventArgs> ContextMenuClick
		{
			add { m_contextMenuClick += value; }
			remove { m_contextMenuClick -= value; }
		}

		/// <summary>
		/// Событие для проведения перетаскивания с узла дерева.
		/// </summary>
		public event ViewEventHandler<INavigatorView, NavigationItemDragDropEventArgs> NavigatorDragDrop
		{
			add { m_navigatorDragDrop += value; }
			remove { m_navigatorDragDrop -= value; }
		}

		#endregion

		#region Методы
	    public void AppendNodeText(string nodeCode, string suffix)
	    {
            // Passes both strings to AppendNodeTextAction through the main form's Invoke, so the
            // tree is changed by the form rather than by the caller.
            CommonUI.MainForm.Invoke(new Action<string, string>(AppendNodeTextAction), new[] { nodeCode, suffix });
	    }

	    public void AppendNodeTextAction(string nodeCode, string suffix)
	    {
	        // Every matching node is changed, not just the first; when none match, the method
	        // returns before BeginUpdate.
	        var nodesToChange = FindAllDocumentNodesByCode(MainTree, nodeCode);
	        if (nodesToChange.Count == 0)
	            return;
            MainTree.BeginUpdate();
            // The finally block makes EndUpdate run even if marking a node throws;
            // UpdateParentNodesText nests its own Begin/EndUpdate pairs inside this one.
            try
            {
                foreach (var node in nodesToChange)
                {
                    MarkSingleNodeHasNewItems(node, suffix);
                }
            }
            finally
            {
	            MainTree.EndUpdate();
            }
	    }

        /// <summary>
        /// Asks for the node's new name in an input box; null when it is cancelled.
        /// </summary>
        public virtual string QueryNodeName(string name)
        {
            var value = name;
            return InputBox.Query("Навигатор", "Название", ref value) ? value : null;
        }

	    public INode<INavigationItem> GetActiveNodeItem()
		{
            if (MainTree.ActiveNode == null) 
                return null;
            return (INode<INavigationItem>)MainTree.ActiveNode.Tag;
		}

        private void MainTree_AfterActivate(object sender, NodeEventArgs e)
        {
            // The event is raised only when there is a subscriber and the active node carries a
            // navigation item; NodeId is taken from that item's data.
            INode<INavigationItem> nodeItem = GetActiveNodeItem();
            if (m_afterNodeActivate != null && nodeItem != null)
            {
                m_afterNodeActivate(this, new NavigatorNodeEventArgs
                                              {
                                                  NavigationNodeItem = nodeItem,
                                                  NodeId = nodeItem.Data.NodeId
                                              });
            }
        }

	    private void MarkSingleNodeHasNewItems(MonoTreeNode node, string suffix)
	    {
           
	            if (node.Tag is INode<INavigationItem>)
	            {
	                // The text is rebuilt from Data.Name rather than the current text, so a
	                // repeated call replaces the old suffix instead of adding a second one.
	                string originalText = ((INode<INavigationItem>) node.Tag).Data.Name;
	                // A null, empty or "0" suffix puts back the plain name; any other value, e.g.
	                // "5", gives the bold name followed by " (5)".
	                node.Text = !String.IsNullOrEmpty(suffix) && suffix != "0"
	                                ? SetNodeTextSuffix(originalText, suffix)
	                                : originalText;
                    
	                // The parents are recalculated after every change, so their totals follow this
	                // node's new count.
	                UpdateParentNodesText(node);
	            }
	        }

	    private static string SetNodeTextSuffix(String originalText, string newItemsCount)
	    {
	        return string.Format(NODE_WITH_NEW_ITEMS_PATTERN, originalText, newItemsCount);
	    }

	    /// <summary>
	    /// Walks up from the node: at each level it sums the counts of all the parent's children,
	    /// rewrites the parent's text, then repeats for the parent. It stops at the root or at a
	    /// parent without a navigation item. Example: children showing (2), (5) and a plain name
	    /// give the parent "(7)"; a sum of 0 gives the plain name. The parent's text reflects only
	    /// its children's counts.
	    /// </summary>
	    private void UpdateParentNodesText(MonoTreeNode node)
	    {
	        MainTree.BeginUpdate();
			if (node.Parent != null)
			{
				if(!(node.Parent.Tag is INode<INavigationItem>))
				{
					// EndUpdate is called before this early return, keeping Begin/EndUpdate paired
					// on every path.
					MainTree.EndUpdate();
					return;
				}
				int newItemsSum = 0;

				foreach (MonoTreeNode parentNode in node.Parent.Nodes)
				{
					int newItemsCount;
					if (NodeHasNewItems(parentNode, out newItemsCount))
					{
						newItemsSum += newItemsCount;
					}
				}

				string originalText = ((INode<INavigationItem>) node.Parent.Tag).Data.Name;
				node.Parent.Text = newItemsSum != 0 ? SetNodeTextSuffix(originalText, newItemsSum.ToString()) : originalText;

				UpdateParentNodesText(node.Parent);
			}
            MainTree.EndUpdate();
		}

	    /// <summary>
	    /// Returns false with a count of 0 when the tag is not a navigation item, when the text
	    /// equals the name ignoring case, or when no "(digits)" or no blue marker is found.
	    /// Otherwise it returns true with the last parsed count.
	    /// </summary>
	    private static bool NodeHasNewItems(MonoTreeNode node, out int newItemsCount)
	    {
            newItemsCount = 0;
            if (!(node.Tag is INode<INavigationItem>)) 
                return false;

       
	            string originalNodeText = ((INode<INavigationItem>) node.Tag).Data.Name;
	            if (String.Compare(originalNodeText, node.Text, true) != 0)
	            {
	                // With name "Inbox" and text "<b>Inbox</b><font color="Blue"> (3)</font>",
	                // removing the bold name leaves "<font color="Blue"> (3)</font>". The last
	                // "(digits)" match is then "(3)", which gives 3.
	                string suffix = node.Text.Replace("<b>" + originalNodeText + "</b>", String.Empty);
	                Regex re = new Regex("\\(\\d+\\)", RegexOptions.IgnoreCase);

	                string s = suffix;
	                MatchCollection matches = re.Matches(s.Trim());
	                if (matches.Count == 0 || !suffix.Contains(NODE_WITH_NEW_ITEMS_UNIQUE_STRING))
	                    return false;

	                // Strips the parentheses from the last match, e.g. "(12)" becomes "12".
	                suffix = matches[matches.Count - 1].ToString().TrimStart(new[] {'('}).TrimEnd(new[] {')'});
	                int itemsCnt;
	                // If the digits do not fit in an Int32, TryParse leaves 0, but the method
	                // still returns true.
	                Int32.TryParse(suffix, out itemsCnt);
	                newItemsCount = itemsCnt;
	                return true;
	            }

	            return false;
	    }

	    /// <summary>
	    /// Raises RequestData for the given arguments; does nothing when nobody has subscribed.
	    /// </summary>
	    protected virtual void FireRequestData(NavigatorRequestDataEventArgs args)
		{
			if (m_requestData != null)
				m_requestData(this, args);
		}

		/// <summary>
		/// Searches the whole tree for the first node with the code, then calls FindByCode again
		/// from each node it finds until it returns null. Each hit is added only if
		/// AddDocumentNodeToList accepts it.
		/// </summary>
		private static List<MonoTreeNode> FindAllDocumentNodesByCode(MonoTree tree, string code)
		{
			var retcollection = new List<MonoTreeNode>();
			MonoTreeNode node = TreeUtils.FindByCode(tree, code);
			if (null != node)
			{
				AddDocumentNodeToList(retcollection, node);
                for (MonoTreeNode nextNode = TreeUtils.FindByCode(node, code); null != nextNode; nextNode = TreeUtils.FindByCode(nextNode, code))
				{
					AddDocumentNodeToList(retcollection, nextNode);
				}	
			}
			return retcollection;
		}
		private static void AddDocumentNodeToList(List<MonoTreeNode> lst, MonoTreeNode node)
		{
			if(!(node.Tag is INode<INavigationItem>)) 
                return;
			// Leaves out nodes whose code contains "VRNFLT_" or whose NodeSType contains
			// "NODE_SQUERY_FILTER", as well as nodes without a navigation item.
			if (!((INode<INavigationItem>)node.Tag).Data.Code.Contains("VRNFLT_") 
                && !((INode<INavigationItem>)node.Tag).Data.NodeSType.Contains("NODE_SQUERY_FILTER"))
			{
				lst.Add(node);	
			}
		}

        public override void Draw(IViewState viewState)
        {
            // The handlers below are attached only after base.Draw has run.
            base.Draw(viewState);
            MainTree.AllowDrag = true;
            MainTree.SelectionDragStart += MainTree_SelectionDragStart;
            MainTree.DragOver += MainTree_DragOver;
            MainTree.DragDrop += MainTree_DragDrop;
            MainTree.NodeActivated += MainTree_AfterActivate;
        }

        private void MainTree_SelectionDragStart(object sender, EventArgs e)
        {
            // The payload holds the tree's hash code, so DragOver can reject drags from other
            // trees, and the args with the model's SourceID, the active node's item and its id.
            // The active node is taken as the dragged node.
            MainTree.DoDragDrop(new DragDropData(MainTree.GetHashCode(),
                new NavigationItemDragDropEventArgs(((NavigatorModel) OutcomeInfo).SourceID, 
                    (INode<INavigationItem>)MainTree.ActiveNode.Tag, GetIdByNode(MainTree.ActiveNode))),
                    MonoDragDropEffects.Move);
        }

        private void MainTree_DragOver(object sender, MonoDragEventArgs e)
        {
            // Starts with None so that every early return below refuses the drop.
            e.Effect = MonoDragDropEffects.None;

            DragDropData dragDropData = e.Data.GetData(typeof(DragDropData)) as DragDropData;
            if (null == dragDropData)
                return;

            int haschCode = dragDropData.HashCode;
            // The sender's hash must equal the one stored when the drag started, which limits
            // drops to the tree the drag came from.
            if (haschCode != sender.GetHashCode())
                return;

            NavigationItemDragDropEventArgs eventArgs = dragDropData.EventArgs as NavigationItemDragDropEventArgs;
            if (null == eventArgs)
                return;

            // The drop target is the tree's active node; it is not worked out from the cursor
            // position here.
            MonoTreeNode activeNode = MainTree.ActiveNode;

            INode<INavigationItem> draggedNodeItem = eventArgs.DraggedNodeItem;
            var targetNodeItem = (INode<INavigationItem>) (activeNode != null ? activeNode.Tag : null);

            if (null == draggedNodeItem || null == targetNodeItem)
                return;
            // Дефектный тип - нельзя тащить
            if (((NavigationItem)draggedNodeItem.Data).IsUnknownNode || ((NavigationItem)targetNodeItem.Data).IsUnknownNode)
            {
                return;
            }
            // Куда-то бросаем сами в себя
            // Куда-то бросаем своего ребенка
            // Куда-то бросаем своего родителя
            // Разные ресурсные провайдеры

            if(draggedNodeItem == targetNodeItem || 
				draggedNodeItem.AllChildren.Nodes.Contains(targetNodeItem) ||
                draggedNodeItem.Parent == targetNodeItem ||
				((NavigatorNode)draggedNodeItem.Data).DataSource != ((NavigatorNode)targetNodeItem.Data).DataSource)
                return;

            string message;
            // The presenter has the last word on whether the target accepts pasting; the message
            // it returns is not used here.
            if (!NavigatorPresenter.AllowPasteIntoNode(targetNodeItem, out message))
                return;

            e.Effect = MonoDragDropEffects.Move;
	        // The args object is the one carried in the drag payload, so the Move effect set here
	        // is what DragDrop later passes on.
	        eventArgs.Effect = DragDropEventArgs.PastingEffects.Move;

           
	            TreeUtils.ActivateNode(MainTree, activeNode);
	        
        }

        private void MainTree_DragDrop(object sender, MonoDragEventArgs e)
        {
            // Without a subscriber, a drop does nothing.
            if (null == m_navigatorDragDrop)
                return;

            MonoTreeNode activeNode = MainTree.ActiveNode;
            if (activeNode == null || activeNode.Tag == null)
                return;
            var targetNodeItem = (INode<INavigationItem>)activeNode.Tag;

            // The target is replaced by what NavigatorPresenter.GetFolderNode returns for it; a
            // null result cancels the drop.
            targetNodeItem = NavigatorPresenter.GetFolderNode(targetNodeItem);
            if (targetNodeItem == null)
                return;

            DragDropData dragDropData = e.Data.GetData(typeof (DragDropData)) as DragDropData;
            if(null == dragDropData )
                return;

            var eventArgs = dragDropData.EventArgs as NavigationItemDragDropEventArgs;
            if(null == eventArgs)
                return;

            if (eventArgs.DraggedNodeItem == null)
                return;
            // Target item and id are written into the payload's args before the event is raised,
            // so subscribers see both source and target in one object.
            eventArgs.TargetNodeItem = targetNodeItem;
            eventArgs.TargetNode = targetNodeItem.Data.NodeId;
            m_navigatorDragDrop(this, eventArgs);
        }

	    protected override void CallContextMenu(MonoTreeNode node, int x, int y)
		{
			if (null != m_contextMenuCall)
			{
				// Subscribers are expected to fill in args.Menu, and optionally MenuFilter, while
				// the event runs; the menu is then shown from those values. Nothing appears when
				// there is no subscriber.
				var args = new NavigatorContextMenuCallEventArgs((INode<INavigationItem>)node.Tag, GetIdByNode(node), new Point(x, y));
				m_contextMenuCall(this, args);
				ShowContextMenu(args);
			}
		}

		/// <summary>
		/// Отображает контекстное меню по информации из аргументов.
		/// </summary>
		/// <param name="args">Аргументы.</param>
		private void ShowContextMenu(NavigatorContextMenuCallEventArgs args)
		{
			// When no handler supplied a menu, nothing is shown and the menu view is not created.
			if (null == args.Menu)
				return;
			CreateContextMenu();

			m_contextMenuView.Draw(args.Menu, args.Point.X, args.Point.Y, args.NavigationNodeItem, args.MenuFilter);
		}

		private void CreateContextMenu()
		{
			// Created once and reused; the click handler is attached only on creation, so it is
			// never added twice.
			if (null == m_contextMenuView)
			{
				m_contextMenuView = ContextMenuView<ILeaf>.Create();
				m_contextMenuView.CallItemClicked += contextMenuView_CallItemClicked;
			}
		}

		private void DisposeContextMenu()
		{
			if (null != m_contextMenuView)
			{
				// The handler is detached before Dispose, and the field is set to null so that a
				// later CreateContextMenu would build a new view.
				m_contextMenuView.CallItemClicked -= contextMenuView_CallItemClicked;
				m_contextMenuView.Dispose();
				m_contextMenuView = null;
			}
		}

		private void contextMenuView_CallItemClicked(object sender, ViewEventArgs<ILeaf> e)
		{
			// The click is reported for the tree's active node rather than for the node the menu
			// was opened on; e.Data carries the chosen menu leaf.
			INode<INavigationItem> node = GetActiveNodeItem();
			if (m_contextMenuClick != null && node != null)
			{
				m_contextMenuClick(this, new NavigatorContextMenuClickEventArgs(node, node.Data.NodeId, e.Data));
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The menu view is released only when disposing from code; base.Dispose runs in both
			// cases.
			if (disposing)
			{
				DisposeContextMenu();
			}
			base.Dispose(disposing);
		}

		protected override void OpenNode(MonoTreeNode node)
		{
			// Raises NodeOpen with the node's item and the id from GetIdByNode; does nothing when
			// there is no subscriber.
			if (m_nodeOpen != null)
			{
				m_nodeOpen(this, new NavigatorNodeOpenEventArgs((INode<INavigationItem>)node.Tag, GetIdByNode(node)));
			}
		}

		#endregion
	}
}
