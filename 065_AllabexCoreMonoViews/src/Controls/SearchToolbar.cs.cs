/*
 * Shows a hidden search bar docked at the bottom of the owner's toolbars and uses it to find nodes
 * in a tree by text. The constructor builds the toolbar's tools, and from then on the owner's size
 * changes keep the text box width fitted. Activate shows the bar and attaches the tool handlers,
 * and Close hides it and detaches them, so the pair can repeat without doubling handlers. Typing,
 * the find buttons, Enter and F3 all search through the NodeSearcher and activate the match. Every
 * activation, including the one from the search form, goes through the private SelectFoundNode,
 * which raises Found.
 */
using System;
using System.Collections.Specialized;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;

namespace Allabex.Core.MonoViews.Controls
{
	public class SearchToolbar
	{
		private readonly MonoControl m_owner;
		private readonly ToolbarsManager m_toolbarsManager;
		private readonly MonoTree m_tree;
		private readonly bool m_allowClosing;
		private readonly NodeSearcher m_nodeSearcher;
		private Toolbar m_searchToolbar;
		/// <summary>
		/// Last text searched for, kept after Close so that Activate(true) can repeat the search.
		/// </summary>
		private string m_searchText;

		/// <summary>
		/// Read when the searcher is built in the constructor and again in each Activate, so
		/// changing it later affects only whether typing triggers a search.
		/// </summary>
		private bool m_useQuickSearch;

		public bool UseQuickSearch
		{
			get { return m_useQuickSearch; }
			set { m_useQuickSearch = value; }
		}

		private OrderedDictionary m_searchColumnsDictionary;

		public OrderedDictionary SearchColumnsDictionary
		{
			get { return m_searchColumnsDictionary; }
			set { m_searchColumnsDictionary = value; }
		}

		private TreeUtils.FillDataRowForSearchGridDelegate m_fillDataRowForSearchGrid;

		public TreeUtils.FillDataRowForSearchGridDelegate FillDataRowForSearchGrid
		{
			get { return m_fillDataRowForSearchGrid; }
			set { m_fillDataRowForSearchGrid = value; }
		}

		private const string TOOL_SEARCH_TEXT = "SearchText";
		private const string TOOL_FIND = "Find";
		private const string TOOL_FIND_PREV = "FindPrev";
		private const string TOOL_SHOW_ALL = "ShowAll";
		private const string TOOL_CLOSE = "Close";
		private const string TOOL_LABEL_FIND = "LabelFind";

		/// <summary>
		/// Carries the node that SelectFoundNode has just activated.
		/// </summary>
		public class FoundEventArgs : EventArgs
		{
			private MonoTreeNode m_node;
			public MonoTreeNode Node
			{
				get { return m_node; }
				private set { m_node = value; }
			}

			public FoundEventArgs(MonoTreeNode node)
			{
				Node = node;
			}
		}

		public event EventHandler<FoundEventArgs> Found;


		private TextBoxTool TextBoxSearch
		{
			get { return (TextBoxTool)m_searchToolbar.Tools[MonoToolbarsBuilder.GetKey(m_searchToolbar, TOOL_SEARCH_TEXT)]; }
		}
		private ButtonTool ButtonFind
		{
			get { return (ButtonTool)m_searchToolbar.Tools[MonoToolbarsBuilder.GetKey(m_searchToolbar, TOOL_FIND)]; }
		}
		private ButtonTool ButtonFindPrev
		{
			get { return (ButtonTool)m_searchToolbar.Tools[MonoToolbarsBuilder.GetKey(m_searchToolbar, TOOL_FIND_PREV)]; }
		}
		private ButtonTool ButtonShowAll
		{
			get { return (ButtonTool)m_searchToolbar.Tools[MonoToolbarsBuilder.GetKey(m_searchToolbar, TOOL_SHOW_ALL)]; }
		}

		private ButtonTool ButtonClose
		{
			// Returns null when closing is not allowed, because Initialize never adds a Close tool
			// and looking up that key would fail.
			get { return !m_allowClosing ? null : ((ButtonTool)m_searchToolbar.Tools[MonoToolbarsBuilder.GetKey(m_searchToolbar, TOOL_CLOSE)]); }
		}

		private LabelTool LabelFind
		{
			get { return (LabelTool)m_searchToolbar.Tools[MonoToolbarsBuilder.GetKey(m_searchToolbar, TOOL_LABEL_FIND)]; }
		}

		public SearchToolbar(MonoControl owner, ToolbarsManager toolbarsManager, MonoTree tree) : this(owner, toolbarsManager, tree, true)
		{
		}

		public SearchToolbar(MonoControl owner, ToolbarsManager toolbarsManager, MonoTree tree, bool allowClosing)
		{
			if (toolbarsManager != null)
			{
				ToolbarUtils.Configure(toolbarsManager);
			}
			UseQuickSearch = true;
			m_owner = owner;
			m_toolbarsManager = toolbarsManager;
			m_tree = tree;
			m_allowClosing = allowClosing;
			Initialize();
			// Built after Initialize with UseQuickSearch already set to true, so the searcher
			// always receives true here whatever the property is set to later.
			m_nodeSearcher = new NodeSearcher(UseQuickSearch, true);
		}

		private void Initialize()
		{
			var n = NodeTree<INavigationItem>.Provider.NewTree();
			// The Close item exists only when closing is allowed, which keeps the ButtonClose null
			// check and the SetTextWidth sum consistent.
			if (m_allowClosing)
			{
				n.AddChild(new NavigationItem
				{
					Code = TOOL_CLOSE,
					NodeStyle = UINodeStyle.Button,
					Image = "delete_8",
					Name = "Закрыть",
					PluginName = "-"
				});
			}
			n.AddChild(new NavigationItem
			{
				Code = TOOL_LABEL_FIND,
				NodeStyle = UINodeStyle.Label,
				Name = "Найти:",
				PluginName = "-"
			});
			n.AddChild(new NavigationItem
			{
				Code = TOOL_SEARCH_TEXT,
				NodeStyle = UINodeStyle.TextBox
			});
			n.AddChild(new NavigationItem
			{
				Code = TOOL_FIND,
				NodeStyle = UINodeStyle.Button,
				Image = "down",
				Name = "Найти следующее",
				PluginName = "-"
			});
			n.AddChild(new NavigationItem
			{
				Code = TOOL_FIND_PREV,
				NodeStyle = UINodeStyle.Button,
				Image = "up",
				Name = "Найти предыдущее",
				PluginName = "-"
			});
			n.AddChild(new NavigationItem
			{
				Code = TOOL_SHOW_ALL,
				NodeStyle = UINodeStyle.Button,
				Image = "zoom",
				Name = "Показать все",
				PluginName = "-"
			});
			m_searchToolbar = MonoToolbarsBuilder.AddToolbar(m_toolbarsManager, n, "SearchToolbar", "Панель поиска");
			m_searchToolbar.DockedPosition = DockedPosition.Bottom;
			// The bar starts hidden and is shown only by Activate.
			m_searchToolbar.Visible = false;
			m_searchToolbar.Settings.UseLargeImages = MonoDefaultableBoolean.True;
			SetTextWidth();
			// Removing before adding keeps exactly one handler attached even if this runs more
			// than once for the same owner.
			m_owner.SizeChanged -= Owner_SizeChanged;
			m_owner.SizeChanged += Owner_SizeChanged;
		}

		private void Owner_SizeChanged(object sender, EventArgs e)
		{
			SetTextWidth();
		}

		private void SetTextWidth()
		{
			// Adds each button's width plus 5, for example four 24-wide buttons give 116, or three
			// give 87 when closing is not allowed.
			int buttonWidth = ButtonFind.WidthResolved + 5 + ButtonFindPrev.WidthResolved + 5 + ButtonShowAll.WidthResolved + 5 + ((m_allowClosing) ? ButtonClose.WidthResolved + 5 : 0);
			int textWidth;
			// With an owner of width 100 and buttons of 116, the label is hidden and the text box
			// takes the whole owner width.
			if (m_owner.Width - buttonWidth < 0)
			{
				LabelFind.SharedProps.Visible = false;
				textWidth = m_owner.Width;
			}
			else
			{
				int findWidth = LabelFind.WidthResolved + 10;
				// The label shows only when the text box would still get more than 130, for
				// example a label of 40 gives 50, and 50 + 116 + 130 = 296 is below an owner width
				// of 400, so the text box gets 400 - 116 - 50 = 234. At width 250 the label hides
				// and the text box gets 134.
				LabelFind.SharedProps.Visible = true && (findWidth + buttonWidth + 130 < m_owner.Width);
				textWidth = m_owner.Width - buttonWidth - ((!LabelFind.SharedProps.Visible) ? 0 : findWidth);
			}
			TextBoxSearch.SharedProps.Width = textWidth;
		}

		public void Activate(bool findNext)
		{
			// Handlers are attached only on the transition from hidden to shown, and each is
			// removed first so it is never attached twice.
			if (!m_searchToolbar.Visible)
			{
				m_searchToolbar.Visible = true;
				TextBoxSearch.ToolKeyDown -= SearchText_ToolKeyDown;
				TextBoxSearch.ToolKeyDown += SearchText_ToolKeyDown;
				// Search as you type is wired only when quick search is on, and otherwise the user
				// must press Enter, F3 or a button.
				if (UseQuickSearch)
				{
					TextBoxSearch.ToolValueChanged -= SearchText_ToolValueChanged;
					TextBoxSearch.ToolValueChanged += SearchText_ToolValueChanged;
				}
				ButtonFind.ToolClick -= ButtonFind_ToolClick;
				ButtonFind.ToolClick += ButtonFind_ToolClick;
				ButtonFindPrev.ToolClick -= ButtonFind_ToolClick;
				ButtonFindPrev.ToolClick += ButtonFind_ToolClick;
				ButtonShowAll.ToolClick -= ButtonShowAll_ToolClick;
				ButtonShowAll.ToolClick += ButtonShowAll_ToolClick;
				if (ButtonClose != null)
				{
					ButtonClose.ToolClick -= ButtonClose_ToolClick;
					ButtonClose.ToolClick += ButtonClose_ToolClick;
				}
			}
			// Buttons disabled here are enabled again by a text change, or here when quick search is off.
			if (m_tree.Nodes.Count == 0)
			{
				ButtonFind.SharedProps.Enabled = false;
				ButtonFindPrev.SharedProps.Enabled = false;
				ButtonShowAll.SharedProps.Enabled = false;
			}
			else if (!UseQuickSearch)
			{
				ButtonFind.SharedProps.Enabled = true;
				ButtonFindPrev.SharedProps.Enabled = true;
				ButtonShowAll.SharedProps.Enabled = true;
			}
			// Repeats the last search from the active node and then returns focus to the tree,
			// leaving the active node unchanged if nothing is found.
			if (findNext && !string.IsNullOrEmpty(m_searchText))
			{
				var nodeInfo = m_nodeSearcher.FindByText(m_tree.ActiveNode, m_searchText, true);
				if (nodeInfo != null)
				{
					SelectFoundNode(nodeInfo);
				}
				m_tree.Focus();
			}
		}

		public void SelectFoundNode()
		{
			// Opens the search form, using the column layout and row filler only when a column
			// dictionary was supplied. A null result from the form is ignored by the overload.
			SelectFoundNode(m_searchColumnsDictionary == null ? TreeUtils.ShowSearchForm(m_tree, "Поиск в дереве", TextBoxSearch.Text) : TreeUtils.ShowSearchForm(m_tree, "Поиск в дереве", TextBoxSearch.Text, m_searchColumnsDictionary, m_fillDataRowForSearchGrid));
		}

		private void ButtonShowAll_ToolClick(object sender, ToolClickEventArgs e)
		{
			SelectFoundNode();
		}

		/// <summary>
		/// Handles both Find and FindPrev. The sender is compared with ButtonFind so that the flag
		/// is true only for the Find button.
		/// </summary>
		private void ButtonFind_ToolClick(object sender, ToolClickEventArgs e)
		{
			m_searchText = TextBoxSearch.Text;
			var activeNode = m_tree.ActiveNode;
			var foundNode = m_nodeSearcher.FindByText(activeNode, m_searchText, true, sender == ButtonFind, null);
			// When nothing matches, the active node is activated again, so Found still fires for
			// it.
			SelectFoundNode(foundNode ?? activeNode);
			// Puts the text box back into edit mode so the user can keep typing after a button
			// click.
			TextBoxSearch.IsInEditMode = true;
		}

		private void SearchText_ToolValueChanged(object sender, ToolEventArgs e)
		{
			var textBox = (TextBoxTool)sender;
			m_searchText = textBox.Text;
			var activeNode = m_tree.ActiveNode;
			// Each change searches from the first root node rather than the active node, and an
			// empty tree yields no match.
			var foundNode = m_tree.Nodes.Count > 0 ? m_nodeSearcher.FindByText(m_tree.Nodes[0], m_searchText, false, SearchComplete) : null;
			// Buttons are enabled when the text matches or when the text is empty and the tree has
			// nodes. Typing text with no match disables them until a later change finds one.
			if (foundNode != null || (string.IsNullOrEmpty(m_searchText) && m_tree.Nodes.Count > 0))
			{
				ButtonFind.SharedProps.Enabled = true;
				ButtonFindPrev.SharedProps.Enabled = true;
				ButtonShowAll.SharedProps.Enabled = true;
			}
			else
			{
				ButtonFind.SharedProps.Enabled = false;
				ButtonFindPrev.SharedProps.Enabled = false;
				ButtonShowAll.SharedProps.Enabled = false;
			}
			SelectFoundNode(foundNode ?? activeNode);
		}

		private void SearchText_ToolKeyDown(object sender, ToolKeyEventArgs e)
		{
			var textBox = (TextBoxTool)sender;
			switch (e.KeyCode)
			{
				case MonoKeys.Enter:
				case MonoKeys.F3:
					m_searchText = textBox.Text;
					var activeNode = m_tree.ActiveNode;
					// Enter and F3 search from the active node, like the Find button, and fall
					// back to reactivating that node when nothing matches.
					var foundNode = m_nodeSearcher.FindByText(activeNode, m_searchText, true);
					SelectFoundNode(foundNode ?? activeNode);
					TextBoxSearch.IsInEditMode = true;
					// Marking the key handled keeps Enter and Escape from reaching other handlers
					// after the search or close.
					e.Handled = true;
					break;
				case MonoKeys.Escape:
					Close();
					e.Handled = true;
					break;
			}
		}

		private void ButtonClose_ToolClick(object sender, ToolClickEventArgs e)
		{
			Close();
		}

		private void Close()
		{
			// Detaches every handler Activate attached, so a later Activate starts clean, and then
			// returns focus to the tree.
			m_searchToolbar.Visible = false;
			ButtonShowAll.ToolClick -= ButtonShowAll_ToolClick;
			ButtonFind.ToolClick -= ButtonFind_ToolClick;
			ButtonFindPrev.ToolClick -= ButtonFind_ToolClick;
			if (ButtonClose != null) ButtonClose.ToolClick -= ButtonClose_ToolClick;
			TextBoxSearch.ToolValueChanged -= SearchText_ToolValueChanged;
			TextBoxSearch.ToolKeyDown -= SearchText_ToolKeyDown;
			m_tree.Focus();
		}

		private void SearchComplete()
		{
		}

		private void SelectFoundNode(MonoTreeNode node)
		{
			// A null node, such as one from a cancelled search form or a failed quick search in an
			// empty tree, is ignored and Found is not raised.
			if (node == null) return;
			TreeUtils.ActivateNode(m_tree, node);
			if (Found != null)
			{
				Found(this, new FoundEventArgs(node));
			}
		}

		public void ShowHideSearchPanel(bool show)
		{
			if (!show)
			{
				Close();
			}
			else
			{
				// Showing does not repeat the last search, and only Activate(true) does that.
				Activate(false);
			}
		}
	}
}
