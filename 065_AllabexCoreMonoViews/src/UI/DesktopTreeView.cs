/*
 * Shows a desktop tree outcome as icons and widgets on a KSDesktop control and handles moving
 * between folder levels, mouse, keyboard, context menus, drag and drop, the clipboard and
 * background settings. Most changes are not applied here. They are raised through OperationDesktop
 * with a DesktopEnum code, and the handler calls back into public members such as RefreshDesktop,
 * AddNode, DesktopContextMenu or GetCutItems. Draw must run first, because it builds the control,
 * wires events and, through InitView, sets m_currentDesktopNode to the tree root, which later
 * handlers dereference. RefreshLabels rebuilds the icons of the current level, and
 * Save/SaveModified raise OperationFinish.
 */
namespace Allabex.Core.MonoViews.UI
{
	using System;

	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Drawing;
	using System.Threading;
	using Allabex.Core.Collections;
	using Allabex.Core.Configuration;
	using Allabex.Core.Controls;
	using Allabex.Core.Controls.EventArgs;
	using Allabex.Core.Controls.EventHandlers;
	using Allabex.Core.DomainModels;
	using Allabex.Core.DomainObjects;
	using Allabex.Core.DomainObjects.Bookmark;
	using Allabex.Core.DomainObjects.Desktop;
	using Allabex.Core.DomainObjects.Nodes;
	using Allabex.Core.DomainObjects.OutcomeIdentifiers;
	using Allabex.Core.ExplorerBar;
	using Allabex.Core.MonoViews.Controls.Desktop;
	using Allabex.Core.MonoViews.Controls;
	using Allabex.Core.MonoViews.ExplorerBar;
	using Allabex.Core.MonoViews.Forms;
	using Allabex.Core.MonoViews.Properties;
	using Allabex.Core.MonoViews.Utils;
	using Allabex.Core.Multithreading.SynchronizationContexts;
	using Allabex.Core.ResourceProvider;
	using Allabex.Core.Tasks;
	using Allabex.Core.Tree;
	using Allabex.Core.Utils;
	using Allabex.Core.Views;
	using Allabex.Core.Views.Abstract.ViewContext;
	using Allabex.Core.Views.Desktop;
	using Allabex.Core.Views.Events;
	using Allabex.Core.Views.ViewStates;
	using Allabex.Core.Views.UI.Abstract;
	using Allabex.Core.Views.UI.Abstract.StandardHostView;

	using Allabex.Core.MonoViews.UI.Abstract;

	using Allabex.Core.MonoControls;
	using Allabex.Core.MonoControls.Shared;
	using Allabex.Core.MonoControls.Menu;
	using Allabex.Core.MonoControls.Dialogs;
	using Allabex.Core.MonoControls.ToolBar;
	using Allabex.Core.MonoControls.MonoWinTree;
	using Allabex.Core.MonoControls.Application;
	using Allabex.Core.DomainObjects.HtmlControls;
	using Allabex.Core.Platform;
	using Allabex.Core.Views.UI.MainForm;
	using Allabex.Core.DomainControllers;
	using System.IO;
	using System.Drawing.Imaging;

	public partial class DesktopTreeView : NestedFormView, IDesktopTreeView
	{

		#region Events

		/// <summary>
		/// Outward channel for every operation the view cannot finish by itself; each raise carries
		/// a DesktopEnum code plus m_mainDesktop, and callers check for a subscriber first, so with
		/// none attached those actions do nothing.
		/// </summary>
		public event EventHandler<DesktopTreeEventArgs> OperationDesktop;

		#endregion Events

		#region Fields

		/// <summary>
		/// Used both as the clipboard format name for desktop copy, cut and paste and as the image
		/// key of the root level icon.
		/// </summary>
		private const string DESKTOP = "desktop";

		/// <summary>
		/// Fallback name for a desktop with an empty Name, caption of the dialogs raised here, and
		/// the value m_currentPath holds while the root level is shown.
		/// </summary>
		private const string DESKTOP_NAME = "Рабочий стол";

		/// <summary>
		/// Контейнер объекта Рабочее место 
		/// </summary>
		private KSDesktop m_desktopControl;

		/// <summary>
		/// Outcome being displayed; it is reloaded from OutcomeInfo.Outcome in Draw, InitView and
		/// RefreshDesktop, so references taken earlier may point to an older outcome.
		/// </summary>
		private DesktopTreeOutcome m_mainDesktop;

		/// <summary>
		/// Tree node whose direct children are drawn; a null Parent marks the root level, and most
		/// handlers assume this is non-null once InitView has run.
		/// </summary>
		private INode<INavigationItem> m_currentDesktopNode;

		/// <summary>
		/// Point of the last right click on empty desktop space; new folders, widgets and templates
		/// are placed there and ItemPaste offsets pasted nodes relative to it.
		/// </summary>
		private Point m_beginPoint;

		/// <summary>
		/// Reference point stored with clipboard data by ItemCopy; set to the click point when an
		/// item menu opens, and to (0,0) by the keyboard shortcuts so ItemPaste falls back to the
		/// first node's position.
		/// </summary>
		private Point m_beginPointCopy;

		/// <summary>
		/// Keyed by Guid IDs: the main desktop ID is added when entering a folder, and
		/// RefreshLevels checks every key against the reloaded tree to decide whether the view must
		/// reset to the root.
		/// </summary>
		private Hashtable m_htDesktops;

		private KSDesktopItemBase m_currentItem;

		/// <summary>
		/// Filled through the GetCutItems and Paste callbacks; SetParameters and ContextMenuDesktop
		/// replace a null value with an empty list.
		/// </summary>
		private List<INode<INavigationItem>> m_cutItems;

		private string m_currentPath;

		private bool m_isModified;

		/// <summary>
		/// True only for a ReadOnly desktop viewed by a user who is not a general admin;
		/// right-click menus, moves and cut/paste are refused while it is set.
		/// </summary>
		private bool m_readonly;

		/// <summary>
		/// Extra item menu leaves supplied by the OperationDesktop handler through
		/// DesktopContextMenu; ViewMouseClick clears it before raising
		/// ShowDescriptionAndContextMenu so stale entries from a previous item are not reused.
		/// </summary>
		private List<ILeaf> m_contextMenu;

		/// <summary>
		/// True at the root level or inside a user folder; it gates cut, paste, delete and folder
		/// creation.
		/// </summary>
		private bool m_isUserFolder;

		/// <summary>
		/// Set to true in SetParameters(true) and not changed elsewhere here; it selects the
		/// drag-drop rules and enables arrow-key moves.
		/// </summary>
		private bool m_freePosition;

		/// <summary>
		/// Toolbar key whose action was postponed by BaseLinkPositive until the desktop has a
		/// positive LinkBase; RefreshDesktop and RefreshView replay it once and clear it.
		/// </summary>
		private string m_afterCall;

		/// <summary>
		/// User whose icons are shown and who is stamped on new nodes; RefreshLabels always shows
		/// nodes with a null User and hides those belonging to any other user, so a null filter
		/// shows only the null-User nodes.
		/// </summary>
		private int? m_userFilter;
		
		/// <summary>
		/// Non-null only while the merge dialog is open; MergeDialog returns early when it is set,
		/// so a second dialog cannot stack on the first.
		/// </summary>
		private DesktopMergeLabels m_desktopMergeLabels;

		/// <summary>
		/// Background thread started by NewDesktop(false) to run ChangeOpacity().
		/// </summary>
		private Thread t;

		#endregion Fields

		#region Constructors

		public DesktopTreeView()
		{
			// Only the designer layout is built here; the desktop control and its content are
			// created later in Draw.
			InitializeComponent();
		}

		#endregion Constructors

		#region Methods

		public override void Draw(IViewState viewState)
		{
			// The cast throws InvalidCastException if the outcome is not a DesktopTreeOutcome;
			// when its Tree is null only a warning is shown and base.Draw is not called.
			m_mainDesktop = (DesktopTreeOutcome) OutcomeInfo.Outcome;
			if (m_mainDesktop.Tree == null)
			{
				ChooseBox.Show("Рабочий стол не найден", "Внимание", ChooseIcons.Warning);
			}
			else
			{
				Initialize();
				base.Draw(viewState);
			}
		}

		private void Initialize()
		{
			// Order matters: NewControl creates m_desktopControl used by every later step,
			// NewDesktop(true) sets the starter background before SetParameters applies it through
			// SetBackground, and SetParameters(true) sets m_currentDesktopNode through InitView
			// before RefreshLabels reads it.
			NewControl();
			NewDesktop(true);
			SetParameters(true);
			SaveProperty();
			ShowPanel();
			m_desktopControl.UserDesktop2.SetParamsDesktop(m_mainDesktop);
			ClearWidgetContent();
			RefreshLabels(false);
			ExplorerBarManager.DesktopExplorerBar.Expanded(Width, m_mainDesktop.New);
		}

		private void ClearWidgetContent()
		{
			// Drops any cached WidgetContent for every Diagram or WidgetHtml node in the tree, so
			// no widget starts with content carried over from before this draw.
			foreach (var desktopNode in m_mainDesktop.Tree.Nodes)
			{
				DesktopNode d = (DesktopNode) desktopNode.Data;
				if (d.DesktopSourceType == BookmarkItemType.Diagram || d.DesktopSourceType == BookmarkItemType.WidgetHtml)
				{
					d.WidgetContent = null;
				}
			}

		}

		/// <summary>
		/// Определение дизайна рабочего стола при открытии его впервые.
		/// New = true, после первого открытия New = false
		/// </summary>
		/// <param name="enable"></param>
		private void NewDesktop(bool enable)
		{
			// true applies the starter background to a desktop opened for the first time. false
			// ends that state once the first item is added; a background thread waits, then clears
			// the background on the main thread.
			if (enable)
			{
				if (m_mainDesktop.New)
				{
					m_mainDesktop.Background = Allabex.Core.MonoViews.Properties.Resources.NewDesktop;
					m_mainDesktop.BackgroundChange = false;
				}
			}
			else
			{
				if (m_mainDesktop.New)
				{
					m_mainDesktop.New = false;
					m_mainDesktop.Background = null;
					// The model background is cleared at once, while the control's image is
					// cleared on the main thread by ChangeOpacity() after a short wait.
					t = new Thread(ChangeOpacity);
					t.Start();
				}
			}
		}

		/// <summary>
		/// Synchronous counterpart of NewDesktop(false), used before an explicit wallpaper change
		/// so the starter image does not stay on the control and New is cleared.
		/// </summary>
		private void NewDesktopDisable()
		{
			if (m_mainDesktop.New)
			{
				m_mainDesktop.New = false;
				m_mainDesktop.Background = null;
				((MonoControl)m_desktopControl.UserDesktop2).BackgroundImage = null;
			}
		}

		private void ChangeOpacity()
		{
			// Ten sleeps of 30 ms give a pause of roughly 300 ms; then Send runs the clearing on
			// the main thread's synchronization context, since the control belongs to that thread.
			for (int i = 0; i < 10; i++)
			{
				Thread.Sleep(30);
			}
			MainThreadSynchronizationContext.Send(c =>
			{
				((MonoControl)m_desktopControl.UserDesktop2).BackgroundImage = null;
			}, null);
		}
		/// <summary>
		/// Returns a new bitmap of the same size with alpha scaled by opacityvalue: Matrix33 is the
		/// alpha factor of a GDI+ ColorMatrix, so 0.5 halves every pixel's alpha and 1 leaves it
		/// unchanged.
		/// </summary>
		private Bitmap ChangeOpacity(Image img, float opacityvalue)
		{
			Bitmap bmp = new Bitmap(img.Width, img.Height);
			Graphics graphics = Graphics.FromImage(bmp);
			ColorMatrix colormatrix = new ColorMatrix();

			colormatrix.Matrix33 = opacityvalue;

			ImageAttributes imgAttribute = new ImageAttributes();
			imgAttribute.SetColorMatrix(colormatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			graphics.DrawImage(img, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttribute);
			graphics.Dispose();   // Releasing all resource used by graphics 
			return bmp;
		}

		private void SetParameters(bool all)
		{
			// A general admin is never read-only, whatever the desktop's ReadOnly flag says.
			m_readonly = !ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin && m_mainDesktop.ReadOnly;
			m_desktopControl.UserDesktop2.ReadOnly = m_readonly;
			// Any cut list from an earlier refresh is discarded on each call.
			m_cutItems = new List<INode<INavigationItem>>();
			m_desktopControl.AutoScaleMode = AutoScaleMode.Font;
			Text = m_mainDesktop.VisibleName;
			RenameDesktop();
			// With all set, InitView moves back to the root level and the folder history and
			// free-position flag are reset; RefreshDesktop passes false when RefreshLevels found
			// the current level still present.
			if (all)
			{
				InitView();
				m_freePosition = true;
				m_htDesktops = new Hashtable();
				// Same rule as in LevelMove: a user folder or the root level counts as a user
				// folder.
				m_isUserFolder = m_currentDesktopNode != null &&
					((m_currentDesktopNode.Data != null && ((DesktopNode) m_currentDesktopNode.Data).UserItem)
					|| m_currentDesktopNode.Parent == null);
			}
			if (String.IsNullOrEmpty(m_mainDesktop.Name))
			{
				m_mainDesktop.Name = DESKTOP_NAME;
			}
			m_isModified = false;
			// False means the background is applied to the control without raising a save.
			SetBackground(false);

			// USERS
			FillUsers();
		}

		private void FillUsers()
		{
			// No user combo is filled when there is no user list, an empty one, or a single user
			// on a non-system desktop; then only the filter is set and the icons rebuilt.
			if (m_mainDesktop.Users == null || m_mainDesktop.Users.Count == 0 ||
				(m_mainDesktop.Users.Count == 1 && !m_mainDesktop.System))
			{
				if (m_mainDesktop.Users == null)
				{
					// Without a user list an admin gets a null filter (shared items only) and
					// anyone else their own UserId.
					m_userFilter = ApplicationContext.Current.ConnectionSettings.UserIsAdmin ? (int?)null : ApplicationContext.Current.ConnectionSettings.UserId;
				}
				if (m_mainDesktop.Users != null && m_mainDesktop.Users.Count == 1)
				{
					// With exactly one user the filter becomes that key; with an empty list the
					// filter keeps its previous value.
					m_userFilter = m_mainDesktop.Users.Keys.First();
				}
				RefreshLabels(false);
			}
			else
			{
				// Each user is added, and i records the list count right after the matching key;
				// inserting the current user at index 0 then makes i the right index. Example:
				// keys 5 and 7, filter 7: i becomes 2, the list ends as [current user, 5, 7], and
				// index 2 is 7. Without a match i stays 0 and the current-user entry with key 0 is
				// selected.
				var boxtool = ((ComboBoxTool)m_desktopControl.ToolbarsManager.Tools["btnBoxUsers"]);
				var vl = new MonoValueList();
				int i = 0;
				foreach (var key in m_mainDesktop.Users.Keys)
				{
					vl.ValueListItems.Add(key, m_mainDesktop.Users[key]);
					if (key == m_userFilter && m_userFilter != null)
						i = vl.ValueListItems.Count;
				}
				vl.ValueListItems.Insert(0, 0, ApplicationContext.Current.ConnectionSettings.UserName);
				boxtool.ValueList = vl;
				// Removing before adding keeps exactly one subscription when FillUsers runs again.
				boxtool.ToolValueChanged -= new ToolEventHandler(boxtool_ToolValueChanged);
				boxtool.ToolValueChanged += new ToolEventHandler(boxtool_ToolValueChanged);
				boxtool.SelectedIndex = i;
			}
		}

		private void boxtool_ToolValueChanged(object sender, ToolEventArgs e)
		{
		}

		private void NewControl()
		{
			// Each call builds a new KSDesktop around the current outcome and adds it to Controls;
			// the remove-then-add pairs below keep one subscription per handler on that control.
			m_desktopControl = new KSDesktop(m_mainDesktop);
			m_desktopControl.DesktopExplorerBar = ExplorerBarManager.DesktopExplorerBar;
			m_desktopControl.Save -= new EventHandler(desktopControl_Save);
			m_desktopControl.Save += new EventHandler(desktopControl_Save);
			m_desktopControl.UserDesktop2.Selected -= new EventHandler(UserDesktop_Selected);
			m_desktopControl.UserDesktop2.Selected += new EventHandler(UserDesktop_Selected);
			m_desktopControl.SubscribeToViewEvents();
			Controls.Add(m_desktopControl);
			InitializeDesktopControl();
		}

		private void UserDesktop_Selected(object sender, EventArgs e)
		{
			var e2 = e as DesktopTreeEventArgs;
			// Delete is enabled only at the root level, only when the event reports a selection,
			// and never for a read-only view.
			if (e2 != null)
				if (m_currentDesktopNode.Parent == null && e2.SelectItem && !m_readonly)
					m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = true;
		}

		/// <summary>
		/// Событие нажатия кнопки сохранения рабочего стола
		/// </summary>
		void desktopControl_Save(object sender, EventArgs e)
		{
			// Passes true, so Save marks the outcome modified and raises OperationFinish.
			Save(true);
		}

		/// <summary>
		/// Инициализация контрола рабочего стола
		/// </summary>
		private void InitializeDesktopControl()
		{
			m_desktopControl.Load -= new EventHandler(DesktopControlLoad);
			m_desktopControl.Load += new EventHandler(DesktopControlLoad);
			// m_readonly is read here before Initialize reaches SetParameters, so this sees the
			// value the field had before that call; the MouseDown handler below is attached in
			// every case.
			if (!m_readonly)
			{
				m_desktopControl.UserDesktop2.DesktopDragDrop -= new EventHandler(UserDesktop2_DesktopDragDrop);
				m_desktopControl.UserDesktop2.DesktopDragDrop += new EventHandler(UserDesktop2_DesktopDragDrop);
				m_desktopControl.UserDesktop2.DragOver -= new MonoDragEventHandler(UserDesktopDragOver);
				m_desktopControl.UserDesktop2.DragOver += new MonoDragEventHandler(UserDesktopDragOver);
				m_desktopControl.UserDesktop2.DragEnter -= new MonoDragEventHandler(UserDesktopDragEnter);
				m_desktopControl.UserDesktop2.DragEnter += new MonoDragEventHandler(UserDesktopDragEnter);
				m_desktopControl.UserDesktop2.MouseClick -= new MonoMouseEventHandler(UserDesktopMouseClick);
				m_desktopControl.UserDesktop2.MouseClick += new MonoMouseEventHandler(UserDesktopMouseClick);
			}
			m_desktopControl.UserDesktop2.MouseDown -= new MonoMouseEventHandler(UserDesktopMouseDown);
			m_desktopControl.UserDesktop2.MouseDown += new MonoMouseEventHandler(UserDesktopMouseDown);
			m_desktopControl.UserDesktop2.MouseDoubleClick -= new MonoMouseEventHandler(UserDesktopMouseDoubleClick);
			m_desktopControl.UserDesktop2.MouseDoubleClick += new MonoMouseEventHandler(UserDesktopMouseDoubleClick);
			m_desktopControl.ToolbarsManager.ToolClick -= new ToolClickEventHandler(UltraToolbarsManagerToolClick);
			m_desktopControl.ToolbarsManager.ToolClick += new ToolClickEventHandler(UltraToolbarsManagerToolClick);
			m_desktopControl.ComboBoxTree.ComboDropDown -= new DropDownHandler(ComboBoxTreeComboDropDown);
			m_desktopControl.ComboBoxTree.ComboDropDown += new DropDownHandler(ComboBoxTreeComboDropDown);
			m_desktopControl.ComboBoxTree.NodeMouseClick -= new MouseClickHandler(ComboBoxTreeNodeMouseClick);
			m_desktopControl.ComboBoxTree.NodeMouseClick += new MouseClickHandler(ComboBoxTreeNodeMouseClick);
			m_desktopControl.ComboBoxTree.ItemClick += new EventHandler(ComboBoxTree_ItemClick);
			m_desktopControl.ComboBoxTree.SubItemClick += new EventHandler(ComboBoxTree_SubItemClick);
			m_desktopControl.ShortCut -= new KSDesktop.ShortCutHandler(FormDesktopShortCut);
			m_desktopControl.ShortCut += new KSDesktop.ShortCutHandler(FormDesktopShortCut);
			// The handler is on an application-wide instance; Dispose removes it again.
			SmartApplication.Instance.AfterClosing -= OnMainFormAfterClosing;
			SmartApplication.Instance.AfterClosing += OnMainFormAfterClosing;
			// Registers the two level icons, with grayscale "_dis" variants, in both image lists
			// of the control.
			AddImage("folder_open");
			AddImage(DESKTOP);
		}

		void ComboBoxTree_SubItemClick(object sender, EventArgs e)
		{
			// Disabled items are ignored; folders and user-fold nodes are entered, and anything
			// else, including a node whose data is not a DesktopNode, raises GoToControl.
			var item = sender as NodeItem;
			var node = item.Data as INode<INavigationItem>;
			var dNode = node.Data as DesktopNode;
			if (dNode != null && !dNode.Enabled)
				return;
			if (dNode != null)
				if (dNode.IsFolder || dNode.NodeStyle == UINodeStyle.NODE_STYLE_FOLD_USER)
				{
					// The ContainsKey guard matters because Hashtable.Add throws ArgumentException
					// on a duplicate key.
					if (m_currentPath == DESKTOP_NAME && !m_htDesktops.ContainsKey(m_mainDesktop.ID))
						m_htDesktops.Add(m_mainDesktop.ID, m_mainDesktop);
					m_desktopControl.UserDesktop2.HighLevel = false;
					m_currentDesktopNode = node;
					m_desktopControl.ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = true;
					m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
					// The combo path is cut back after the parent of the chosen node and the node
					// is then appended, replacing whatever deeper levels were shown.
					m_desktopControl.ComboBoxTree.RemoveAfter(m_currentDesktopNode.Parent);
					m_desktopControl.ComboBoxTree.Add(m_currentDesktopNode);
					LevelMove();
					if (!m_htDesktops.ContainsKey(m_mainDesktop.ID))
						m_htDesktops.Add(m_mainDesktop.ID, m_mainDesktop);
					return;
				}
			if (OperationDesktop != null)
			{
				ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.GoToControl, m_mainDesktop){DesktopItem = dNode});
			}
		}

		void ComboBoxTree_ItemClick(object sender, EventArgs e)
		{
			// A node without DesktopNode data is entered like a folder; unlike
			// ComboBoxTree_SubItemClick, the path is trimmed after the clicked node itself and
			// nothing is appended.
			var item = sender as NodeItem;
			var node = item.Data as INode<INavigationItem>;
			var dNode = node.Data as DesktopNode;
			if (dNode == null)
			{
				m_desktopControl.UserDesktop2.HighLevel = false;
				m_currentDesktopNode = node;
				m_desktopControl.ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = true;
				m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
				m_desktopControl.ComboBoxTree.RemoveAfter(m_currentDesktopNode);
				LevelMove();
			}
			else
			{
				if (dNode != null && !dNode.Enabled)
					return;
				if (dNode != null)
					if (dNode.IsFolder || dNode.NodeStyle == UINodeStyle.NODE_STYLE_FOLD_USER)
					{
						if (m_currentPath == DESKTOP_NAME && !m_htDesktops.ContainsKey(m_mainDesktop.ID))
							m_htDesktops.Add(m_mainDesktop.ID, m_mainDesktop);
						m_desktopControl.UserDesktop2.HighLevel = false;
						m_currentDesktopNode = node;
						m_desktopControl.ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = true;
						m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
						m_desktopControl.ComboBoxTree.RemoveAfter(m_currentDesktopNode);
						LevelMove();
						if (!m_htDesktops.ContainsKey(m_mainDesktop.ID))
							m_htDesktops.Add(m_mainDesktop.ID, m_mainDesktop);
					}
					else
						if (OperationDesktop != null)
						{
							ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
							OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.GoToControl, m_mainDesktop){DesktopItem = dNode});
						}
			}
		}

		private void OnMainFormAfterClosing(object sender, ClosingEventArgs e)
		{
			try
			{
				// Stores the open explorer groups as one comma-joined string with every
				// "(системный)" suffix removed; only the outer whitespace is trimmed.
				DesktopSettings.InstanceDesktop.OpeningDesktops = ExplorerBarManager.DesktopExplorerBar.GetOpenGroups().ToString(",").Replace("(системный)", "").Trim();
				DesktopSettings.Save();
			}
			catch (Exception ex)
			{
				// A failure is logged and swallowed, so the application keeps closing.
				ErrorHelper.LogError("Ошибка при сохранении рабочих столов", ex);
			}
		}

		private void UserDesktopMouseDoubleClick(object sender, MonoMouseEventArgs e)
		{
			// Если дабл на левую кнопку, делаем действие как из контекстного меню
			if (e.Button == MonoMouseButtons.Left)
				ItemExecute();
		}

		void DesktopControlLoad(object sender, EventArgs e)
		{
			// Raises Synchronize without a dialog once the control has loaded.
			Synchronize(false);
		}

		private void UserDesktopMouseDown(object sender, MonoMouseEventArgs e)
		{
			ViewMouseClick(sender, e);
		}

		/// <summary>
		/// обработка правых кликов
		/// </summary>
		private void UserDesktopMouseClick(object sender, MonoMouseEventArgs e)
		{
			ViewMouseClick(sender, e);
		}

		/// <summary>
		/// Shared by MouseDown, MouseClick and each icon's MouseClick. A right click on an icon
		/// builds the item menu, one on empty space builds the desktop menu; other buttons only
		/// update selection and the delete button.
		/// </summary>
		public void ViewMouseClick(object sender, MonoMouseEventArgs e)
		{
			if (e.Button == MonoMouseButtons.Right)
			{
				if (m_readonly)
					return;
				KSDesktopItemBase currentItem = null;
				var pt = new Point(e.Location.X, e.Location.Y);
				var de = e as DesktopMouseEventArgs;
				if (de != null)
				{
					currentItem = (KSDesktopItemBase) de.Source;
					// Icon events report coordinates inside the icon, so the icon position plus 5
					// px is added. Example: icon at (100,40), click at (10,12): menu at (115,57).
					pt = new Point(currentItem.Position.X + e.Location.X + 5, currentItem.Position.Y + e.Location.Y + 5);
				}
				if (currentItem != null)
				{
					m_currentItem = currentItem;
					MonoContextMenuStrip menuX = new MonoContextMenuStrip();
                    try
					{
						Application.DoEvents();
						m_contextMenu = null;
						// A disabled icon offers only a delete entry, and only inside a user
						// folder; elsewhere no menu is shown.
						if (!m_currentItem.Content.Enabled)
						{
							if (m_isUserFolder)
							{
								MonoContextMenuStrip menu = new MonoContextMenuStrip();
								menu.Click += menu_ItemClicked;
								menu.Items.Add("Удалить", ResourceProvider.LoadImage("delete"), CmDelete);
								menu.Show(pt);
							}
							return;
						}
						// The handler can answer by calling DesktopContextMenu, which fills
						// m_contextMenu before ContextMenuItem reads it; for user items the raise
						// is skipped and the list stays null.
						if (OperationDesktop != null && !currentItem.UserItem)
							OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.ShowDescriptionAndContextMenu, m_mainDesktop){DesktopItem = currentItem.Content});
                        menuX.Close();
						MonoContextMenuStrip menuItem = ContextMenuItem(currentItem);
						// Copy and cut from this menu store this point, so a later menu paste
						// keeps the items' offset from where the menu was opened.
						m_beginPointCopy = new Point(pt.X, pt.Y);
						menuItem.Show(pt);
					}
					finally
					{
                        menuX.Close();
					}
				}
				else
				{
					// Saved for the create-folder, widget, template and paste commands of the
					// desktop menu.
					m_beginPoint = new Point(e.X, e.Y);
					MonoContextMenuStrip menu = ContextMenuDesktop();
					menu.Show(e.Location);
				}
			}
			else
			{
				// A single selected icon becomes m_currentItem; with nothing selected delete is
				// disabled.
				List<KSDesktopItemBase> items = m_desktopControl.UserDesktop2.SelectedItems;
				if (items.Count == 0)
					m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
				if (items.Count == 1)
					m_currentItem = items[0];
				if (m_readonly)
					return;
				// Inside a user folder delete is enabled first, then disabled again when the click
				// hit no icon and nothing remains selected.
				if (m_isUserFolder && !m_readonly)
					m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = true;
				var currentItem = (e as DesktopMouseEventArgs)?.Source;
				if (currentItem == null)
				{
					if (m_desktopControl.UserDesktop2.SelectedItems.Count == 0)
						m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
				}
			}
			// A double left click on empty space collapses the desktop bar when that setting is
			// on; read-only views return earlier and never get here.
			if (e.Button == MonoMouseButtons.Left && e.Clicks == 2 && DesktopSettings.InstanceDesktop.CollapseDesktops)
			{
				List<KSDesktopItemBase> items = m_desktopControl.UserDesktop2.SelectedItems;
				if (items.Count == 0)
				{
					ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
				}
			}
		}

		private void UserDesktopDragEnter(object sender, MonoDragEventArgs e)
		{
		}

		private void UserDesktopDragOver(object sender, MonoDragEventArgs e)
		{
			// The default is to refuse; only the final branches grant Move, or Link when Move is
			// not allowed.
			e.Effect = MonoDragDropEffects.None;
			var data = e.Data.GetData(typeof(DragDropData)) as DragDropData;
			if (data != null && data.EventArgs != null)
			{
				// Widgets dragged from a desktop are refused.
				if (data.EventArgs.BookmarkItemType == BookmarkItemType_Ext.WidgetOnDesktop)
					return;
			}
			// Parsed as (not a user folder and not root) or (icons frozen and no external
			// DragDropData): frozen desktops still accept external drops but not internal moves.
			if (!m_isUserFolder && m_currentDesktopNode.Parent != null || (m_mainDesktop.Freeze && data == null))
				return;
			KSDesktopItemBase dItem;
			Point p, point;
			String dndOperation;
			String dndNodeID;
			ClientPoint(new Point(e.X, e.Y), out dItem, out p, out point, out dndOperation, out dndNodeID);
			if (dItem != null)
			{
				var desktopItem = (DesktopNode) dItem.Tag;
				var my = false;
				// Without free positioning a drop over an icon is allowed only onto a user folder
				// or onto one of the dragged icons; with it, only non-user folders refuse the
				// drop.
				if (!m_freePosition)
				{
					var lot = e.Data.GetData(typeof(object[])) as Object[];
					if (lot != null && lot.Length >= 2)
					{
						var type = (BookmarkItemType) lot[1];
						if (type == BookmarkItemType.Link)
						{
							var ldata = (List<KSDesktopItemBase>) lot[0];
							if (ldata.Contains(dItem))
							{
								my = true;
							}
						}
					}
					if ((!desktopItem.IsFolder || !desktopItem.UserItem) && !my)
					{
						return;
					}
				}
				else
				{
					if (desktopItem.IsFolder && !desktopItem.UserItem)
					{
						return;
					}
				}
			}
			// Example: dragging an icon over a plain shortcut in free mode passes every check and
			// gets Move when the source allows it.
			if ((e.AllowedEffect & MonoDragDropEffects.Move) == MonoDragDropEffects.Move)
			{
				e.Effect = MonoDragDropEffects.Move;
			}
			else if ((e.AllowedEffect & MonoDragDropEffects.Link) == MonoDragDropEffects.Link)
			{
				e.Effect = MonoDragDropEffects.Link;
			}
		}

		void UserDesktop2_DesktopDragDrop(object sender, EventArgs e)
		{
			// Adapter: the desktop raises a plain EventHandler, and the cast throws
			// InvalidCastException for any other argument type.
			UserDesktopDragDrop(sender, (MonoDragEventArgs) e);
		}

		/// <summary>
		/// DragDrop
		/// </summary>
		private void UserDesktopDragDrop(object sender, MonoDragEventArgs e)
		{
			Console.WriteLine("++++++++++++++++");
			Console.WriteLine("+++++    DragDrop1");
			Console.WriteLine("++++++++++++++++");
			object[] lotQ = null;
			try
			{
				lotQ = e.Data.GetData(typeof(object[])) as Object[];
			}
			catch (Exception)
			{
			}
			KSDesktopItemBase dItem;
			Point p, point;
			String dndOperation;
			String dndNodeID;
			ClientPoint(new Point(e.X, e.Y), out dItem, out p, out point, out dndOperation, out dndNodeID);
			if (lotQ != null && lotQ.Length >= 2)
			{
				var type = (BookmarkItemType) lotQ[1];
				if (type == BookmarkItemType.Link)
				{
					var lot = (List<KSDesktopItemBase>) lotQ[0];
					if (lot != null)
					{
						// точно перетаскивают мышью...
						if (dItem != null)
						{
							// ... на иконку
							var desktopItem = dItem.Content;
							// Without free positioning, a drop onto another user item raises
							// ReplaceNodes for the matching direct child with the dragged
							// contents, and the icons are rebuilt and saved.
							if (!m_freePosition)
							{
								if (!desktopItem.UserItem)
									return;
								// ну и на свою иконку мы тоже не перетаскиваем
								if (lot.Contains(dItem))
									return;
								var data = new List<INavigationItem>(from item in lot.Select(item => item.Content) select item);
								foreach (var node in m_currentDesktopNode.DirectChildren.Nodes)
								{
									if (((DesktopNode)node.Data).ID == (desktopItem.ID))
									{
										OperationDesktop?.Invoke(this, new DesktopTreeEventArgs(DesktopEnum.ReplaceNodes, m_mainDesktop)
										{
											DesktopNode = node,
											Nodes = data
										});
										RefreshLabels(true);
									}
								}
								e.Effect = MonoDragDropEffects.None;
								return;

							}
							if (desktopItem.UserItem)
							{
								// Inside this branch m_freePosition is true, so the test reduces
								// to the target not being one of the dragged icons; dropping onto
								// itself falls through to a plain move.
								if (!m_freePosition || !lot.Contains(dItem))
								{
									var data = new List<INavigationItem>(from item in lot.Select(item => item.Content) select item);
									foreach (var node in m_currentDesktopNode.DirectChildren.Nodes)
									{
										if (((DesktopNode) node.Data).ID == (desktopItem.ID))
										{
											OperationDesktop?.Invoke(this, new DesktopTreeEventArgs(DesktopEnum.ReplaceNodes, m_mainDesktop)
											{
												DesktopNode = node,
												Nodes = data
											});
											RefreshLabels(true);
										}
									}
									e.Effect = MonoDragDropEffects.None;
									return;
								}
							}
						}
						// Offset from where the move started. Example: start (50,50), drop (30,80)
						// gives dx -20, dy 30, so an icon at (10,100) moves to (0,130) because
						// negative coordinates are clamped to 0.
						int dx = e.X - m_desktopControl.UserDesktop2.BeginMovePointCursor.X;
						int dy = e.Y - m_desktopControl.UserDesktop2.BeginMovePointCursor.Y;
						// ... в пространство рабочего стола
						foreach (var item in lot)
						{
							// With groups shown the icons keep their positions.
							if (m_desktopControl.UserDesktop2.ShowGroups)
							{
							}
							else
							{
								// ... то перемещение разрешено строго в пределах видимого
								item.Position = new Point(Math.Max(0, item.Position.X + dx), Math.Max(0, item.Position.Y + dy));
							}
						}
						((MonoContainerControl)m_desktopControl.UserDesktop2).Refresh();
						// сдвигаем контейнер узла при невозможности разместить
						foreach (var item in lot)
						{
							var node = (DesktopNode) item.Tag;
							foreach (var direct in m_currentDesktopNode.DirectChildren.Nodes)
							{
								if (node.Position == ((DesktopNode) direct.Data).Position
									&& node.ID != ((DesktopNode) direct.Data).ID)
								{
									item.Position = GetEmptyPosition(node.Position);
									node.Position = item.Position;
								}
							}
						}
					}
				}
			}
			var data0 = e.Data.GetData(typeof(DragDropData)) as DragDropData;
			Console.WriteLine("++++++++++++++++");
			Console.WriteLine("+++++    DragDrop2");
			Console.WriteLine("++++++++++++++++");
			if (data0 != null)
			{
				// External drops go to the current level, or into a user folder when dropped onto
				// one; only the current level gets the drop point, a folder target gets (-1,-1).
				INode<INavigationItem> targetNode = m_currentDesktopNode;
				if (dItem != null)
				{
					var dItem_Content = dItem.Tag as DesktopNode;
					if (dItem_Content.IsFolder && dItem_Content.UserItem)
					{
						foreach (var node in m_currentDesktopNode.DirectChildren.Nodes)
						{
							if (((DesktopNode) node.Data).ID == dItem_Content.ID)
							{
								targetNode = node;
								break;
							}
						}
					}
				}
				data0.EventArgs.TargetNode = targetNode;
				Console.WriteLine("++++++++++++++++");
				Console.WriteLine("+++++    DragDrop3");
				Console.WriteLine("++++++++++++++++");
				if (OperationDesktop != null)
					OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.SaveOutcome, m_mainDesktop)
					{
						DesktopNode = targetNode,
						DragDropEventArgs = data0.EventArgs,
						Position = targetNode == m_currentDesktopNode ? point : new Point(-1, -1),
						User = m_userFilter
					});
			}
			// Runs after every drop, including one that carried no usable data.
			SaveModified();
		}

		#region Меню

		/// <summary>
		/// Конструктор контекстного меню десктопа
		/// </summary>
		private MonoContextMenuStrip ContextMenuItem(KSDesktopItemBase item)
		{
			List<KSDesktopItemBase> items = m_desktopControl.UserDesktop2.SelectedItems;
			m_currentItem = item;
			MonoContextMenuStrip menu = new MonoContextMenuStrip();
			menu.Click += menu_ItemClicked;
			bool open = false;
			if (m_contextMenu != null && m_contextMenu.Count > 0 && !item.Content.Blocked)
			{
				foreach (var lt in m_contextMenu)
				{
					MonoToolStripMenuItem _menu =
						string.IsNullOrEmpty(lt.Image)
							? new MonoToolStripMenuItem(lt.Name) {Tag = lt}
							: new MonoToolStripMenuItem(lt.Name, ResourceProvider.LoadImage(lt.Image)) {Tag = lt};
					if (lt.Name == "Открыть")
					{
						open = true;
						_menu.Font = new Font(_menu.Font.FontFamily, _menu.Font.Size, FontStyle.Bold);
						menu.Items.Add(_menu);
						menu.Items.Add(new MonoToolStripSeparator());
					}
					else
						menu.Items.Add(_menu);
				}
			}
			if (!open)
			{
				MonoToolStripMenuItem open_menu = new MonoToolStripMenuItem("Открыть", null, CmOpen);
				FontFamily theFont = open_menu.Font.FontFamily;
				open_menu.Font = new Font(theFont, open_menu.Font.Size, FontStyle.Bold);
				menu.Items.Insert(0, open_menu);
				if (item.Content.DesktopSourceType == BookmarkItemType.SearchQueryList
					&& item.Content.NodeSType == "NODE_FOLD_USER"
					|| m_currentDesktopNode != null && m_currentDesktopNode.Data != null && ((DesktopNode)m_currentDesktopNode.Data).NodeSType == "NODE_FOLD_USER" && ((DesktopNode)m_currentDesktopNode.Data).DesktopSourceType == BookmarkItemType.SearchQueryList)
				{
					open_menu = new MonoToolStripMenuItem("Открыть в списке", null, CmOpenList);
					menu.Items.Insert(1, open_menu);
				}
				// Inserted at index 1, so with the list entry present the order becomes [open,
				// separator, open in list, leaves...].
				if (m_contextMenu != null && m_contextMenu.Count > 0)
					menu.Items.Insert(1, new MonoToolStripSeparator());
			}
			// The trailing separator is skipped only when the single supplied leaf is the bold
			// open entry.
			if (m_contextMenu == null || m_contextMenu.Count != 1 || m_contextMenu[0].Name != "Открыть")
				menu.Items.Add(new MonoToolStripSeparator());
			if (m_isUserFolder)
			{
				MonoToolStripMenuItem cutMenu = new MonoToolStripMenuItem("Вырезать", ResourceProvider.LoadImage("cut"), CmCut);
				menu.Items.Add(cutMenu);
			}
			MonoToolStripMenuItem copyMenu =
				new MonoToolStripMenuItem("Копировать", ResourceProvider.LoadImage("copy"), CmCopy);
			menu.Items.Add(copyMenu);
			if (m_currentDesktopNode != null && m_currentDesktopNode.Parent == null && !item.Content.Blocked)
				menu.Items.Add(new MonoToolStripSeparator());
			if (m_isUserFolder && !item.Content.Blocked)
			{
				menu.Items.Add("Удалить", ResourceProvider.LoadImage("delete"), CmDelete);
			}
			// Rename needs exactly one selected icon and either an unblocked icon at the root or a
			// current level that is a user item.
			if (items.Count == 1 && ((m_currentDesktopNode.Parent == null && !item.Content.Blocked)
				|| (m_currentDesktopNode.Parent != null && m_currentDesktopNode.Data != null && ((DesktopNode) m_currentDesktopNode.Data).UserItem)))
			{
				MonoToolStripMenuItem renameMenu = new MonoToolStripMenuItem("Переименовать", null, CmRename);
				menu.Items.Add(renameMenu);
			}
			if (m_desktopControl.UserDesktop2.SelectedItems.Count == 1 && !item.UserItem)
			{
				MonoToolStripMenuItem copyMenuLink = new MonoToolStripMenuItem("Создать ссылку", null, CmCopyLink);
				menu.Items.Add(copyMenuLink);
			}
			// Show in source is offered only for one enabled, non-user Bookmark, Folder or Node
			// item.
			if (items.Count == 1 && item.Enabled && !item.Content.UserItem && (item.Content.DesktopSourceType == BookmarkItemType.Bookmark ||
				item.Content.DesktopSourceType == BookmarkItemType.Folder ||
				item.Content.DesktopSourceType == BookmarkItemType.Node))
			{
				menu.Items.Add(new MonoToolStripSeparator());
				MonoToolStripMenuItem beginMenu = new MonoToolStripMenuItem("Показать в источнике", null, CmShowNodeToNavigator);
				menu.Items.Add(beginMenu);
			}
			return menu;
		}

		private void menu_ItemClicked(object sender, EventArgs e)
		{
		}

		private MonoContextMenuStrip ContextMenuDesktop()
		{
			// On system desktops rename and wallpaper are disabled for non-admins; wallpaper
			// sub-commands are disabled while the control has no background image.
			var menuContexMode = new MonoContextMenuStrip(){Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font};
			MonoToolStripMenuItem renameMenu = new MonoToolStripMenuItem("Новое имя...", null, CmSetNameDesktop);
			if (m_mainDesktop.System && !ApplicationContext.Current.ConnectionSettings.UserIsAdmin)
				renameMenu.Enabled = false;
			menuContexMode.Items.Add(renameMenu);
			menuContexMode.Items.Add(new MonoToolStripSeparator());
			MonoToolStripMenuItem wallpaperMenu = new MonoToolStripMenuItem("Фоновый рисунок");
			MonoToolStripMenuItem clearWallpaperMenu = new MonoToolStripMenuItem("Удалить", null, CmClearWallpaper);
			MonoToolStripMenuItem stretchMenu = new MonoToolStripMenuItem("Растянуть", null, CmStretch)
			{Checked = m_mainDesktop.BackgroundMode == DesktopBackgroundMode.Stretch};
			MonoToolStripMenuItem tileMenu = new MonoToolStripMenuItem("Замостить", null, CmTile)
			{Checked = m_mainDesktop.BackgroundMode == DesktopBackgroundMode.Tile};
			wallpaperMenu.DropDownItems.Add("Установить...", null, CmWallpaper);
			wallpaperMenu.DropDownItems.Add(clearWallpaperMenu);
			wallpaperMenu.DropDownItems.Add(stretchMenu);
			wallpaperMenu.DropDownItems.Add(tileMenu);
			if (m_desktopControl.UserDesktop2.BackgroundImage == null)
			{
				clearWallpaperMenu.Enabled = false;
				stretchMenu.Enabled = false;
				tileMenu.Enabled = false;
			}
			if (m_mainDesktop.System && !ApplicationContext.Current.ConnectionSettings.UserIsAdmin)
				wallpaperMenu.Enabled = false;
			menuContexMode.Items.Add(wallpaperMenu);
			menuContexMode.Items.Add(new MonoToolStripSeparator());
			MonoToolStripMenuItem viewMenu = new MonoToolStripMenuItem("Вид");
			MonoToolStripMenuItem freePositionMenu = new MonoToolStripMenuItem("Выровнять значки по сетке", null, CmFreePosition);
			viewMenu.DropDownItems.Add(freePositionMenu);
			MonoToolStripMenuItem freezeMenu = new MonoToolStripMenuItem("Запретить перемещение значков", null, CmFreeze)
			{Checked = m_mainDesktop.Freeze};
			viewMenu.DropDownItems.Add(freezeMenu);
			menuContexMode.Items.Add(viewMenu);
			MonoToolStripMenuItem refreshMenu = new MonoToolStripMenuItem("Обновить", null, CmRefreshDesktop);
			menuContexMode.Items.Add(refreshMenu);
			menuContexMode.Items.Add(new MonoToolStripSeparator());
			// The paste section appears only at the root or inside a user item; GetCutItems is
			// raised first so the handler can refresh m_cutItems, but paste is enabled only by
			// DESKTOP data on the clipboard.
			if (m_currentDesktopNode != null && m_currentDesktopNode.Data != null)
				if (((DesktopNode) m_currentDesktopNode.Data).UserItem || m_currentDesktopNode.Parent == null)
				{
					if (OperationDesktop != null)
						OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.GetCutItems, m_mainDesktop));
					MonoToolStripMenuItem pasteMenu = new MonoToolStripMenuItem("Вставить", ResourceProvider.LoadImage("paste"), CmPaste);
					if (m_cutItems == null)
						m_cutItems = new List<INode<INavigationItem>>();
					if (!(Allabex.Core.MonoControls.Clipboard.ContainsData(DESKTOP)))
						pasteMenu.Enabled = false;
					menuContexMode.Items.Add(pasteMenu);
					menuContexMode.Items.Add(new MonoToolStripSeparator());
				}
			MonoToolStripMenuItem firstMenu = new MonoToolStripMenuItem("Создать папку", ResourceProvider.LoadImage("folder_user"), CmCreateDirectory);
			menuContexMode.Items.Add(firstMenu);
			// Folders can be created only where m_isUserFolder is true.
			if (!m_isUserFolder)
				firstMenu.Enabled = false;
			MonoToolStripMenuItem templateMenu = new MonoToolStripMenuItem("Шаблон", null, CmTemplate);
			menuContexMode.Items.Add(templateMenu);
			// Добавление виджетов
			MonoToolStripMenuItem widgetMenu = new MonoToolStripMenuItem("Виджеты");

			MonoToolStripMenuItem widgetDiagramMenu = new MonoToolStripMenuItem("Диаграмма", null, CmWidgetDiagram);
			widgetMenu.DropDownItems.Add(widgetDiagramMenu);

			MonoToolStripMenuItem widgetSSMenu = new MonoToolStripMenuItem("Состояние счета", null, CmWidgetSS);
			widgetMenu.DropDownItems.Add(widgetSSMenu);

			menuContexMode.Items.Add(widgetMenu);
			return menuContexMode;
		}

		void CmTemplate(Object sender, EventArgs e)
		{
			// The template command and the two widget commands below raise the same shape of
			// request, differing only in DesktopEnum and Name, at the last empty-space click
			// point.
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.TemplateWidgetItem, m_mainDesktop){
					Identifier = OutcomeInfo.OutcomeIdentifier,
					Name = "DOCUMENTS_TEMPLATE",
					DesktopNode = m_currentDesktopNode,
					Position = m_beginPoint
				});
		}

		void CmWidgetDiagram(Object sender, EventArgs e)
		{
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.CreateWidgetItem, m_mainDesktop){
					Identifier = OutcomeInfo.OutcomeIdentifier,
					Name = "WI_EXP_DIAGRAM",
					DesktopNode = m_currentDesktopNode,
					Position = m_beginPoint
				});
		}

		void CmWidgetSS(Object sender, EventArgs e)
		{
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.CreateWidgetItem, m_mainDesktop){
					Identifier = OutcomeInfo.OutcomeIdentifier,
					Name = "WI_ACCSTATE",
					DesktopNode = m_currentDesktopNode,
					Position = m_beginPoint
				});
		}

		/// <summary>
		/// Запрет, отмена запрета перемещения значков
		/// </summary>
		private void CmFreeze(object sender, EventArgs e)
		{
			// Toggles Freeze and sets Blocked on every tree node owned by the same user: admins
			// match only nodes whose User is null, others only nodes with their own UserId.
			m_mainDesktop.Freeze = !m_mainDesktop.Freeze;
			int? user = ApplicationContext.Current.ConnectionSettings.UserId;
			if (ApplicationContext.Current.ConnectionSettings.UserIsAdmin)
				user = null;
			foreach (var node in m_mainDesktop.Tree.Nodes)
			{
				var item = (DesktopNode) node.Data;
				if (item.User == user)
				{
					item.Blocked = m_mainDesktop.Freeze;
				}
			}
			SaveModified();
		}

		/// <summary>
		/// равнение по сетке
		/// </summary>
		private void CmFreePosition(object sender, EventArgs e)
		{
			// Reorders the current level's siblings, snaps the top-level icons to the grid, then
			// rebuilds and saves.
			TestOverflowPosition();
			RefreshPosition();
			RefreshLabels(true);
		}

		/// <summary>
		/// Works on the tree root's direct children, not on the current level; deleted nodes and,
		/// for non-admins, nodes without a User are skipped.
		/// </summary>
		private void RefreshPosition()
		{
			List<Point> positions = new List<Point>();
			foreach (var item in m_mainDesktop.Tree.DirectChildren.Nodes)
			{
				var desktopNode = ((DesktopNode) item.Data);
				if (desktopNode.IsDeleted || (!desktopNode.User.HasValue && !ApplicationContext.Current.ConnectionSettings.UserIsAdmin)) continue;
				// The cell is one pixel larger than an item. Example: a cell of 80x90 and a node
				// at (130,40) give round(1.625)=2 and round(0.44)=0, so (160,0). Math.Round rounds
				// midpoints to even, so 2.5 cells becomes 2.
				var size = new Point(DesktopUtils.SizeItem.Width + 1, DesktopUtils.SizeItem.Height + 1);
				var newX = (int)(Math.Round((double)desktopNode.Position.X / size.X) * size.X);
				var newY = (int)(Math.Round((double)desktopNode.Position.Y / size.Y) * size.Y);
				var newPos = new Point(newX, newY);
				// An occupied cell falls back to the cell to the right, then the one below; when
				// both are taken the node goes two cells down without a further check.
				if (positions.Contains(newPos))
				{
					var newPos1 = new Point(newX + size.X, newY);
					if (positions.Contains(newPos1))
					{
						var newPos2 = new Point(newX, newY + size.Y);
						if (positions.Contains(newPos2))
						{
							newPos2.Y += size.Y;
							desktopNode.Position = newPos2;
							positions.Add(newPos2);
						}
						else
						{
							desktopNode.Position = newPos2;
							positions.Add(newPos2);
						}
					}
					else
					{
						desktopNode.Position = newPos1;
						positions.Add(newPos1);
					}
				}
				else
				{
					desktopNode.Position = newPos;
					positions.Add(newPos);
				}
			}
		}

		private void CmProperty(object sender, EventArgs e)
		{
			var desktopPropertyView = new DesktopPropertyView(m_mainDesktop);
			desktopPropertyView.Apply -= desktopPropertyView_Apply;
			desktopPropertyView.Apply += desktopPropertyView_Apply;
			// The Apply handler can run from inside the dialog, and after any result other than
			// Cancel it runs once more here.
			desktopPropertyView.ShowDialog(this);
			if (desktopPropertyView.DialogResult == MonoDialogResult.Cancel)
				return;
			desktopPropertyView_Apply(sender, e);
		}

		private void desktopPropertyView_Apply(object sender, EventArgs e)
		{
			// Reapplies the desktop parameters, then reorders, rebuilds and saves.
			m_desktopControl.UserDesktop2.SetParamsDesktop(m_mainDesktop);
			TestOverflowPosition();
			RefreshLabels(true);
		}

		private void CmSetNameDesktop(Object sender, EventArgs e)
		{
			string newName;
			// Only a changed, non-empty name reaches the handler.
			if (!RenameDesktop(m_mainDesktop.Name, out newName))
				return;
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.RenameOutcome, m_mainDesktop){NewName = newName});
		}

		private void CmOpen(object sender, EventArgs e)
		{
			ItemExecute();
		}

		void CmOpenList(object sender, EventArgs e)
		{
			// Uses the first selected icon: a user folder sends the links of all its children,
			// anything else its own link.
			if (OperationDesktop != null && m_desktopControl.UserDesktop2.SelectedItems.Count > 0)
			{
				ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
				var desktopItem = (DesktopNode) m_desktopControl.UserDesktop2.SelectedItems[0].Tag;
				var links = new List<String>();
				if (desktopItem.NodeSType == "NODE_FOLD_USER")
				{
					foreach (var item in m_currentDesktopNode.DirectChildren.Nodes)
					{
						if (((DesktopNode) item.Data).ID == (desktopItem.ID))
						{
							foreach (var node in item.DirectChildren.Nodes)
							{
								links.Add(((DesktopNode)node.Data).Link);
							}
						}
					}
				}
				else
				{
					links.Add(desktopItem.Link);
				}
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.GoToControl, m_mainDesktop){
					DesktopItem = desktopItem,
					NodeLinks = links
				});
			}
		}

		private void CmRename(object sender, EventArgs e)
		{
			// Only KSDesktopItem2 icons get an inline rename box; widgets are left alone.
			var field = m_desktopControl.UserDesktop2.GetItem(m_currentItem) as KSDesktopItem2;
			if (field != null)
				field.ShowTextBox();
		}

		private void CmRefreshDesktop(object sender, EventArgs e)
		{
			m_desktopControl.ComboBoxTree.Invalidate();
			m_desktopControl.ComboBoxTree.Refresh();
			// The modified flag is kept across the rebuild; RefreshLabels(false) raises no save.
			bool isMod = m_isModified;
			RefreshLabels(false);
			m_isModified = isMod;
		}

		private void CmDelete(object sender, EventArgs e)
		{
			ItemDelete();
		}

		/// <summary>
		/// Дейтвие - выбор фоновой заливки узла. Выбор рисунка из окна 
		/// OpenFileDialog
		/// </summary>
		private void CmWallpaper(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog{
				Filter = "Все файлы рисунков|*.jpg;*.jpeg;*.gif;*.bmp;*.png|Все файлы(*.*)|*.*"
			};
			openFileDialog.ShowDialog();
			// Only a non-empty FileName continues; a file that cannot be loaded is reported and
			// the background stays as it was.
			if (!String.IsNullOrEmpty(openFileDialog.FileName))
			{
				Image image;
				try
				{
					image = Image.FromFile(openFileDialog.FileName);
				}
				catch (Exception ex)
				{
					ErrorHelper.ShowAndLogError(DESKTOP_NAME, "Не удалось загрузить рисунок", ex);
					return;
				}
				NewDesktopDisable();
				m_mainDesktop.Background = image;
				SetBackground(true);
			}
		}
		// Сравнение картинок
		bool ImageCompareString(Bitmap firstImage, Bitmap secondImage)
		{
			MemoryStream ms = new MemoryStream();
			firstImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			String firstBitmap = Convert.ToBase64String(ms.ToArray());
			ms.Position = 0;
			secondImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			String secondBitmap = Convert.ToBase64String(ms.ToArray());

			if (firstBitmap.Equals(secondBitmap))
			{
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// Дейтвие - очистка фоновой заливки узла
		/// </summary>
		private void CmClearWallpaper(object sender, EventArgs e)
		{
			// Model and control wallpaper are both set to null first, so SetBackground's
			// comparison finds nothing to reload and only the layout and save remain.
			NewDesktopDisable();
			m_mainDesktop.Background = null;
			m_desktopControl.WallpaperImage = null;
			SetBackground(true);
		}

		private void CmTile(object sender, EventArgs e)
		{
			NewDesktopDisable();
			// Toggles between Tile and Single; from Stretch it switches to Tile. CmStretch below
			// mirrors this for Stretch.
			m_mainDesktop.BackgroundMode =
				m_mainDesktop.BackgroundMode != DesktopBackgroundMode.Tile
					? DesktopBackgroundMode.Tile : DesktopBackgroundMode.Single;
			m_desktopControl.WallpaperImage = m_mainDesktop.Background;
			((MonoContainerControl)m_desktopControl.UserDesktop2).Refresh();
			SetBackground(true);
		}

		private void CmStretch(object sender, EventArgs e)
		{
			NewDesktopDisable();
			m_mainDesktop.BackgroundMode =
				m_mainDesktop.BackgroundMode != DesktopBackgroundMode.Stretch
					? DesktopBackgroundMode.Stretch : DesktopBackgroundMode.Single;
			m_desktopControl.WallpaperImage = m_mainDesktop.Background;
			((MonoContainerControl)m_desktopControl.UserDesktop2).Refresh();
			SetBackground(true);
		}

		private void CmCut(object sender, EventArgs e)
		{
			ItemCut();
		}

		private void CmCopy(object sender, EventArgs e)
		{
			ItemCopy();
		}

		private void CmCopyLink(Object sender, EventArgs e)
		{
			// Uses the first selected icon; for a user folder the link also gets the folder's
			// children, and the clipboard then holds only the link text.
			DesktopNode node = (DesktopNode) m_desktopControl.UserDesktop2.SelectedItems[0].Tag;
			DesktopLink link = new DesktopLink(node);
			if (node.NodeSType == "NODE_FOLD_USER")
			{
				foreach (var item in m_currentDesktopNode.DirectChildren.Nodes)
				{
					if (((DesktopNode) item.Data).ID == (node.ID))
					{
						foreach (var dnode in item.DirectChildren.Nodes)
						{
							link.AddChild((DesktopNode)dnode.Data);
						}
					}
				}
			}
			Allabex.Core.MonoControls.Clipboard.Clear();
			Allabex.Core.MonoControls.Clipboard.SetText(link.CreateLink(node.Name));
		}

		private void CmPaste(object sender, EventArgs e)
		{
			ItemPaste(false);
		}

		private void CmShowNodeToNavigator(Object sender, EventArgs e)
		{
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.SearchNavigatorNode, m_mainDesktop){
					DesktopItem = m_currentItem.Content
				});
		}

		private void CmCreateDirectory(Object sender, EventArgs e)
		{
			// Integer division snaps the click down to the item grid. Example: item size 80x90 and
			// click (170,95) give (160,90).
			Point p = new Point(m_beginPoint.X / m_desktopControl.UserDesktop2.ItemSize.Width * m_desktopControl.UserDesktop2.ItemSize.Width,
				m_beginPoint.Y / m_desktopControl.UserDesktop2.ItemSize.Height * m_desktopControl.UserDesktop2.ItemSize.Height);
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.CreateNode, m_mainDesktop){
					DesktopNode = m_currentDesktopNode,
					Position = p,
					User = m_userFilter
				});
		}

		#endregion Меню

		private void LevelMove()
		{
			// Call after m_currentDesktopNode changes; the root level also resets the up and
			// delete buttons and the combo image.
			if (m_currentDesktopNode.Parent == null)
			{
				if (ApplicationContext.Current.ConnectionSettings.UserIsAdmin || !m_mainDesktop.ReadOnly)
					m_desktopControl.UserDesktop2.HighLevel = true;
				m_desktopControl.ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = false;
				m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
				m_desktopControl.ComboBoxTree.ComboImage = ResourceProvider.LoadImage(DESKTOP);
			}
			m_isUserFolder = (m_currentDesktopNode.Data != null && ((DesktopNode) m_currentDesktopNode.Data).UserItem) ||
				m_currentDesktopNode.Parent == null;
			RefreshLabels(false);
		}

		private void LevelUp()
		{
			// At the root, or without a combo tree, nothing happens.
			if (m_currentDesktopNode.Parent != null && m_desktopControl.ComboBoxTree != null)
			{
				m_currentDesktopNode = m_currentDesktopNode.Parent;
				m_desktopControl.ComboBoxTree.Remove();
				LevelMove();
			}
		}

		#region Operation

		/// <summary>
		/// The confirmation text is chosen from the first item: a widget wording for Diagram or
		/// WidgetHtml, a shortcut wording otherwise, and a count for several items (3 items show
		/// "(3 шт.)").
		/// </summary>
		public void ItemDelete(List<KSDesktopItemBase> collection)
		{
			if (collection.Count == 0)
				return;
			DesktopNode dItem = (DesktopNode) collection[0].Tag;
			string type = dItem.DesktopSourceType == BookmarkItemType.Diagram ||
				dItem.DesktopSourceType == BookmarkItemType.WidgetHtml ? "виджет" : "ярлык";
			string text = collection.Count <= 1 ? $"этот {type}" : $"эти объекты ({collection.Count} шт.)";
			if (ChooseBox.Show(
				 $"Вы действительно хотите удалить {text}?",
				 collection.Count <= 1 ? $"Удаление {type}a" : "Удаление нескольких элементов", ChooseBoxButtons.YesNo,
				 ChooseIcons.Question) == ChooseBoxDialogResult.No)
				return;
			// ToArray takes a snapshot because node.Cut changes the collection; nodes are matched
			// by reference to each icon's Tag, and the root is never removed.
			foreach (var node in m_currentDesktopNode.Nodes.ToArray())
			{
				foreach (KSDesktopItemBase item in collection)
				{
					if (node.Data == ((DesktopNode) item.Tag) && !node.IsRoot)
					{
						DesktopNode desktopNode = (DesktopNode) node.Data;
						// For non-admins a blocked item is skipped and keeps its handlers.
						if (desktopNode.Blocked && !ApplicationContext.Current.ConnectionSettings.UserIsAdmin)
						{
							continue;
						}
						Unsubscribe(item);
						// Nodes with a positive LinkBase are only flagged IsDeleted and stay in
						// the tree, where AddNode and RefreshPosition skip them; others are cut
						// out.
						if (desktopNode.LinkBase > 0)
						{
                            desktopNode.IsDeleted = true;
						}
						else
						{
							node.Cut();
						}
						m_desktopControl.UserDesktop2.Controls.Remove(item);
					}
				}
			}
			// Saves and disables delete even when the selection held only blocked items.
			SaveModified();
			m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
		}

		public void ItemDelete()
		{
			ItemDelete(m_desktopControl.UserDesktop2.SelectedItems);
		}

		public void RefreshVidget(Object control, DesktopNode node)
		{
			((KSDesktopItemBase)control).RefreshContent();
		}

		private void ItemExecute()
		{
			List<KSDesktopItemBase> collection = m_desktopControl.UserDesktop2.SelectedItems;
			foreach (var item in collection)
			{
				DesktopNode dItem = (DesktopNode) item.Tag;
				// A disabled item stops processing of the rest of the selection.
				if (!dItem.Enabled)
					return;
				if (dItem.IsFolder || dItem.NodeStyle == UINodeStyle.NODE_STYLE_FOLD_USER)
				{
					if (m_currentPath == DESKTOP_NAME && !m_htDesktops.ContainsKey(m_mainDesktop.ID))
						m_htDesktops.Add(m_mainDesktop.ID, m_mainDesktop);
					foreach (var node in m_currentDesktopNode.DirectChildren.Nodes)
					{
						if (((DesktopNode) node.Data).ID == (dItem.ID))
						{
							m_desktopControl.UserDesktop2.HighLevel = false;
							m_currentDesktopNode = node;
							m_desktopControl.ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = true;
							m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
							m_desktopControl.ComboBoxTree.ComboImage = ResourceProvider.LoadImage("folder_open");
							// Folders are entered by matching a direct child by ID; the combo text
							// grows with a backslash and the folder name, e.g. a path "A" becomes
							// "A\B".
							m_desktopControl.ComboBoxTree.Text = $"{m_desktopControl.ComboBoxTree.Text}\\{dItem.Name}";
							m_desktopControl.ComboBoxTree.Add(node);
							LevelMove();
							break;
						}
					}
					if (!m_htDesktops.ContainsKey(m_mainDesktop.ID))
						m_htDesktops.Add(m_mainDesktop.ID, m_mainDesktop);
				}
				else
				{
					if (OperationDesktop != null)
					{
						ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
						OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.GoToControl, m_mainDesktop){DesktopItem = dItem});
					}
				}
			}
		}

		private void ItemCut()
		{
			// Passing an identifier marks the clipboard data as a cut; ItemCopy then also calls
			// Cut() on each icon.
			ItemCopy(OutcomeInfo.OutcomeIdentifier);
		}

		private void ItemCopy()
		{
			ItemCopy(null);
		}

		private void ItemCopy(object identifier)
		{
			List<KSDesktopItemBase> collection = m_desktopControl.UserDesktop2.SelectedItems;
			List<INode<INavigationItem>> items = new List<INode<INavigationItem>>();
			foreach (var item in collection)
			{
				// Icons whose content has no matching node at the current level are left out of
				// the clipboard data.
				var dIt = FindNode(m_currentDesktopNode, item.Content);
				if (dIt == null)
					continue;
				items.Add(dIt);
				if (identifier != null)
					item.Cut();
			}
			Allabex.Core.MonoControls.Clipboard.Clear();
			// The element order {nodes, point, identifier} is what ItemPaste reads by index, so
			// both must change together.
			object[] data = new object[] { items, m_beginPointCopy, identifier };
			Allabex.Core.MonoControls.Clipboard.SetData(DESKTOP, data);
		}

		/// <summary>
		/// Метод общей вставки (дроп, вставка, вырезание) узла рабочего стола
		/// (вырезание - тоже вставка, но куда интереснее)
		/// </summary>
		/// <param name="shotcut">Ярлык</param>
		private void ItemPaste(bool shotcut)
		{
			object[] data = (object[])Allabex.Core.MonoControls.Clipboard.GetData(DESKTOP);
			if (data == null || data.Length == 0)
				return;
			object identifier = data[2];
			List<INode<INavigationItem>> outcomeList = (List<INode<INavigationItem>>)data[0];
			Point point = (Point)data[1];
			// A stored point of (0,0), set by the keyboard shortcuts, is replaced by the first
			// node's own position.
			if (point == new Point(0, 0) && outcomeList.Count > 0)
			{
				point = ((DesktopNode)outcomeList[0].Data).Position;
			}
			// Example: stored (100,100) and last right click (300,150) give dX 200 and dY 50, so a
			// node at (120,110) moves to (320,160). A shortcut paste sets (-1,-1) instead;
			// positions are written straight into the clipboard's nodes.
			int dX = m_beginPoint.X - point.X;
			int dY = m_beginPoint.Y - point.Y;
			foreach (var tip in outcomeList)
			{
				DesktopNode node = (DesktopNode)tip.Data;
				node.Position = !shotcut
					? new Point(Math.Max(0, node.Position.X + dX), Math.Max(0, node.Position.Y + dY))
					: new Point(-1, -1);
			}
			// The identifier is non-null only for data placed by ItemCut.
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.PasteToPosition, m_mainDesktop)
				{
					OutcomeInfo = OutcomeInfo,
					DesktopNode = m_currentDesktopNode,
					CutItems = outcomeList,
					Identifier = identifier
				});
		}

		#endregion Operation

		#region Toolbar

		/// <summary>
		/// обработка события меню Toolbar
		/// </summary>
		private void UltraToolbarsManagerToolClick(object sender,
												   ToolClickEventArgs e)
		{
			ToolClick(e.Tool.Key);
		}

		/// <summary>
		/// Owner and user commands first need a positive LinkBase; otherwise BaseLinkPositive
		/// raises a merge and the key is replayed after the next refresh.
		/// </summary>
		private void ToolClick(string key)
		{
			if (key == null) return;
			switch (key)
			{
				case "btnUp":
					LevelUp();
					break;

				case "btnNew":
				case "btnDesk":
					TaskProvider.Tasks["Core.Desktop.TreeCreate"].Execute();
					break;

				case "btnManager":
					TaskProvider.Tasks["Core.Desktop.TreeDesktopManager"].Execute();
					break;

				case "btnRefresh":
					Sync(m_mainDesktop);
					break;

				case "btnDelete":
					ItemDelete();
					break;

				case "btnSetOwner":
				case "btnSetOwner1":
					if (!BaseLinkPositive(key))
						return;
					if (OperationDesktop != null)
						OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.OpeningChangeWindow, m_mainDesktop));
					break;

				case "btnResetOwner":
					if (!BaseLinkPositive(key))
						return;
					if (OperationDesktop != null)
						OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.OpeningChangeOutcomeWindow, m_mainDesktop));
					break;

				case "btnSetUsers":
				case "btnSetUsers1":
					if (!BaseLinkPositive(key))
						return;
					if (OperationDesktop != null)
						OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.ShowUsersView, m_mainDesktop));
					break;

				case "btnResetUsers":
					if (!BaseLinkPositive(key))
						return;
					if (OperationDesktop != null)
						OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.ResetUsers, m_mainDesktop));
					break;
			}
		}

		private void Sync(DesktopTreeOutcome desktop)
		{
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.MergeOutcome, desktop)
				{
					OutcomeInfo = OutcomeInfo,
					ListName = new List<string>{desktop.Name},
					DesktopLinks = new List<int>{desktop.LinkBase}
				});
		}

		/// <summary>
		/// For a desktop with LinkBase 0 or less the key is remembered, MergeOutcome is raised, and
		/// false tells ToolClick to stop.
		/// </summary>
		bool BaseLinkPositive(string key)
		{
			if (m_mainDesktop.LinkBase <= 0)
			{
				m_afterCall = key;
				if (OperationDesktop != null)
					OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.MergeOutcome, m_mainDesktop)
					{
						OutcomeInfo = OutcomeInfo
					});
				return false;
			}
			return true;
		}

		#endregion Toolbar

		/// <summary>
		/// Метод сохраняет рабочий стол только под модификацией
		/// </summary>
		private void SaveModified()
		{
			// Always marks the outcome modified before raising OperationFinish.
			m_mainDesktop.IsModified = true;
			Save();
		}

		private void Save(bool modified)
		{
			// Save(false) does nothing, which is how rebuilds avoid raising a save.
			if (modified)
			{
				m_mainDesktop.IsModified = true;
				Save();
			}
		}

		private void Save()
		{
			// Raises OperationFinish without touching IsModified.
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.OperationFinish, m_mainDesktop));
		}

		/// <summary>
		/// ShortCut переброска копия иконка на рабочем столе
		/// </summary>
		private void FormDesktopShortCut(MonoKeyEventArgs e)
		{
			// Cut and paste need a writable user folder; copy and select-all work everywhere.
			if (e.KeyData == (Keys.Control | Keys.X) && !m_readonly && m_isUserFolder)
			{
				// Keyboard cut and copy store (0,0), so ItemPaste takes the first node's position
				// as reference.
				m_beginPointCopy = new Point(0, 0);
				ItemCut();
			}
			if (e.KeyData == (Keys.Control | Keys.V) && !m_readonly && m_isUserFolder)
			{
				ItemPaste(true);
			}
			if (e.KeyData == (Keys.Control | Keys.C))
			{
				m_beginPointCopy = new Point(0, 0);
				ItemCopy();
			}
			if (e.KeyData == (Keys.Control | Keys.A))
			{
				// Every child control is cast to KSDesktopItemBase, so any other control type in
				// the collection throws InvalidCastException.
				foreach (KSDesktopItemBase item in m_desktopControl.UserDesktop2.Controls)
				{
					item.SelectItem = true;
				}
			}
			// The remaining checks use m_mainDesktop.ReadOnly rather than m_readonly, so they
			// apply to a general admin as well; key value 46 deletes, 27 calls Default() on each
			// selected icon.
			if (e.KeyValue == 46 && !m_mainDesktop.ReadOnly && m_isUserFolder)
			{
				ItemDelete();
			}
			if (e.KeyValue == 27 && !m_mainDesktop.ReadOnly)
			{
				foreach (KSDesktopItemBase item in m_desktopControl.UserDesktop2.SelectedItems)
				{
					item.Default();
				}
			}
			// Key values 37 to 40 move the selection one pixel in the direction passed to
			// SetPosition, only in free-position mode.
			if (m_freePosition)
			{
				if (e.KeyValue == 38 && !m_mainDesktop.ReadOnly)
				{
					SetPosition(0, -1);
				}
				if (e.KeyValue == 40 && !m_mainDesktop.ReadOnly)
				{
					SetPosition(0, 1);
				}
				if (e.KeyValue == 39 && !m_mainDesktop.ReadOnly)
				{
					SetPosition(1, 0);
				}
				if (e.KeyValue == 37 && !m_mainDesktop.ReadOnly)
				{
					SetPosition(-1, 0);
				}
			}
		}

		private void SetPosition(int stepX, int stepY)
		{
			foreach (KSDesktopItemBase item in m_desktopControl.UserDesktop2.SelectedItems)
			{
				// Icons whose title is being edited keep their position.
				if (item is KSDesktopItem2 && ((KSDesktopItem2)item).IsEditTitle)
				{
				}
				else
					item.SetPosition(new Point(item.Position.X + stepX, item.Position.Y + stepY));
			}
		}

		#region Работа с базой

		public void RenameDesktop()
		{
			// Stores the desktop name as last desktop, then renames the explorer group keyed by
			// this frame.
			SaveProperty();
			ExplorerBarManager.DesktopExplorerBar.RenameGroupByKey(HostFrame.FrameInfo.Key, m_mainDesktop.VisibleName);
		}

		public void ClickToolbar(DesktopEnum mode)
		{

			// Only SaveDesktop is handled; every other mode is ignored.
			if (mode != DesktopEnum.SaveDesktop)
				return;
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.MergeOutcome, m_mainDesktop){
					OutcomeInfo = OutcomeInfo
				});
		}

		private void Synchronize(bool showDialog)
		{
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.Synchronize, m_mainDesktop){
					ShowDialog = showDialog,
					DesktopLinks = new List<int>{m_mainDesktop.LinkBase}
				});
		}

		#endregion Сохранение параметров исполнения в базе данных

		/// <summary>
		/// Метод устанавливает новый фоновый рисунок оболочки узла
		/// </summary>
		private void SetBackground(bool modified)
		{
			// The wallpaper is reloaded only when exactly one side is null or the two images
			// encode differently, avoiding a repaint when nothing changed.
			if ((m_desktopControl.WallpaperImage == null && m_mainDesktop.Background != null) ||
				(m_desktopControl.WallpaperImage != null && m_mainDesktop.Background == null) ||
				(m_desktopControl.WallpaperImage != null && m_mainDesktop.Background != null &&
					!ImageCompareString((Bitmap)m_desktopControl.WallpaperImage, (Bitmap) m_mainDesktop.Background)))
			{
				m_desktopControl.WallpaperImage = m_mainDesktop.Background;
				((MonoContainerControl)m_desktopControl.UserDesktop2).Refresh();
			}
			((MonoControl)m_desktopControl.UserDesktop2).BackgroundImageLayout = MonoImageLayout.None;
			switch (m_mainDesktop.BackgroundMode)
			{
				case DesktopBackgroundMode.Tile:
					m_mainDesktop.BackgroundMode = DesktopBackgroundMode.Tile;
					((MonoControl)m_desktopControl.UserDesktop2).BackgroundImageLayout = MonoImageLayout.Tile;
					break;

				// Stretch sets the control background to a copy resized to the control's current
				// size.
				case DesktopBackgroundMode.Stretch:
					((MonoControl)m_desktopControl.UserDesktop2).BackgroundImageLayout = MonoImageLayout.Stretch;
					if (m_mainDesktop.Background != null)
					{
                        var newImage = new Bitmap(m_mainDesktop.Background,
                        ((MonoControl)m_desktopControl.UserDesktop2).Size
                        );
                        ((MonoControl)m_desktopControl.UserDesktop2).BackgroundImage = newImage;
                    }

					break;
			}
			// The scroll area becomes at least as large as the control's background image.
			if (((MonoControl)m_desktopControl.UserDesktop2).BackgroundImage != null)
				((MonoContainerControl)m_desktopControl.UserDesktop2).AutoScrollMinSize =
					((MonoControl)m_desktopControl.UserDesktop2).BackgroundImage.Size;
			((MonoContainerControl)m_desktopControl.UserDesktop2).Refresh();
			Save(modified);
		}

		/// <summary>
		/// Strips a "_dis" suffix and loads the large icon. Example: key "folder_dis" loads
		/// "folder32".
		/// </summary>
		private void AddImage(KSDesktopItemBase item)
		{
			if (item == null
				|| string.IsNullOrEmpty(item.ImageKey))
				return;

			var iconName = !item.ImageKey.EndsWith("_dis")
							? item.ImageKey
							: item.ImageKey.Remove(item.ImageKey.Length - "_dis".Length);

			item.Image = ResourceProvider.LoadImage(iconName + "32");
		}

		/// <summary>
		/// A trailing "32" is stripped, then the small image and the 32 px one (falling back to the
		/// small one) are loaded. Example: "desktop" adds keys "desktop" and "desktop_dis" to both
		/// lists.
		/// </summary>
		private void AddImage(string iconName)
		{
			Image map = null;
			Image map32 = null;
			if (!string.IsNullOrEmpty(iconName))
			{
				if (iconName.EndsWith("32"))
				{
					iconName = iconName.Remove(iconName.Length - 2);
				}

				map = ResourceProvider.LoadImage(iconName);
				map32 = ResourceProvider.LoadImage(iconName + "32") ?? map;
			}
			if (map != null)
			{
				m_desktopControl.ImageListSmall.Images.Add(iconName, map);
				m_desktopControl.ImageListSmall.Images.Add(iconName + "_dis", MakeGrayScale((Bitmap)map));
			}
			if (map32 != null)
			{
				m_desktopControl.ImageList.Images.Add(iconName, map32);
				m_desktopControl.ImageList.Images.Add(iconName + "_dis", MakeGrayScale((Bitmap)map32));
			}
		}

		/// <summary>
		/// Each output channel becomes 0.3R + 0.59G + 0.11B and alpha is kept, so pure red
		/// (255,0,0) turns into gray of about 76.
		/// </summary>
		private static Bitmap MakeGrayScale(Bitmap original)
		{
			//create a blank bitmap the same size as original
			Bitmap newBitmap = new Bitmap(original.Width, original.Height);

			//get a graphics object from the new image
			Graphics g = Graphics.FromImage(newBitmap);

			//create the grayscale ColorMatrix
			ColorMatrix colorMatrix = new ColorMatrix(new[]
													  {
														  new float[] {.3f, .3f, .3f, 0, 0},
														  new float[] {.59f, .59f, .59f, 0, 0},
														  new float[] {.11f, .11f, .11f, 0, 0},
														  new float[] {0, 0, 0, 1, 0},
														  new float[] {0, 0, 0, 0, 1}
													  });

			//create some image attributes
			ImageAttributes attributes = new ImageAttributes();

			//set the color matrix attribute
			attributes.SetColorMatrix(colorMatrix);

			//draw the original image on the new image
			//using the grayscale color matrix
			g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
						0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
			g.Dispose();
			//dispose the Graphics object
			return newBitmap;
		}

		private void ComboBoxTreeNodeMouseClick(object sender, EventArgs e)
		{
			// The active node's Tag becomes the current level, and focus returns to the desktop.
			MonoTreeNode node = ((MonoTree)sender).ActiveNode;
			if (node != null)
			{
				m_currentDesktopNode = (INode<INavigationItem>)node.Tag;
				LevelMove();
				m_desktopControl.UserDesktop2.Focus();
			}
		}

		private void ComboBoxTreeComboDropDown()
		{
			// On drop-down the combo gets the current level added.
			m_desktopControl.ComboBoxTree.Add(m_currentDesktopNode);
		}

		public void RenameItem(string nodeID, string newName)
		{
			// Only the label of KSDesktopItem2 icons with the same NodeId changes; the tree node's
			// data is not touched.
			foreach (KSDesktopItemBase element in m_desktopControl.UserDesktop2.Items)
			{
				if (element.Content.NodeId == nodeID && element is KSDesktopItem2)
				{
					((KSDesktopItem2)element).LabelText = newName;
				}
			}
		}

		public void Paste(List<INode<INavigationItem>> desktopItems)
		{
			// Only stores the list; nothing is pasted here.
			m_cutItems = desktopItems;
		}

		public void ShowDesktop(bool onlyPin)
		{
		}

		public void UpdateCurrentDesktop(List<DesktopItem> items)
		{
			// The items list is ignored: the current level is rebuilt from the tree and saved.
			RefreshLabels(true);
		}

		private Point GetEmptyPosition(Point point)
		{
			Point result;
			TestEmptyPositionRecurs(point, out result);
			return result;
		}

		/// <summary>
		/// Negative coordinates are clamped to 0, then the point moves down one pixel at a time
		/// while GetItemAt finds an icon there, one recursion per pixel.
		/// </summary>
		private void TestEmptyPositionRecurs(Point point, out Point newPoint)
		{
			if (point.X < 0)
				point.X = 0;
			if (point.Y < 0)
				point.Y = 0;
			var desktopItemBase = (KSDesktopItemBase) m_desktopControl.UserDesktop2.GetItemAt(point.X, point.Y);
			if (desktopItemBase != null)
			{
				point.Y += 1;
				TestEmptyPositionRecurs(point, out newPoint);
			}
			else
			{
				newPoint = point;
			}
		}

		private bool RenameDesktop(string name, out string newName)
		{
			newName = name;
			var column = "";
			string result;
			bool ok;
			bool retVal;
			try
			{
				result = name;
				// A "(системный)" suffix is hidden while editing and added back afterwards.
				// Example: "Main (системный)" is offered as "Main", and "Work" becomes "Work
				// (системный)"; an emptied box yields just the suffix, which is still non-empty.
				if (name.EndsWith("(системный)"))
				{
					result = name.Remove(name.Length - "(системный)".Length).Trim();
					column = "(системный)";
				}
				InputBox.Query(DESKTOP_NAME, "Новое название", ref result, out ok);
				result = $"{result} {column}".Trim();
				newName = result;
				// Cancel, an empty result, or the same name ignoring case returns false; a null
				// name throws inside the try and is reported the same way.
				if (String.IsNullOrEmpty(result) || !ok || name.ToLower() == newName.ToLower())
					retVal = false;
				else
					retVal = true;
			}
			catch (Exception ex)
			{
				ErrorHelper.ShowAndLogError(DESKTOP_NAME, "Не удалось переименовать рабочий стол", ex);
				retVal = false;
			}
			return retVal;
		}

		private INode<INavigationItem> FindNode(INode<INavigationItem> node, DesktopNode item)
		{
			// Compares only the IDs of node.Nodes; returns null when none match.
			return node.Nodes.FirstOrDefault(inode => ((DesktopNode) inode.Data).ID == item.ID);
		}

		private void ShowPanel()
		{
			ExplorerBarManager.DesktopExplorerBar.NavigationPaneExpanded -= DesktopExplorerBar_PanelExpanded;
			ExplorerBarManager.DesktopExplorerBar.NavigationPaneExpanded += DesktopExplorerBar_PanelExpanded;
		}

		private void DesktopExplorerBar_PanelExpanded(object sender, EventArgs e)
		{
		}

		private void SaveProperty()
		{
			// Writes the settings store on each call.
			DesktopSettings.InstanceDesktop.LastDesktop = m_mainDesktop.Name;
			DesktopSettings.Save();
		}

		public void DesktopClose(String name)
		{
			ExplorerBarManager.DesktopExplorerBar.RemoveGroupsByKey(HostFrame.FrameInfo.Key);
		}

		public void DesktopContextMenu(List<ILeaf> list)
		{
			// Called back by the OperationDesktop handler while ViewMouseClick raises
			// ShowDescriptionAndContextMenu.
			m_contextMenu = list;
		}

		public void HideDesktops()
		{
			ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
		}

		public void Collapse(bool value)
		{
		}

		public void RefreshDesktop(bool modified)
		{
			m_mainDesktop = (DesktopTreeOutcome) OutcomeInfo.Outcome;
			RenameDesktop();
			// RefreshLevels returns true when the current level or a remembered folder is gone,
			// and then SetParameters(true) resets the view to the root.
			SetParameters(RefreshLevels());
			RefreshLabels(modified);
			if (!String.IsNullOrEmpty(m_afterCall))
			{
				ToolClick(m_afterCall);
				m_afterCall = null;
			}
		}

		/// <summary>
		/// Every key must be the main desktop ID or match a tree node ID, otherwise true is
		/// returned. The current level is matched by ID during these scans; with no match,
		/// including an empty table, true is returned, else the level moves to the reloaded node.
		/// </summary>
		private bool RefreshLevels()
		{
			INode<INavigationItem> newNode = null;
			List<Guid> keys = m_htDesktops.Keys.Cast<Guid>().ToList();
			foreach (var key in keys)
			{
				var remove = true;
				if (key == m_mainDesktop.ID)
				{
					remove = false;
					m_htDesktops[key] = m_mainDesktop;
				}
				foreach (var node in m_mainDesktop.Tree.Nodes)
				{
					if (m_currentDesktopNode.Data != null && ((DesktopNode)m_currentDesktopNode.Data).ID == ((DesktopNode)node.Data).ID)
						newNode = node;
					if (((DesktopNode) node.Data).ID == key)
					{
						remove = false;
						m_htDesktops[key] = node;
						break;
					}
				}
				if (remove)
				{
					return true; // скажет надо ли сливать данные
				}
			}
			if (newNode == null)
				return true;
			m_currentDesktopNode = newNode;
			return false;
		}

		public void RefreshLabels(bool modified)
		{
			// Runs on the main thread through Send; every icon's handlers are removed before the
			// lists are cleared, and each direct child is re-added without focus or per-item save.
			MainThreadSynchronizationContext.Send(c =>
			{
				foreach (var item in m_desktopControl.UserDesktop2.Items)
				{
					Unsubscribe(item);
				}
				m_desktopControl.UserDesktop2.Items.Clear();
				m_desktopControl.UserDesktop2.Controls.Clear();
				foreach (var node in m_currentDesktopNode.DirectChildren.Nodes)
				{
					var user = ((DesktopNode) node.Data).User;
					if (user != null && user != m_userFilter)
						continue;
					AddNode(node, false, false);
				}
				Save(modified);
			}, null);
		}

		/// <summary>
		/// Добавить новый ярлык на рабочий стол
		/// </summary>
		/// <param name="desktopNode"></param>
		public void AddNode(INode<INavigationItem> desktopNode)
		{
			Allabex.Core.MonoControls.Clipboard.Clear();
			// The first node added ends the new-desktop state, and the node is stamped with the
			// current filter user; only direct children of the current level get an icon.
			NewDesktop(false);
			((DesktopNode) desktopNode.Data).User = m_userFilter;
			if (m_currentDesktopNode.DirectChildren.Nodes.Contains(desktopNode))
			{
				Console.WriteLine("++++++++++++++++");
				Console.WriteLine("+++++    ADDNODE");
				Console.WriteLine("++++++++++++++++");
				AddNode(desktopNode, true, true);
			}
		}

		/// <summary>
		/// Добавить набор новых ярлыков на рабочий стол
		/// </summary>
		/// <param name="desktopNodes"></param>
		public void AddNodes(List<INode<INavigationItem>> desktopNodes)
		{
			Allabex.Core.MonoControls.Clipboard.Clear();
			NewDesktop(false);
			foreach (var desktopNode in desktopNodes)
			{
				((DesktopNode) desktopNode.Data).User = m_userFilter;
				// Each node added here is saved separately, as AddNode with save set calls
				// SaveModified.
				if (m_currentDesktopNode.DirectChildren.Nodes.Contains(desktopNode))
				{
					AddNode(desktopNode, true, true);
				}
			}
		}

		public void AddNode(INode<INavigationItem> desktopNode, bool focused, bool save)
		{
			if (focused)
			{
				// Focused adds bring this desktop's explorer group forward and show the view.
				ExplorerBarManager.DesktopExplorerBar.ActivateGroupByName(Text);
				Show();
			}
			var item = (DesktopNode) desktopNode.Data;
			if (item.IsDeleted)
				return;
			KSDesktopItemBase iconToAdd = null;
			// Types not listed, such as Folder, get no icon, yet save still runs below.
			switch (item.DesktopSourceType)
			{
				case BookmarkItemType.Bookmark:
				case BookmarkItemType.Link:
				case BookmarkItemType.Node:
				case BookmarkItemType.List:
				case BookmarkItemType.SearchQueryList:
				case BookmarkItemType.SearchForm:
				case BookmarkItemType.NewDocument:
				case BookmarkItemType.Document:
					iconToAdd = new KSDesktopItem2(item);
					break;

				case BookmarkItemType.WidgetHtml:
					iconToAdd = new KSWidgetHtml(item);
					break;

				case BookmarkItemType.Diagram:
					iconToAdd = new KSWidgetDiagram(item);
					break;
			}
			if (iconToAdd != null)
			{
				Subscribe(iconToAdd);
				// Marks the icon enabled or disabled before its image key is resolved and it is
				// added.
				iconToAdd.ItemIsUse(item.Enabled, true);
				iconToAdd.MouseClick += item_MouseClick;
				AddImage(iconToAdd);
				m_desktopControl.UserDesktop2.Add(iconToAdd, m_desktopControl.ImageList.Images[iconToAdd.ImageKey]);
			}
			if (save)
			{
				SaveModified();
			}
		}

		void item_MouseClick(object sender, MonoMouseEventArgs e)
		{
			ViewMouseClick(sender, e);
		}

		/// <summary>
		/// Must stay symmetric with Unsubscribe, which RefreshLabels and ItemDelete call for each
		/// icon before dropping it.
		/// </summary>
		void Subscribe(KSDesktopItemBase item)
		{
			item.Save += DesktopTreeView_Save;
			if (item is KSWidgetDiagram)
			{
				((KSWidgetDiagram)item).CloseItem += DesktopTreeView_CloseItem;
				((KSWidgetDiagram)item).RefreshItem += DesktopTreeView_RefreshItem;
				((KSWidgetDiagram)item).CollapseGroup += DesktopTreeView_CollapseGroup;
			}
			else if (item is KSWidgetHtml)
			{
				((KSWidgetHtml)item).CloseItem += DesktopTreeView_CloseItem;
				((KSWidgetHtml)item).RefreshItem += DesktopTreeView_RefreshItem;
				((KSWidgetHtml)item).CollapseGroup += DesktopTreeView_CollapseGroup;
			}
		}

		void Unsubscribe(KSDesktopItemBase item)
		{
			item.Unsubscribe();
			item.Save -= DesktopTreeView_Save;
			if (item is KSWidgetDiagram)
			{
				((KSWidgetDiagram)item).CloseItem -= DesktopTreeView_CloseItem;
				((KSWidgetDiagram)item).RefreshItem -= DesktopTreeView_RefreshItem;
				((KSWidgetDiagram)item).CollapseGroup -= DesktopTreeView_CollapseGroup;
			}
			else if (item is KSWidgetHtml)
			{
				((KSWidgetHtml)item).CloseItem -= DesktopTreeView_CloseItem;
				((KSWidgetHtml)item).RefreshItem -= DesktopTreeView_RefreshItem;
				((KSWidgetHtml)item).CollapseGroup -= DesktopTreeView_CollapseGroup;
			}
		}
		void DesktopTreeView_Save(object sender, EventArgs e)
		{
			SaveModified();
		}
		void DesktopTreeView_CollapseGroup(object sender, EventArgs e)
		{
			HideDesktops();
		}
		void DesktopTreeView_RefreshItem(object sender, EventArgs e)
		{
			if (OperationDesktop != null)
				OperationDesktop(this, new DesktopTreeEventArgs(DesktopEnum.RefreshItemContent, m_mainDesktop)
				{
					Control = sender,
					DesktopItem = ((KSDesktopItemBase)sender).Content
				});
		}
		void DesktopTreeView_CloseItem(object sender, EventArgs e)
		{
			// Closing a widget goes through ItemDelete with its confirmation.
			List<KSDesktopItemBase> list = new List<KSDesktopItemBase>();
			list.Add((KSDesktopItemBase)sender);
			ItemDelete(list);
		}
		public void GetCutItems(List<INode<INavigationItem>> cutItems)
		{
			// A null list becomes empty, so m_cutItems is never null after this call.
			m_cutItems = cutItems ?? new List<INode<INavigationItem>>();
		}

		public void ChangeDesktopInBase(DesktopMode mode)
		{
		}

		public void Synchronize()
		{
			Synchronize(false);
		}

		/// <summary>
		/// если происходит переполнение выровненых по сетке значков - это будет решаться здесь
		/// </summary>
		private void TestOverflowPosition()
		{
			// Fewer than two children need no reordering.
			if (m_currentDesktopNode.DirectChildren.Nodes.Count < 2)
				return;
			var safety = 30;
			bool change = true;
			while (change)
			{
				change = false;
				var array = m_currentDesktopNode.DirectChildren.Nodes.ToArray();
				for (int i = 1; i < array.Length; i++)
				{
					var pos1 = ((DesktopNode)array[i - 1].Data).Position;
					Point pos2 = ((DesktopNode)array[i].Data).Position;
					// A node is moved before its predecessor when it is higher or further left.
					// Example: (200,10) then (100,50) swaps on X even though the second is lower.
					// Passes repeat until none moves, at most 32 passes.
					if (pos2.Y < pos1.Y || (pos2.X < pos1.X))
					{
						array[i].MoveToPrevious();
						change = true;
					}
				}
				if (safety-- < 0)
					return;
			}
		}

		public bool ShowModalProtocol(string caption, HtmlResult htmlResult, bool allowIgnoring)
		{
			// The dialog is disposed after it closes; only an Ignore result returns false.
			using (var form = new HtmlForm(!string.IsNullOrEmpty(caption) ? caption : "Отчет", htmlResult.HtmlCode, allowIgnoring))
			{
				var result = form.ShowDialog(this);
				return result != MonoDialogResult.Ignore;
			}
		}


		#region Stof

		public void SaveBase()
		{
			// Requests a save of this outcome without bringing it to the front.
			var overProperties = new ViewContext.OverrideProperties
			{
				SuppressBringToForegroundMode = SuppressBringToForegroundMode.PreviousTab
			};

			FireViewEvent(new SavingViewEventArgs(OutcomeInfo, overProperties));
		}


		public void BeginReload(int link)
		{
			var overrideProperties = new ViewContext.OverrideProperties
			{
				SuppressBringToForegroundMode = SuppressBringToForegroundMode.None
			};

			// The merge changes the current outcome identifier in place before the reload is
			// requested with an unmodified view state.
			var id = new DesktopTreeIdentifier()
			{
				Link = link
			};

			((DesktopTreeIdentifier)OutcomeInfo.OutcomeIdentifier).MergeIdentifiers(id);

			var viewState = new DesktopTreeViewState()
			{
				IsModified = false
			};

			FireViewEvent(new ReloadingViewEventArgs(OutcomeInfo, overrideProperties, viewState,
				OutcomeInfo.OutcomeIdentifier));
		}

		public void MergeDialog(DesktopTreeSync dts)
		{
			// Sync runs only when the dialog ends with OK; the field is cleared afterwards either
			// way.
			if (m_desktopMergeLabels != null)
				return;
			m_desktopMergeLabels = new DesktopMergeLabels(dts);
			if (m_desktopMergeLabels.ShowDialog() == MonoDialogResult.OK)
				Sync(dts.DesktopTreeOutcome);
			m_desktopMergeLabels = null;
		}

		public void RefreshSetUsers(SerializableDictionary<int, string> users)
		{
			// Ignored before the first Draw; afterwards the new user list refills the filter or
			// combo and is saved.
			if (m_mainDesktop == null)
				return;
			m_mainDesktop.Users = users;
			FillUsers();
			SaveModified();
		}

		#endregion


		void DesktopTreeView_FormClosing(object sender, MonoFormClosingEventArgs e)
		{
			// Calls each icon's own Unsubscribe; the view's handlers on the icons are left as they
			// are.
			foreach (MonoControl item in m_desktopControl.UserDesktop2.Controls)
			{
				if (item is KSDesktopItemBase)
					((KSDesktopItemBase)item).Unsubscribe();
			}
		}

		#region Override Methods

		public override void RefreshView(IViewState viewState)
		{
			// Resets to the root level, rebuilds icons, replays a postponed toolbar key, then
			// raises OperationFinish.
			base.RefreshView(viewState);
			InitView();
			RefreshLabels(false);
			if (!String.IsNullOrEmpty(m_afterCall))
			{
				ToolClick(m_afterCall);
				m_afterCall = null;
			}
			Save();
		}

		private void InitView()
		{
			// Resets the path and current level to the root and the combo to that root, and
			// disables up and delete.
			m_mainDesktop = (DesktopTreeOutcome) OutcomeInfo.Outcome;
			Text = m_mainDesktop.VisibleName;
			RenameDesktop();
			m_currentPath = DESKTOP_NAME;
			m_currentDesktopNode = m_mainDesktop.Tree.Root;
			m_desktopControl.ComboBoxTree.AddRoot(m_currentDesktopNode);
			m_isModified = false;
			InitToolbar();
		}

		private void InitToolbar()
		{
			m_desktopControl.ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
			m_desktopControl.ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = false;
		}

		#endregion Override Methods

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Removes the handlers added on shared, longer-lived objects, so they no longer reach
			// this view once it is disposed.
			if (disposing)
			{
				SmartApplication.Instance.AfterClosing -= OnMainFormAfterClosing;
				ExplorerBarManager.DesktopExplorerBar.NavigationPaneExpanded -= DesktopExplorerBar_PanelExpanded;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources =
				new System.ComponentModel.ComponentResourceManager(typeof(DesktopTreeView));
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Size = new Size(295, 267);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "DesktopTreeView";
			FormClosing += DesktopTreeView_FormClosing;
			ResumeLayout(false);
		}

		#endregion Component Designer generated code

		#endregion Methods

	#region Color

		/// <summary>
		/// Public static mutable field: an assignment anywhere changes the colour for every view.
		/// </summary>
		public static Color UserFolderColorTitle = Color.FromArgb(39, 130, 214);

	#endregion
	}
}
