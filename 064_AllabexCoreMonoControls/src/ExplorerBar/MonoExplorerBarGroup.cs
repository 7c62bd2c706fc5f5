using System;
using System.ComponentModel;
using System.Drawing.Design;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ExplorerBar
{
	/// <summary>
	/// A named group shown as a large MainButton and a small MiniButton, with an optional Container
	/// that holds its content.
	/// </summary>
	public class MonoExplorerBarGroup : KeyedSubObjectBase, ISelectableItem
	{
		#region ISelectableItem Members

		bool ISelectableItem.IsSelectable
		{
			get
			{
				return this.IsActivateable;
			}
		}

		ISelectableItem ISelectableItem.AlternateSelectableItem { get { return null; } }

		bool ISelectableItem.IsSelected
		{
			get
			{
				// A group not in any collection is never selected.
				if (ExplorerBar == null)
					return false;
				return this.Active;
			}
		}

		bool ISelectableItem.IsDraggable
		{
			get
			{
				return false;
			}
		}

		bool ISelectableItem.IsTabStop
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Private Members

		private bool m_expanded;
		private bool m_enabled = true;
		private string m_text = "DefaultGroupName";
		private string m_toolTipText = string.Empty;
		private bool m_visible = true;
		private int m_cachedIndex = -1;
		private MonoExplorerBarContainerControl m_containerControl;
		private MonoExplorerBarGroupSettings m_settings;
		internal MonoMouseButtons lastMouseButtonDownOnHeader = MonoMouseButtons.None;

		#region new style button widgetry
		internal MonoGroupButton MainButton;
		internal MonoGroupButton MiniButton;
		#endregion new style button widgetry

		#endregion Private Members

		#region Constructor
		public MonoExplorerBarGroup()
		{
			// The main button starts hidden with NoShowAll set, so a ShowAll on its parent does
			// not reveal it.
			MainButton = new MonoGroupButton(this) {Visible = false, NoShowAll = true, CanFocus = false, ShowLabel = true};
			MiniButton = new MonoGroupButton(this) {CanFocus = false, WidthRequest = 20};
		}


		public MonoExplorerBarGroup( string key )
			: this()
		{
			this.Key = key;
		}

		#endregion Constructor

		#region Properties

		#region Public Properties

		#region  ExplorerBar
		/// <summary>
		/// Returns a reference to the <see cref="MonoExplorerBar">MonoExplorerBar</see> control that
		/// contains this group instance.
		/// </summary>
		public MonoExplorerBar ExplorerBar
		{
			get
			{
				if (ParentCollection != null)
					return ParentCollection.ExplorerBar;

				return null;
			}
		}
		#endregion  ExplorerBar

		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				if ( value != m_enabled )
				{
					m_enabled = value;
					NotifyPropChange( PropertyIds.Enabled );
				}
			}
		}

		#region ToolTipText
		/// <summary>
		/// Returns or sets a meaningful description that is displayed when the mouse hovers over a group.
		/// </summary>
		public string ToolTipText
		{
			get
			{
				return m_toolTipText == null ? string.Empty : m_toolTipText;
			}
			set
			{
				if ( value != m_toolTipText )
				{
					m_toolTipText = value;
					NotifyPropChange( PropertyIds.ToolTipText );
				}
			}
		}
		#endregion ToolTipText

		/// <summary>
		/// Returns the zero-based index of the group within the <b>Groups</b> collection,
		/// or -1 if the <b>Group</b> is not part of any <b>Groups</b> collection.
		/// </summary>
		public int Index
		{
			get
			{
				if ( ParentCollection != null )
				{
					// The cached index is used only if it is in range and still points to this
					// group; otherwise it is looked up again, which gives -1 when the group is
					// missing.
					if ( m_cachedIndex == -1 ||
						m_cachedIndex > ParentCollection.Count - 1 ||
						ParentCollection[m_cachedIndex] != this )
					{
						m_cachedIndex = ParentCollection.IndexOf( this );
						return m_cachedIndex;
					}
					return m_cachedIndex;
				}
				return -1;
			}
		}

		#region Settings

		public MonoExplorerBarGroupSettings Settings
		{
			get
			{
				if ( m_settings == null )
				{
					m_settings = new MonoExplorerBarGroupSettings( this );
					m_settings.SubObjectPropChanged +=
						SubObjectPropChangeHandler;
				}

				return m_settings;
			}
		}

		#endregion //Settings

		#region Visible
		/// <summary>
		/// Returns or sets whether the group is displayed.
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			// Only the field changes; no notification is sent and no widget is shown or hidden.
			set
			{
				if (value != m_visible)
				{
					m_visible = value;
				}
			}
		}

		#endregion Visible

		#region PrimaryCollection

		/// <summary>
		/// Returns a reference to the <b>Groups</b> collection containing this group instance.
		/// </summary>
		new public MonoExplorerBarGroupsCollection ParentCollection
		{
			get
			{
				return this.PrimaryCollection as MonoExplorerBarGroupsCollection;
			}
		}

		#endregion //PrimaryCollection

		#region Text
		/// <summary>
		/// Returns or sets the text displayed within a group.
		/// </summary>
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				// Both buttons are updated, and the bar caption too when this group is active, so
				// the visible text stays the same everywhere.
				if ( value != m_text )
				{
					m_text = value;
					MainButton.Text = m_text;
					MiniButton.Text = m_text;
                    
                    if(ExplorerBar!=null && ExplorerBar.ActiveGroup == this)
				    {
				        ExplorerBar.ExplorerBarWidget.Caption = value;
				    }
                    NotifyPropChange( PropertyIds.Text );
				}
			}
		}

		internal string TextResolved
		{
			get
			{
				// An empty or null text falls back to the Key.
				return m_text == null || m_text.Length == 0 ? this.Key : m_text;
			}
		}

		#endregion Text

		#region Expanded
		/// <summary>
		/// Returns or sets whether the group is expanded or collapsed.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return m_expanded;
			}
			set
			{
				if (value != m_expanded)
				{
					m_expanded = value;

					NotifyPropChange( PropertyIds.Expanded );
				}
			}
		}

		#endregion Expanded

		#region Container
		/// <summary>
		/// Returns or sets the self-hosting container for all sub-controls
		/// of the group.
		/// </summary>
		[Browsable( false )]
		public MonoExplorerBarContainerControl Container
		{
			get
			{
				return m_containerControl;
			}
			set
			{
				if (value != m_containerControl)
				{
					m_containerControl = value;
					OnContainerChange();
				}
			}
		}

		#endregion Container

		#endregion Public Properties

		#endregion Properties

		#region Events

		#region ContainerChange
		internal event EventHandler ContainerChange;

		#endregion ContainerChange

		#endregion Events

		#region Methods

		#region Public Methods
		#region IsActivateable

		internal bool IsActivateable
		{
			get
			{
				return true;
			}
		}

		#endregion IsActivateable

		#region Active

		/// <summary>
		/// Returns or sets whether the group is the active group of its explorer bar.
		/// Activating a group shows its container and hides it again when deactivated.
		/// </summary>
		public bool Active
		{
			get
			{
				if (ExplorerBar == null)
					return false;
				return this == ExplorerBar.ActiveGroup;
			}
			set
			{
				// Without an ExplorerBar the setter does nothing, not even the container's
				// visibility.
				if (ExplorerBar != null)
				{
					// The container follows the value even when the active group does not change,
					// for example when setting true on a group that is already active.
					if (Container != null) Container.Visible = value;
					if (this == ExplorerBar.ActiveGroup && !value)
					{
						// Button states are reset before ActiveGroup is cleared, because after
						// that ActiveGroup is null and can no longer reach the buttons.
						ExplorerBar.ActiveGroup.MainButton.State=Gtk.StateType.Normal;
						ExplorerBar.ActiveGroup.MiniButton.State = Gtk.StateType.Normal;
						ExplorerBar.ActiveGroup = null;

					}
					else if (this != ExplorerBar.ActiveGroup && value != false)
					{
						// ActiveGroup is assigned first so the lines below reach this group's
						// buttons; the previous group's container and buttons are not touched
						// here.
						ExplorerBar.ActiveGroup = this;
						ExplorerBar.ActiveGroup.MainButton.State = Gtk.StateType.Active;
						ExplorerBar.ActiveGroup.MiniButton.State = Gtk.StateType.Active;
					}
					else
					{
						
					}
				}
			}
		}
		#endregion Selected

		#endregion Public Methods

		#region Internal Methods

		#region Initialize

		/// <summary>
		/// Attaches the group to its collection, which is how ExplorerBar and Index find their
		/// owner.
		/// </summary>
		internal void Initialize( MonoExplorerBarGroupsCollection groups )
		{
			PrimaryCollection = groups;
		}

		#endregion //Initialize

		#region OnContainerChange

		private void OnContainerChange()
		{
			if (ContainerChange != null)
				ContainerChange(this, EventArgs.Empty);
		}

		#endregion //OnContainerChange

		#region DestroyContainerControl
		internal void DestroyContainerControl()
		{
			if ( m_containerControl != null )
			{
				try
				{
				}
				catch ( Exception )
				{
				}
			}
		}

		#endregion //DestroyContainerControl
		#endregion Internal Methods

		#region Private Methods

		#endregion Private Methods

		#endregion
	}
}
