using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.MonoWinTabs;
using Allabex.Core.MonoControls.Dock;
using IMonoTabItem = Allabex.Core.MonoControls.MonoWinTabs.IMonoTabItem;

namespace Allabex.Core.MonoControls.Dock
{
	/// <summary>
	/// Base type for DockablePane and DockableGroupPane classes.  It is intended that the
	/// classes that are derived from this one update, maintain, and query the main DockManager
	/// to ensure that appropriate relationships between the DockableGroupPane's and
	/// DockablePane's are maintained.  It is not the responsibility of this class to maintain
	/// the manager's state.
	/// </summary>
	public abstract class MonoDockablePaneBase : KeyedSubObjectBase, IMonoTabItem
	{
		#region private members

		MonoDockManager m_manager = null;

		private Guid internalId;
		private string internalIdString;
		private bool automaticallyGenerated;

		private bool isBeingRepositioned;
		private bool shouldUpdateSizeField;
		private bool isInView;
		private bool isPromotingToParentGroup;

		private const bool	ClosedDefault = false;
		private bool    	closed = ClosedDefault;

		private MonoDockableGroupPane parentDocked;
		private MonoDockableGroupPane parentFloating;
		private Guid serializedDockedParentId = Guid.Empty;
		private Guid serializedFloatingParentId = Guid.Empty;
		internal const int ParentIndexDefault = -1;
		private int floatingParentIndex = ParentIndexDefault;
		private int dockedParentIndex = ParentIndexDefault;

		internal static readonly Size DefaultSize = Size.Empty;
		internal static readonly Size DefaultResolvedSize = new Size(100, 100);

		private const bool MaximizedDefault = false;
		private bool    maximized = MaximizedDefault;

		private const bool MinimizedDefault = false;
		private bool    minimized = MinimizedDefault;

		private MonoPaneSettings settings;
		private string toolTipTab;
		private string toolTipCaption = String.Empty;
		private string text = String.Empty;
		private string textTab;

		private Size minimumSize = DefaultSize;
		private Size maximumSize = DefaultSize;

		private Size dockedSize = Size.Empty;
		private Size floatingSize = Size.Empty;
		private Size contentsAreaSize = Size.Empty;
		private Size displaySize = DefaultSize;
		private Size size = DefaultSize;

		private PaneMetrics metrics;

		private bool initialized;
		private object tabItemTagValue = null;

		#endregion

		#region constructors / initialization

		/// <summary>
		/// Initializes a new <see cref="MonoDockablePaneBase"/> non-native class.
		/// </summary>
		/// <param name="internalId"></param>
		/// <param name="floatingParentId"></param>
		/// <param name="floatingIndex"></param>
		/// <param name="dockedParentId"></param>
		/// <param name="dockedIndex"></param>
		protected MonoDockablePaneBase( Guid internalId, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex )
		{
			// An empty id is treated as "none supplied" and replaced with a fresh Guid, so every
			// pane always ends up with a non-empty identity that serialized parent references can
			// point at.
			this.internalId = ( internalId != Guid.Empty ) ? internalId : Guid.NewGuid();
			// The parent ids and indexes are kept only as serialized values here; ParentDockedId
			// and ParentFloatingId fall back to them until a live parent group is assigned.
			this.serializedFloatingParentId = floatingParentId;
			this.serializedDockedParentId = dockedParentId;
			this.floatingParentIndex = floatingIndex;
			this.dockedParentIndex = dockedIndex;
		}

		/// <summary>
		/// Initializes a new <see cref="MonoDockablePaneBase"/> non-native class.
		/// </summary>
		protected MonoDockablePaneBase()
			: this( null )
		{
		}

		/// <summary>
		/// Initializes a new <see cref="MonoDockablePaneBase"/> non-native class.
		/// </summary>
		/// <param name="key"></param>
		protected MonoDockablePaneBase( string key )
			: base( key)
		{
			// Panes created by key always receive a new identity; only the id-based constructor
			// can restore a previous one.
			this.internalId = Guid.NewGuid();
		}

		/// <summary>
		/// Initializes a new <see cref="MonoDockablePaneBase"/> non-native class.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="text"></param>
		protected MonoDockablePaneBase( string key, string text )
			: this( key )
		{
			this.text = text;
		}

		#endregion

		#region abstract members

		/// <summary>
		/// Activates this pane.
		/// </summary>
		public abstract bool Activate();

		/// <summary>
		/// Creates a new pane of the same kind as this one.
		/// </summary>
		protected internal abstract MonoDockablePaneBase CreateNewPane();

		/// <summary>
		/// Hides the controls displayed by this pane.
		/// </summary>
		protected internal abstract void HideControls();

		/// <summary>
		/// Returns whether the specified pane can be parented to this pane.
		/// </summary>
		protected internal abstract bool CanParent( MonoDockablePaneBase pane );

		#endregion

		#region public accessors

		/// <summary>
		/// Gets a reference to the <see cref="MonoDockManager"/> that owns this control.
		/// </summary>
		public MonoDockManager Manager
		{
			get
			{
				return this.m_manager;
			}
		}

		#region public abstract member implementations
		/// <summary>
		/// Gets whether this pane and the pane it actually focused
		/// somewhere underneath it.  This works much like the 
		/// Focused and ContainsFocus properties on the Control class,
		/// and is meant to simplify that distinction.
		/// </summary>
		[Browsable( false )]
		public abstract bool IsActive
		{
			get;
		}

		/// <summary>
		/// Gets whether this pane is currently visible within an open manager.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public abstract bool IsVisible
		{
			get;
		}
		#endregion

		#region public member implementations

		/// <summary>
		/// Gets or sets whether this pane is closed.
		/// </summary>
		[RefreshProperties( RefreshProperties.Repaint )]
		public virtual bool Closed
		{
			get { return closed; }
			set
			{
				if ( closed != value )
				{
					try
					{
						// Controls are hidden before the closed flag changes, so HideControls
						// still runs while the pane counts as open.
						if ( value == true )
						{
							HideControls();
						}

						closed = value;
						// Closing only clears this pane's in-view flag. Reopening has to recompute
						// it from the top dock area down, because visibility depends on the
						// parents' states.
						if ( closed )
							SetIsInView( false );
						else
						{
							MonoDockAreaPane topPane = MonoDockAreaPane;
							// A recursive check from the outermost dock area is requested here;
							// with no dock area, only this pane is re-evaluated.
							if ( topPane != null )
								topPane.VerifyIsInViewState( true );
							else
								VerifyIsInViewState();
						}
					}
					finally
					{
					}
				}
			}
		}

		/// <summary>
		/// Gets the actual size of the pane (in pixels) including any borders, non-client
		/// area metrics, etc.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size ActualSize
		{
			get { return this.Size; }
		}

		/// <summary>
		/// Gets or sets the size of the pane in pixels.
		/// </summary>
		[Browsable( false )]
		public Size Size
		{
			get
			{
				Size size = this.size;
				// A zero width or height (DefaultSize is Size.Empty) means "not set" and resolves
				// per axis to DefaultPaneSize. For example, a stored 0x250 reads back as 100x250.
				if (size.Width == DefaultSize.Width)
					size.Width = DefaultPaneSize.Width;
				if (size.Height == DefaultSize.Height)
					size.Height = DefaultPaneSize.Height;

				return size;
			}
			set
			{
				// Anything below -1 is clamped to 0, while -1 passes through unchanged, so -1
				// stays available as a special value.
				if ( value.Width < -1 )
					value.Width = 0;

				if ( value.Height < -1 )
					value.Height = 0;

				// ProcessPaneSize writes the stored size only while ShouldUpdateSizeField is set.
				// The flag is forced on for this call and then restored, so internal layout passes
				// that leave it off change only the display sizes.
				bool oldValue = this.ShouldUpdateSizeField;

				this.ShouldUpdateSizeField = true;

				ProcessPaneSize( true, value );

				this.ShouldUpdateSizeField = oldValue;
			}
		}

		/// <summary>
		/// Gets the default size of the pane (in pixels).
		/// </summary>
		protected virtual Size DefaultPaneSize
		{
			get
			{
				return MonoDockablePaneBase.DefaultResolvedSize;
			}
		}

		/// <summary>
		/// Gets an instance of a <see cref="MonoPaneSettings"/> class that specifies various 
		/// settings that define the behavior of this pane.
		/// </summary>
		public MonoPaneSettings Settings
		{
			get
			{
				// Settings are created on first access, and the change handler is attached only
				// once. HasSettings stays false until then, so reading Settings has a side effect.
				if ( this.settings == null )
				{
					MonoPaneSettings newSettings = new MonoPaneSettings();

					newSettings.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
					this.settings = newSettings;
				}

				return this.settings;
			}
		}

		/// <summary>
		/// Gets whether this instance has settings specified for it.
		/// </summary>
		public bool HasSettings
		{
			get { return this.settings != null; }
		}

		/// <summary>
		/// Gets the outer most parent that is of type <see cref="MonoDockAreaPane"/>.  May return null if nested
		/// somewhere that is not visible.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public MonoDockAreaPane MonoDockAreaPane
		{
			get
			{
				// The walk stops at the first pane that is itself a dock area; otherwise it climbs
				// the Parent chain and yields null once the chain ends.
				if ( this is MonoDockAreaPane )
					return ( MonoDockAreaPane )this;
				else if ( this.Parent != null )
					return this.Parent.MonoDockAreaPane;
				else
					return null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Index
		{
			get { return -1; }
		}
		/// <summary>
		/// only for unpinned (tabbed, docked) panes
		/// </summary>
		int IMonoTabItem.Index
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the current parent pane.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public MonoDockableGroupPane Parent
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets or set whether this pane is active (its tab is active).  This is only meaningful
		/// with unpinned panes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsSelectedTab
		{
			get
			{
				return false;
			}
			set
			{
				if ( this.IsUnpinned )
					return;

				MonoDockableGroupPane group = this.Parent;
				if ( group == null )
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the minimum size (pixels) that this pane can be sized to.
		/// </summary>
		public Size MinimumSize
		{
			get { return this.minimumSize; }
			set
			{
				if ( this.minimumSize == value )
					return;

				// DefaultSize is Size.Empty, so negative components are rejected, and 0 means "no
				// limit set".
				if ( value.Width < MonoDockablePaneBase.DefaultSize.Width || value.Height < MonoDockablePaneBase.DefaultSize.Height )
					throw new ArgumentOutOfRangeException();

				this.minimumSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum size (pixels) that this pane can be sized to.
		/// </summary>
		public Size MaximumSize
		{
			get
			{
				return this.maximumSize;
			}
			set
			{
				if ( this.maximumSize == value )
					return;

				// The same rule applies as for MinimumSize: components must be zero or positive.
				// The minimum and maximum are not validated against each other.
				if ( value.Width < MonoDockablePaneBase.DefaultSize.Width || value.Height < MonoDockablePaneBase.DefaultSize.Height )
					throw new ArgumentOutOfRangeException();

				this.maximumSize = value;
			}
		}

		/// <summary>
		/// This is an override point so derived panes can widen or narrow the effective limits
		/// without changing the stored MinimumSize.
		/// </summary>
		protected internal virtual Size ActualMinimumSize
		{
			get
			{
				return this.MinimumSize;
			}
		}

		protected internal virtual Size ActualMaximumSize
		{
			get
			{
				return this.MaximumSize;
			}
		}

		/// <summary>
		/// Gets or sets the text displayed on the tab.
		/// </summary>
		[DefaultValue( "" )]
		[Localizable( true )]
		public string Text
		{
			get { return this.text; }
			set
			{
				if ( this.text == value )
					return;

				this.text = value;
				this.PropertyChanged( PropertyIds.Text );
			}
		}

		/// <summary>
		/// Gets or sets the localized text that appears on the tab if the text is different than the caption.
		/// </summary>
		[DefaultValue( null )]
		[Localizable( true )]
		public string TextTab
		{
			get { return this.textTab; }
			set
			{
				if ( textTab == value )
					return;

				textTab = value;
			}
		}

		/// <summary>
		/// Gets the text that is displayed on the pane tab (if displayed vertically )or caption.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TextTabResolved
		{
			get
			{
				// A null TextTab falls back to Text, but an empty string does not fall back, so
				// setting "" gives a blank tab.
				return this.TextTab != null ? this.TextTab : this.Text;
			}
		}

		/// <summary>
		/// Gets or sets the localized tool tip to display for the pane if the tool tip is different than the caption.
		/// </summary>
		[DefaultValue( null )]
		[Localizable( true )]
		public string ToolTipTab
		{
			get { return this.toolTipTab; }
			set
			{
				if ( this.toolTipTab == value )
					return;

				this.toolTipTab = value;
			}
		}

		/// <summary>
		/// Gets or sets the tool tip to display for the pane
		/// </summary>
		public string ToolTipCaption
		{
			get { return this.toolTipCaption; }
			set
			{
				if ( this.toolTipCaption == value )
					return;

				this.toolTipCaption = value;
			}
		}

		/// <summary>
		/// Gets whether this pane is currently floating or docked.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DockedState DockedState
		{
			get 
			{
				MonoDockAreaPane top = this.MonoDockAreaPane;
				// The docked state is only defined when an outer dock area exists; a pane without
				// one throws rather than guessing.
				if ( top == null )
					throw new NotSupportedException();

				if ( top.DockedLocation == DockedLocation.Floating )
					return DockedState.Floating;
				else
					return DockedState.Docked;
			}
		}

		/// <summary>
		/// Gets or sets whether this pane is currently maximized in a pane group.
		/// </summary>
		public bool Maximized
		{
			get 
			{ 
				return this.maximized; 
			}
			set
			{
				if ( this.maximized == value )
					return;

				this.maximized = value;

				// Maximizing clears the minimized flag so the two states are never both set by
				// this setter. Minimizing does not clear the maximized flag; MaximizedResolved
				// handles that case instead.
				if ( value && this.minimized )
					this.minimized = false;

				// The parent group re-evaluates which children are in view, since a maximized
				// child hides its siblings.
				if (this.Parent != null)
					this.Parent.VerifyIsInViewState(true);
			}
		}

		/// <summary>
		/// Gets the logical setting for the maximized state of this pane (taking into account whether
		/// this pane is a direct child of an auto hide group.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden ),
		EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false)
		]
		public bool MaximizedResolved
		{
			get
			{
				// Panes inside sliding or tab groups never report maximized or minimized, whatever
				// their own flags say.
				switch ( this.PaneStyle )
				{
					case ChildPaneStyle.SlidingGroup:
					case ChildPaneStyle.TabGroup:
						return false;
				}

				// Minimized wins over maximized when both flags are set.
				if (this.MinimizedResolved)
					return false;

				return this.Maximized;
			}
		}

		/// <summary>
		/// Gets or sets whether this pane is currently minimized.
		/// </summary>
		public bool Minimized
		{
			get { return this.minimized; }
			set
			{
				if ( this.minimized == value )
					return;

				this.minimized = value;

				if (this.Parent != null)
					this.Parent.VerifyIsInViewState(true);
			}
		}

		/// <summary>
		/// Gets the logical setting for the minimized state of this pane (taking into account the pane style
		/// and the parent group).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden ),
		EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false)
		]
		public bool MinimizedResolved
		{
			get
			{
				switch ( this.PaneStyle )
				{
					case ChildPaneStyle.SlidingGroup:
					case ChildPaneStyle.TabGroup:
						return false;
				}

				MonoDockableGroupPane parent = this.Parent;

				// When a parent exists, the parent's view of the minimized state takes precedence
				// over this pane's own flag.
				if ( parent != null )
					return parent.IsPaneMinimized( this );

				return this.Minimized;
			}
		}

		/// <summary>
		/// Gets the nested depth of this pane (0 based).
		/// </summary>
		public int NestDepth
		{
			get
			{
				if ( this.Parent == null )
					return 0;

				return this.Parent.NestDepth + 1;
			}
		}


		/// <summary>
		/// Gets a reference to the parented <see cref="MonoDockableGroupPane"/> pane that this pane was
		/// last docked into.
		/// </summary>
		[Browsable( false )]
		public MonoDockableGroupPane ParentDocked
		{
			get
			{
				return this.parentDocked;
			}
		}

		/// <summary>
		/// Gets a reference to the parented <see cref="MonoDockableGroupPane"/> pane that this pane was
		/// last floating in.
		/// </summary>
		[Browsable( false )]
		public MonoDockableGroupPane ParentFloating
		{
			get
			{
				return this.parentFloating;
			}
		}

		/// <summary>
		/// Sets whether the library automatically generated this plane.
		/// </summary>
		internal bool AutomaticallyGenerated
		{
			get { return this.automaticallyGenerated; }
			set
			{
				this.automaticallyGenerated = value;
			}
		}

		#endregion

		#endregion

		#region internal accessors

		protected internal Guid InternalId
		{
			get
			{
				return this.internalId;
			}
		}

		internal string InternalIdString
		{
			get
			{
				// The string form is built lazily once and cached; internalId is only assigned in
				// constructors, so the cache cannot go stale.
				if ( this.internalIdString == null )
					this.internalIdString = this.internalId.ToString();

				return this.internalIdString;
			}
		}

		internal int ParentDockedIndex
		{
			get
			{
				return this.dockedParentIndex;
			}
		}

		internal int ParentFloatingIndex
		{
			get
			{
				return this.floatingParentIndex;
			}
		}

		internal Guid ParentDockedId
		{
			get
			{
				// Before a live parent is assigned, the id loaded at construction is returned, so
				// it survives a save that happens before reparenting.
				if ( this.parentDocked == null )
					return this.serializedDockedParentId;

				return this.parentDocked.InternalId;
			}
		}

		internal Guid ParentFloatingId
		{
			get
			{
				if ( this.parentFloating == null )
					return this.serializedFloatingParentId;

				return this.parentFloating.InternalId;
			}
		}

		internal bool HasParent
		{
			get { return this.Parent != null; }
		}

		/// <summary>
		/// Gets whether this pane is actually placed in an unpinned tab.
		/// </summary>
		protected internal virtual bool IsUnpinned
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the logically resolved child pane style resolved from the next parent
		/// pane and the DockedState.
		/// </summary>
		internal ChildPaneStyle PaneStyle
		{
			get
			{
				// Unpinned panes and panes shown in an MDI child always lay out as a vertical
				// split, regardless of their parent's style.
				if ( this.IsUnpinned )
					return ChildPaneStyle.VerticalSplit;
				else if ( this.IsVisibleInMdiChild )
					return ChildPaneStyle.VerticalSplit;

				// A pane with no parent defaults to a horizontal split.
				if ( this.Parent == null )
					return ChildPaneStyle.HorizontalSplit;

				return this.Parent.ChildPaneStyle;
			}
		}

		protected internal virtual PaneMetrics Metrics
		{
			get
			{
				if ( metrics == null )
					metrics = new PaneMetrics( this );

				return metrics;
			}
		}

		internal IMonoTabItem Tab
		{
			get { return this; }
		}

		internal bool IsAncestorClosed
		{
			get
			{
				// The walk starts at the parent, so this pane's own Closed flag is not considered
				// here.
				for (MonoDockableGroupPane parent = this.Parent; parent != null; parent = parent.Parent)
				{
					if (parent.Closed)
						return true;
				}

				return false;
			}
		}

		internal bool IsBeingRepositioned
		{
			get { return this.isBeingRepositioned; }
			set
			{
				this.isBeingRepositioned = value;
			}
		}

		internal bool IsPromotingToParentGroup
		{
			get { return this.isPromotingToParentGroup; }
			set
			{
				this.isPromotingToParentGroup = value;
			}
		}
		internal Size DockedSize
		{
			get
			{
				return dockedSize;
			}
		}

		/// <summary>
		/// Floating size is the last pane size used when the pane is floating.
		/// It defaults to the default pane size, and is updated when the pane generates a callback
		/// that indicates the size of the pane floating object window.
		/// </summary>
		internal Size FloatingSize
		{
			get { return floatingSize; }
			set
			{
				floatingSize = value;
			}
		}

		internal bool IsVisibleInUnpinnedTabArea
		{
			get
			{
				if ( !this.IsUnpinned )
					return false;

				if ( this.IsVisibleInMdiChild )
					return false;

				return this.Closed == false;
			}
		}

		internal bool IsVisibleInDockArea
		{
			get
			{
				if ( this.IsUnpinned == true )
					return false;

				if ( this.Closed == true || this.IsAncestorClosed == true )
					return false;

				if ( this.IsVisibleInMdiChild )
					return false;

				return true;
			}
		}

		/// <summary>
		/// Returns whether this pane is currently visible within an MDI child form.
		/// </summary>
		internal bool IsVisibleInMdiChild
		{
			get
			{
				MonoDockableControlPane controlPane = this as MonoDockableControlPane;

				// Only control panes can be shown in an MDI child; for them, any open pane counts
				// as visible there.
				if ( controlPane == null )
					return false;

				return !this.Closed;
			}
		}

		internal bool ShouldUpdateSizeField
		{
			get
			{
				return this.shouldUpdateSizeField;
			}
			set
			{
				this.shouldUpdateSizeField = value;
			}
		}

		internal bool IsInViewInternal
		{
			get { return this.isInView; }
		}

		/// <summary>
		/// Gets whether this instance is actually initialized (attached in a docked state to a specific area).
		/// </summary>
		[Browsable( false )]
		public bool IsInitialized
		{
			get { return this.initialized; }
		}

		internal bool IsTabVertical
		{
			get
			{
				bool rotateTabs = false;
				if ( this.IsUnpinned )
				{
					MonoDockAreaPane dockArea = this.MonoDockAreaPane;
					if ( dockArea != null )
					{
						DockedLocation dockedLocation = dockArea.DockedLocation;
						// Tabs are rotated only for unpinned panes whose dock area sits on the
						// left or right edge.
						rotateTabs = dockedLocation == DockedLocation.DockedLeft || dockedLocation == DockedLocation.DockedRight;
					}
				}
				return rotateTabs;
			}
		}

		internal MonoDockAreaPane TopLevelParent
		{
			get
			{
				// This assumes MonoDockAreaPane is non-null; a pane outside any dock area throws a
				// NullReferenceException on the first Parent access.
				MonoDockAreaPane topLevelParent = this.MonoDockAreaPane;

				while ( true )
				{
					MonoDockableGroupPane parent = topLevelParent.Parent;
					if ( null == parent )
						break;

					topLevelParent = parent.MonoDockAreaPane;
				}

				return topLevelParent;
			}
		}
		#endregion

		#region Accessibility

		public object	AccessibilityObject
		{
			get { return null; }
		}
		#endregion

		#region Appearance Members

		internal bool DisplaysButtons
		{
			get
			{
				// Unpinned panes can offer only the close and pin buttons.
				if ( this.IsUnpinned )
				{
					return this.ShowButton( PaneButton.Close) || this.ShowButton( PaneButton.Pin );
				}

				switch ( this.DockedState )
				{
					case DockedState.Docked:
						return	this.ShowButton( PaneButton.Close )		||
							    this.ShowButton( PaneButton.Maximize )	||
								this.ShowButton( PaneButton.Minimize )	||	
								this.ShowButton( PaneButton.Pin );

					case DockedState.Floating:
						// A floating dock area itself offers only the close button; panes floating
						// inside it may also offer maximize and minimize.
						if ( this is MonoDockAreaPane )
							{
							return this.ShowButton( PaneButton.Close );
							}
						return	this.ShowButton( PaneButton.Close ) || 
							    this.ShowButton( PaneButton.Maximize ) ||
								this.ShowButton( PaneButton.Minimize );
				}

				return false;
			}
		}
		#endregion


		#region Other UI

		#region int FixedWidth

		/// <summary>
		/// Gets the fixed width used for this element in the context of a UI element that can be positioned
		/// sharing the same line (such as the caption area).
		/// </summary>
		public int FixedWidth { get { return 50; } }
		#endregion //FixedWidth

		#endregion //Other UI

		#region public methods

		/// <summary>
		/// Calculates the pane metrics given a bounding rectangle.
		/// </summary>
		/// <param name="enforceMinMax">Determines whether to consider min / max sizes in calculating the new size.</param>
		/// <param name="newSize">The new size of the pane.</param>
		protected internal void ProcessPaneSize( bool enforceMinMax, Size newSize )
		{
			// The stored size changes only when requested; the display and contents sizes always
			// follow the new value. The enforceMinMax argument is not consulted here.
			if ( this.shouldUpdateSizeField )
				this.size = newSize;

			this.displaySize = newSize;
			this.contentsAreaSize = newSize;
		}

		/// <summary>
		/// Resets the settings to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetSettings()
		{
		}

		/// <summary>
		/// Resets the minimum size to the default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMinimumSize()
		{
			this.MinimumSize = DefaultSize;
		}

		/// <summary>
		/// Resets the maximum size to the default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaximumSize()
		{
			this.MaximumSize = DefaultSize;
		}

		#endregion //public methods

		#region internal routines

		/// <summary>
		/// Sets the parent floating <see cref="MonoDockableGroupPane"/>.
		/// </summary>
		/// <param name="pane">The parent</param>
		internal void SetParentFloating( MonoDockableGroupPane pane )
		{
			this.parentFloating = pane;

			// The serialized id is kept in step with the live parent, including being cleared to
			// Guid.Empty when the parent is removed.
			if ( pane == null )
				this.serializedFloatingParentId = Guid.Empty;
			else
				this.serializedFloatingParentId = pane.InternalId;
		}

		/// <summary>
		/// Sets the parent docked <see cref="MonoDockableGroupPane"/>.
		/// </summary>
		/// <param name="pane">The parent</param>
		internal void SetParentDocked( MonoDockableGroupPane pane )
		{
			this.parentDocked = pane;

			this.serializedDockedParentId = pane != null ? pane.InternalId : Guid.Empty;
		}

		internal void SetIsInView( bool isInView )
		{
			// The change callback fires only on an actual transition, so repeated verification
			// does not raise duplicate notifications.
			if ( this.isInView != isInView )
			{
				this.isInView = isInView;

				this.OnIsInViewChanged();
			}
		}
		internal virtual void OnIsInViewChanged()
		{
		}

		internal virtual bool CalculateIsInView()
		{
			// The order matters: closed, then minimized, then a missing or hidden manager each
			// short-circuit before any parent state is consulted.
			if ( this.closed )
				return false;

			if ( this.MinimizedResolved )
				return false;

			if ( this.Manager == null || this.Manager.Visible == false )
				return false;

			MonoDockableGroupPane parent = this.Parent;
			if ( parent != null )
			{
				// A sibling that is maximized hides every other child of the same group.
				if ( parent.MaximizedChild != null && parent.MaximizedChild != this )
					return false;

				switch ( parent.ChildPaneStyle )
				{
					case ChildPaneStyle.VerticalSplit:
					case ChildPaneStyle.HorizontalSplit:
						// Inside a group, a child is in view exactly when its parent is; the
						// parent's state must therefore already be up to date before children are
						// verified.
						return parent.IsInViewInternal;

					case ChildPaneStyle.TabGroup:
					case ChildPaneStyle.SlidingGroup:
						return parent.IsInViewInternal;
				}
			}

			// Only a pane without a parent falls back to its own IsVisible.
			return this.IsVisible;
		}

		internal void VerifyIsInViewState()
		{
			this.VerifyIsInViewState( false );
		} // VerifyIsInViewState()
		internal void VerifyIsInViewState( bool recursive )
		{
			// The recursive flag is accepted but only this pane is recomputed.
			this.SetIsInView( this.CalculateIsInView() );
		} // VerifyIsInViewState()


		internal void Initialized()
		{
			this.initialized = true;
		}
		#endregion //internal routines

		#region IMonoTabItem Members

		void IMonoTabItem.ResolveAppearance( MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
		}

		/// <summary>
		/// Resets the sizes, settings, key, tag, states and texts of this pane to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void Reset()
		{
			// Resetting goes through the public setters, so Closed, Maximized and Minimized still
			// run their view-state updates and Text raises its change notification.
			ResetMaximumSize();
			ResetMinimumSize();
			ResetSettings();
			ResetTag();
			ResetKey();

			this.Closed = false;
			this.Maximized = false;
			this.Minimized = false;
			this.Text = String.Empty;
			this.TextTab = null;
			this.ToolTipCaption = String.Empty;
			this.ToolTipTab = null;
		}

		/// <summary>
		/// Closes this pane by setting <see cref="Closed"/> to true.
		/// </summary>
		public void Close()
		{
			this.Close( false ); 
		}

		/// <summary>
		/// Closes this pane by setting <see cref="Closed"/> to true.
		/// </summary>
		/// <param name="closeChildPane">This value is ignored, always closes this pane.</param>
		public virtual void Close( bool closeChildPane )
		{
			// Not checking Closed to make sure the panel _is_ closed.
			this.Closed = true;
		}

		/// <summary>
		/// Shows this pane and parented panes if not already shown.
		/// Sets <see cref="Closed"/> to false.
		/// </summary>
		public virtual void Show()
		{
			// Showing is propagated up the parent chain so a pane is not left open inside a closed
			// group; unpinned panes stop after reopening themselves.
			this.Closed = false;

			if ( this.IsUnpinned )
				return;

			MonoDockablePaneBase paneBase = Parent;
			if (paneBase != null)
				paneBase.Show();
		}
		#endregion

		#region docking operations

		/// <summary>
		/// Toggles the <see cref="DockedState"/> of this pane.
		/// </summary>
		public void ToggleDockState()
		{
			CancelablePaneEventArgs e;
			
			if ( this.Manager != null )
			{
				// Create and cancelable pane event args to get user feedback
				e = new CancelablePaneEventArgs( this );

				// If the event was canceled, return
				if ( e.Cancel == true )
					return;
			}

			switch ( this.DockedState )
			{
				case DockedState.Floating:
					this.Dock( true );
					break;
				case DockedState.Docked:
					this.Float( true );
					break;
			}

			// Activate the pane
			this.Activate();
		}

		/// <summary>
		/// Puts this pane back into its previously docked state if possible and appropriate.
		/// </summary>
		/// <param name="maintainPreviousState">If true, will use the previous state if it is defined and otherwise.</param>
		public void Dock( bool maintainPreviousState )
		{
			if ( this.Manager == null )
				throw new ArgumentNullException();

			DockedSide side = DockedSide.Right;

			// The side defaults to Right unless the pane is already inside a docked, non-floating
			// dock area, in which case that area's side is used.
			if ( this.MonoDockAreaPane != null && this.MonoDockAreaPane.DockedState != DockedState.Floating )
				side = MonoDockAreaPane.DockedLocationToDockedSide( this.MonoDockAreaPane.DockedLocation );
		}

		/// <summary>
		/// Floats this pane at its last position and size.
		/// </summary>
		public void Float()
		{
			this.Float( false );
		}
		
		/// <summary>
		/// Floats this pane to its previous position and size.
		/// </summary>
		/// <param name="maintainPreviousState">If true, will use the previous state if it is defined and otherwise.</param>
		public void Float( bool maintainPreviousState )
		{
			this.Float( maintainPreviousState, MonoDockAreaPane.FloatingLocationDefault );
		}

		/// <summary>
		/// Floats this pane at the specified location and default size.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="maintainPreviousState"></param>
		public void Float( bool maintainPreviousState, Point point )
		{
			Size size = Size.Empty;

			// Only group panes reuse their remembered floating size; other panes pass an empty
			// size, meaning the default size.
			if ( this is MonoDockableGroupPane )
				if ( !this.FloatingSize.IsEmpty )
					size = this.FloatingSize;

			this.Float( maintainPreviousState, new Rectangle( point, size ) );
		}

		/// <summary>
		/// Floats this pane at the specified location and size.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="maintainPreviousState"></param>
		public void Float( bool maintainPreviousState, Rectangle rect )
		{
			if ( this.Manager == null )
				throw new ArgumentNullException();
		}

		/// <summary>
		/// Pins the pane to its dockable edge if it is pinnable, unpinning the rest of the dock area.
		/// </summary>
		public virtual void Pin()
		{
			// floating panes cannot be pinned
			if ( this.DockedState == DockedState.Floating )
				throw new NotSupportedException();
		}

		/// <summary>
		/// Unpins this pane to tabbed mode if it can be unpinned.  When unpinned, other panes positioned in the same
		/// area that were also pinned also become unpinned.
		/// </summary>
		public virtual void Unpin()
		{
			// floating panes cannot be unpinned
			if ( this.DockedState == DockedState.Floating )
				throw new NotSupportedException();
		}

		#endregion //docking operations

		#region repositioning operations

		/// <summary>
		/// Repositions the pane to the first index of the specified parent.
		/// </summary>
		/// <param name="newGroup"></param>
		public void RepositionToGroup( MonoDockableGroupPane newGroup )
		{
			if ( newGroup == null )
				throw new ArgumentNullException();
		}

		/// <summary>
		/// Repositions the pane to the specified index of the specified parent.
		/// </summary>
		/// <param name="newGroup"></param>
		/// <param name="newIndex"></param>
		public void RepositionToGroup( MonoDockableGroupPane newGroup, int newIndex )
		{
			// A dock area is a top-level container and cannot itself be moved into a group.
			if ( this is MonoDockAreaPane )
				throw new NotSupportedException();

			if ( newGroup == null ) 
				throw new ArgumentNullException();
			
			// The target group decides through CanParent whether it accepts this kind of pane.
			if (!this.CanParentTo(newGroup))
				throw new NotSupportedException();

			MonoDockManager manager = this.Manager;

			if ( manager == null )
				throw new ArgumentNullException();
		}

		/// <summary>
		/// Repositions the pane to the specified relative position of another pane.
		/// </summary>
		/// <param name="relativePane"></param>
		/// <param name="relationship"></param>
		public void RepositionToPane( MonoDockablePaneBase relativePane, PanePosition relationship )
		{
			if ( relativePane == null )
				throw new ArgumentNullException();

			// A Parent relationship means "move into relativePane", which therefore has to be a
			// group.
			if ( relationship == PanePosition.Parent )
			{
				if ( !(relativePane is MonoDockableGroupPane ) )
					throw new NotSupportedException();

				this.RepositionToGroup( (MonoDockableGroupPane)relativePane );
				return;
			}

			// Sibling-relative moves need both panes below a dock area, since dock areas cannot be
			// siblings of ordinary panes.
			if ( relativePane is MonoDockAreaPane || this is MonoDockAreaPane )
				throw new NotSupportedException();

			MonoDockableGroupPane group = relativePane.Parent;
			if ( group == null )
				throw new NotSupportedException();

			switch ( relationship )
			{
				// First maps to index 0 of the relative pane's group; Last uses the index-free
				// overload.
				case PanePosition.First:
					this.RepositionToGroup( group, 0 );
					break;
				case PanePosition.Last:
					this.RepositionToGroup( group );
					break;
			}
		}
		#endregion //repositioning operations

		#region protected routines

		/// <summary>
		/// Initializes this pane using source's property values.
		/// </summary>
		/// <param name="source">Source to initialize from</param>
		protected internal virtual void InitializeFrom( MonoDockablePaneBase source, PropertyCategories categories )
		{
			// Categories are flags; only General is copied here. Fields are assigned directly, so
			// no setters, view-state updates or notifications run. Size, ids and parents are not
			// copied.
			if ( categories == PropertyCategories.None )
				return;

			if ((categories & PropertyCategories.General) != 0)
			{
				this.closed = source.closed;
				this.maximized = source.maximized;
				this.maximumSize = source.maximumSize;
				this.minimized = source.minimized;
				this.minimumSize = source.minimumSize;
				this.text = source.text;
				this.textTab = source.textTab;
				this.toolTipCaption = source.toolTipCaption;
				this.toolTipTab = source.toolTipTab;

				this.floatingSize = source.floatingSize;
			}
		}

		/// <summary>
		/// Initializes members that rely on a manager being assigned.
		/// </summary>
		/// <param name="manager"></param>
		protected internal virtual void InitControl( MonoDockManager manager )
		{
			// Re-assigning the same manager is a no-op, so repeated initialization does no extra
			// work.
			if ( manager == this.m_manager )
				return;

			this.m_manager = manager;
		}

		internal bool CanParentTo( MonoDockableGroupPane pane )
		{
			if ( pane == null ) 
				return false;

			return pane.CanParent( this );
		}

		#region internal helpers
		/// <summary>
		/// Returns ShowButton indicator relative to CaptionVisible
		/// </summary>
		/// <param name="button"></param>
		/// <returns></returns>
		internal bool ShowButton(PaneButton button)
		{
			if ( null == this.Manager )
				return false;

			// Never show buttons in an AutoHideGroupPane
			if ( this.PaneStyle == ChildPaneStyle.SlidingGroup )
				return false;

			return false;
		}

		internal bool IsButtonEnabled(PaneButton button)
		{
			if ( null == this.Manager )
				return false;

			switch ( button )
			{
				case PaneButton.Menu:
					break;
				case PaneButton.Close:
					break;
				case PaneButton.Pin:
					// Pin is disabled for floating panes, matching Pin() and Unpin() throwing for
					// them.
					if ( this.DockedState == DockedState.Floating )
						return false;
					break;
				case PaneButton.Maximize:
					MonoDockableGroupPane parent = Parent;
					if ( null == parent )
						return false;

					// An already maximized pane keeps the button enabled so it can be restored.
					if ( this.Maximized )
						return true;

					if ( !parent.CanMaximizePane( this ) )
						return false;

					return true;

				case PaneButton.Minimize:
					MonoDockableGroupPane paneParent = Parent;
					if ( null == paneParent )
						return false;

					// Tab-group children cannot be minimized individually.
					if ( this.PaneStyle == ChildPaneStyle.TabGroup )
						return false;

					return this.Minimized;
			}

			return true;
		}
		internal bool IsHotTracking(HotTrackPaneArea area)
		{
			if ( null == m_manager )
				return false;
			
			return true;
		}

		internal void StoreCurrentIndexes()
		{
			// A floating pane records its position as the floating index, otherwise a parented
			// pane records its docked index. Index is always -1 here, so both record
			// ParentIndexDefault.
			if ( this.MonoDockAreaPane != null && this.DockedState == DockedState.Floating )
			{
				this.floatingParentIndex = this.Index;
			}
			else if ( this.Parent != null )
			{
				this.dockedParentIndex = this.Index;
			}
		}

		/// <summary>
		/// Returns true if the pane can be found in the pane's caption or button mnemonics.
		/// </summary>
		/// <param name="charCode"></param>
		/// <returns></returns>
		internal bool IsMnemonic( char charCode )
		{
			if ( this.Closed )
				return false;

			// Unpinned panes stay eligible while hidden, because their tab is still reachable in
			// the unpinned tab area.
			if ( !this.IsVisible && !this.IsUnpinned )
				return false;

			// Unpinned and tab-group panes match against the tab text, while sliding-group panes
			// match against the caption Text.
			if ( this.IsUnpinned )
				return MonoControl.IsMnemonic( charCode, this.TextTabResolved );

			if (PaneStyle == ChildPaneStyle.TabGroup)
				return MonoControl.IsMnemonic( charCode, this.TextTabResolved );

			if (PaneStyle == ChildPaneStyle.SlidingGroup)
				return MonoControl.IsMnemonic( charCode, this.Text );

			return false;
		}

		internal bool ProcessMnemonic( char charCode )
		{
			// A successful match activates the pane and consumes the key.
			if ( !this.IsMnemonic( charCode ) )
				return false;

			this.Activate();
			return true;
		}

		#endregion

		#region tab/sliding group positioning 

		internal void DirtyContainingTabInfo( PropertyIds property, PropChangeInfo propChange )
		{
		}

		#endregion // tab/sliding group positioning 

		/// <summary>
		/// Called when a property has changed on a contained sub object.
		/// </summary>
		/// <param name="propChange">About the change</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
		}

		/// <summary>
		/// Called when a property has changed on this pane.
		/// </summary>
		/// <param name="propId">Identifies the property that was changed</param>
		protected virtual void PropertyChanged( PropertyIds propId )
		{
			NotifyPropChange( ( Enum )propId );
		}

		#endregion // protected routines


		/// <summary>
		/// Called when the tab item's (caption) value may have to be updated on the display.
		/// For example when the tag changes.
		/// </summary>
		protected internal virtual void DirtyUIElement()
		{
		}

		protected internal virtual void InvalidateUIElement() 
		{ 
		}

		internal void ResetTabItemTag()
		{
			this.tabItemTagValue = null;
		}

		#region IMonoTabItem Members

		bool IMonoTabItem.AllowMoving
		{
			get
			{
				return false;
			}
		}

		bool IMonoTabItem.Enabled
		{
			get
			{
				return true;
			}
		}

		bool IMonoTabItem.HotTrack
		{
			get
			{
				return true;
			}
		}

		Size IMonoTabItem.ImageSize
		{
			get
			{
				return Size.Empty;
			}
		}

		object IMonoTabItem.Tag
		{
			get
			{
				return this.tabItemTagValue;
			}
			set
			{
				this.tabItemTagValue = value;
			}
		}

		string IMonoTabItem.Text
		{
			get
			{
				return this.TextTabResolved;
			}
		}

		string IMonoTabItem.ToolTipText
		{
			get
			{
				// The tab tooltip falls back to the caption tooltip only when it is null; an empty
				// string is kept as is.
				return this.ToolTipTab ?? this.ToolTipCaption;
			}
		}

		bool IMonoTabItem.Visible
		{
			get
			{
				if ( this.IsUnpinned )
				{
					// In the unpinned tab strip, only open control panes get a visible tab.
					return ( this is MonoDockableControlPane && this.Closed == false );
				}

				return this.IsVisible;
			}
		}

		#endregion

		#region PaneMetrics

		protected internal class PaneMetrics
		{
			internal static readonly int GRAB_HANDLE_PADDING = 5;
			protected struct SizeInfo
			{
				public Size TotalSize
				{
					get
					{
						return this.totalSize;
					}
					set
					{
						this.totalSize = value;
					}
				}

				public Size TextSize
				{
					get
					{
						return this.textSize;
					}
					set
					{
						this.textSize = value;
					}
				}

				public Size ImageSize
				{
					get
					{
						return this.imageSize;
					}
					set
					{
						this.imageSize = value;
					}
				}

				public bool IsDirty
				{
					get
					{
						return this.dirty;
					}
					set
					{
						this.dirty = value;
					}
				}

				private Size textSize;
				private Size imageSize;
				private Size totalSize;
				private bool dirty;
			}

			private SizeInfo captionSizeInfo;
			private SizeInfo groupSizeInfo;

			private MonoDockablePaneBase pane = null;
			public PaneMetrics( MonoDockablePaneBase pane )
			{
				if ( pane == null )
					throw new ArgumentNullException();
				this.pane = pane;
				this.captionSizeInfo = new SizeInfo();
				this.groupSizeInfo = new SizeInfo();
				// The metrics subscribe to the pane's own events and unsubscribe when it is
				// disposed, so they do not keep receiving changes from a disposed pane.
				this.pane.SubObjectDisposed += new SubObjectDisposedEventHandler( this.OnSubObjectDisposed );
				this.pane.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.OnSubObjectPropChange );
			}
			#region UI Elements

			#region CaptionSize

			public Size CaptionSize
			{
				get
				{
					UpdateSizeInformation();
					return this.captionSizeInfo.TotalSize;
				}
			}
			#endregion //CaptionSize
			
			#region SlidingGroupSize

			public Size SlidingGroupSize
			{
				get
				{
					UpdateSizeInformation();
					return this.groupSizeInfo.TotalSize;
				}
			}

			private void OnSubObjectDisposed(SubObjectBase notifier)
			{
				this.pane.SubObjectDisposed -= new SubObjectDisposedEventHandler(this.OnSubObjectDisposed);
				this.pane.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.OnSubObjectPropChange);
			}

			private void OnSubObjectPropChange(PropChangeInfo propChange)
			{
				// Any property change on the pane marks both caption and group sizes for
				// recomputation on next read.
				this.captionSizeInfo.IsDirty = true;
				this.groupSizeInfo.IsDirty = true;
			}

			#endregion //SlidingGroupSize

			private void UpdateSlidingGroupSizeInfo()
			{
			}

			private void UpdateCaptionSizeInfo()
			{
			}

			private MonoControl GetAssociatedControl()
			{
				return null;
			}

			private void UpdateSizeInformation()
			{
				// Sizes are not recomputed for a missing or disposed pane or one without a
				// manager, so cached values are returned unchanged.
				if ( null == pane ||
					true == pane.Disposed ||
					null == pane.Manager )
					return;

				this.UpdateSlidingGroupSizeInfo();
				this.UpdateCaptionSizeInfo();
			}
			#endregion
		}

		#endregion //PaneMetrics

    }
}
