/*
 * Hosts one application toolbar in a ToolbarsManager, built from a view state's navigation tree,
 * and turns the manager's tool clicks into ToolClick events that carry the ToolbarNode behind each
 * tool. Initialize must supply the manager before LoadView runs. LoadView embeds this view in the
 * host, configures the manager, subscribes to its clicks, remembers the toolbar key and builds the
 * toolbar. GetMenuModel later finds that toolbar by the remembered key and copies its tools into a
 * TreeStructure of LeafBase items, recursing into enabled popup menus. Dispose or the finalizer
 * unsubscribes from the manager and drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.Views.Events;
using Allabex.Core.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using System.Drawing;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Utils;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Views;
using Allabex.Core.Nodes;

namespace Allabex.Core.MonoViews.UI
{
	#region Docs
	/// <summary>
	/// Вид панелей инструментов приложения
	/// </summary>
	#endregion Docs
	public class ToolbarView : IToolbarView, IDisposable
	{
		#region Private fields

		/// <summary>
		/// Key of the toolbar built in LoadView, taken from the view state's ObjectCode;
		/// GetMenuModel looks the toolbar up by it, so that call depends on LoadView having run.
		/// </summary>
		private string ToolbarKey { get; set; }

		#endregion Private fields

		#region Public properties

		public ToolbarsManager ToolbarsManager { get; private set; }

		public event ViewEH CallHandler;

		#region IToolbarView Members

		#region Implementation of IBaseView

		public ViewContext ViewContext { get; set; }

		public bool IsInitialized { get; set; }

		public IOutcomeInfo OutcomeInfo { get; set; }

		public string Caption { get; set; }

		#endregion Implementation of IBaseView

		#endregion IToolbarView Members

		#endregion Public properties

		#region Public events

		public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

		public event EventHandler<DataEventArgs<IBaseView>> ViewLoad;

		public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

		public event EventHandler<MessageBoxResultEventArgs> MessageBoxResult;

		public event EventHandler<ToolbarEventArgs> ToolClick;

		#endregion Public events

		#region Public methods

		#region Constructors and destructor

		public ToolbarView()
		{ }

		#endregion Constructors and destructor

		public void Initialize(ToolbarsManager toolbarsManager)
		{
			ToolbarsManager = toolbarsManager;
		}

		/// <summary>
		/// Raises ToolClick only when there are subscribers and a node; the arguments use the
		/// node's OriginalCode as the tool code and pass null as their first value.
		/// </summary>
		public void FireToolClick(ToolbarNode node, bool toolChecked)
		{
			if (ToolClick != null && node != null)
				ToolClick(this, new ToolbarEventArgs(null, node, node.OriginalCode, toolChecked));
		}

		/// <summary>
		/// Visits only toolbars whose Tag is set, as LoadView does for the toolbar it builds; for
		/// toolbar key "Main" and object code "Doc" the key formed is "Main_Doc".
		/// </summary>
		public void LoadProfile(string objCode)
		{
			if (ToolbarsManager == null)
				return;

			foreach (var toolbar in from toolbar in ToolbarsManager.Toolbars where toolbar.Tag != null select toolbar)
			{
				string fileKey = string.Format("{0}_{1}", toolbar.Key, objCode);
			}
		}

		/// <summary>
		/// Uses ToolbarsManager and ToolbarKey as LoadView left them; the returned tree mirrors the
		/// toolbar's tool order.
		/// </summary>
		public TreeStructure<LeafBase> GetMenuModel()
		{
			TreeStructure<LeafBase> tree = new TreeStructure<LeafBase>();

			Toolbar toolbar = ToolbarsManager.Toolbars[ToolbarKey];

			BuildTree(toolbar.Tools, tree.Items);

			return tree;
		}

		/// <summary>
		/// Tools whose leaf cannot be created are skipped. A popup menu gets children only when it
		/// is enabled, so a disabled popup appears as a leaf with no items.
		/// </summary>
		private void BuildTree(ToolsCollectionBase tools, List<LeafBase> items)
		{
			foreach (var tool in tools)
			{
				bool isFirst;

				LeafBase item = CreateLeaf(tool, out isFirst);

				if (item == null)
					continue;

				if (tool is PopupMenuTool && tool.SharedProps.Enabled)
				{
					BuildTree(((PopupMenuTool) tool).Tools, item.Items);
				}

				// When CreateLeaf reports isFirst, a separator leaf named "-" goes in before the
				// item.
				if (isFirst)
				{
					items.Add(new LeafBase { Name = "-" });
				}

				items.Add(item);
			}
		}

		/// <summary>
		/// Resolves the tool through the manager's Tools collection by key and reads the navigation
		/// node stored in that tool's Tag. It returns null when the Tag holds no
		/// INode&lt;INavigationItem&gt;. The node's Data is cast directly, so it must be a
		/// ToolbarNode or the cast throws.
		/// </summary>
		private LeafBase CreateLeaf(ToolBase tool, out bool isFirst)
		{
			isFirst = false;

			LeafBase item = new LeafBase();

			var node = ToolbarsManager.Tools[tool.Key].Tag as Tree.INode<INavigationItem>;

			if (node == null)
				return null;

			ToolbarNode tNode = (ToolbarNode) node.Data;

			item.Code = tool.Key;
			item.Name = tNode.Name;
			item.Image = tNode.Image;
			item.PluginName = tNode.PluginName;

			// Keeps the originating tool on the leaf so a consumer of the menu model can reach it.
			item.Tag = tool;

			// Disabled tools are marked NodeType.Item; enabled ones keep the LeafBase default.
			if (!tool.SharedProps.Enabled)
				item.NodeType = NodeType.Item;

			return item;
		}

		public void SaveProfile()
		{
			if (ToolbarsManager == null)
				return;

			foreach (var toolbar in from toolbar in ToolbarsManager.Toolbars where toolbar.Tag != null select toolbar)
			{
			}
		}

		public void SaveProfile(string objCode)
		{
			if (ToolbarsManager == null)
				return;

			foreach (var toolbar in from toolbar in ToolbarsManager.Toolbars where toolbar.Tag != null select toolbar)
			{
			}
		}

		#endregion Public methods

		#region Protected methods

		protected virtual void FireCallHandler(ViewEventArgs2 e)
		{
			// The delegate is copied to a local before the null check, so an unsubscribe between
			// the check and the call cannot leave it null; the other Fire methods follow the same
			// pattern.
			ViewEH callHandler = CallHandler;
			if (callHandler != null) callHandler(this, e);
		}

		#region Implementation of IBaseView

		public void Configure()
		{}

		public void Draw(IViewState viewState)
		{}

		public void LoadView(IViewState viewState)
		{
			// Ignores any state that is not a ToolbarViewState or has no ToolbarOutcome. The host
			// embeds this view before the manager check, so a missing manager throws only after
			// embedding.
			if (!(viewState is ToolbarViewState) || ((ToolbarViewState) viewState).ToolbarOutcome == null)
				return;

			((ToolbarViewState)viewState).HostView.EmbedToolbarView(this);

			if (ToolbarsManager == null)
			{
				throw new ArgumentNullException("ToolbarsManager", "Не инициализирован менеджер панелей инструментов");
			}

			ToolbarUtils.Configure(ToolbarsManager, true);

			// Each LoadView call adds a subscription, while Dispose removes one.
			ToolbarsManager.ToolClick += toolbarsManager_ToolClick;

			ToolbarKey = ((ToolbarViewState) viewState).ObjectCode;

			Toolbar toolbar = MonoToolbarsBuilder.AddToolbar(ToolbarsManager, ((ToolbarViewState) viewState).ToolbarOutcome.Tree, ToolbarKey);

			// Setting the Tag lets LoadProfile and SaveProfile find this toolbar, because they
			// skip toolbars with a null Tag.
			toolbar.Tag = ToolbarUtils.CustomizableToolbar.ON;
		}

		public void ShowView()
		{}

		public void ShowView(IViewState viewState)
		{}

		public void CloseView()
		{}

		public void RefreshView()
		{}

		public void RefreshView(IViewState viewState)
		{}

		#endregion Implementation of IBaseView

		#region Events

		protected virtual void FireViewLoad(DataEventArgs<IBaseView> e)
		{
			EventHandler<DataEventArgs<IBaseView>> viewLoad = ViewLoad;
			if (viewLoad != null) viewLoad(this, e);
		}

		protected virtual void FireViewClosed(ClosedViewEventArgs2 e)
		{
			ViewEventHandler<IBaseView, ClosedViewEventArgs2> viewClosed = ViewClosed;
			if (viewClosed != null) viewClosed(this, e);
		}

		protected virtual void FireViewOutcomeEvent(ViewEventArgs args)
		{
			ViewEventHandler<IBaseView, ViewEventArgs> viewOutcomeEvent = ViewOutcomeEvent;
			if (viewOutcomeEvent != null) viewOutcomeEvent(this, args);
		}

		#region Implementation of IMessageBoxHost

		public void MessageBox(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon, ChooseBoxDefaultButton defaultButton, MessageBoxResultEventArgs asyncArgs)
		{
		}

		public void RaiseMessageBoxResultEvent(MessageBoxResultEventArgs asyncArgs)
		{
			if (MessageBoxResult != null)
				MessageBoxResult(this, asyncArgs);
		}

		public void ErrorBox(string text, string caption, Exception ex)
		{
		}
		#endregion Implementation of IMessageBoxHost

		#endregion Events

		#endregion Protected methods

		#region Private methods

		#region Destructor

		~ToolbarView()
		{
			// The finalizer runs the same unsubscribe as Dispose(true), since Dispose(bool) does
			// not branch on its argument.
			Dispose(false);
		}

		protected void Dispose(bool disposing)
		{
			if (ToolbarsManager != null)
			{
				ToolbarsManager.ToolClick -= toolbarsManager_ToolClick;
				ToolbarsManager = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);

			// Finalization is suppressed because Dispose(true) has already released the manager.
			GC.SuppressFinalize(this);
		}

		#endregion Destructor

		#region Click events

		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Finds the clicked tool by key in the manager to reach its navigation node and
			// ignores tools without one. The flag passed on is true for any StateButtonTool click,
			// whatever its state.
			var node = ToolbarsManager.Tools[e.Tool.Key].Tag as INode<INavigationItem>;
			if (node == null)
				return;

			FireToolClick(node.Data as ToolbarNode, e.Tool is StateButtonTool);
		}

		#endregion Click events

		#endregion Private methods
	}
}
