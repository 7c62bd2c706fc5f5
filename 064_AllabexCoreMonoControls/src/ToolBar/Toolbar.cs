/*
 * Toolbar kept by a ToolbarsManager. It owns a GTK ToolbarWidget built visible in the constructor,
 * a lazily created tool collection whose tools add their widgets into that ToolbarWidget, and
 * lazily created settings whose changes are re-raised as a ToolbarSettings change. Docking and
 * visibility go through the manager, which moves the toolbar between dock areas and shows or hides
 * the area at its position. Initialize must run with the owning ToolbarsCollection before
 * ToolbarsManager resolves to anything but null.
 */
using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
	public class Toolbar: KeyedSubObjectBase, IToolsCollectionOwner
	{
		#region Member Variables

		/// <summary>
		/// Created once in the constructor. Visible, IsMainMenuBar and Refresh all work on it, and
		/// tools add their widgets to it.
		/// </summary>
		private readonly ToolbarWidget m_toolbarWidget;
		private ToolbarSettings m_toolbarSettings;
		private string _text;
		private ToolsCollectionBase m_tools;
		private DockedPosition m_dockedPosition;
		#endregion	// Member Variables

		#region IToolsCollectionOwner interface implementation

		object IToolsCollectionOwner.Object { get { return this; } }

		#endregion	// IToolsCollectionOwner interface implementation
		
		#region ToolbarWidget
		internal ToolbarWidget ToolbarWidget
		{
			get
			{
				return m_toolbarWidget;
			}
		}
		#endregion	// ToolbarWidget

		#region Text
		public string Text { get => _text; set => _text = value; }
		#endregion

		#region Visible
		public bool Visible
		{
			get
			{
				return m_toolbarWidget != null ? m_toolbarWidget.Visible : false;
			}
			set
			{
				if (m_toolbarWidget != null)
				{
					if (this.ToolbarsManager != null)
					{
						// True once any other visible toolbar shares the dock position.
						bool hasVisibleToolbarsInDockArea = false;

						// Scans every toolbar in the manager. This toolbar itself is excluded, so
						// only other visible toolbars at the same DockedPosition count.
						foreach (Toolbar toolbar in this.ToolbarsManager.Toolbars)
						{
							if (toolbar != this && toolbar.DockedPosition == this.DockedPosition && toolbar.Visible)
								hasVisibleToolbarsInDockArea = true;
						}

						// The dock area is shown or hidden only when no other visible toolbar is at
						// its position, so hiding one of two visible toolbars leaves the area showing.
						if (hasVisibleToolbarsInDockArea == false)
						{
							foreach (ToolbarsDockArea area in this.ToolbarsManager.DockAreas)
								if (area != null && area.DockedPosition == this.DockedPosition)
									area.Visible = value;
						}
					}

					// NoShowAll mirrors the state, so a ShowAll on a parent does not re-show a
					// hidden toolbar.
					m_toolbarWidget.Visible = value;
					m_toolbarWidget.NoShowAll = !value;
				}
			}
		}
		#endregion	// Visible

		#region Tools [Property]

		/// <summary>
		/// Returns the collection of tools on this toolbar.
		/// </summary>
		public ToolsCollectionBase Tools
		{
			get
			{
				// Created on first access with this toolbar as owner, so tools added to it see the
				// toolbar as their collection owner.
				return m_tools ?? (m_tools = new ToolsCollectionBase(this));
			}
		}

		#endregion Tools [Property]

		#region IsMainMenuBar [Property]
		public bool IsMainMenuBar
		{
			get
			{
				return m_toolbarWidget.IsMainMenuBar;
			}
			set
			{
				m_toolbarWidget.IsMainMenuBar = value;
			}
		}
		#endregion IsMainMenuBar [Property]

		#region DockedPosition [property]

		/// <summary>
		/// Gets/Sets the toolbar's relative position on the <see cref="ToolbarsManager"/>.
		/// </summary>
		public DockedPosition DockedPosition
		{
			get
			{
				return m_dockedPosition;
			}
			set
			{
				// Setting the same value does nothing. A new value goes through SetDockedPosition,
				// which validates it and moves the toolbar between dock areas.
				if (value != m_dockedPosition)
				{
					this.SetDockedPosition(value);
				}
			}
		}

		#endregion //DockedPosition

		#region Constructor

		public Toolbar(string key)
		{
			base.Key = key;
			ToolbarWidget toolbarWidget = new ToolbarWidget();
			toolbarWidget.Visible = true;
			m_toolbarWidget = toolbarWidget;
		}

		#endregion	// Constructor

		#region ToolbarsManager

		public ToolbarsManager ToolbarsManager
		{
			get
			{
				// Null when the toolbar is in no collection, as it is before Initialize.
				ToolbarsCollection tcol = this.ParentCollection;

				if (tcol != null)
					return tcol.ToolbarsManager;

				return null;
			}
		}

		#endregion	// ToolbarsManager

		#region Settings [Property]
		public ToolbarSettings Settings
		{
			get
			{
				// Created on first use and subscribed, so its changes reach OnSubObjectPropChanged
				// below.
				if (m_toolbarSettings == null)
				{
					m_toolbarSettings = new ToolbarSettings(this);
					m_toolbarSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return m_toolbarSettings;
			}
		}

		#endregion Settings [Property]

		#region ParentCollection [Property]

		public ToolbarsCollection ParentCollection
		{
			get
			{
				return (ToolbarsCollection)this.PrimaryCollection;
			}
		}

		#endregion ParentCollection [Property]

		#region SetDockedPosition

		internal void SetDockedPosition(DockedPosition newDockedPosition)
		{
			this.SetDockedPosition(newDockedPosition, false);
		}

		internal void SetDockedPosition(DockedPosition newDockedPosition, bool calledFromDockAreaAddToolbar)
		{
			// Enum.IsDefined rejects an integer cast to DockedPosition that matches no named
			// value, throwing InvalidEnumArgumentException before any state changes.
			if (!Enum.IsDefined(typeof(DockedPosition), newDockedPosition))
				throw new System.ComponentModel.InvalidEnumArgumentException();

			// When the dock area itself is adding the toolbar, only the field is recorded, with no
			// remove and add through the manager.
			if (calledFromDockAreaAddToolbar)
				this.m_dockedPosition = newDockedPosition;
			else
			{
				// Removal runs while the field still holds the old position, and adding runs once
				// it holds the new one. With no manager, only the field changes.
				if (this.ToolbarsManager != null)
					this.ToolbarsManager.RemoveToolbarFromDockArea(this);

				this.m_dockedPosition = newDockedPosition;

				if (this.ToolbarsManager != null)
					this.ToolbarsManager.AddToolbarToDockArea(this);
			}
		}

		#endregion //SetDockedPosition

		#region Initialize

		internal void Initialize(object owner)
		{
			// An owner that is not a ToolbarsCollection fails the assertion in debug builds and
			// leaves PrimaryCollection null. Only tools already created are subscribed to the
			// toolbar's change handler and initialized with it as owner; none are created here.
			System.Diagnostics.Debug.Assert(owner is ToolbarsCollection, "Expecting to be owned by a ToolbarsCollection!");

			this.InternalSetParentCollection(owner is ToolbarsCollection ? (ToolbarsCollection)owner : null);

			System.Diagnostics.Debug.Assert(this.ToolbarsManager != null, "I believe we're expecting to be able to access the toolbarsmanager by this point!");

			if (m_tools != null)
			{
				m_tools.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				m_tools.Initialize(this);
			}
		}

		internal void InternalSetParentCollection(ToolbarsCollection parentCollection)
		{
			this.PrimaryCollection = parentCollection;
		}

		#endregion	// Initialize

		#region Refresh
		internal void Refresh()
		{
			// Queues a redraw; GTK repaints the widget later from its main loop.
			m_toolbarWidget.QueueDraw();
		}
		#endregion

		#region IToolsCollectionOwner.CollectionIsReadOnly
		/// <summary>
		/// This toolbar's tool collections are never read-only, disallow empty keys, add tools
		/// without cloning and accept any non-null tool. The add and remove notifications below do
		/// nothing.
		/// </summary>
		bool IToolsCollectionOwner.CollectionIsReadOnly(ToolsCollectionBase toolsCollection)
		{

			return false;
		}
		#endregion	// IToolsCollectionOwner.CollectionIsReadOnly

		#region AllowEmptyKeysInCollection
		public bool AllowEmptyKeysInCollection(ToolsCollectionBase toolsCollection)
		{
			return false;
		}
		#endregion	// AllowEmptyKeysInCollection

		#region CloneToolsWhenAddedToCollection
		public bool CloneToolsWhenAddedToCollection(ToolsCollectionBase toolsCollection)
		{
			return false;
		}
		#endregion	// CloneToolsWhenAddedToCollection

		#region IToolsCollectionOwner.OnToolAddedToCollection
		public void OnToolAddedToCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{

		}
		#endregion	// IToolsCollectionOwner.OnToolAddedToCollection

		#region IToolsCollectionOwner.OnBeforeToolRemovedFromCollection
		public void OnBeforeToolRemovedFromCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
		}
		#endregion	// IToolsCollectionOwner.OnBeforeToolRemovedFromCollection

		#region IToolsCollectionOwner.OnToolRemovedFromCollection
		public void OnToolRemovedFromCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{

		}
		#endregion	// IToolsCollectionOwner.OnToolRemovedFromCollection

		#region IToolsCollectionOwner.CanAddTool
		public bool CanAddTool(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			return tool != null;
		}
		#endregion	// IToolsCollectionOwner.CanAddTool

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// Changes from the settings object are wrapped as a ToolbarSettings change and not
			// passed to the base handler; anything else takes the base path.
			if (propChange.Source == m_toolbarSettings)
			{
				NotifyPropChange(PropertyIds.ToolbarSettings, propChange);
				return;
			}

			base.OnSubObjectPropChanged(propChange);
		}
	}
}
