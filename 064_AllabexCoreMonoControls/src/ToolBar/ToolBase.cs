/*
 * Common base for toolbar tools. Each tool owns a lazily created GTK widget, a lazily created
 * SharedProps holding its settings and event handlers, and, when it is not a root tool, an
 * InstanceProps. The public events store delegates in SharedProps.Events under the static key
 * objects, and the On methods look them up and invoke them. Adding a tool to a ToolsCollectionBase
 * places its widget into the owning Toolbar's widget or PopupMenuTool's menu, and removal takes it
 * out again. Property changes reported by the sub-objects are pushed onto the widget's width,
 * text, tooltip and enabled flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Gtk;
using System.Drawing;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Utils;
using Gdk;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace Allabex.Core.MonoControls.ToolBar
{
	public abstract class ToolBase : KeyedSubObjectBase
	{
		/// <summary>
		/// These are identity-only keys into SharedProps.Events. Each new object() is distinct, so
		/// each event gets its own handler list, and the static fields give every tool the same
		/// keys.
		/// </summary>
		internal static readonly object TOOLEVENT_TOOLKEYDOWN = new object();
		internal static readonly object TOOLEVENT_AFTERTOOLACTIVATE = new object();
		internal static readonly object TOOLEVENT_TOOLCLICK = new object();
		internal static readonly object TOOLEVENT_TOOLVALUECHANGED = new object();
		internal static readonly object TOOLEVENT_BEFORETOOLDROPDOWN = new object();
		internal static readonly object TOOLEVENT_BEFORETOOLEXITEDITMODE = new object();
		internal static readonly object TOOLEVENT_TOOLKEYPRESS = new object();

		/// <summary>
		/// Set when the tool is added to or initialized with a tools collection, and cleared on
		/// removal from it. The manager, root status and widget host are all found through it.
		/// </summary>
		private ToolsCollectionBase m_parentCollection;
		private SharedProps m_sharedProps;
		private InstanceProps instanceProps;
		private MonoEmbeddableEditorBase _editor;

		/// <summary>
		/// Reads the widget's actual GTK visibility; the first access creates the widget.
		/// </summary>
		public bool VisibleResolved
		{
			get { return Widget.Visible; }
		}

		public int SelectionStart
		{
			get
			{
				// A combo box's entry is its editor, so its widget supplies the selection; any other
				// widget reports 0.
				return (Widget is ComboBoxToolWidget) ? (Widget as ComboBoxToolWidget).SelectionStart : 0;
			}

			set
			{
				if (Widget is ComboBoxToolWidget)
				{
					(Widget as ComboBoxToolWidget).SelectionStart = value;
				}

				this.NotifyPropChange((Enum)PropertyIds.SelectionStart);
			}
		}

		public int SelectionLength
		{
			get
			{
				// Same rule as SelectionStart: non-combo widgets read 0 and ignore writes, but the
				// change is still notified.
				return (Widget is ComboBoxToolWidget) ? (Widget as ComboBoxToolWidget).SelectionLength : 0;
			}

			set
			{
				if (Widget is ComboBoxToolWidget)
				{
					(Widget as ComboBoxToolWidget).SelectionLength = value;
				}

				this.NotifyPropChange((Enum)PropertyIds.SelectionLength);
			}
		}

		public virtual Rectangle Bounds
		{
			get
			{
				if (Widget == null)
					return Rectangle.Empty;
				// Copies the GTK allocation of the widget, which is relative to its parent window,
				// into a System.Drawing rectangle.
				return new Rectangle(Widget.Allocation.Left, Widget.Allocation.Top, Widget.Allocation.Width, Widget.Allocation.Height);
			}
		}

		/// <summary>
		/// This editor is handed to ToolbarsManager.HookEditorEvents when EnterEditMode runs.
		/// </summary>
		protected internal MonoEmbeddableEditorBase Editor { get => _editor; set => _editor = value; }

		#region ExtraSharedPropsCount [Property internal]

		/// <summary>
		/// Number of extra SharedProps slots a subclass uses. It is passed with every
		/// Get/SetExtraSharedProps call so SharedProps can check the index against it; the base
		/// class uses none.
		/// </summary>
		protected virtual int ExtraSharedPropsCount
		{
			get
			{
				return 0;
			}
		}

		#endregion ExtraSharedPropsCount [Property internal]

		#region BeforeToolExitEditMode

		/// <summary>
		/// Subscribing or unsubscribing reads SharedProps, which creates it on first use and so
		/// also runs OnCreateSharedProps. The handlers are kept with the shared settings, not in a
		/// field of this object.
		/// </summary>
		public event BeforeToolExitEditModeEventHandler BeforeToolExitEditMode
		{
			add
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.AddHandler(TOOLEVENT_BEFORETOOLEXITEDITMODE, value);
			}

			remove
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.RemoveHandler(TOOLEVENT_BEFORETOOLEXITEDITMODE, value);
			}
		}

		#endregion BeforeToolExitEditMode

		#region ToolKeyDown

		public event ToolKeyEventHandler ToolKeyDown
		{
			add
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.AddHandler(TOOLEVENT_TOOLKEYDOWN, value);
			}

			remove
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.RemoveHandler(TOOLEVENT_TOOLKEYDOWN, value);
			}
		}

		#endregion ToolKeyDown

		#region ToolKeyPress

		public event ToolKeyPressEventHandler ToolKeyPress
		{
			add
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.AddHandler(TOOLEVENT_TOOLKEYPRESS, value);
			}

			remove
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.RemoveHandler(TOOLEVENT_TOOLKEYPRESS, value);
			}
		}

		#endregion ToolKeyPress

		#region ParentCollection [Property]

		/// <summary>
		/// Gets the parent <see cref="ToolsCollectionBase"/> owning this tool. (read-only)
		/// </summary>
		/// <seealso cref="ToolsCollectionBase"/>
		public ToolsCollectionBase ParentCollection
		{
			get
			{
				return m_parentCollection;
			}
		}

		#endregion ParentCollection [Property]

		#region ToolbarsManager [Property]

		/// <summary>
		/// Get's the <see cref="ToolbarsManager"/> on which this tool resides. (read-only) 
		/// </summary>
		/// <value>The <see cref="ToolbarsManager"/> for this tool instance.</value>
		public ToolbarsManager ToolbarsManager
		{
			get
			{
				// Null while the tool is in no collection. OnToolClick() and EnterEditMode
				// dereference it, so they need the tool to be in a collection first.
				if (m_parentCollection != null)
				{
					return m_parentCollection.ToolbarsManager;
				}

				return null;
			}
		}

		#endregion ToolbarsManager [Property]

		#region SharedProps [Property]

		/// <summary>
		/// Returns the <see cref="SharedProps"/> object containing shared settings for this tool. (read-only)
		/// </summary>
		public SharedProps SharedProps
		{
			get
			{
				// Created on first access and initialized with this tool. Its change events are
				// routed to SubObjectPropChangeHandler, which leads to OnSubObjectPropChanged
				// below. OnCreateSharedProps runs last, so overrides see a wired object.
				if (m_sharedProps == null)
				{
					m_sharedProps = new SharedProps();
					m_sharedProps.Initialize(this);
					m_sharedProps.SubObjectPropChanged += new SubObjectPropChangeEventHandler(SubObjectPropChangeHandler);

					this.OnCreateSharedProps();
				}
				return m_sharedProps;
			}
		}

		#endregion SharedProps [Property]

		#region InstanceProps [Property]

		/// <summary>
		/// Returns the <see cref="InstanceProps"/> object containing instance settings for this tool. (read-only)
		/// </summary>
		public InstanceProps InstanceProps
		{
			get
			{
				// Root tools, owned directly by the ToolbarsManager, get no instance settings. Any
				// existing InstanceProps is unsubscribed and dropped, and null is returned. Other
				// tools create one on first access and subscribe to its changes.
				if (IsRootTool)
				{
					if (this.instanceProps != null)
						this.instanceProps.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
					this.instanceProps = null;

					return null;
				}

				if (instanceProps == null)
				{
					this.instanceProps = new InstanceProps(this);
					this.instanceProps.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				return this.instanceProps;
			}
		}

		#endregion InstanceProps [Property]

		#region DefaultIsFirstInGroup [Property internal]

		protected internal virtual bool DefaultIsFirstInGroup
		{
			get
			{
				return false;
			}
		}

		#endregion DefaultIsFirstInGroup [Property internal]

		#region WidthResolved

		public virtual int WidthResolved
		{
			get { return 0; }
		}

		#endregion WidthResolved

		internal virtual bool IsMdiMergeTool { get { return false; } }

		#region UnderlyingTool [Property]

		/// <summary>
		/// Returns the mdi merged tool. (readonly)
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ToolBase UnderlyingTool { get { return null; } }

		#endregion UnderlyingTool [Property]

		#region DefaultDropDownArrowStyle [Internal Property]
		// a plain drop-down (a press anywhere on a popup tool opens it) unless a tool asks for a split one
		private DropDownArrowStyle defaultDropDownArrowStyle = DropDownArrowStyle.Standard;
		internal DropDownArrowStyle DefaultDropDownArrowStyle
		{
			get => defaultDropDownArrowStyle;
			set => defaultDropDownArrowStyle = value;
		}

		#endregion DefaultDropDownArrowStyle [Internal Property]

		#region ToolValueChanged

		public event ToolEventHandler ToolValueChanged
		{
			add
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.AddHandler(TOOLEVENT_TOOLVALUECHANGED, value);
			}

			remove
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.RemoveHandler(TOOLEVENT_TOOLVALUECHANGED, value);
			}
		}

		#endregion ToolValueChanged

		#region AfterToolActivate

		public event ToolEventHandler AfterToolActivate
		{
			add
			{
				if (this.SharedProps != null)
				{
					this.SharedProps.Events.AddHandler(TOOLEVENT_AFTERTOOLACTIVATE, value);
				}
			}

			remove
			{
				if (this.SharedProps != null)
				{
					this.SharedProps.Events.RemoveHandler(TOOLEVENT_AFTERTOOLACTIVATE, value);
				}
			}
		}

		#endregion AfterToolActivate

		#region BeforeToolDropdown

		public event BeforeToolDropdownEventHandler BeforeToolDropdown
		{
			add
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.AddHandler(TOOLEVENT_BEFORETOOLDROPDOWN, value);
			}

			remove
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.RemoveHandler(TOOLEVENT_BEFORETOOLDROPDOWN, value);
			}
		}

		#endregion BeforeToolDropdown

		#region ToolClick

		public virtual event ToolClickEventHandler ToolClick
		{
			add
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.AddHandler(TOOLEVENT_TOOLCLICK, value);
			}

			remove
			{
				if (this.SharedProps == null)
					return;
				this.SharedProps.Events.RemoveHandler(TOOLEVENT_TOOLCLICK, value);
			}
		}

		#endregion ToolClick

		#region IsRootTool [Property]

		/// <summary>
		/// Gets a value that indicates if this tool is owned by the <see cref="ToolbarsManager"/>. (read-only)
		/// </summary>
		public bool IsRootTool
		{
			get
			{
				// A tool in a toolbar's or popup menu's collection is not root. A tool in no
				// collection has a null owner, so it is not root either.
				return ParentCollectionOwner is ToolbarsManager;
			}
		}

		#endregion IsRootTool [Property]

		#region ParentCollectionOwner [Property]
		protected internal object ParentCollectionOwner
		{
			get
			{
				if (m_parentCollection == null)
					return null;

				return m_parentCollection.Owner;
			}
		}
		#endregion ParentCollectionOwner [Property]

		#region CallNotifyPropChange
		/// <summary>
		/// Forwards to NotifyPropChange so internal callers can report a property change on this
		/// tool.
		/// </summary>
		protected internal void CallNotifyPropChange(Enum propId)
		{
			NotifyPropChange(propId);
		}
		#endregion

		#region Image

		private Image m_image;

		public Image Image
		{
			get
			{
				return m_image;
			}
			set
			{
				// Only a different instance triggers work. The image is converted to a Gdk Pixbuf
				// via PNG and given to the widget, which ButtonToolWidget then paints centred.
				if (m_image != value)
				{
					m_image = value;
					Widget.Pixbuf = m_image.ImageToPixbuf(System.Drawing.Imaging.ImageFormat.Png);
				}
			}
		}

		#endregion Image

		#region SetExtraSharedProps

		protected void SetExtraSharedProps(object extraSharedProps, int extraSharedPropsIndex)
		{
			// Index and the subclass's ExtraSharedPropsCount go to SharedProps together;
			// GetExtraSharedProps below reads by the same pair.
			this.SharedProps.SetExtraSharedProps(extraSharedProps, extraSharedPropsIndex, this.ExtraSharedPropsCount);
		}

		#endregion SetExtraSharedProps

		#region GetExtraSharedProps

		protected object GetExtraSharedProps(int extraSharedPropsIndex)
		{
			return this.SharedProps.GetExtraSharedProps(extraSharedPropsIndex, this.ExtraSharedPropsCount);
		}

		#endregion GetExtraSharedProps

		#region Widget
		private ToolWidget m_widget;

		/// <summary>
		/// Created on first access. The base and ButtonTool both build a visible ButtonToolWidget;
		/// other overrides may return other widget types, which the type checks in this class test
		/// for.
		/// </summary>
		internal virtual ToolWidget Widget
		{
			get
			{
				return m_widget ?? (m_widget = new ButtonToolWidget(this) { Visible = true });
			}
		}
		#endregion

		#region Visible
		
		public bool Visible
		{
			get
			{
				return Widget.Visible;
			}
			set
			{
				// NoShowAll order matters. When showing, it is cleared first so a container's
				// ShowAll reaches the widget again. When hiding, it is set so a later ShowAll on
				// the host does not re-show the widget.
				if (Widget.Visible != value)
				{
					if (value)
					{
						Widget.NoShowAll = false;
						Widget.Visible = true;
					}
					else
					{
						Widget.Visible = false;
						Widget.NoShowAll = true;
					}
				}
			}
		}
		#endregion

		#region Constructor
		
		internal ToolBase(string key)
			: base(key)
		{
		}

		#endregion

		#region EnterEditMode
		internal bool EnterEditMode()
		{
			return EnterEditMode(false);
		}

		internal bool EnterEditMode(bool viaMouse)
		{
			return EnterEditMode(EnterEditModeSource.Unspecified, false, false);
		}

		/// <summary>
		/// Both shorter overloads end here. This needs a parent collection with a ToolbarsManager;
		/// it hands Editor to the manager to hook editor events and returns true.
		/// </summary>
		internal bool EnterEditMode(EnterEditModeSource source, bool throwExceptions, bool ensureToolIsActive)
		{
			m_parentCollection.ToolbarsManager.HookEditorEvents(Editor);

			return true;
		}
		#endregion

		#region GetSubObjectPropChangeHandler
		/// <summary>
		/// Returns a delegate to the handler this tool subscribes to its sub-objects. It compares
		/// equal to the subscribed one, so other code can attach or detach it consistently.
		/// </summary>
		internal SubObjectPropChangeEventHandler GetSubObjectPropChangeHandler()
		{
			return this.SubObjectPropChangeHandler;
		}
		#endregion

		#region On() Methods

		/// <summary>
		/// Pattern shared by the On methods below: a null argument throws ArgumentException, and
		/// nothing is raised when SharedProps has no events or no handler is stored under the
		/// event's key.
		/// </summary>
		protected internal virtual void OnBeforeToolExitEditMode(BeforeToolExitEditModeEventArgs e)
		{
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_95");

			if (this.SharedProps == null || !this.SharedProps.HasEvents)
				return;

			BeforeToolExitEditModeEventHandler handler = (BeforeToolExitEditModeEventHandler)this.SharedProps.Events[TOOLEVENT_BEFORETOOLEXITEDITMODE];
			if (handler == null)
				return;

			handler.Invoke(this, e);
		}

		/// <summary>
		/// Unlike the other On methods here, a null e is passed through to handlers without a
		/// check.
		/// </summary>
		protected internal virtual void OnToolValueChanged(ToolEventArgs e)
		{
			if (this.SharedProps == null || !this.SharedProps.HasEvents)
				return;

			ToolEventHandler handler = (ToolEventHandler)this.SharedProps.Events[TOOLEVENT_TOOLVALUECHANGED];
			if (handler != null)
				handler.Invoke(this, e);
		}

		protected internal virtual void OnToolKeyDown(ToolKeyEventArgs e)
		{
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_95");

			if (this.SharedProps == null || !this.SharedProps.HasEvents)
				return;

			ToolKeyEventHandler handler = (ToolKeyEventHandler)this.SharedProps.Events[TOOLEVENT_TOOLKEYDOWN];
			if (handler == null)
				return;

			handler.Invoke(this, e);
		}

		protected internal virtual void OnToolKeyPress(ToolKeyPressEventArgs e)
		{
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_95");

			if (this.SharedProps == null || !this.SharedProps.HasEvents)
				return;

			ToolKeyPressEventHandler handler = (ToolKeyPressEventHandler)this.SharedProps.Events[TOOLEVENT_TOOLKEYPRESS];
			if (handler == null)
				return;

			handler.Invoke(this, e);
		}

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// PropId is matched by its enum name, lower-cased. A width change becomes the widget's
			// requested width, which ButtonTool reports as WidthResolved.
			if (propChange.PropId.ToString().ToLower() == "width")
				Widget.WidthRequest = SharedProps.Width;

			// Caption becomes the text of a label widget, or the tooltip of a button widget.
			if (propChange.PropId.ToString().ToLower() == "caption")
			{
				if (Widget is LabelToolWidget)
					(Widget as LabelToolWidget).Text = SharedProps.Caption;
				if(Widget is ButtonToolWidget)
					(Widget as ButtonToolWidget).TooltipText = SharedProps.Caption;
			}

			// Only a button widget takes the enabled flag; other widget types ignore it here.
			if (propChange.PropId.ToString().ToLower() == "enabled")
			{
				if (Widget is ButtonToolWidget)
					(Widget as ButtonToolWidget).Enabled = SharedProps.Enabled;
			}
		}

		protected internal virtual void OnAfterToolActivate(ToolEventArgs e)
		{
			if (e == null)
			{
				throw new System.ArgumentException();
			}

			if (this.SharedProps != null && this.SharedProps.HasEvents)
			{
				ToolEventHandler handler = (ToolEventHandler)this.SharedProps.Events[TOOLEVENT_AFTERTOOLACTIVATE];
				if (handler != null)
				{
					handler(this, e);
				}
			}
		}

		protected internal virtual void OnBeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_95");

			if (this.SharedProps == null || !this.SharedProps.HasEvents)
				return;

			BeforeToolDropdownEventHandler handler = (BeforeToolDropdownEventHandler)this.SharedProps.Events[TOOLEVENT_BEFORETOOLDROPDOWN];
			if (handler == null)
				return;

			handler(this, e);
		}

		protected internal virtual void OnToolClick()
		{
			// We need to raise the event through the ToolbarsManager to avoid one being raised on every tool instance
			this.ToolbarsManager.FireEvent(ToolbarEventIds.ToolClick, new ToolClickEventArgs(this));

		}

		/// <summary>
		/// Raises ToolClick to the handlers stored in this tool's SharedProps; a null e throws
		/// ArgumentException.
		/// </summary>
		protected internal virtual void OnToolClick(ToolClickEventArgs e)
		{
			if (e == null)
			{
				throw new System.ArgumentException();
			}

			if (this.SharedProps != null && this.SharedProps.HasEvents)
			{
				ToolClickEventHandler handler = (ToolClickEventHandler)this.SharedProps.Events[TOOLEVENT_TOOLCLICK];
				if (handler != null)
				{
					handler(this, e);
				}
			}
		}

		#endregion On() Methods

		#region OnCreateSharedProps
		/// <summary>
		/// Hook that runs once, right after the SharedProps getter has created and wired the
		/// object; empty by default.
		/// </summary>
		protected internal virtual void OnCreateSharedProps()
		{
		}
		#endregion	// CreateSharedProps

		#region Events

		/// <summary>
		/// Only a ToolsCollectionBase counts; for any other collection, neither the base handler
		/// nor widget placement runs. The widget goes into the Toolbar's ToolbarWidget or the
		/// PopupMenuTool's menu, depending on the collection owner; a ToolbarsManager owner gets no
		/// placement.
		/// </summary>
		protected override void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			ToolsCollectionBase toolsCollection = primaryCollection as ToolsCollectionBase;

			if (toolsCollection != null)
			{
				base.OnAddedToCollection(primaryCollection);
				m_parentCollection = toolsCollection;
				if (m_parentCollection.Owner is Toolbar)
				{
					(m_parentCollection.Owner as Toolbar).ToolbarWidget.Add(Widget);
				}
				if (m_parentCollection.Owner is PopupMenuTool)
				{
					(m_parentCollection.Owner as PopupMenuTool).AddMenuItem(Widget);
				}
			}

		}

		protected override void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			// The base handler runs for every collection. The widget is detached and the parent
			// cleared only when the tool leaves its own parent collection.
			base.OnRemovedFromCollection(primaryCollection);
			if (primaryCollection == m_parentCollection)
			{
				if (m_parentCollection.Owner is Toolbar)
				{
					(m_parentCollection.Owner as Toolbar).ToolbarWidget.Remove(Widget);
				}
				if (m_parentCollection.Owner is PopupMenuTool)
				{
					(m_parentCollection.Owner as PopupMenuTool).RemoveMenuItem(Widget);
				}

				// Cleared last, after the owner has been read to detach the widget.
				m_parentCollection = null;
			}
		}

		#endregion	// Events

		#region Initialize
		/// <summary>
		/// Sets the parent without the widget placement that OnAddedToCollection does. For a root
		/// tool with existing SharedProps, the props are initialized again with this tool and
		/// subscribed to its change handler.
		/// </summary>
		protected internal virtual void Initialize(ToolsCollectionBase parentCollection)
		{
			m_parentCollection = parentCollection;

			if (m_sharedProps != null && IsRootTool)
			{
				m_sharedProps.Initialize(this);
				m_sharedProps.SubObjectPropChanged += SubObjectPropChangeHandler;
			}
		}
		#endregion
	}
}
