using System;

using System.Collections.Generic;



using System.Drawing;

using System.Collections;

using System.ComponentModel;

using System.Diagnostics;


using System.Reflection;

using System.Runtime.InteropServices;



using Allabex.Core.MonoControls.Shared;



namespace Allabex.Core.MonoControls.ToolBar

{
	#region ToolbarsManager

	/// <summary>

	///  Manages the <see cref="ToolbarsDockArea"/>s, each of which contains <see cref="Toolbar"/>s having tools.

	/// </summary>

	public class ToolbarsManager : MonoComponentControlManagerBase, ISupportInitialize, IToolsCollectionOwner, IImageListProvider

	{

		#region Constructor

		public ToolbarsManager()

		{



		}

		public ToolbarsManager(IContainer container)

		{

			this.container = container;



			// Handle the normal container case

			if (this.container != null)

				this.container.Add(this);

		}

		#endregion



		#region Fields

		private Size m_imageSizeLarge = new Size(32, 32);

		private Size m_imageSizeSmall = new Size(16, 16);

		private ToolbarsCollection m_toolbars;

		/// <summary>
		/// Indexed by the integer value of DockedPosition; only non-floating dock areas are stored,
		/// so every slot may be null until its area initializes.
		/// </summary>
		private readonly ToolbarsDockArea[] m_dockAreas = new ToolbarsDockArea[4];

		private ToolsCollectionBase m_tools;



		private MonoAppearancesCollection m_appearances;

		private SubObjectPropChangeEventHandler m_subObjectPropChangeHandler;  // handling sub-object changes to mark dirty



		private MonoImageList imageListSmall = null;

		private MonoImageList imageListLarge = null;



		private ToolBase activeTool;



		#region Private Const

		/// <summary>
		/// Each key object is only compared by reference in the Events list, so a new object per
		/// event gives each one its own handler slot.
		/// </summary>
		private static readonly object EVENT_TOOLKEYDOWN = new object();

		private static readonly object EVENT_TOOLCLICK = new object();

		private static readonly object EVENT_BEFORETOOLBARLISTDROPDOWN = new object();



		private static readonly object EVENT_BEFORETOOLDROPDOWN = new object();

		private static readonly object EVENT_BEFORETOOLEXITEDITMODE = new object();

		#endregion //Private Const



		#region Designer support - Positional Rep

		private readonly IContainer					container;

		#endregion Designer support - Positional Rep

		#endregion //Fields



		#region Events
		public event BeforeToolDropdownEventHandler BeforeToolDropdown
		{
			add
			{
				this.Events.AddHandler(EVENT_BEFORETOOLDROPDOWN, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_BEFORETOOLDROPDOWN, value);
			}
		}

		public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown
		{
			add
			{
				this.Events.AddHandler(EVENT_BEFORETOOLBARLISTDROPDOWN, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_BEFORETOOLBARLISTDROPDOWN, value);
			}
		}

		public event ToolClickEventHandler ToolClick
		{
			add
			{
				this.Events.AddHandler(EVENT_TOOLCLICK, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_TOOLCLICK, value);
			}
		}
		#endregion //Events



		#region Properties

		#region Public Properties

		#region ActiveTool
		/// <summary>
		/// Gets or sets the currently active tool for this <see cref="ToolbarsManager"/>.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property may be set to null; in that case the current active tool is kept.</p>
		/// </remarks>
		/// <returns>The currently active tool or a null reference if there is no active tool.</returns>
		/// <exception cref="System.ArgumentException">When a tool to make active is not from the same <see cref="ToolbarsManager"/>.</exception>
		/// <exception cref="System.ArgumentException">When trying to set the active tool to the root tool or to a tool that hasn't been initialized.</exception>
		public ToolBase ActiveTool
		{
			get{ return this.activeTool; }
			set
			{
				if (this.activeTool == value)
					return;



				if (value != null)
				{
					// A tool owned by another manager, or by none, is rejected here, before the
					// active tool changes.
					if (value.ToolbarsManager != this)
						throw new  ArgumentException("LE_V2_Exception_96");



					// The root tool and tools with no InstanceProps cannot become active, because
					// they are not placed instances.
					if (value.IsRootTool || value.InstanceProps == null)
					   throw new  ArgumentException("LE_V2_Exception_114");
				}



				// Null passes setOn as false; InternalSetActiveTool keeps the current tool when
				// given null, so assigning null never clears ActiveTool.
				InternalSetActiveTool(value, value != null, true);
			}
		}
		#endregion ActiveTool



		#region Appearances

		/// <summary>
		/// The collection of appearances used by the toolbars of this manager.
		/// </summary>
		public MonoAppearancesCollection Appearances
		{
			get
			{
				if (null == m_appearances)
				{
					m_appearances = new MonoAppearancesCollection(this);

					// we want to know if any property changes
					m_appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return m_appearances;

			}

			set
			{
				if (value != this.m_appearances)
				{
					if (null != m_appearances)
						m_appearances.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

					m_appearances = value;

					if (null != m_appearances)
					{
						m_appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

				}
			}
		}
		#endregion Appearances



		#region EventManager

		private ToolbarsEventManager eventManager;



		/// <summary>

		/// Returns an object that can be used to enable/disable events.

		/// </summary>

		public ToolbarsEventManager EventManager

		{

			get

			{

				if (this.eventManager == null)

				{

					this.eventManager = new ToolbarsEventManager(this);

				}

				return this.eventManager;

			}

		}

		#endregion EventManager



		#region Toolbars

		/// <summary>
		/// Returns the collection of existing toolbars for this <see cref="ToolbarsManager"/>.
		/// </summary>
		public ToolbarsCollection Toolbars
		{
			get 
			{
				if (m_toolbars == null)
				{
					m_toolbars = new ToolbarsCollection(this);
					// We need to know if anything in the collection changed.
					//
					m_toolbars.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return m_toolbars;
			}
		}
		#endregion Toolbars



		#region Tools
		/// <summary>
		/// Returns the <see cref="ToolsCollectionBase">collection of tools</see>
		/// for this <see cref="ToolbarsManager"/> that have been created and can be
		/// added to a <see cref="Toolbar"/>. 
		/// </summary>
		public ToolsCollectionBase Tools
		{
			get
			{
				if (this.m_tools == null)
				{
					this.m_tools = new ToolsCollectionBase(this);
					this.m_tools.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.m_tools;
			}
		}

		#endregion Tools

		#endregion //Public Properties
		#region Private Properties

		
		#region DockAreas

		internal ToolbarsDockArea[] DockAreas

		{

			get { return this.m_dockAreas; }

		}

		#endregion //DockAreas

		
		#region IToolsCollectionOwner.ToolbarsManager

		// implement IToolsCollectionOwner.ToolbarsManager



#pragma warning disable 1591

		ToolbarsManager IToolsCollectionOwner.ToolbarsManager { get { return this; } }

#pragma warning restore 1591



		#endregion


		#region IToolsCollectionOwner.Object

		// implement IToolsCollectionOwner.Object



#pragma warning disable 1591

		object IToolsCollectionOwner.Object { get { return this; } }

#pragma warning restore 1591



		#endregion


		#region SubObjectPropChangeHandler

		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				// The delegate is created once and reused, so each -= below removes the same
				// instance that += added; a fresh delegate per access would still match by target
				// and method.
				return this.m_subObjectPropChangeHandler ?? 
					( this.m_subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged) );
			}
		}
		#endregion SubObjectPropChangeHandler

		#endregion //Private Properties

		#endregion //Properties



		#region Methods

		#region IImageListProvider.ImageList



		MonoImageList IImageListProvider.ImageList

		{

			// Small images win only when that list holds at least one image; otherwise the large
			// list is returned, even if it is null.
			get { return this.imageListSmall != null && this.imageListSmall.Images.Count > 0 ? this.imageListSmall : this.imageListLarge; }

		}

		#endregion IImageListProvider.ImageList



		#region Visible



		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// The dock areas follow the manager's visibility before the base property is set;
				// empty slots are skipped.
				if (this.m_dockAreas.Length > 0)
				{
					// set each of the dock area's visible property accordingly
					foreach (ToolbarsDockArea dock in this.m_dockAreas)
					{
						if (dock != null)
							dock.Visible = value;
					}
				}



				base.Visible = value;
			}
		}



		#endregion Visible



		#region InternalSetActiveTool

		/// <summary>
		/// Internal method for setting the active tool.
		/// </summary>
		/// <param name="tool">The tool to activate.</param>
		/// <param name="setOn">This flag determines whether we want the 'tool' to be forced set or it is simply up for state.</param>
		/// <param name="clearToolBeingEdited">Indicates whether to clear the active tool currently being edited. Will be false if the tool is being activated from an edit control.</param>
		internal void InternalSetActiveTool(ToolBase tool, bool setOn, bool clearToolBeingEdited)
		{
			InternalSetActiveTool(tool, setOn, clearToolBeingEdited, false);
		}

		/// <summary>
		/// Internal method for setting the active tool.
		/// </summary>
		/// <param name="tool">The tool to activate.</param>
		/// <param name="setOn">This flag determines whether we want the 'tool' to be forced set or it is simply up for state.</param>
		/// <param name="clearToolBeingEdited">Indicates whether to clear the active tool currently being edited. Will be false if the tool is being activated from an edit control.</param>
		/// <param name="clearToolbarWithCaptureIfNecessary">Indicates that any toolbar with mouse capture should be cleared prior to activating the active tool.</param>
		internal void InternalSetActiveTool(ToolBase tool, bool setOn, bool clearToolBeingEdited, bool clearToolbarWithCaptureIfNecessary)
		{



			// A null tool leaves activeTool unchanged, which makes null assignments to ActiveTool
			// no-ops.
			if (tool != null)
				activeTool = tool;
		}

		#endregion //InternalSetActiveTool



		#region Dock Area Management

		internal void DockAreaInitialized(ToolbarsDockArea dockArea)

		{

			// Floating dock areas have no slot in m_dockAreas, so they are not registered and
			// receive no toolbars here.
			if (dockArea.DockedPosition != DockedPosition.Floating)

			{

				// The cast to int is the slot index, so DockedPosition values other than Floating
				// must stay inside 0..3 or this throws IndexOutOfRangeException.
				this.m_dockAreas[(int)dockArea.DockedPosition] = dockArea;



				// When a dock area is first added, set its visible

				// state the the state of this control

				//

				this.m_dockAreas[(int)dockArea.DockedPosition].Visible = this.Visible;

				AddToolbarsToDockArea(dockArea.DockedPosition);

			}

		}

		#endregion Dock Area Management



		#region FindForm

		internal MonoForm FindForm()

		{



			// Returns null, so EndInitImpl never hooks Form.Load and toolbars reach dock areas
			// only through DockAreaInitialized.
			return null;

		}

		#endregion FindForm



		#region ISupportInitialize Members



		void ISupportInitialize.BeginInit()

		{

		}



		void ISupportInitialize.EndInit()

		{

			try

			{

				this.EndInitImpl();

			}

			finally

			{

			}

		}



		private void EndInitImpl()

		{

			MonoForm form = this.FindForm();



			if (form != null)

			{

				// hook certain events of the form

				this.HookEndInitForm(form);



				// fire this call because the form has already been initialized

				this.OnFormLoad(form, EventArgs.Empty);

			}

		}
		#endregion ISupportInitialize Members



		#region Hook Events



		/// <summary>
		/// Hooks certain events of the specified editor.
		/// </summary>
		/// <param name="editor">The editor whose events are hooked.</param>
		internal void HookEditorEvents(MonoEmbeddableEditorBase editor)

		{

			editor.KeyPress += new MonoKeyPressEventHandler(this.OnEditor_KeyPress);

			editor.BeforeExitEditMode += new BeforeExitEditModeEventHandler(this.OnEditor_BeforeExitEditMode);



			if (editor.SupportsDropDown)

				editor.BeforeDropDown += new CancelEventHandler(this.OnEditor_BeforeDropDown);

		}

		private void HookEndInitForm(MonoForm form)

		{

			if (form != null)

			{

				form.Load += new EventHandler(this.OnFormLoad);



			}

		}



		private void OnFormLoad(object sender, EventArgs e)

		{

			this.InitializeDockAreaToolbars();

		}



		#endregion Hook Events



		#region AddToolbarsToDockArea

		/// <summary>
		/// Initializes each of the dockarea controls with the toolbars they contain.
		/// </summary>
		private void InitializeDockAreaToolbars()
		{
			// Walks positions 0 through 4; AddToolbarToDockArea indexes a 4-slot array, so a
			// toolbar whose DockedPosition casts to 4 would throw there.
			for (int i = 0; i < 5; i++)
			{
				// Add the specified Toolbars to the dock area of the specified dock location.
				//
				this.AddToolbarsToDockArea( (DockedPosition)i );
			}
		}



		private void AddToolbarsToDockArea( DockedPosition targetDockArea )
		{
			List<Toolbar> list = null;



			// We should only consider toolbars that are docked in the selected area.
			//
			foreach ( Toolbar t in this.Toolbars )
			{
				if (t.DockedPosition == targetDockArea)
				{
					if (list == null)
					{
						// Capacity is the full toolbar count, an upper bound that avoids regrowth
						// while filtering.
						list = new List<Toolbar>(this.Toolbars.Count);
					}

					list.Add(t);
				}
			}



			// Add the toolbars in the specified collection to this dock area.
			//
			if (list != null && list.Count > 0)
				this.AddToolbarsToDockArea(list);
			
		}

		private void AddToolbarsToDockArea(List<Toolbar> toolbarList)
		{
			if (toolbarList.Count > 1)
			{
				// Orders by DockedPosition only; since every caller passes toolbars of one
				// position, every pair after the first check reaches Debug.Fail, and List.Sort is
				// not stable, so the insertion order may change.
				toolbarList.Sort(delegate(Toolbar toolbar1, Toolbar toolbar2)
				{
					if (toolbar1 == toolbar2) return  0;

			
			
					// sort by dock position
					//
					int diff = (int)toolbar1.DockedPosition - (int)toolbar2.DockedPosition;
					if (diff != 0) return  diff;



					System.Diagnostics.Debug.Fail("The toolbars should not have the same index.");
					return  0;
				});
			}



			// -1 matches no real position, so the first toolbar always counts as the start of a
			// new dock area.
			DockedPosition currentDockPosition = (DockedPosition)( -1 );



			foreach (Toolbar toolbar in toolbarList)
			{
				// due to the sorting, we know whether we're onto a new dockarea.
				//
				if (toolbar.DockedPosition != currentDockPosition )
				{


					currentDockPosition = toolbar.DockedPosition;

				}



				this.AddToolbarToDockArea(toolbar);
			}
		}
		#endregion AddToolbarsToDockArea



		#region AddToolbarToDockArea

		internal void AddToolbarToDockArea(Toolbar toolbar)

		{

			this.AddToolbarToDockArea(toolbar, false);

		}



		internal void AddToolbarToDockArea(Toolbar toolbar, bool restoreOldPosition)

		{

			int dock = (int)toolbar.DockedPosition;



			// Toolbars whose dock area has not been created yet are skipped; DockAreaInitialized
			// adds them later.
			if (this.m_dockAreas[dock] == null)

				return;



			this.m_dockAreas[dock].AddToolbar(toolbar, restoreOldPosition);

		}

		#endregion //AddToolbarToDockArea



		#region RemoveToolbarFromDockArea

		internal void RemoveToolbarFromDockArea(Toolbar toolbar)

		{

			int dock = (int)toolbar.DockedPosition;



			// Nothing to remove when the area for this position was never registered.
			if (this.m_dockAreas[dock] == null)

				return;



			this.m_dockAreas[dock].RemoveToolbar(toolbar);

		}

		#endregion //RemoveToolbarFromDockArea



		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when a subobject of this is changed.
		/// </summary>
		/// <param name="propChangeInfo">Info about which property changed.</param>
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
		}



		#endregion OnSubObjectPropChanged



		#region IToolsCollectionOwner methods

		bool IToolsCollectionOwner.AllowEmptyKeysInCollection(ToolsCollectionBase toolsCollection)
		{
			return false;
		}

		bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection(ToolsCollectionBase toolsCollection)
		{
			return false;
		}

		bool IToolsCollectionOwner.CollectionIsReadOnly(ToolsCollectionBase toolsCollection)
		{
			// The manager reports its Tools collection read-only, while
			// ToolsCollectionBase.IsReadOnly still returns false, so the collection itself does
			// not enforce this.
			return true;
		}

		void IToolsCollectionOwner.OnToolAddedToCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{

		}

		void IToolsCollectionOwner.OnBeforeToolRemovedFromCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			if (toolsCollection == this.m_tools)
			{
			}
		}

		void IToolsCollectionOwner.OnToolRemovedFromCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			StateButtonTool buttonTool = tool as StateButtonTool;

			if (buttonTool != null)
			{
			}
		}

		bool IToolsCollectionOwner.CanAddTool(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			// Any non-null tool may be added; duplicate keys are not checked here.
			return tool != null;
		}

		#endregion //IToolsCollectionOwner methods



		#region Invalidate Methods (protected)
		
		protected override void InvalidateControls()
		{
			
		}

		protected override void DirtyChildElements()
		{
		}

		protected override void ChangeControlsVisibleState()
		{

		}

		protected override void ChangeControlsEnabledState()
		{

		}



		#endregion Invalidate Methods (protected)



		#region FireEvent
		internal void FireEvent(ToolbarEventIds id, EventArgs e)
		{
			ToolBase tool = null;
			bool isToolEvent = true;

			// The argument type decides whether this is a tool event and which tool it carries;
			// other EventArgs skip the tool checks.
			if (e is CancelableToolEventArgs)
			{
				tool = ((CancelableToolEventArgs)e).Tool;
			}
			else if (e is ToolEventArgs)
			{
				tool = ((ToolEventArgs)e).Tool;
			}
			else if (e is ToolKeyEventArgs)
			{
				tool = ((ToolKeyEventArgs)e).Tool;
			}
			else if (e is ToolKeyPressEventArgs)
			{
				tool = ((ToolKeyPressEventArgs)e).Tool;
			}
			else
			{
				isToolEvent = false;
			}

			// Tool events are dropped when there is no tool or the tool has left its manager,
			// except AfterToolDragEnd, which may fire for a tool that is already detached.
			if (isToolEvent && (tool == null || (tool.ToolbarsManager == null && id != ToolbarEventIds.AfterToolDragEnd)))
			{
				return;
			}

			// The in-progress count lets the event manager see reentrant firing; the finally block
			// keeps it balanced even when a handler throws.
			if (this.EventManager.CanFireEvent(id) && Enum.IsDefined(typeof(ToolbarEventIds), id))
			{
				this.EventManager.IncrementInProgress(id);
				try
				{
					// Ids with no case here are counted in and out but raise no handler.
					switch (id)
					{
						case ToolbarEventIds.ToolClick:
						// The 'as' cast yields null when the args do not match the id, and each
						// OnXxx method then throws ArgumentException.
						this.OnToolClick( e as ToolClickEventArgs );
							break;


						case ToolbarEventIds.ToolKeyDown:
							this.OnToolKeyDown(e as ToolKeyEventArgs);
							break;

						case ToolbarEventIds.ToolValueChanged:
							((ToolEventArgs)e).Tool.OnToolValueChanged((ToolEventArgs)e);
							break;

						case ToolbarEventIds.ToolKeyPress:
							((ToolKeyPressEventArgs)e).Tool.OnToolKeyPress((ToolKeyPressEventArgs)e);
							break;



						case ToolbarEventIds.BeforeToolbarListDropdown:
							this.OnBeforeToolbarListDropdown(e as BeforeToolbarListDropdownEventArgs);
							break;
						
						case ToolbarEventIds.BeforeToolDropdown:
							this.OnBeforeToolDropdown( e as BeforeToolDropdownEventArgs );
							break;

						case ToolbarEventIds.BeforeToolExitEditMode:
							this.OnBeforeToolExitEditMode( e as BeforeToolExitEditModeEventArgs );
							break;
						
					}
				}
				finally
				{
					this.EventManager.DecrementInProgress(id);
				}
			}
		}
		#endregion FireEvent



		#region ShowToolbarListPopup

		/// <summary>
		/// ShowsToolbarList popup.
		/// </summary>
		/// <param name="screenPoint">Screen location where to show the popup.</param>
		public void ShowToolbarListPopup(Point screenPoint)
		{
			this.ShowToolbarListPopup(screenPoint, null);
		}

		
		
		/// <summary>
		/// Shows Toolbar list popup.
		/// </summary>
		/// <param name="screenPoint">Screen location where to show the popup.</param>
		/// <param name="tool">Optional context tool.</param>
		public void ShowToolbarListPopup(Point screenPoint, ToolBase tool)
		{
			MonoControl dropDownOwner = null;
			
			this.ShowToolbarListPopup(screenPoint, tool, dropDownOwner);
		}

		
		
		internal void ShowToolbarListPopup(Point screenPoint, ToolBase tool, MonoControl dropDownOwner)
		{
			// The toolbar items are hidden when there are no toolbars, or when a context tool is
			// given.
			bool hideToolbarItems = this.Toolbars.Count == 0;

			
			
			// a context tool hides the toolbar items
			if (tool != null)
				hideToolbarItems = true;



			bool hideQatItems = false;
			// With no context tool the add/remove entry is hidden; Show...AddRemove below requires
			// a tool anyway.
			bool hideQatAddRemove = tool == null;

			// set up the flags on the args to manually hide the menuitems not wanted
			//
			ShowToolbarListPopup(screenPoint, tool, dropDownOwner, hideToolbarItems, hideQatItems, hideQatAddRemove);
		}



		private void ShowToolbarListPopup(Point screenPoint, ToolBase tool, MonoControl dropDownOwner, bool hideToolbarItems, bool hideQatItems, bool hideQatAddRemove)
		{
			BeforeToolbarListDropdownEventArgs args = new BeforeToolbarListDropdownEventArgs(screenPoint, tool);

			args.ShowCustomizeMenuItem = !hideToolbarItems;
			args.ShowLockToolbarsMenuItem = !hideToolbarItems;
			args.ShowToolbarMenuItems = !hideToolbarItems;
			args.ShowQuickAccessToolbarAddRemoveMenuItem = tool != null && !hideQatAddRemove;
			args.ShowMinimizeRibbonMenuItem = !hideQatItems;
			args.ShowQuickAccessToolbarPositionMenuItem = !hideQatItems;



			FireEvent(ToolbarEventIds.BeforeToolbarListDropdown, args);
		}

		#endregion ShowToolbarListPopup



		#region OnEditor_KeyPress

		private void OnEditor_KeyPress(object sender, MonoKeyPressEventArgs e)
		{
			// fire a internal event for the user on the tool
			//
			ToolKeyPressEventArgs args = new ToolKeyPressEventArgs(this.ActiveTool, e.KeyChar);

			this.FireEvent(ToolbarEventIds.ToolKeyPress, args);

			// Handled only moves from the tool args back to the editor args; an unhandled tool
			// press leaves the editor's flag as it is.
			if (args.Handled)
				e.Handled = true;
		}

		#endregion //OnEditor_KeyPress



		#region OnEditor_BeforeExitEditMode


		private void OnEditor_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
		{

            this.OnEditor_BeforeExitEditModeHelper(sender, e);

		}



		private void OnEditor_BeforeExitEditModeHelper(object sender, BeforeExitEditModeEventArgs e)
		{

			MonoEmbeddableEditorBase editor = sender as MonoEmbeddableEditorBase;



			if (editor == null)

				return;



			// Only editors whose edited element carries a ToolBase context raise tool events;
			// others are ignored.
			ToolBase tool = editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;



			if (tool == null)

				return;



			// The third argument is the inverse of ApplyChanges, so a true value here means the
			// changes are discarded.
			BeforeToolExitEditModeEventArgs args = new BeforeToolExitEditModeEventArgs(tool, e.IsForcingExit, !e.ApplyChanges);



			this.FireEvent(ToolbarEventIds.BeforeToolExitEditMode, args);
		}

		/// <summary>
		/// Called when a tool is about to exit edit mode to provide an override method in a derived class.
		/// </summary>
		/// <param name="e">Event args.</param>
		/// <seealso cref="BeforeToolExitEditModeEventArgs"/>
		protected virtual void OnBeforeToolExitEditMode( BeforeToolExitEditModeEventArgs e )
		{
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_95");



			BeforeToolExitEditModeEventHandler eDelegate = (BeforeToolExitEditModeEventHandler)Events[ToolbarsManager.EVENT_BEFORETOOLEXITEDITMODE];

			if (eDelegate != null)
				eDelegate( this, e );



			// Public handlers run first, then the tool itself receives the same args, so changes
			// made by handlers reach the tool.
			e.Tool.OnBeforeToolExitEditMode( e );

		}

		#endregion OnEditor_BeforeExitEditMode

		#region OnBeforeToolbarListDropdown

		/// <summary>Called after the BeforeToolbarListDropdown event fires to provide an override method in a derived class.</summary>
		/// <param name="e">BeforeToolbarListDropdownEventArgs instance.</param>
		/// <seealso cref="BeforeToolbarListDropdown"/>
		/// <seealso cref="BeforeToolbarListDropdownEventArgs"/>
		protected virtual void OnBeforeToolbarListDropdown(BeforeToolbarListDropdownEventArgs e)
		{
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_95");

			BeforeToolbarListDropdownEventHandler eventHandler = (BeforeToolbarListDropdownEventHandler)this.Events[ToolbarsManager.EVENT_BEFORETOOLBARLISTDROPDOWN];

			if (eventHandler != null)
				eventHandler(this, e);
		}

		#endregion OnBeforeToolbarListDropdown



		#region OnEditor_BeforeDropDown



		private void OnEditor_BeforeDropDown(object sender, CancelEventArgs e)

		{

			MonoEmbeddableEditorBase editor = sender as MonoEmbeddableEditorBase;



			if (editor == null)

				return;



			ToolBase tool = editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;



			if (tool == null)

				return;



			// Fire the BeforeDropDown event with no 

			// extra args this will trigger the tool's 

			// internal BeforeToolDropdown event

			//

			BeforeToolDropdownEventArgs args = new BeforeToolDropdownEventArgs(tool, null);



			this.FireEvent(ToolbarEventIds.BeforeToolDropdown, args);



			// Cancel set by any handler or by the tool is copied back, so the editor's drop-down
			// is suppressed.
			e.Cancel = args.Cancel;
		}


		/// <summary>
		/// Called after the BeforeToolDropdown event fires to provide an override method in a derived class.
		/// </summary>
		/// <param name="e">Event args.</param>
		/// <seealso cref="BeforeToolDropdown"/>
		/// <seealso cref="BeforeToolDropdownEventArgs"/>
		protected virtual void OnBeforeToolDropdown( BeforeToolDropdownEventArgs e)
		{

			BeforeToolDropdownEventHandler eDelegate = (BeforeToolDropdownEventHandler)Events[ToolbarsManager.EVENT_BEFORETOOLDROPDOWN];

			if (eDelegate != null)
				eDelegate(this, e);



			// Pass this message off to the associated tool
			//
			e.Tool.OnBeforeToolDropdown( e );

			
			

		}

		#endregion OnEditor_BeforeDropDown



		#region OnToolClick

		/// <summary>
		/// Called after the ToolClick event fires to provide an override method in a derived class.
		/// </summary>
		/// <param name="e">ToolClickEventArgs instance.</param>
		protected virtual void OnToolClick(ToolClickEventArgs e)

		{

			if (e == null)

			{

				throw new ArgumentException();

			}



			ToolClickEventHandler eDelegate = (ToolClickEventHandler)Events[ToolbarsManager.EVENT_TOOLCLICK];



			if (eDelegate != null)

			{

				eDelegate(this, e);

			}



			// call the click method on the tool itself

			e.Tool.OnToolClick(e);

		}

		#endregion OnToolClick



		#region OnToolKeyDown

		/// <summary>
		/// Called when a key is pressed down on a tool to provide an override method in a derived class.
		/// </summary>
		/// <param name="e">ToolKeyEventArgs instance.</param>
		/// <seealso cref="ToolKeyEventArgs"/>
		protected virtual void OnToolKeyDown(ToolKeyEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentException("LE_V2_Exception_95");
			}

			ToolKeyEventHandler eDelegate = (ToolKeyEventHandler)Events[ToolbarsManager.EVENT_TOOLKEYDOWN];

			if (eDelegate != null)
				eDelegate(this, e);

			e.Tool.OnToolKeyDown(e);
		}

		#endregion OnToolKeyDown

		#endregion //Methods
	}
	#endregion //ToolbarsManager



	#region ToolKeyPressEventArgs

	/// <summary>
	/// Provides data for the ToolKeyPress event.
	/// </summary>
	public class ToolKeyPressEventArgs : MonoKeyPressEventArgs
	{
		#region Private Members

		private readonly ToolBase tool;

		#endregion Private Members

		#region Public Members

		/// <summary>
		/// Returns the Tool object.
		/// </summary>
		public ToolBase Tool
		{
			get { return this.tool; }
		}

		/// <summary>
		/// Constructor for ToolKeyPressEventArgs.
		/// </summary>
		/// <param name="tool">Tool to be initialized.</param>
		/// <param name="keyChar">Character being pressed.</param>
		public ToolKeyPressEventArgs(ToolBase tool, char keyChar) : base (keyChar)
		{
			this.tool = tool;
		}

		#endregion Public Members

	}
	#endregion //ToolKeyPressEventArgs



	#region ToolsCollectionBase Class



	/// <summary>
	/// A keyed collection
	/// that can be used to maintain a list of <b>ToolBase</b> derived objects.
	/// </summary>
	public class ToolsCollectionBase : KeyedSubObjectsCollectionBase
	{
		private const int initialCapacity = 5;

		internal ArrayList					listInternal;

		private IToolsCollectionOwner	m_owner;

		/// <summary>
		/// Key lookup is case-insensitive (the HybridDictionary is built with caseInsensitive =
		/// true).
		/// </summary>
		private System.Collections.Specialized.HybridDictionary m_keyDictionary;



		#region Owner

		/// <summary>
		/// Returns the object that owns this collection.
		/// </summary>
		public object Owner
		{
			get { return this.m_owner == null ? null : this.m_owner.Object; }
		}

		#endregion //Owner



		#region OwnerIsToolbarsManager

		/// <summary>
		/// Indicates whether the owner is a <see cref="ToolbarsManager"/>.
		/// </summary>
		internal bool OwnerIsToolbarsManager
		{
			get { return this.m_owner != null && this.m_owner.Object is ToolbarsManager; }
		}

		#endregion //OwnerIsToolbarsManager



		#region OwnerIsPopupMenu

		/// <summary>
		/// Indicates whether the owner is a popup menu tool.
		/// </summary>
		internal bool OwnerIsPopupMenu
		{
			get { return this.m_owner != null && this.m_owner.Object is ToolBase && this.m_owner.Object as ToolBase is PopupMenuTool; }
		}

		#endregion //OwnerIsPopupMenu



		#region OwnerIsToolbar

		/// <summary>
		/// Indicates whether the owner is a <see cref="Toolbar"/>.
		/// </summary>
		internal bool OwnerIsToolbar
		{
			get { return this.m_owner != null && this.m_owner.Object is Toolbar; }
		}

		#endregion //OwnerIsToolbar



		#region OwningPopupMenu

		private PopupMenuTool OwningPopupMenu
		{
			get
			{
				if (this.OwnerIsPopupMenu)
					return this.m_owner.Object as PopupMenuTool;

				return null;
			}
		}

		#endregion //OwningPopupMenu



		#region ToolbarsManager



		/// <summary>
		/// Returns the <see cref="ToolbarsManager"/> associated with the owner collection
		/// object. This will return a null reference if the <see cref="Owner"/> is not associated
		/// with a <b>ToolbarsManager</b>.
		/// </summary>
		public ToolbarsManager ToolbarsManager
		{
			get { return this.m_owner == null  ? null : this.m_owner.ToolbarsManager; }
		}

	
		#endregion ToolbarsManager



		#region Constructor (Internal)

		internal ToolsCollectionBase(IToolsCollectionOwner owner)
		{
			this.m_owner = owner;
		}
		#endregion Constructor (Internal)



		#region Base Class Overrides

		#region IsReadOnly



		/// <summary>
		/// Returns true if the collection is read only.
		/// </summary>
		public override bool IsReadOnly
		{
			get	{ return false; }
		}


		#endregion  //IsReadOnly



		#region InitialCapacity

		/// <summary>
		/// Initial size of collection's array.
		/// </summary>
		protected override int InitialCapacity { get { return 5; } }
		#endregion //InitialCapacity



		#region All

		/// <summary>
		/// Array of tools used for cloning.
		/// </summary>
		public override object[] All
		{
			get { return base.All; }
			set { throw new NotSupportedException(); }
		}
		#endregion --> All



		#region this[int index]

		/// <summary>
		/// Returns the <see cref="ToolBase"/> at the specified index in the list.
		/// </summary>
		public ToolBase this[int index]
		{
			get	{ return (ToolBase)this.GetItem(index); }
		}
		#endregion //this[int index]



		#region this[string key]

		/// <summary>
		/// Returns the <b>ToolBase</b> whose <see cref="ToolBase.Key">Key</see> matches the
		/// specified value.
		/// </summary>
		public ToolBase this[ string key ]
		{
			get	{ return (ToolBase)this.GetItem(key); }
		}
		#endregion //this[string key]



		#region KeyDictionary

		private System.Collections.Specialized.HybridDictionary KeyDictionary
		{
			// Created on first access with the collection's initial capacity of 5.
			get { return this.m_keyDictionary ?? ( this.m_keyDictionary = new System.Collections.Specialized.HybridDictionary(this.InitialCapacity, true) ); }
		}
		#endregion KeyDictionary

		#endregion Base Class Overrides


		#region Enumerator
		/// <summary>
		/// Returns a strongly typed enumerator. For internal use only.
		/// </summary>
		/// <returns>An enumerator used to iterate through the collection</returns>
		public ToolsEnumerator GetEnumerator()
		{
			return new ToolsEnumerator(this);
		}	
		#endregion Enumerator



		#region Initialize

		internal void Initialize(IToolsCollectionOwner owner) 
		{
			//We need to initialize collection here, because internally we need Toolbars'
			//collection functionality to be available when they are being loaded from
			//persisted state
			this.m_owner = owner;

			foreach (ToolBase tool in this)
			{
				// The owner is set first, so tools initializing against this collection can
				// already reach the ToolbarsManager.
				tool.Initialize(this);

				tool.SubObjectPropChanged += this.SubObjectPropChangeHandler;

				// need to do this after the initialize
				if (this.KeyDictionary != null)
					m_keyDictionary.Add(tool.Key, tool);
			}
		}
		#endregion



		#region AddTool

		/// <summary>
		/// Adds a tool to this collection.
		/// </summary>
		public ToolBase Add(ToolBase tool)
		{
			// Add subscribes here and InternalAdd subscribes again, so a tool added through Add is
			// subscribed twice and one Remove leaves one subscription behind.
			tool.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			InternalAdd(tool);

			this.NotifyPropChange(Shared.PropertyIds.Toolbar);

			return tool;
		}


		/// <summary>
		/// Adds a tool to this collection using the specified tool key to get an instance of that tool from the Tools collection.
		/// </summary>
		public ToolBase AddTool(string key)
		{
			return this.AddTool(key, false);
		}

		/// <summary>
		/// Adds a tool to this collection using the specified tool key to get an instance of that tool from the Tools collection.
		/// </summary>
		public ToolBase AddTool(string key, bool isMergedToolKey)
		{
			return this.InsertToolHelper( this.Count, key, isMergedToolKey );
		}

		private ToolBase InsertToolHelper( int index, string key, bool isMergedToolKey )
		{
			ToolbarsManager tbars = this.ToolbarsManager;
			if (null == tbars)
			{
				throw new  InvalidOperationException();
			}

			ToolsCollectionBase tools = tbars.Tools;

			// The key must name a tool already in the manager's Tools collection; otherwise
			// ArgumentException.
			int toolIndex = tools.IndexOf( key );
			if ( toolIndex < 0 )
				throw new  ArgumentException();

			ToolBase tb = tools[ toolIndex ];
			return this[ InternalInsertAt( tb, index, true ) ];
		}

		internal int InternalInsertAt( ToolBase tool, int index, bool honorReadOnlyStatus )
		{
			if (tool == null)
				throw new ArgumentException();

			// Index may equal Count, which means append.
			if ( index < 0 || index > this.Count )
				throw new  ArgumentException();

			return this.AddHelper( tool, honorReadOnlyStatus, index );
		}

		protected internal int  AddHelper (ToolBase tool, bool honorReadOnlyStatus, int insertAtIndex)
		{
			// insertAtIndex and honorReadOnlyStatus are ignored: the tool always goes to the end,
			// and the returned index is the old Count.
			int index = this.Count;

			this.Add (tool);

			return index;
		}

		/// <summary>
		/// Adds a range of tools.
		/// </summary>
		/// <param name="tools">An array of tools to be added.</param>
		public void AddRange(ToolBase[] tools)
		{
			if (tools == null)
				throw new ArgumentNullException();

			// Null elements are not filtered; they fail when Add subscribes to the tool.
			foreach (ToolBase tool in tools)
				Add(tool);
            
		}
		#endregion //AddTool



		#region Insert

		/// <summary>
		/// Inserts a tool at the specified index.
		/// </summary>
		/// <param name="index">Index at which the tool should be inserted</param>
		/// <param name="tool">Tool to be inserted</param>
		/// <returns>The tool that was inserted</returns>
		[ Obsolete( "Insert is deprecated, please use Add instead." ) ]
		public ToolBase Insert(int index, ToolBase tool)
		{
			tool.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			InternalInsert(index, tool);

			return tool;
		}


		#endregion //Insert



		#region InternalAdd

		internal int InternalAdd(ToolBase tool)
		{
			tool.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			int retValue = base.InternalAdd(tool);

			return retValue;
		}

		#endregion //InternalAdd



		#region InternalInsert

		internal void InternalInsert(int index, ToolBase tool)
		{
			base.InternalInsert(index, tool);

			tool.SubObjectPropChanged += this.SubObjectPropChangeHandler;



			this.NotifyPropChange(Shared.PropertyIds.Toolbar);

		}
		#endregion //InternalInsert



		#region Remove

		/// <summary>
		/// Removes a tool at the specified index.
		/// </summary>
		/// <param name="index">Index of the tool to be removed</param>
		public void Remove(int index)
		{
			// Out-of-range indexes throw from the indexer before anything changes.
			this.Remove((object)this[index]);
		}

		/// <summary>
		/// Removes a tool at the specified key.
		/// </summary>
		/// <param name="key">Key of the tool to be removed</param>
		public void Remove(string key)
		{
			// An unknown key gives null, which Remove(object) rejects with ArgumentException.
			this.Remove((object)this[key]);
		}

		/// <summary>
		/// Removes the specified tool.
		/// </summary>
		/// <param name="value">Tool to be removed</param>
		public void Remove(object value)
		{
			// if value is null throw ArgumentException
			if (value == null)
				throw new ArgumentException("LE_ArgumentException_118");



			// validate the type of the 'value' - it must be toolbase or derived from it
			ToolBase tool = value as ToolBase;



			if (tool == null)
				throw new ArgumentException("LER_Exception_339", value.GetType().Name);



			tool.SubObjectPropChanged -= this.SubObjectPropChangeHandler;



			this.InternalRemove(tool);

			this.NotifyPropChange(Shared.PropertyIds.Remove);



		}

		/// <summary>
		/// Removes an tool that resides at the specified index.
		/// </summary>
		/// <param name="index">Index of the tool to be removed</param>
		public void RemoveAt(int index)
		{
			// if index is not less than Count or negative throw ArgumentException
			if ( index >= this.Count || index < 0 )
				throw new  ArgumentException("LE_ArgumentException_116");

			ToolBase tool = this[index];

			// The tool is read before removal, so its handler can still be detached afterwards.
			this.InternalRemoveAt(index);

			if (tool != null)
			{
				tool.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.NotifyPropChange(Shared.PropertyIds.Remove);
			}
		}
		#endregion //Remove

		#region Clear
		/// <summary>
		/// Clears the tools list.
		/// </summary>
		public void Clear()
		{
			// Handlers are detached first, while the items are still listed, then the list is
			// cleared.
			foreach (ToolBase tool in this.List)
			{
				tool.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			}

			this.InternalClear();
		}
		#endregion // Clear
	}
	#endregion //ToolsCollectionBase Class



	#region ToolsEnumerator Class
	/// <summary>
	/// <seealso cref="ToolsCollectionBase"/>
	/// </summary>
	public class ToolsEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tools">Tools to enumerate</param>
		public ToolsEnumerator( ToolsCollectionBase tools ) : base( tools )
		{
		}
		#endregion Constructor

		#region Indexer
		/// <summary>
		/// Returns a Tool from collection
		/// </summary>
		public ToolBase Current
		{
			// Narrows the untyped Current to ToolBase; any other item type throws
			// InvalidCastException.
			get { return (ToolBase)((IEnumerator)this).Current; }
		}
		#endregion Indexer
	}
	#endregion //ToolsEnumerator Class
}
