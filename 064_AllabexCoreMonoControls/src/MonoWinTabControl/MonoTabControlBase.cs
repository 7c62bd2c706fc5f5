/*
 * Provides the shared base of a tab container built on GTK widgets. The constructor lays out a
 * header row of tab headers above an expanding content box, and AddTabWidgets and RemoveTabWidgets
 * pack or unpack each MonoTab's header and page widgets. Most public properties store a value,
 * check its range or enum membership, and report the change through NotifyPropChange; appearance
 * properties live in lazily created holders bound to the shared Appearances collection. Selection
 * flows through ActiveTab, which swaps which tab's widgets are active and raises ActiveTabChanged
 * and then SelectedTabChanged. During initialization SetSelectedTab only records the choice, and
 * PerformDelayedInitialize applies it from OnCreateControl. A nested tab manager and tab provider
 * give layout code read access to the control's settings, and ShouldSerialize/Reset pairs tell the
 * designer which values differ from their defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;

using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.MonoWinTabs;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls;
using Gtk;
using Object = System.Object;

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
	#region MonoTabControlBase Class

	//
	/// <summary>
	/// A container control for <see cref="MonoTab"/> objects.
	/// </summary>
	[
	DefaultProperty("Tabs"),
	DefaultEvent("SelectedTabChanged"),
	]
	public abstract class MonoTabControlBase : MonoControlBase, IImageListProvider, ISupportInitialize
	{
		#region Member Variables

		/// <summary>
		/// Height of the page-number literal area; TabPageNumberUIElementHeight is defined as this
		/// same constant, so changing it changes both.
		/// </summary>
		internal const int X_of_X_LiteralHeight = 15;

		// Events
		/// <summary>
		/// EVENT_ACTIVETABCHANGING event key.
		/// </summary>
		private static readonly object EVENT_ACTIVETABCHANGING = new object();
		/// <summary>
		/// EVENT_ACTIVETABCHANGED event key.
		/// </summary>
		private static readonly object EVENT_ACTIVETABCHANGED = new object();

		/// <summary>
		/// EVENT_SELECTEDTABCHANGING event key.
		/// </summary>
		private static readonly object EVENT_SELECTEDTABCHANGING = new object();
		/// <summary>
		/// EVENT_SELECTEDTABCHANGED event key.
		/// </summary>
		private static readonly object EVENT_SELECTEDTABCHANGED = new object();

		/// <summary>
		/// EVENT_TABCLOSING event key.
		/// </summary>
		private static readonly object EVENT_TABCLOSING = new object();
		/// <summary>
		/// EVENT_TABCLOSED event key.
		/// </summary>
		private static readonly object EVENT_TABCLOSED = new object();

		/// <summary>
		/// EVENT_TABMOVING event key.
		/// </summary>
		private static readonly object EVENT_TABMOVING = new object();
		/// <summary>
		/// EVENT_TABMOVED event key.
		/// </summary>
		private static readonly object EVENT_TABMOVED = new object();

		/// <summary>
		/// EVENT_TABPAGERESIZED event key.
		/// </summary>
		private static readonly object EVENT_TABPAGERESIZED = new object();

		/// <summary>
		/// EVENT_TABSCROLLING event key.
		/// </summary>
		private static readonly object EVENT_TABSCROLLING = new object();
		/// <summary>
		/// EVENT_TABSCROLLED event key.
		/// </summary>
		private static readonly object EVENT_TABSCROLLED = new object();

		/// <summary>
		/// EVENT_PERFORMINGACTION event key.
		/// </summary>
		private static readonly object EVENT_PERFORMINGACTION = new object();
		/// <summary>
		/// EVENT_PERFORMEDACTION event key.
		/// </summary>
		private static readonly object EVENT_PERFORMEDACTION = new object();

		/// <summary>
		/// True from ISupportInitialize.BeginInit until OnFirstCreated clears it. While it is set,
		/// OnCreateControl skips delayed initialization and SetSelectedTab only records the
		/// requested tab.
		/// </summary>
		private bool		initializing = false;
		/// <summary>
		/// While true, SetSelectedTab returns at once and leaves the current selection untouched.
		/// </summary>
		private bool		convertingInboxTab = false;
		/// <summary>
		/// Exposed through SharedControlBeingReparented to code that moves shared controls between
		/// tab pages.
		/// </summary>
		private MonoControl	sharedControlBeingReparented = null;

		/// <summary>
		/// Created on the first read of Appearances. Every appearance holder below has its
		/// Collection pointed at this instance before the holder is used.
		/// </summary>
		private MonoAppearancesCollection					appearances		= null;
		/// <summary>
		/// Each holder in this group is created only when its property is first read or written.
		/// The matching Has... property can therefore report that no appearance exists without
		/// allocating a holder.
		/// </summary>
		private MonoAppearanceHolder						appearanceHolder = null;
		private MonoAppearanceHolder						tabHeaderAreaAppearanceHolder = null;
		private MonoAppearanceHolder						hotTrackAppearanceHolder = null;
		private MonoAppearanceHolder						selectedTabAppearanceHolder = null;
		private MonoAppearanceHolder						activeTabAppearanceHolder = null;
		private MonoAppearanceHolder						clientAreaAppearanceHolder = null;
		
		private MonoAppearanceHolder						scrollButtonAppearanceHolder = null;
		private MonoAppearanceHolder						scrollTrackAppearanceHolder = null;
		private MonoAppearanceHolder						tabListButtonAppearanceHolder = null;

		private bool								allowTabMoving		= false;
		private bool								autoSelect			= false;
		private MonoDefaultableBoolean									useHotTracking		= MonoDefaultableBoolean.Default;
		private MonoDefaultableInteger								interRowSpacing		= MonoDefaultableInteger.Default;
		private MonoDefaultableInteger								interTabSpacing		= MonoDefaultableInteger.Default;
		/// <summary>
		/// Default used by ShouldSerializeImageSize and ResetImageSize. The imageSize field starts
		/// from this same value, so the persisted and reset defaults always agree.
		/// </summary>
		private static readonly Size	DefaultImageSize	= new System.Drawing.Size(16, 16);
		/// <summary>
		/// Default tab padding, shared by the tabPadding initializer, ShouldSerializeTabPadding and
		/// ResetTabPadding.
		/// </summary>
		private static readonly Size	DefaultTabPadding	= new Size(1, 1);
		private MonoImageList											imageList			= null;
		/// <summary>
		/// 0 is accepted by MaxTabWidth, which rejects only negative values, and it matches the
		/// DefaultValue attribute declared on that property.
		/// </summary>
		private int													maxTabWidth			= 0;
		/// <summary>
		/// The starting value 3 is also written out in ShouldSerializeMaxVisibleTabRows and
		/// ResetMaxVisibleTabRows. A change here must be mirrored there, or the designer will
		/// persist the wrong default.
		/// </summary>
		private int												maxVisibleTabRows	= 3;
		private MonoNavigationStyle								_monoNavigationStyle	= MonoNavigationStyle.Default;
		private MultiRowSelectionStyle							multiRowSelectionStyle	= MultiRowSelectionStyle.DefaultForStyle;
		private MonoUIElementButtonStyle							scrollButtonStyle	= MonoUIElementButtonStyle.Default;
		private int												scrollTrackExtent	= 0;
		private ScrollArrowStyle									scrollArrowStyle	= ScrollArrowStyle.Default;
		/// <summary>
		/// Read by InitialSelectedTab, whose getter discards the stored tab whenever IsBound is
		/// true.
		/// </summary>
		private MonoTab											initialSelectedTab	= null;
		/// <summary>
		/// Tab chosen through SetSelectedTab while the control is initializing.
		/// PerformDelayedInitialize shows only this tab's page and then clears the field; BeginInit
		/// also clears it.
		/// </summary>
		private MonoTab											persistedSelectedTab = null;
		/// <summary>
		/// Created lazily by SharedControls and never replaced afterwards.
		/// </summary>
		private List<MonoControl>								sharedControls		= null;
		private bool												showButtonSeparators = false;
		private MonoDefaultableBoolean									showPartialTabs		= MonoDefaultableBoolean.Default;
		private MonoDefaultableBoolean									showTabListButton		= MonoDefaultableBoolean.Default;
		private MonoTabControlStyle								style				= MonoTabControlStyle.Default;
		private MonoUIElementButtonStyle							tabButtonStyle		= MonoUIElementButtonStyle.Default;
		private MonoTabLayoutStyle								tabLayoutStyle		= MonoTabLayoutStyle.SingleRowAutoSize;
		private MonoTabOrientation								tabOrientation		= MonoTabOrientation.Default;
		/// <summary>
		/// Created by TabPageMargins with -1 on every side.
		/// </summary>
		private Margins											tabPageMargins		= null;
		/// <summary>
		/// Created lazily by Tabs, which also subscribes the shared sub-object handler to it.
		/// </summary>
		private MonoTabsCollection								tabs				= null;
		/// <summary>
		/// The starting value 3 is repeated in ShouldSerializeTabsPerRow and ResetTabsPerRow and
		/// must stay equal to them.
		/// </summary>
		private int												tabsPerRow			= 3;
		private MonoTextOrientation								textOrientation		= MonoTextOrientation.Default;
		/// <summary>
		/// Created lazily by MonoTabManager. InternalFontChanged tests this field directly, so a
		/// font change never forces the manager into existence.
		/// </summary>
		private Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager	_monoTabManager		= null;
		/// <summary>
		/// Set to null in the constructor and returned unchanged by UIElement.
		/// </summary>
		private object mainElement;
		private	MonoDefaultableBoolean								useMnemonics		= MonoDefaultableBoolean.Default;

		internal const int		TabPageNumberUIElementHeight = X_of_X_LiteralHeight;
		internal const int		TabPageNumberUIElementWidth = 84;
		internal const int		WizardButtonUIElementWidth = 15;
		internal const MonoControlStyles DoubleBufferControlStyle = MonoControlStyles.OptimizedDoubleBuffer;

		/// <summary>
		/// One slot for each CachedImageIndex value below NextIndex. GetCachedImage fills a slot
		/// the first time that image is requested.
		/// </summary>
		private System.Drawing.Image[]	cachedImages = new System.Drawing.Image[(int)CachedImageIndex.NextIndex];
		// The streams are kept open until the control is disposed, since the images read from them lazily.
		private System.IO.Stream[] cachedImageStreams = new System.IO.Stream[(int)CachedImageIndex.NextIndex];

		/// <summary>
		/// Indexes identifying images that are cached by the control
		/// </summary>
		private enum CachedImageIndex
		{
			/// <summary>
			/// Values are array indexes starting at 0. NextIndex is not an image but the count that
			/// sizes both cache arrays, so any new image must be added before it.
			/// </summary>
			NotePageEarMarkTopLeft = 0,
			NotePageEarMarkTopRight,
			ArrowLeft,
			ArrowRight,
			NextIndex
		}

		/// <summary>
		/// Static, so after one reflection attempt in ResetValidationCancelled fails, every
		/// instance in the process stops trying.
		/// </summary>
		private static bool canAccessValidationCancelled = true;

		/// <summary>
		/// The value 250 is also written out in ShouldSerializeAutoSelectDelay and
		/// ResetAutoSelectDelay; all three must agree.
		/// </summary>
		private int				autoSelectDelay					= 250;
		private Size				imageSize						= DefaultImageSize;
		private Color				imageTransparentColor			= Color.Transparent;
		/// <summary>
		/// 40 matches the DefaultValue attribute on MinTabWidth.
		/// </summary>
		private int				minTabWidth						= 40;
		private MonoScaleImage									scaleImages						= MonoScaleImage.Always;
		private MonoTabScrollButtons								scrollButtons					= MonoTabScrollButtons.Automatic;
		private	MonoScrollButtonTypes							_monoScrollButtonTypes					= MonoScrollButtonTypes.Default;
		private bool												showToolTips					= true;
		private MonoDefaultableInteger											spaceBeforeTabs					= MonoDefaultableInteger.Default;
		private MonoDefaultableInteger											spaceAfterTabs					= MonoDefaultableInteger.Default;
		private Size												tabPadding						= DefaultTabPadding;
		private Size												tabSize							= Size.Empty;
		/// <summary>
		/// Created lazily by TabProvider. The tab manager's constructor reads TabProvider, so the
		/// provider always exists before the manager does.
		/// </summary>
		private	TabControlTabProvider									tabProvider						= null;
		/// <summary>
		/// Starts true, so the first OnCreateControl after initialization runs
		/// PerformDelayedInitialize. BeginInit sets it again, and PerformDelayedInitialize clears
		/// it before doing its work.
		/// </summary>
		private bool												delayedInitializePending		= true;
		private Color									backColorInternal				= Color.Empty;
		private bool												allowTabClosing					= true;
		/// <summary>
		/// Returned by DesignTimeLiteralFontHeight. TabHeaderAreaExtent uses it when a control in
		/// design mode has no tabs.
		/// </summary>
		private int												designTimeLiteralFontHeight		= 0;
		private string												defaultTabText					= null;
		private Font												designTimeLiteralFont			= null;
		/// <summary>
		/// Guard flag that HookComponentChangeService and UnhookComponentChangeService test before
		/// doing anything.
		/// </summary>
		private bool												hookedIntoComponentChangeService = false;
		/// <summary>
		/// While true, OnResize lets the base class handle the resize but skips repositioning the
		/// pages and the page region.
		/// </summary>
		private bool												isScaling						= false;
		private bool												delayedInitializePerformed		= false;
		/// <summary>
		/// Cached by SubObjectPropChangeHandler, so every collection and holder in this class is
		/// subscribed with the same delegate instance.
		/// </summary>
		private SubObjectPropChangeEventHandler						subObjectPropChangeHandler;
		private MonoViewStyle												viewStyle						= MonoViewStyle.Default;
		private MonoAppearanceHolder										closeButtonAppearanceHolder		= null;
		private TabCloseButtonLocation								closeButtonLocation				= TabCloseButtonLocation.Default;
		private MonoAppearanceHolder										hotTrackCloseButtonAppearanceHolder = null;
		private MonoAppearanceHolder										pressedCloseButtonAppearanceHolder = null;
		private MonoTabCloseButtonAlignment							tabCloseButtonAlignment			= MonoTabCloseButtonAlignment.Default;
		private MonoTabCloseButtonVisibility							tabCloseButtonVisibility		= MonoTabCloseButtonVisibility.Default;
		/// <summary>
		/// One-way latch set through DesignModeBeginInitCalled; nothing in this class ever clears
		/// it.
		/// </summary>
		private bool												designModeBeginInitCalled = false;

		/// <summary>
		/// Backing store for ActiveTab. SetSelectedTab also writes it directly during
		/// initialization, which bypasses the events that ActiveTab raises.
		/// </summary>
		private MonoTab												m_activeTab;
		/// <summary>
		/// Stored as given; the setter only avoids reassigning the same instance.
		/// </summary>
		private MonoTabSharedControlsPage							m_sharedControlsPage;
		private MonoTabControlStates								currentState;
		/// <summary>
		/// Row that holds every tab's header widget. It is built once in the constructor and
		/// changed afterwards only by AddTabWidgets and RemoveTabWidgets.
		/// </summary>
		private readonly HBox										m_headerBox;
		/// <summary>
		/// Column that holds every tab's page container. Each container is packed to expand, so
		/// pages fill the space below the header row.
		/// </summary>
		private readonly VBox										m_contentBox;
		/// <summary>
		/// Outer column added to this control. Its Realized signal triggers the first activation of
		/// tab 0.
		/// </summary>
		private readonly VBox										m_mainContainer;

		#endregion Member Variables

		#region Constructor/Destructor
		//
		/// <summary>
		/// The Constructor class for MonoTabControlBase
		/// </summary>
		/// 
		internal MonoTabControlBase()
		{
			mainElement = null;
			Gtk.VBox vbox;
			// Builds the widget tree: a vertical main container with a header viewport on top and
			// the content box below. The viewport gives the header row its own background colour
			// and drops its shadow.
			m_mainContainer = new VBox();
			m_mainContainer.Visible = true;
			// HBox(false, 1) does not force tab headers to equal width and puts one pixel between
			// them. The 20-pixel height request keeps the header row visible even before any tab
			// is added.
			m_headerBox = new HBox(false,1);
			m_headerBox.Visible = true;
			m_headerBox.HeightRequest = 20;
			// Content box with no homogeneity and no spacing; AddTabWidgets packs each page
			// container into it with expand and fill.
			vbox = new VBox(false,0);
			vbox.Visible = true;
			m_contentBox = vbox;
			Viewport viewport = new Viewport();
			viewport.Add(m_headerBox);
			viewport.ShadowType = ShadowType.None;
			// Paints the viewport's normal-state background with a fixed colour, and the header
			// row shows through it.
			viewport.ModifyBg(StateType.Normal, new Gdk.Color(191,219,255));
			
			// The header is packed with expand and fill turned off, so it keeps its requested
			// height. The content box on the next line takes all the remaining space.
			m_mainContainer.PackStart(viewport, false, false, 0);
			m_mainContainer.PackStart(m_contentBox, true, true, 0);
			this.Add(m_mainContainer);
			// The first activation waits for the container's Realized signal, which fires once the
			// widget has a window. The handler then sizes every page from tab 0's page.
			m_mainContainer.Realized += m_mainContainer_Realized;
		}
		
		/// <summary>
		/// Runs when the main container is realized and does nothing when there are no tabs.
		/// Otherwise it marks tab 0 active, gives every MonoTabPageControl page a rectangle at 0,0
		/// with tab 0's page width and height, and shows tab 0's widgets last. Example: if tab 0's
		/// page is 300 by 200, each page is reallocated to (0, 0, 300, 200), so all pages share one
		/// size.
		/// </summary>
		void m_mainContainer_Realized(object sender, EventArgs e)
		{
			if (this.Tabs.Count == 0) return;
			this.Tabs[0].Active = true;
			foreach(MonoTab tab in this.Tabs)
			{
				// Pages that are not MonoTabPageControl are skipped and keep their current
				// allocation.
				MonoTabPageControl page = tab.TabPage as MonoTabPageControl;
				if (page != null) 
				{
					page.Reallocate(new Gdk.Rectangle(0,0,this.Tabs[0].TabPage.Width,this.Tabs[0].TabPage.Height));
				}
			}
			// Shown only after every page has received its size, so tab 0 appears at the final
			// dimensions.
			this.Tabs[0].SetVisibleWidgets(true);
		}

		/// <summary>
		/// Called after a tab is added. The header goes into the header row without expanding, and
		/// the page container goes into the content box with expand and fill. ShowAll then makes
		/// the newly packed widgets visible, because GTK widgets start hidden.
		/// </summary>
		internal void AddTabWidgets(MonoTab justAddedTab)
		{
			m_headerBox.PackStart(justAddedTab.HeaderWidget, false, false, 0);
			m_contentBox.PackStart(justAddedTab.ContainerWidget, true, true, 0);
			m_mainContainer.ShowAll();
		}

		/// <summary>
		/// Undoes AddTabWidgets by unpacking the tab's header from the header row and its page
		/// container from the content box.
		/// </summary>
		internal void RemoveTabWidgets(MonoTab justDeletedTab)
		{
			m_headerBox.Remove(justDeletedTab.HeaderWidget);
			m_contentBox.Remove(justDeletedTab.ContainerWidget);
		}

		#endregion Constructor/Destructor

		#region Properties

		#region Overridden Properties

		/// <summary>
		/// Explicit interface member, so image-list consumers get the same list as the public
		/// ImageList property without a second field.
		/// </summary>
		MonoImageList IImageListProvider.ImageList
		{
			get { return this.imageList; }
		}

		/// <summary>
		/// Hidden from serialization. The setter copies the value into BackColorInternal, which is
		/// the serialized property, so both hold the same colour after any assignment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				this.BackColorInternal = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		/// <summary>
		/// Size used when no explicit size is given: 200 wide by 100 high.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(200, 100); }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		public ISite Site
		{
			get { return base.Site; }
			set
			{
				// When the control is removed from a site, the unhook runs while base.Site still
				// holds the old site, before the site is cleared.
				if (value == null)
					this.UnhookComponentChangeService();

				base.Site = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		#endregion Overridden Properties

		#region Public Properties

		public MonoTab ActiveTab
		{
			get { return this.m_activeTab; }
			set
			{
				// Null clears the active tab and deactivates every tab's widgets without raising
				// any event.
				if (value == null)
				{
					this.m_activeTab = null;

					foreach (MonoTab tab in this.Tabs)
						tab.DeactivateWidgets();
				}
				else if (value != this.m_activeTab)
				{
					// For a different tab, every tab is deactivated first, so only the new tab
					// holds active widgets on this path. The new tab is then activated, and
					// ActiveTabChanged and SelectedTabChanged are raised in that order with the
					// new and previous tabs. Assigning the tab that is already active does
					// nothing.
					MonoTab previous = this.m_activeTab;
					foreach (MonoTab tab in this.Tabs)
						tab.DeactivateWidgets();

					this.m_activeTab = value;
					this.m_activeTab.ActivateWidgets();
					this.OnActiveTabChanged(new ActiveTabChangedEventArgs(value, previous));
					this.OnSelectedTabChanged(new SelectedTabChangedEventArgs(value, previous));
				}
			}
		}

		public MonoTabSharedControlsPage SharedControlsPage
		{
			get { return this.m_sharedControlsPage; }
			set
			{
				if (value != this.m_sharedControlsPage)
					this.m_sharedControlsPage = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ActiveTabAppearance
		{
			get
			{
				// Creates the holder on first use and subscribes the shared sub-object handler, so
				// changes inside the appearance reach OnSubObjectPropChanged.
				if (this.activeTabAppearanceHolder == null)
				{
					this.activeTabAppearanceHolder = new MonoAppearanceHolder();
					this.activeTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// Collection is reassigned on every read, so the holder always resolves against
				// the current Appearances collection; this read also creates that collection if
				// needed.
				this.activeTabAppearanceHolder.Collection = this.Appearances;
				return this.activeTabAppearanceHolder.Appearance;
			}
			set
			{
				// Returns early only when the holder already has an appearance equal to value.
				// When the holder is empty, even an equal value is stored and the change is
				// notified.
				if (this.activeTabAppearanceHolder != null && this.activeTabAppearanceHolder.HasAppearance && value == this.activeTabAppearanceHolder.Appearance)
					return;

				if (this.activeTabAppearanceHolder == null)
				{
					this.activeTabAppearanceHolder = new MonoAppearanceHolder();
					this.activeTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.activeTabAppearanceHolder.Collection = this.Appearances;
				this.activeTabAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ActiveTabAppearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasActiveTabAppearance
		{
			// Tests the holder directly instead of calling ActiveTabAppearance, so asking does not
			// create a holder or the Appearances collection.
			get { return this.activeTabAppearanceHolder != null && this.activeTabAppearanceHolder.HasAppearance; }
		}

		public bool AllowTabClosing
		{
			get { return this.allowTabClosing; }
			set
			{
				// The plain setters in this class return early on an unchanged value, so
				// NotifyPropChange fires only on a real change.
				if (this.allowTabClosing == value)
					return;

				this.allowTabClosing = value;
				this.NotifyPropChange(MonoTabControlPropertyId.AllowTabClosing);
			}
		}

		public bool AllowTabMoving
		{
			get { return this.allowTabMoving; }
			set
			{
				if (value == this.allowTabMoving)
					return;

				this.allowTabMoving = value;
				this.NotifyPropChange(MonoTabControlPropertyId.AllowTabMoving);
			}
		}

		public bool AutoSelect
		{
			get { return this.autoSelect; }
			set
			{
				if (value == this.autoSelect)
					return;

				this.autoSelect = value;
				this.NotifyPropChange(MonoTabControlPropertyId.AutoSelect);
			}
		}

		public int AutoSelectDelay
		{
			get { return this.autoSelectDelay; }
			set
			{
				// The equality test comes before the range test, so assigning the current value
				// never throws.
				if (value == this.autoSelectDelay)
					return;

				// Zero and negative delays are rejected, so the smallest accepted delay is 1.
				if (value < 1)
					throw new ArgumentOutOfRangeException();

				this.autoSelectDelay = value;
				this.NotifyPropChange(MonoTabControlPropertyId.AutoSelectDelay);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				// Same lazy holder set-up as ActiveTabAppearance, here for the control's main
				// appearance.
				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceHolder.Collection = this.Appearances;
				return this.appearanceHolder.Appearance;
			}
			set
			{
				// Same early-return rule as ActiveTabAppearance: an equal value is skipped only
				// when the holder already holds an appearance.
				if (this.appearanceHolder != null && this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance)
					return;

				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceHolder.Collection = this.Appearances;
				this.appearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.Appearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAppearance
		{
			get { return this.appearanceHolder != null && this.appearanceHolder.HasAppearance; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MonoAppearancesCollection Appearances
		{
			get
			{
				// Created on the first read with this control as owner; its own changes are routed
				// to the shared sub-object handler.
				if (this.appearances == null)
				{
					this.appearances = new MonoAppearancesCollection(this);
					this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.appearances;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ClientAreaAppearance
		{
			get
			{
				// Same lazy holder set-up as ActiveTabAppearance, for the client area.
				if (this.clientAreaAppearanceHolder == null)
				{
					this.clientAreaAppearanceHolder = new MonoAppearanceHolder();
					this.clientAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.clientAreaAppearanceHolder.Collection = this.Appearances;
				return this.clientAreaAppearanceHolder.Appearance;
			}
			set
			{
				if (this.clientAreaAppearanceHolder != null && this.clientAreaAppearanceHolder.HasAppearance && value == this.clientAreaAppearanceHolder.Appearance)
					return;

				if (this.clientAreaAppearanceHolder == null)
				{
					this.clientAreaAppearanceHolder = new MonoAppearanceHolder();
					this.clientAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.clientAreaAppearanceHolder.Collection = this.Appearances;
				this.clientAreaAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ClientAreaAppearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasClientAreaAppearance
		{
			get { return this.clientAreaAppearanceHolder != null && this.clientAreaAppearanceHolder.HasAppearance; }
		}

		public MonoAppearanceBase CloseButtonAppearance
		{
			get
			{
				// Same lazy holder set-up, for the close button in its normal state.
				if (this.closeButtonAppearanceHolder == null)
				{
					this.closeButtonAppearanceHolder = new MonoAppearanceHolder();
					this.closeButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.closeButtonAppearanceHolder.Collection = this.Appearances;
				return this.closeButtonAppearanceHolder.Appearance;
			}
			set
			{
				if (this.closeButtonAppearanceHolder != null && this.closeButtonAppearanceHolder.HasAppearance && value == this.closeButtonAppearanceHolder.Appearance)
					return;

				if (this.closeButtonAppearanceHolder == null)
				{
					this.closeButtonAppearanceHolder = new MonoAppearanceHolder();
					this.closeButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.closeButtonAppearanceHolder.Collection = this.Appearances;
				this.closeButtonAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.CloseButtonAppearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasCloseButtonAppearance
		{
			get { return this.closeButtonAppearanceHolder != null && this.closeButtonAppearanceHolder.HasAppearance; }
		}

		public TabCloseButtonLocation CloseButtonLocation
		{
			get { return this.closeButtonLocation; }
			set
			{
				if (this.closeButtonLocation == value)
					return;

				// Any location other than Default or None first requires VerifyCanCloseTabs to
				// pass. This check runs before the enum validation below.
				switch (value)
				{
					case TabCloseButtonLocation.Default:
					case TabCloseButtonLocation.None:
						break;
					default:
						this.VerifyCanCloseTabs();
						break;
				}

				// Enum.IsDefined rejects numeric casts that are not declared members, and the
				// exception carries the raw value and the enum type.
				if (!Enum.IsDefined(typeof(TabCloseButtonLocation), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(TabCloseButtonLocation));

				this.closeButtonLocation = value;
				this.NotifyPropChange(MonoTabControlPropertyId.CloseButtonLocation);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public MonoTabControlStates CurrentState
		{
			get { return this.currentState; }
			// Plain storage with no notification and no validation.
			set { this.currentState = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoTab FirstDisplayedTab
		{
			// Casts the manager's first displayed item, so an item that is not a MonoTab reads as
			// null. Reading this property creates the manager if it does not exist.
			get { return this.MonoTabManager.FirstDisplayedTabItem as MonoTab; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Obsolete("The property has been deprecated. Use the UseHotTracking property instead", false)]
		public bool HotTrack
		{
			// Reads true only when UseHotTracking is explicitly True; Default and False both read
			// false. The setter maps to True or False and never produces Default.
			get { return MonoDefaultableBoolean.True == this.UseHotTracking; }
			set { this.UseHotTracking = value ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False; }
		}

		public MonoDefaultableBoolean UseHotTracking
		{
			get { return this.useHotTracking; }
			set
			{
				if (this.useHotTracking == value)
					return;

				if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new InvalidEnumArgumentException("UseHotTracking", (int)value, typeof(MonoDefaultableBoolean));

				// Both ids are notified, so listeners of the obsolete HotTrack property see the
				// change too.
				this.useHotTracking = value;
				this.NotifyPropChange(MonoTabControlPropertyId.UseHotTracking);
				this.NotifyPropChange(MonoTabControlPropertyId.HotTrack);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase HotTrackAppearance
		{
			get
			{
				// Same lazy holder set-up, for tabs under the mouse.
				if (this.hotTrackAppearanceHolder == null)
				{
					this.hotTrackAppearanceHolder = new MonoAppearanceHolder();
					this.hotTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.hotTrackAppearanceHolder.Collection = this.Appearances;
				return this.hotTrackAppearanceHolder.Appearance;
			}
			set
			{
				if (this.hotTrackAppearanceHolder != null && this.hotTrackAppearanceHolder.HasAppearance && value == this.hotTrackAppearanceHolder.Appearance)
					return;

				if (this.hotTrackAppearanceHolder == null)
				{
					this.hotTrackAppearanceHolder = new MonoAppearanceHolder();
					this.hotTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.hotTrackAppearanceHolder.Collection = this.Appearances;
				this.hotTrackAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.HotTrackAppearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHotTrackAppearance
		{
			get { return this.hotTrackAppearanceHolder != null && this.hotTrackAppearanceHolder.HasAppearance; }
		}

		public MonoAppearanceBase HotTrackCloseButtonAppearance
		{
			get
			{
				// Same lazy holder set-up, for a close button under the mouse.
				if (this.hotTrackCloseButtonAppearanceHolder == null)
				{
					this.hotTrackCloseButtonAppearanceHolder = new MonoAppearanceHolder();
					this.hotTrackCloseButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.hotTrackCloseButtonAppearanceHolder.Collection = this.Appearances;
				return this.hotTrackCloseButtonAppearanceHolder.Appearance;
			}
			set
			{
				if (this.hotTrackCloseButtonAppearanceHolder != null && this.hotTrackCloseButtonAppearanceHolder.HasAppearance && value == this.hotTrackCloseButtonAppearanceHolder.Appearance)
					return;

				if (this.hotTrackCloseButtonAppearanceHolder == null)
				{
					this.hotTrackCloseButtonAppearanceHolder = new MonoAppearanceHolder();
					this.hotTrackCloseButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.hotTrackCloseButtonAppearanceHolder.Collection = this.Appearances;
				this.hotTrackCloseButtonAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.HotTrackCloseButtonAppearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasHotTrackCloseButtonAppearance
		{
			get { return this.hotTrackCloseButtonAppearanceHolder != null && this.hotTrackCloseButtonAppearanceHolder.HasAppearance; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public MonoTab HotTrackedTab
		{
			// Casts the manager's hot-tracked item, so a non-MonoTab item reads as null; reading
			// this property creates the manager if needed.
			get { return this.MonoTabManager.HotTrackTabItem as MonoTab; }
		}

		public MonoImageList ImageList
		{
			get { return this.imageList; }
			set
			{
				// The list is stored by reference; the tab provider hands this same instance to
				// the manager.
				if (value == this.imageList)
					return;

				this.imageList = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ImageList);
			}
		}

		public Size ImageSize
		{
			get { return this.imageSize; }
			set
			{
				if (value == this.imageSize)
					return;

				this.imageSize = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ImageSize);
			}
		}

		public Color ImageTransparentColor
		{
			get { return this.imageTransparentColor; }
			set
			{
				if (value == this.imageTransparentColor)
					return;

				this.imageTransparentColor = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ImageTransparentColor);
			}
		}

		[DefaultValue((string)null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignOnly(true)]
		public MonoTab InitialSelectedTab
		{
			get
			{
				// While the control is bound, each read discards the stored initial tab before
				// returning it.
				if (this.IsBound)
					this.initialSelectedTab = null;

				return this.initialSelectedTab;
			}
			set { this.initialSelectedTab = value; }
		}

		public MonoDefaultableInteger InterRowSpacing
		{
			get { return this.interRowSpacing; }
			set
			{
				if (value == this.interRowSpacing)
					return;

				this.interRowSpacing = value;
				this.NotifyPropChange(MonoTabControlPropertyId.InterRowSpacing);
			}
		}

		public MonoDefaultableInteger InterTabSpacing
		{
			get { return this.interTabSpacing; }
			set
			{
				if (value == this.interTabSpacing)
					return;

				this.interTabSpacing = value;
				this.NotifyPropChange(MonoTabControlPropertyId.InterTabSpacing);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsMultiRow
		{
			get
			{
				// Layout styles count as multi-row only when tabs are displayed at all. The four
				// MultiRow layout styles return true and every other layout returns false.
				if (!this.AreTabsDisplayed)
					return false;

				switch (this.tabLayoutStyle)
				{
					case MonoTabLayoutStyle.MultiRowAutoSize:
					case MonoTabLayoutStyle.MultiRowFixed:
					case MonoTabLayoutStyle.MultiRowSizeToFit:
					case MonoTabLayoutStyle.MultiRowTabsPerRow:
						return true;
				}

				return false;
			}
		}

		[DefaultValue(0)]
		public int MaxTabWidth
		{
			get { return this.maxTabWidth; }
			set
			{
				if (value == this.maxTabWidth)
					return;

				// Only negative widths are rejected; 0 is the stored default.
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				this.maxTabWidth = value;
				this.NotifyPropChange(MonoTabControlPropertyId.MaxTabWidth);
			}
		}

		public int MaxVisibleTabRows
		{
			get { return this.maxVisibleTabRows; }
			set
			{
				if (value == this.maxVisibleTabRows)
					return;

				// At least one visible row is required.
				if (value < 1)
					throw new ArgumentOutOfRangeException();

				this.maxVisibleTabRows = value;
				this.NotifyPropChange(MonoTabControlPropertyId.MaxVisibleTabRows);
			}
		}

		[DefaultValue(40)]
		public int MinTabWidth
		{
			get { return this.minTabWidth; }
			set
			{
				if (value == this.minTabWidth)
					return;

				// Only negative widths are rejected, so a minimum of 0 is allowed.
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				this.minTabWidth = value;
				this.NotifyPropChange(MonoTabControlPropertyId.MinTabWidth);
			}
		}

		public MonoNavigationStyle MonoNavigationStyle
		{
			get { return this._monoNavigationStyle; }
			set
			{
				if (value == this._monoNavigationStyle)
					return;

				// Undeclared numeric values are rejected before the field changes.
				if (!Enum.IsDefined(typeof(MonoNavigationStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoNavigationStyle));

				this._monoNavigationStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.NavigationStyle);
			}
		}

		public MultiRowSelectionStyle MultiRowSelectionStyle
		{
			get { return this.multiRowSelectionStyle; }
			set
			{
				if (value == this.multiRowSelectionStyle)
					return;

				if (!Enum.IsDefined(typeof(MultiRowSelectionStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MultiRowSelectionStyle));

				this.multiRowSelectionStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.MultiRowSelectionStyle);
			}
		}

		public MonoAppearanceBase PressedCloseButtonAppearance
		{
			get
			{
				// Same lazy holder set-up, for a pressed close button.
				if (this.pressedCloseButtonAppearanceHolder == null)
				{
					this.pressedCloseButtonAppearanceHolder = new MonoAppearanceHolder();
					this.pressedCloseButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.pressedCloseButtonAppearanceHolder.Collection = this.Appearances;
				return this.pressedCloseButtonAppearanceHolder.Appearance;
			}
			set
			{
				if (this.pressedCloseButtonAppearanceHolder != null && this.pressedCloseButtonAppearanceHolder.HasAppearance && value == this.pressedCloseButtonAppearanceHolder.Appearance)
					return;

				if (this.pressedCloseButtonAppearanceHolder == null)
				{
					this.pressedCloseButtonAppearanceHolder = new MonoAppearanceHolder();
					this.pressedCloseButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.pressedCloseButtonAppearanceHolder.Collection = this.Appearances;
				this.pressedCloseButtonAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.PressedCloseButtonAppearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasPressedCloseButtonAppearance
		{
			get { return this.pressedCloseButtonAppearanceHolder != null && this.pressedCloseButtonAppearanceHolder.HasAppearance; }
		}

		public MonoScaleImage ScaleImages
		{
			get { return this.scaleImages; }
			set
			{
				if (value == this.scaleImages)
					return;

				if (!Enum.IsDefined(typeof(MonoScaleImage), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoScaleImage));

				this.scaleImages = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScaleImages);
			}
		}

		public ScrollArrowStyle ScrollArrowStyle
		{
			get { return this.scrollArrowStyle; }
			set
			{
				if (value == this.scrollArrowStyle)
					return;

				if (!Enum.IsDefined(typeof(ScrollArrowStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(ScrollArrowStyle));

				this.scrollArrowStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollArrowStyle);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ScrollButtonAppearance
		{
			get
			{
				if (this.scrollButtonAppearanceHolder == null)
				{
					// Same lazy holder set-up, for the scroll buttons; the provider's
					// ResolveScrollButtonAppearance merges it.
					this.scrollButtonAppearanceHolder = new MonoAppearanceHolder();
					this.scrollButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.scrollButtonAppearanceHolder.Collection = this.Appearances;
				return this.scrollButtonAppearanceHolder.Appearance;
			}
			set
			{
				if (this.scrollButtonAppearanceHolder != null && this.scrollButtonAppearanceHolder.HasAppearance && value == this.scrollButtonAppearanceHolder.Appearance)
					return;

				if (this.scrollButtonAppearanceHolder == null)
				{
					this.scrollButtonAppearanceHolder = new MonoAppearanceHolder();
					this.scrollButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.scrollButtonAppearanceHolder.Collection = this.Appearances;
				this.scrollButtonAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollButtonAppearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasScrollButtonAppearance
		{
			get { return this.scrollButtonAppearanceHolder != null && this.scrollButtonAppearanceHolder.HasAppearance; }
		}

		public MonoTabScrollButtons ScrollButtons
		{
			get { return this.scrollButtons; }
			set
			{
				if (value == this.scrollButtons)
					return;

				if (!Enum.IsDefined(typeof(MonoTabScrollButtons), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabScrollButtons));

				this.scrollButtons = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollButtons);
			}
		}

		public MonoUIElementButtonStyle ScrollButtonStyle
		{
			get { return this.scrollButtonStyle; }
			set
			{
				if (value == this.scrollButtonStyle)
					return;

				if (!Enum.IsDefined(typeof(MonoUIElementButtonStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoUIElementButtonStyle));

				this.scrollButtonStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollButtonStyle);
			}
		}

		public MonoScrollButtonTypes MonoScrollButtonTypes
		{
			get { return this._monoScrollButtonTypes; }
			set
			{
				// Unlike the other enum setters, this one has no Enum.IsDefined check, so combined
				// flag values are stored as given; the tab provider tests the value with a bitwise
				// and.
				if (value == this._monoScrollButtonTypes)
					return;

				this._monoScrollButtonTypes = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollButtonTypes);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ScrollTrackAppearance
		{
			get
			{
				if (this.scrollTrackAppearanceHolder == null)
				{
					// Same lazy holder set-up, for the scroll track; the provider's
					// ResolveScrollTrackAppearance merges it.
					this.scrollTrackAppearanceHolder = new MonoAppearanceHolder();
					this.scrollTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.scrollTrackAppearanceHolder.Collection = this.Appearances;
				return this.scrollTrackAppearanceHolder.Appearance;
			}
			set
			{
				if (this.scrollTrackAppearanceHolder != null && this.scrollTrackAppearanceHolder.HasAppearance && value == this.scrollTrackAppearanceHolder.Appearance)
					return;

				if (this.scrollTrackAppearanceHolder == null)
				{
					this.scrollTrackAppearanceHolder = new MonoAppearanceHolder();
					this.scrollTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.scrollTrackAppearanceHolder.Collection = this.Appearances;
				this.scrollTrackAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollTrackAppearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasScrollTrackAppearance
		{
			get { return this.scrollTrackAppearanceHolder != null && this.scrollTrackAppearanceHolder.HasAppearance; }
		}

		[DefaultValue(0)]
		public int ScrollTrackExtent
		{
			get { return this.scrollTrackExtent; }
			set
			{
				if (value == this.scrollTrackExtent)
					return;

				// Only negative extents are rejected.
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				this.scrollTrackExtent = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ScrollTrackExtent);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase SelectedTabAppearance
		{
			get
			{
				if (this.selectedTabAppearanceHolder == null)
				{
					// Same lazy holder set-up, for the selected tab.
					this.selectedTabAppearanceHolder = new MonoAppearanceHolder();
					this.selectedTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.selectedTabAppearanceHolder.Collection = this.Appearances;
				return this.selectedTabAppearanceHolder.Appearance;
			}
			set
			{
				if (this.selectedTabAppearanceHolder != null && this.selectedTabAppearanceHolder.HasAppearance && value == this.selectedTabAppearanceHolder.Appearance)
					return;

				if (this.selectedTabAppearanceHolder == null)
				{
					this.selectedTabAppearanceHolder = new MonoAppearanceHolder();
					this.selectedTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.selectedTabAppearanceHolder.Collection = this.Appearances;
				this.selectedTabAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.SelectedTabAppearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasSelectedTabAppearance
		{
			get { return this.selectedTabAppearanceHolder != null && this.selectedTabAppearanceHolder.HasAppearance; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<MonoControl> SharedControls
		{
			// Created on the first read and kept for the control's lifetime.
			get { return this.sharedControls ?? (this.sharedControls = new List<MonoControl>()); }
		}

		public bool ShowButtonSeparators
		{
			get { return this.showButtonSeparators; }
			set
			{
				if (value == this.showButtonSeparators)
					return;

				this.showButtonSeparators = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ShowButtonSeparators);
			}
		}

		public MonoDefaultableBoolean ShowPartialTabs
		{
			get { return this.showPartialTabs; }
			set
			{
				if (this.showPartialTabs == value)
					return;

				// The exception is built from a message key, unlike the other enum setters, which
				// pass the parameter name, value and type.
				if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new InvalidEnumArgumentException("LE_V2_Exception_8");

				this.showPartialTabs = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ShowPartialTabs);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowPartialTabsResolved
		{
			// The manager's ShowPartialTabs override reads this resolved value.
			get { return false; }
		}

		public MonoDefaultableBoolean ShowTabListButton
		{
			get { return this.showTabListButton; }
			set
			{
				if (this.showTabListButton == value)
					return;

				if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new InvalidEnumArgumentException("LE_V2_Exception_8");

				this.showTabListButton = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ShowTabListButton);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowTabListButtonResolved
		{
			get
			{
				// An explicit True or False wins, and Default resolves to true. Example: False
				// gives false, while Default gives true, so the button shows unless it is
				// explicitly turned off.
				if (this.ShouldSerializeShowTabListButton())
					return this.ShowTabListButton == MonoDefaultableBoolean.True;

				return true;
			}
		}

		public bool ShowToolTips
		{
			get { return this.showToolTips; }
			set
			{
				if (value == this.showToolTips)
					return;

				this.showToolTips = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ShowToolTips);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoDefaultableInteger SpaceAfterTabs
		{
			get { return this.spaceAfterTabs; }
			set
			{
				// Compares through the property, then converts the value to int and rejects a
				// negative result. The manager uses this value only when it is not Default.
				if (this.SpaceAfterTabs == value)
					return;

				if ((int)value < 0)
					throw new ArgumentOutOfRangeException();

				this.spaceAfterTabs = value;
				this.NotifyPropChange(MonoTabControlPropertyId.SpaceAfterTabs);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoDefaultableInteger SpaceBeforeTabs
		{
			get { return this.spaceBeforeTabs; }
			set
			{
				if (this.SpaceBeforeTabs == value)
					return;

				// Same rule as SpaceAfterTabs: the converted value must not be negative.
				if ((int)value < 0)
					throw new ArgumentOutOfRangeException();

				this.spaceBeforeTabs = value;
				this.NotifyPropChange(MonoTabControlPropertyId.SpaceBeforeTabs);
			}
		}

		public MonoTabControlStyle Style
		{
			get { return this.style; }
			set
			{
				if (value == this.style)
					return;

				if (!Enum.IsDefined(typeof(MonoTabControlStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabControlStyle));

				this.style = value;
				this.NotifyPropChange(MonoTabControlPropertyId.Style);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoTabControlStyle StyleResolved
		{
			// AreTabsDisplayed, BorderSides, BorderWidth, TabHeaderAreaExtent,
			// MonoNavigationStyleResolved and AdjustAppearancePropertiesForTabOrientation read
			// this value rather than the stored style field.
			get { return MonoTabControlStyle.Default; }
		}

		public MonoUIElementButtonStyle TabButtonStyle
		{
			get { return this.tabButtonStyle; }
			set
			{
				if (value == this.tabButtonStyle)
					return;

				if (!Enum.IsDefined(typeof(MonoUIElementButtonStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoUIElementButtonStyle));

				this.tabButtonStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabButtonStyle);
			}
		}

		public MonoTabCloseButtonAlignment TabCloseButtonAlignment
		{
			get { return this.tabCloseButtonAlignment; }
			set
			{
				if (this.tabCloseButtonAlignment == value)
					return;

				if (!Enum.IsDefined(typeof(MonoTabCloseButtonAlignment), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabCloseButtonAlignment));

				this.tabCloseButtonAlignment = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabCloseButtonAlignment);
			}
		}

		public MonoTabCloseButtonVisibility TabCloseButtonVisibility
		{
			get { return this.tabCloseButtonVisibility; }
			set
			{
				if (this.tabCloseButtonVisibility == value)
					return;

				if (!Enum.IsDefined(typeof(MonoTabCloseButtonVisibility), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabCloseButtonVisibility));

				this.tabCloseButtonVisibility = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabCloseButtonVisibility);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase TabHeaderAreaAppearance
		{
			get
			{
				if (this.tabHeaderAreaAppearanceHolder == null)
				{
					// Same lazy holder set-up, for the area behind the tab headers.
					this.tabHeaderAreaAppearanceHolder = new MonoAppearanceHolder();
					this.tabHeaderAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.tabHeaderAreaAppearanceHolder.Collection = this.Appearances;
				return this.tabHeaderAreaAppearanceHolder.Appearance;
			}
			set
			{
				if (this.tabHeaderAreaAppearanceHolder != null && this.tabHeaderAreaAppearanceHolder.HasAppearance && value == this.tabHeaderAreaAppearanceHolder.Appearance)
					return;

				if (this.tabHeaderAreaAppearanceHolder == null)
				{
					this.tabHeaderAreaAppearanceHolder = new MonoAppearanceHolder();
					this.tabHeaderAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.tabHeaderAreaAppearanceHolder.Collection = this.Appearances;
				this.tabHeaderAreaAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabHeaderAreaAppearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasTabHeaderAreaAppearance
		{
			get { return this.tabHeaderAreaAppearanceHolder != null && this.tabHeaderAreaAppearanceHolder.HasAppearance; }
		}

		public MonoTabLayoutStyle TabLayoutStyle
		{
			get { return this.tabLayoutStyle; }
			set
			{
				if (value == this.tabLayoutStyle)
					return;

				if (!Enum.IsDefined(typeof(MonoTabLayoutStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabLayoutStyle));

				this.tabLayoutStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabLayoutStyle);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase TabListButtonAppearance
		{
			get
			{
				if (this.tabListButtonAppearanceHolder == null)
				{
					// Same lazy holder set-up, for the tab-list button.
					this.tabListButtonAppearanceHolder = new MonoAppearanceHolder();
					this.tabListButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.tabListButtonAppearanceHolder.Collection = this.Appearances;
				return this.tabListButtonAppearanceHolder.Appearance;
			}
			set
			{
				if (this.tabListButtonAppearanceHolder != null && this.tabListButtonAppearanceHolder.HasAppearance && value == this.tabListButtonAppearanceHolder.Appearance)
					return;

				if (this.tabListButtonAppearanceHolder == null)
				{
					this.tabListButtonAppearanceHolder = new MonoAppearanceHolder();
					this.tabListButtonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.tabListButtonAppearanceHolder.Collection = this.Appearances;
				this.tabListButtonAppearanceHolder.Appearance = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabListButtonAppearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasTabListButtonAppearance
		{
			get { return this.tabListButtonAppearanceHolder != null && this.tabListButtonAppearanceHolder.HasAppearance; }
		}

		public MonoTabOrientation TabOrientation
		{
			get { return this.tabOrientation; }
			set
			{
				if (value == this.tabOrientation)
					return;

				if (!Enum.IsDefined(typeof(MonoTabOrientation), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabOrientation));

				this.tabOrientation = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabOrientation);
			}
		}

		public Size TabPadding
		{
			get { return this.tabPadding; }
			set
			{
				if (value == this.tabPadding)
					return;

				this.tabPadding = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabPadding);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Margins TabPageMargins
		{
			// Created once, with -1 on all four sides, the first time it is read.
			get { return this.tabPageMargins ?? (this.tabPageMargins = new Margins(-1, -1, -1, -1)); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size TabPageSize
		{
			// Derived from TabPageRect, which is empty until the native handle exists.
			get { return this.TabPageRect.Size; }
			set
			{
				// Grows or shrinks the whole control by the difference between the requested and
				// current page size, so the space outside the page, such as the header, stays the
				// same. Example: with a 180 by 70 page in a 200 by 100 control, asking for 200 by
				// 90 sets the control to 220 by 120.
				Size pageSize = this.TabPageRect.Size;

				if (pageSize == value)
					return;

				Size controlSize = this.Size;
				controlSize.Width += value.Width - pageSize.Width;
				controlSize.Height += value.Height - pageSize.Height;
				this.Size = controlSize;
			}
		}

		public MonoTabsCollection Tabs
		{
			get
			{
				// Created on first use, with the shared sub-object handler subscribed so changes
				// to tabs reach OnSubObjectPropChanged.
				if (this.tabs == null)
				{
					this.tabs = new MonoTabsCollection(this);
					this.tabs.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.tabs;
			}
		}

		public Size TabSize
		{
			get { return this.tabSize; }
			set
			{
				if (value == this.tabSize)
					return;

				this.tabSize = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabSize);
			}
		}

		public int TabsPerRow
		{
			get { return this.tabsPerRow; }
			set
			{
				if (value == this.tabsPerRow)
					return;

				// At least one tab per row is required.
				if (value < 1)
					throw new ArgumentOutOfRangeException();

				this.tabsPerRow = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TabsPerRow);
			}
		}

		public MonoTextOrientation TextOrientation
		{
			get { return this.textOrientation; }
			set
			{
				if (value == this.textOrientation)
					return;

				if (!Enum.IsDefined(typeof(MonoTextOrientation), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTextOrientation));

				this.textOrientation = value;
				this.NotifyPropChange(MonoTabControlPropertyId.TextOrientation);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object UIElement
		{
			get { return this.mainElement; }
		}

		public MonoDefaultableBoolean UseMnemonics
		{
			get { return this.useMnemonics; }
			set
			{
				if (value == this.useMnemonics)
					return;

				if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoDefaultableBoolean));

				this.useMnemonics = value;
				this.NotifyPropChange(MonoTabControlPropertyId.UseMnemonics);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoViewStyle ViewStyle
		{
			get { return this.viewStyle; }
			set
			{
				if (value == this.viewStyle)
					return;

				if (!Enum.IsDefined(typeof(MonoViewStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoViewStyle));

				this.viewStyle = value;
				this.NotifyPropChange(MonoTabControlPropertyId.ViewStyle);
				// Besides notifying, a view-style change marks the manager and its font data dirty
				// and invalidates the control, so it is redrawn with the new style.
				this.MonoTabManager.Dirty(false, false, true);
				this.MonoTabManager.DirtyFont();
				this.Invalidate();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoViewStyle ViewStyleResolved
		{
			get { return MonoViewStyle.Default; }
		}

		[DefaultValue(typeof(Color), "")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColorInternal
		{
			get { return this.backColorInternal; }
			set
			{
				// Serialized in place of BackColor. Only a real change calls SyncBackColor.
				if (value == this.backColorInternal)
					return;

				this.backColorInternal = value;
				this.SyncBackColor();
			}
		}

		#endregion Public Properties

		#region Internal/Private Properties

		internal bool AreTabsDisplayed
		{
			get
			{
				// The Wizard, NotePage and NotePageFlat styles have no tab headers; IsMultiRow and
				// TabHeaderAreaExtent depend on this answer.
				switch (this.StyleResolved)
				{
					case MonoTabControlStyle.Wizard:
					case MonoTabControlStyle.NotePage:
					case MonoTabControlStyle.NotePageFlat:
						return false;
					default:
						return true;
				}
			}
		}

		internal System.Drawing.Image ArrowLeftImage
		{
			// Loaded from embedded resources on first use and cached after that; the right arrow
			// below works the same way.
			get { return this.GetCachedImage(CachedImageIndex.ArrowLeft); }
		}

		internal System.Drawing.Image ArrowRightImage
		{
			get { return this.GetCachedImage(CachedImageIndex.ArrowRight); }
		}

		internal MonoBorder3DSide BorderSides
		{
			get
			{
				// The NotePage style draws a border on every side.
				if (this.StyleResolved == MonoTabControlStyle.NotePage)
					return MonoBorder3DSide.All;

				// A page border style of None means no sides at all; 0 is the empty flag set.
				if (this.MonoTabManager.TabPageBorderStyle == MonoUIElementBorderStyle.None)
					return 0;

				// Every orientation keeps Middle and drops the side that faces the tab headers.
				// Bottom tabs drop Bottom, left tabs drop Left, right tabs drop Right, and top or
				// Default tabs drop Top.
				switch (this.TabOrientation)
				{
					case MonoTabOrientation.BottomLeft:
					case MonoTabOrientation.BottomRight:
						return MonoBorder3DSide.Left | MonoBorder3DSide.Middle | MonoBorder3DSide.Right | MonoBorder3DSide.Top;
					case MonoTabOrientation.LeftTop:
					case MonoTabOrientation.LeftBottom:
						return MonoBorder3DSide.Bottom | MonoBorder3DSide.Middle | MonoBorder3DSide.Right | MonoBorder3DSide.Top;
					case MonoTabOrientation.RightTop:
					case MonoTabOrientation.RightBottom:
						return MonoBorder3DSide.Bottom | MonoBorder3DSide.Left | MonoBorder3DSide.Middle | MonoBorder3DSide.Top;
					default:
						return MonoBorder3DSide.Bottom | MonoBorder3DSide.Left | MonoBorder3DSide.Middle | MonoBorder3DSide.Right;
				}
			}
		}

		internal int BorderWidth
		{
			get
			{
				// Border thickness by resolved style: 0 for styles without a frame, 1 for the
				// flat-looking styles listed next, and 2 for all others.
				switch (this.StyleResolved)
				{
					case MonoTabControlStyle.StateButtons:
					case MonoTabControlStyle.Wizard:
					case MonoTabControlStyle.NotePageFlat:
						return 0;
					case MonoTabControlStyle.VisualStudio:
					case MonoTabControlStyle.Flat:
					case MonoTabControlStyle.Excel:
					case MonoTabControlStyle.VisualStudio2005:
					case MonoTabControlStyle.Office2007Ribbon:
						return 1;
					default:
						return 2;
				}
			}
		}

		internal bool ConvertingInboxTab
		{
			get { return this.convertingInboxTab; }
			set { this.convertingInboxTab = value; }
		}

		internal MonoTabControlStyle DefaultStyleForCurrentViewStyle
		{
			get
			{
				// Maps the resolved view style to its matching tab style. Default and any unlisted
				// view style get PropertyPage.
				switch (this.ViewStyleResolved)
				{
					case MonoViewStyle.Standard:
					case MonoViewStyle.Office2003:
						return MonoTabControlStyle.PropertyPage;
					case MonoViewStyle.VisualStudio2005:
						return MonoTabControlStyle.PropertyPage2003;
					case MonoViewStyle.Office2007:
						return MonoTabControlStyle.Office2007Ribbon;
					default:
						return MonoTabControlStyle.PropertyPage;
				}
			}
		}

		internal bool DelayedInitializePerformed
		{
			get { return this.delayedInitializePerformed; }
		}

		internal bool DesignModeBeginInitCalled
		{
			get { return this.designModeBeginInitCalled; }
			set
			{
				// Assigning any value, even false, sets the latch to true. Once set, further
				// assignments are ignored, so existing tabs are marked Inherited only once.
				if (this.designModeBeginInitCalled)
					return;

				this.designModeBeginInitCalled = true;

				// Tests the field so the Tabs getter does not create an empty collection just to
				// loop over it.
				if (this.tabs == null)
					return;

				foreach (MonoTab tab in this.Tabs)
					tab.Inherited = true;
			}
		}

		internal Font DesignTimeLiteralFont
		{
			// Created once, on the first read, using the generic sans-serif family at 10 points.
			get { return this.designTimeLiteralFont ?? (this.designTimeLiteralFont = new Font(FontFamily.GenericSansSerif.Name, 10f)); }
		}

		internal int DesignTimeLiteralFontHeight
		{
			get { return this.designTimeLiteralFontHeight; }
		}

		internal bool DrawTabThemed
		{
			get { return false; }
		}

		internal bool HotTrackResolved
		{
			get { return this.UseHotTrackingResolved; }
		}

		internal bool Initialized
		{
			// The inverse of Initializing; both read the same flag.
			get { return !this.initializing; }
		}

		internal bool Initializing
		{
			get { return this.initializing; }
		}

		internal bool IsBound
		{
			get { return false; }
		}

		internal bool IsDesignMode
		{
			get { return false; }
		}

		internal bool IsVerticalTabOrientation
		{
			get
			{
				// Only the left and right orientations count as vertical. The raw field is read,
				// so Default counts as horizontal.
				switch (this.tabOrientation)
				{
					case MonoTabOrientation.LeftTop:
					case MonoTabOrientation.LeftBottom:
					case MonoTabOrientation.RightTop:
					case MonoTabOrientation.RightBottom:
						return true;
					default:
						return false;
				}
			}
		}

		internal MonoNavigationStyle MonoNavigationStyleResolved
		{
			get
			{
				// An explicit navigation style always wins. For Default, swap-row multi-row
				// layouts and the StateButtons style resolve to Activate, and everything else
				// resolves to AutoSelect.
				if (this._monoNavigationStyle != MonoNavigationStyle.Default)
					return this._monoNavigationStyle;

				if ((this.IsMultiRow && this.MonoTabManager.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.SwapRow) || this.StyleResolved == MonoTabControlStyle.StateButtons)
					return MonoNavigationStyle.Activate;

				return MonoNavigationStyle.AutoSelect;
			}
		}

		internal System.Drawing.Image NotePageEarMarkTopLeft
		{
			get { return this.GetCachedImage(CachedImageIndex.NotePageEarMarkTopLeft); }
		}

		internal System.Drawing.Image NotePageEarMarkTopRight
		{
			get { return this.GetCachedImage(CachedImageIndex.NotePageEarMarkTopRight); }
		}

		internal MonoControl SharedControlBeingReparented
		{
			get { return this.sharedControlBeingReparented; }
			set { this.sharedControlBeingReparented = value; }
		}

		internal int TabHeaderAreaExtent
		{
			get
			{
				// Styles without tabs need no header space.
				switch (this.StyleResolved)
				{
					case MonoTabControlStyle.Wizard:
					case MonoTabControlStyle.NotePage:
					case MonoTabControlStyle.NotePageFlat:
						return 0;
					default:
						// In design mode with no tabs, the header is sized for the design-time
						// literal text.
						if (this.IsDesignMode && this.Tabs.Count < 1)
							return this.DesignTimeLiteralFontHeight;

						// Otherwise the extent is the tab area's thickness across the tabs'
						// direction: width for vertical orientations and height otherwise.
						// Example: a 120 by 24 tab area on top gives 24.
						Size tabAreaSize = this.MonoTabManager.TabAreaSize;
						return this.IsVerticalTabOrientation ? tabAreaSize.Width : tabAreaSize.Height;
				}
			}
		}

		internal Rectangle TabHeaderAreaRect
		{
			get { return default(Rectangle); }
		}

		internal Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager MonoTabManager
		{
			get
			{
				// Created on first use with this control, which also creates the tab provider
				// passed to the base constructor. The six manager events are wired only here, so
				// every later caller shares one manager and one set of handlers.
				if (this._monoTabManager == null)
				{
					this._monoTabManager = new MonoTabControlMonoTabManager(this);
					this._monoTabManager.SelectedTabItemChanged += new Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.SelectedTabItemChangedEventHandler(this.OnManagerSelectedTabItemChanged);
					this._monoTabManager.SelectedTabItemChanging += new Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.SelectedTabItemChangingEventHandler(this.OnManagerSelectedTabItemChanging);
					this._monoTabManager.TabItemMoved += new Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.TabItemMovedEventHandler(this.OnManagerTabItemMoved);
					this._monoTabManager.TabItemMoving += new Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.TabItemMovingEventHandler(this.OnManagerTabItemMoving);
					this._monoTabManager.TabScrolled += new Allabex.Core.MonoControls.MonoWinTabs.TabScrolledEventHandler(this.OnManagerTabScrolled);
					this._monoTabManager.TabScrolling += new Allabex.Core.MonoControls.MonoWinTabs.TabScrollingEventHandler(this.OnManagerTabScrolling);
				}

				return this._monoTabManager;
			}
		}

		internal Rectangle TabPageRect
		{
			// Empty before the native handle exists, so any page calculation made before creation
			// sees a zero size.
			get { return this.IsHandleCreated ? this.CalculateTabPageRect() : Rectangle.Empty; }
		}

		internal ITabProvider TabProvider
		{
			get { return this.tabProvider ?? (this.tabProvider = new TabControlTabProvider(this)); }
		}

		internal bool UseMnemonicsResolved
		{
			get
			{
				// Only False turns mnemonics off; Default and any other value resolve to true.
				switch (this.useMnemonics)
				{
					case MonoDefaultableBoolean.True:
						return true;
					case MonoDefaultableBoolean.False:
						return false;
				}

				return true;
			}
		}

		internal Color ImageTransparentColorResolved
		{
			get { return default(Color); }
		}

		internal ScrollArrowStyle ScrollArrowStyleUnresolved
		{
			get { return ScrollArrowStyle.Default; }
		}

		internal MonoUIElementButtonStyle TabButtonStyleUnresolved
		{
			get { return MonoUIElementButtonStyle.Button; }
		}

		internal bool UseHotTrackingResolvedWithoutDesignModeCheck
		{
			get { return false; }
		}

		internal bool UseHotTrackingResolved
		{
			get { return false; }
		}

		private TabCloseButtonLocation CloseButtonLocationResolved
		{
			get
			{
				// Default resolves to None, so close buttons appear only after a location other
				// than Default has been set. ITabProvider.ShowCloseButton tests this result.
				return this.closeButtonLocation != TabCloseButtonLocation.Default
					? this.closeButtonLocation
					: TabCloseButtonLocation.None;
			}
		}

		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			// Created once and then reused for every SubObjectPropChanged subscription in this
			// class.
			get { return this.subObjectPropChangeHandler ?? (this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged)); }
		}

		private MonoDefaultableBoolean UseHotTrackingDefault
		{
			get
			{
				// Among the listed view styles, only Office2007 defaults to hot tracking; every
				// other view style defaults to off.
				switch (this.ViewStyleResolved)
				{
					case MonoViewStyle.Standard:
					case MonoViewStyle.Office2003:
					case MonoViewStyle.VisualStudio2005:
						return MonoDefaultableBoolean.False;
					case MonoViewStyle.Office2007:
						return MonoDefaultableBoolean.True;
					default:
						return MonoDefaultableBoolean.False;
				}
			}
		}

		#endregion Internal/Private Properties

		#endregion Properties

		#region Events

		public event ActiveTabChangingEventHandler ActiveTabChanging
		{
			// Handlers are kept in the inherited Events list under a static key per event. The
			// matching On... method fetches the combined delegate by the same key.
			add { this.Events.AddHandler(EVENT_ACTIVETABCHANGING, value); }
			remove { this.Events.RemoveHandler(EVENT_ACTIVETABCHANGING, value); }
		}

		public event ActiveTabChangedEventHandler ActiveTabChanged
		{
			add { this.Events.AddHandler(EVENT_ACTIVETABCHANGED, value); }
			remove { this.Events.RemoveHandler(EVENT_ACTIVETABCHANGED, value); }
		}

		public event PerformingActionEventHandler PerformingAction
		{
			add { this.Events.AddHandler(EVENT_PERFORMINGACTION, value); }
			remove { this.Events.RemoveHandler(EVENT_PERFORMINGACTION, value); }
		}

		public event PerformedActionEventHandler PerformedAction
		{
			add { this.Events.AddHandler(EVENT_PERFORMEDACTION, value); }
			remove { this.Events.RemoveHandler(EVENT_PERFORMEDACTION, value); }
		}

		public event SelectedTabChangingEventHandler SelectedTabChanging
		{
			add { this.Events.AddHandler(EVENT_SELECTEDTABCHANGING, value); }
			remove { this.Events.RemoveHandler(EVENT_SELECTEDTABCHANGING, value); }
		}

		public event SelectedTabChangedEventHandler SelectedTabChanged
		{
			// This event is raised from the ActiveTab setter right after ActiveTabChanged, with
			// the same new and previous tabs.
			add { this.Events.AddHandler(EVENT_SELECTEDTABCHANGED, value); }
			remove { this.Events.RemoveHandler(EVENT_SELECTEDTABCHANGED, value); }
		}

		public event TabClosingEventHandler TabClosing
		{
			add { this.Events.AddHandler(EVENT_TABCLOSING, value); }
			remove { this.Events.RemoveHandler(EVENT_TABCLOSING, value); }
		}

		public event TabClosedEventHandler TabClosed
		{
			add { this.Events.AddHandler(EVENT_TABCLOSED, value); }
			remove { this.Events.RemoveHandler(EVENT_TABCLOSED, value); }
		}

		public event TabMovingEventHandler TabMoving
		{
			add { this.Events.AddHandler(EVENT_TABMOVING, value); }
			remove { this.Events.RemoveHandler(EVENT_TABMOVING, value); }
		}

		public event TabMovedEventHandler TabMoved
		{
			add { this.Events.AddHandler(EVENT_TABMOVED, value); }
			remove { this.Events.RemoveHandler(EVENT_TABMOVED, value); }
		}

		public event TabPageResizedEventHandler TabPageResized
		{
			add { this.Events.AddHandler(EVENT_TABPAGERESIZED, value); }
			remove { this.Events.RemoveHandler(EVENT_TABPAGERESIZED, value); }
		}

		public event Allabex.Core.MonoControls.MonoWinTabs.TabScrollingEventHandler TabScrolling
		{
			add { this.Events.AddHandler(EVENT_TABSCROLLING, value); }
			remove { this.Events.RemoveHandler(EVENT_TABSCROLLING, value); }
		}

		public event Allabex.Core.MonoControls.MonoWinTabs.TabScrolledEventHandler TabScrolled
		{
			add { this.Events.AddHandler(EVENT_TABSCROLLED, value); }
			remove { this.Events.RemoveHandler(EVENT_TABSCROLLED, value); }
		}

		#endregion Events

		#region Methods

		#region Private/Internal

		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			// Puts the control back into initialization: selection requests are deferred, the next
			// create runs the delayed initialization again, and any earlier persisted selection is
			// dropped before the OnBeginInit hook runs.
			initializing = true;
			delayedInitializePending = true;
			persistedSelectedTab = null;

			this.OnBeginInit();
		}

		void ISupportInitialize.EndInit()
		{
		}

		#endregion ISupportInitialize Members

		#region OnActiveTabChanged

		//
		/// <summary>
		/// Raises the ActiveTabChanged event.
		/// </summary>
		/// <param name="e">An ActiveTabChangedEventArgs object that contains the event data.</param>
		protected virtual void OnActiveTabChanged(ActiveTabChangedEventArgs e)
		{
			// The lookup yields null when no handler has been added, hence the check before
			// invoking.
			ActiveTabChangedEventHandler handler = (ActiveTabChangedEventHandler)this.Events[EVENT_ACTIVETABCHANGED];
			if (handler != null)
				handler(this, e);
		}
		//

		#endregion OnActiveTabChanged

		#region OnActiveTabChanging

		//
		/// <summary>
		/// Raises the ActiveTabChanging event.
		/// </summary>
		/// <param name="e">An ActiveTabChangingEventArgs object that contains the event data.</param>
		protected virtual void OnActiveTabChanging(ActiveTabChangingEventArgs e)
		{
			// Rejects a null argument before looking up handlers.
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_3");


			ActiveTabChangingEventHandler handler = (ActiveTabChangingEventHandler)this.Events[EVENT_ACTIVETABCHANGING];

			if (handler != null)
				handler(this, e);
		}
		//

		#endregion OnActiveTabChanging

		#region OnPerformingAction/OnPerformedAction

		//
		/// <summary>
		/// Raises the PerformingAction event
		/// </summary>
		/// <param name="e">An PerformingActionEventArgs object that contains the event data.</param>
		protected virtual void OnPerformingAction(PerformingActionEventArgs e)
		{
		}
		//

		//
		/// <summary>
		/// Raises the PerformedAction event
		/// </summary>
		/// <param name="e">An PerformedActionEventArgs object that contains the event data.</param>
		protected virtual void OnPerformedAction(PerformedActionEventArgs e)
		{
		}
		//

		#endregion OnPerformingAction/OnPerformedAction

		#region OnSelectedTabChanged/OnSelectedTabChanging

		//
		/// <summary>
		/// Raises the SelectedTabChanging event. 
		/// </summary>
		/// <param name="e">An SelectedTabChangingEventArgs object that contains the event data.</param>
		protected virtual void OnSelectedTabChanging(SelectedTabChangingEventArgs e) { }
		//

		//
		/// <summary>
		/// Raises the SelectedTabChanged event. 
		/// </summary>
		/// <param name="e">An SelectedTabChangedEventArgs object that contains the event data.</param>
		protected virtual void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
		{
			// Invoked by the ActiveTab setter after ActiveTabChanged. With no subscribers the
			// lookup is null and nothing is called.
			SelectedTabChangedEventHandler handler = (SelectedTabChangedEventHandler)this.Events[EVENT_SELECTEDTABCHANGED];
			if (handler != null)
				handler(this, e);
		}
		//

		#endregion OnSelectedTabChanged/OnSelectedTabChanging

		#region OnTabClosing/OnTabClosed

		//
		/// <summary>
		/// Called just before the tab is closed.
		/// </summary>
		/// <param name="e">A TabClosingEventArgs object.</param>
		protected virtual void OnTabClosing(TabClosingEventArgs e) { }
		//

		//
		/// <summary>
		/// Called after the tab has been closed.
		/// </summary>
		/// <param name="e">A TabClosedEventArgs object.</param>
		protected virtual void OnTabClosed(TabClosedEventArgs e) { }
		//

		#endregion OnTabClosing/OnTabClosed

		#region OnTabMoving/OnTabMoved

		//
		/// <summary>
		/// Raised just before a <see cref="MonoTab"/> tab is moved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnTabMoving(TabMovingEventArgs e) { }
		//

		//
		/// <summary>
		/// Raised just after a <see cref="MonoTab"/> tab is moved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnTabMoved(TabMovedEventArgs e) { }
		//

		#endregion OnTabMoving/OnTabMoved

		#region OnTabPageResized

		//
		/// <summary>
		/// An event procedure that occurs when the tab page size has changed.
		/// </summary>
		/// <param name="e">A TabPageResizedEventArgs object that contains the event data.</param>
		protected virtual void OnTabPageResized(TabPageResizedEventArgs e) { }
		//

		#endregion OnTabPageResized

		#region OnTabScrolling/OnTabScrolled

		//
		/// <summary>
		/// Occurs before the scroll tabs are scrolled out of view.
		/// </summary>
		/// <param name="e">An TabScrollingEventArgs object.</param>
		protected virtual void OnTabScrolling(Allabex.Core.MonoControls.MonoWinTabs.TabScrollingEventArgs e)
		{
			// Same null check and keyed handler lookup as OnActiveTabChanging.
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_3");


			Allabex.Core.MonoControls.MonoWinTabs.TabScrollingEventHandler handler = (Allabex.Core.MonoControls.MonoWinTabs.TabScrollingEventHandler)this.Events[EVENT_TABSCROLLING];

			if (handler != null)
				handler(this, e);
		}
		//

		//
		/// <summary>
		/// Occurs after the scroll tabs are scrolled out of view.
		/// </summary>
		/// <param name="e">An TabScrolledEventArgs object.</param>
		protected virtual void OnTabScrolled(Allabex.Core.MonoControls.MonoWinTabs.TabScrolledEventArgs e)
		{
			// Same null check and keyed handler lookup, here for the scrolled notification.
			if (e == null)
				throw new ArgumentException("LE_V2_Exception_3");


			Allabex.Core.MonoControls.MonoWinTabs.TabScrolledEventHandler handler = (Allabex.Core.MonoControls.MonoWinTabs.TabScrolledEventHandler)this.Events[EVENT_TABSCROLLED];

			if (handler != null)
				handler(this, e);
		}
		//

		#endregion OnTabScrolling/OnTabScrolled

		#region OnManager...

		void OnManagerSelectedTabItemChanging(object sender, Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.SelectedTabItemChangingEventArgs e)
		{
		}

		void OnManagerSelectedTabItemChanged(object sender, Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.SelectedTabItemChangedEventArgs e)
		{
		}

		void OnManagerTabItemMoving(object sender, Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.TabItemMovingEventArgs e)
		{
		}

		void OnManagerTabItemMoved(object sender, Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.TabItemMovedEventArgs e)
		{
		}

		void OnManagerTabScrolling(object sender, Allabex.Core.MonoControls.MonoWinTabs.TabScrollingEventArgs e)
		{
		}

		void OnManagerTabScrolled(object sender, Allabex.Core.MonoControls.MonoWinTabs.TabScrolledEventArgs e)
		{
		}

		#endregion OnManager...

		#region PerformAction

		//
		/// <summary>
		/// Invokes the specified <see cref="MonoTabControlAction"/> action.
		/// </summary>
		/// <param name="actionCode">A <see cref="MonoTabControlAction"/> code indicating the action to be invoked.</param>
		public virtual bool PerformAction(MonoTabControlAction actionCode)
		{
			return false;
		}

		#endregion PerformAction

		#region PropertyChanged Overrides/Notifications

		#region OnPropertyChanged

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{

		}
		#endregion OnPropertyChanged

		#region OnSubObjectPropChanged

		protected void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
		}
		#endregion OnSubObjectPropChanged

		#endregion PropertyChanged Overrides/Notifications

		#region Overrides

		#region IsInputKey

		protected bool IsInputKey(MonoKeys keyData)
		{
			return false;
		}
		#endregion IsInputKey

		#region IsPointDesignTimeActive

		protected internal override bool IsPointDesignTimeActive(Point point)
		{
			return false;
		}
		#endregion IsPointDesignTimeActive

		#region OnCreateControl

		protected override void OnCreateControl()
		{
			// The base runs first. During initialization nothing else happens, because the state
			// deferred since BeginInit must not be applied yet.
			base.OnCreateControl();

			if (this.Initializing)
				return;

			// The delayed initialization sets page visibility before the pages are positioned.
			this.PerformDelayedInitialize();
			this.PositionTabPages();
		}
		#endregion OnCreateControl

		#region OnEnter

		protected override void OnEnter(EventArgs e)
		{
			// The active tab's header is invalidated before the base raises the event, so it
			// repaints when focus enters. OnGotFocus, OnLeave and OnLostFocus do the same.
			this.InvalidateActiveTab();
			base.OnEnter(e);
		}
		#endregion OnEnter

		#region OnFontChanged

		/// <summary>
		/// This method is called whenever the font on the control has been changed.
		/// </summary>
		/// 
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// Runs after the base has applied the new font, so the manager and page layout see the
			// current font.
			this.InternalFontChanged();
		}
		#endregion OnFontChanged

		#region OnGotFocus
		
		protected override void OnGotFocus(EventArgs e)
		{
			this.InvalidateActiveTab();
			base.OnGotFocus(e);
		}
		#endregion OnGotFocus

		#region OnLayout

		public override void EndUpdate(bool invalidate)
		{
			base.EndUpdate(invalidate);

			// After the base finishes the batched update, only the shared and selected tab pages
			// are repositioned.
			this.PositionTabPages(true);
		}
		#endregion // OnLayout

		#region OnLeave

		protected override void OnLeave(EventArgs e)
		{
			this.InvalidateActiveTab();
			base.OnLeave(e);
		}
		#endregion OnLeave

		#region OnLostFocus

		protected override void OnLostFocus(EventArgs e)
		{
			this.InvalidateActiveTab();
			base.OnLostFocus(e);
		}
		#endregion OnLostFocus

		#region OnResize

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Scaling resizes the control without repositioning pages here.
			if (this.isScaling)
				return;

			this.PositionTabPages();
			this.SetTabPageRegion();
		}
		#endregion OnResize

		#region ProcessDialogKey

		protected bool ProcessDialogKey(MonoKeys keyData)
		{
			return false;
		}
		#endregion ProcessDialogKey

		#region ProcessMnemonic

		protected bool ProcessMnemonic(char charCode)
		{
			return false;
		}
		#endregion ProcessMnemonic

		#region ScaleControl

		protected void ScaleControl(SizeF factor, MonoBoundsSpecified specified)
		{

		}
		#endregion ScaleControl

		#endregion Overrides

		#region Tab Layout / Scroll Buttons

		#region GetActiveControl

		//
		private MonoControl GetActiveControl(IMonoContainerControl container)
		{
			// Walks down nested containers through each ActiveControl until it reaches the control
			// that has focus. Example: if container A's active control is panel B, a container
			// whose active control is the focused text box C, the call returns C. It returns null
			// when no control in the chain is focused, or when reading raises a SecurityException.
			try
			{
				if (container != null)
				{
					MonoControl active = container.ActiveControl;

					if (active != null)
					{
						if (active.Focused)
							return active;

						// An unfocused active control that is itself a container is searched in
						// turn; a plain unfocused control ends the search.
						if (active is IMonoContainerControl)
						{
							MonoControl focused = GetActiveControl((IMonoContainerControl)active);

							if (focused != null)
								return focused;
						}
					}
				}
			}
			catch (SecurityException) { }


			return null;
		}
		//

		#endregion GetActiveControl

		#region ReactivateControlIfVisible

		//
		private void ReactivateControlIfVisible(MonoControl controlToActivate)
		{
			// A null control leaves the active control unchanged.
			if (controlToActivate == null)
			{
				
				return;
			}	

			try
			{
				IMonoContainerControl myContainer;
			

				// Sets the container's ActiveControl only when a container exists, the control is
				// not already active and it is visible. A SecurityException leaves the active
				// control as it was.
				if (null != (myContainer = GetContainerControl()) 
					
					&& controlToActivate != myContainer.ActiveControl 
					&& controlToActivate.Visible
					)
				{
					myContainer.ActiveControl = controlToActivate;
				} 
			}
			catch (SecurityException) { }
		}
		//

		#endregion ReactivateControlIfVisible

		#region GetCachedImage

		//
		private System.Drawing.Image GetCachedImage(CachedImageIndex index)
		{

			// Loads an image once and then serves it from the cache. If the resource stream is
			// missing, the slot stays null, so the next call tries again.
			if (this.cachedImages[(int)index] == null)
			{
				String imageName;

				
				switch (index)
				{
					case CachedImageIndex.NotePageEarMarkTopLeft:

						imageName = "NotePageEarMark_TopLeft.ico";
						break;

					case CachedImageIndex.NotePageEarMarkTopRight:
						imageName = "NotePageEarMark_TopRight.ico"; 
						break;
					case CachedImageIndex.ArrowLeft:
						imageName = "ArrowLeft.ico";
						break;
					case CachedImageIndex.ArrowRight:
						imageName = "ArrowRight.ico";
						break;

					default:
						// NextIndex, or any other value without an image, returns null and leaves
						// both arrays alone.
						return null;
				}

				// GetManifestResourceStream(Type, string) resolves the name relative to
				// MonoTabControlBase's namespace. The stream is kept in its slot for as long as
				// the image needs it.
				this.cachedImageStreams[(int)index] = typeof( MonoTabControlBase ).Module.Assembly.GetManifestResourceStream( typeof( MonoTabControlBase ), imageName );
				System.IO.Stream stream = this.cachedImageStreams[(int)index];
				if ( stream != null )
					this.cachedImages[(int)index] = System.Drawing.Image.FromStream( stream );
			}

			return this.cachedImages[(int)index];
		}
		#endregion GetCachedImage

		#endregion Tab Layout / Scroll Buttons

		#region Tab Loading/Saving

		#region Save

		//
		private void Save(System.IO.Stream stream, bool xml)
		{
			// A null stream is rejected with ArgumentNullException before anything is written.
			if (stream == null)
				throw new ArgumentNullException();
		}
		#endregion Save

		#region CreateFormatter

		//
		private IFormatter CreateFormatter(bool xml)
		{
			return null;
		} 
		#endregion CreateFormatter

		#region Load

		//
		private void Load(System.IO.Stream stream, bool xml)
		{
		} 
		#endregion Load

		#region CreateObjectStreamer

		//
		private object CreateObjectStreamer()
		{
			return null;
		}
		#endregion CreateObjectStreamer

		#endregion Tab Loading/Saving

		#region ComponentChangeService

		/// <summary>
		/// This method is used to hook onto the component change service so
		/// we can manage component adds and removes.
		/// </summary>
		private void HookComponentChangeService()
		{
			if (hookedIntoComponentChangeService)
				return;
		}

		#region InternalFontChanged

		//
		private void InternalFontChanged()
		{
			// Only an existing manager is told about the font change; testing the field keeps a
			// font change from creating the manager.
			if (this._monoTabManager != null)
				this._monoTabManager.DirtyFont();

			// Repositions every tab page, not just the shared and selected ones, since a font
			// change can alter the whole layout.
			this.PositionTabPages( false );
		}
		#endregion InternalFontChanged

		#region OnComponentRemoved

		//
		private void OnComponentRemoved(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{

		}
		#endregion OnComponentRemoved

		#region OnComponentRemoving

		//
		private void OnComponentRemoving(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{

		}
		#endregion OnComponentRemoving

		#region OnTabControlAddedAfterLoad

		//
		private void OnTabControlAddedAfterLoad()
		{
			this.HookComponentChangeService();
		}
		#endregion OnTabControlAddedAfterLoad

		#region PerformDelayedInitialize

		private void PerformDelayedInitialize()
		{
			// Runs once per pending request. The flag is cleared before the work, so a re-entrant
			// call returns early.
			if (delayedInitializePending == false)
				return;

			delayedInitializePending = false;

			MonoTab tabToSelect = persistedSelectedTab;

			// Shows only the persisted tab's page and hides every other page. With no persisted
			// tab, every page is hidden.
			foreach (MonoTab tab in this.Tabs)
				tab.TabPage.Visible = tabToSelect == tab;

			persistedSelectedTab = null;

			// Exposed through DelayedInitializePerformed once the first pass has finished.
			this.delayedInitializePerformed = true;
		}
		#endregion PerformDelayedInitialize

		#endregion ComponentChangeService

		#region ResetValidationCancelled

		//
		// Clears the ValidationCancelled flag of the base control through reflection,
		// so that the property is not bound at compile time.
		// 
		internal void ResetValidationCancelled()
		{
			// Runtimes whose major version is below 2 are skipped.
			if (System.Environment.Version.Major < 2)
				return;

			if (!canAccessValidationCancelled)
				return;

			try
			{
				// Sets MonoControl's non-public ValidationCancelled property to false by
				// reflection. If the property is missing, GetProperty returns null and the call
				// throws; any exception turns off further attempts for every instance.
				typeof(MonoControl).GetProperty("ValidationCancelled", BindingFlags.Instance | BindingFlags.NonPublic)
					.SetValue(this, false, BindingFlags.Instance | BindingFlags.NonPublic, null, null, null);
			}
			catch
			{
				canAccessValidationCancelled = false;
			}
		}
		#endregion ResetValidationCancelled

		#region UnhookComponentChangeService

		//
		private void UnhookComponentChangeService()
		{
			if (hookedIntoComponentChangeService == false)
				return;
		}
		#endregion UnhookComponentChangeService

		#region GetSelectedTab

		//
		private MonoTab GetSelectedTab(bool allowSelectionReplacement)
		{
			return null;
		}
		#endregion GetSelectedTab

		#region Internal Helpers

		protected virtual void OnBeginInit()
		{
		}

		protected virtual void OnEndInit()
		{
		}

		internal MonoTabPageControl CreateTabPage(MonoTab tab)
		{
			// Each call returns a new MonoTabPageControl.
			return new MonoTabPageControl();
		}

		internal DesignerTransaction CreateTransaction()
		{
			// Forwards with a null description.
			return this.CreateTransaction(null);
		}

		internal DesignerTransaction CreateTransaction(string description)
		{
			return null;
		}

		internal string GetNewTabText()
		{
			// The format string is filled in on the first call and reused afterwards.
			if (this.defaultTabText == null)
				this.defaultTabText = "DefaultTabText";

			// Tries index 1, 2, 3 and so on with string.Format, and returns the first text that no
			// tab uses. This format has no {0} placeholder, so every index gives the same text.
			// The first pass returns it when no tab uses it; otherwise the second pass sees the
			// same text again and returns it, which ends the loop.
			int index = 1;
			string previousText = null;

			while (true)
			{
				string text;

				try
				{
					text = string.Format(this.defaultTabText, index);
				}
				catch (FormatException)
				{
					// A malformed format string ends the search with an empty text.
					return "";
				}

				// Getting the previous text again means the format ignores the index, so further
				// passes cannot produce anything new.
				if (text == previousText)
					return text;

				bool inUse = false;

				foreach (MonoTab tab in this.Tabs)
				{
					if (tab.Text == text)
					{
						inUse = true;
						break;
					}
				}

				if (!inUse)
					return text;

				previousText = text;
				index++;
			}
		}

		internal Region GetTabPageRegion()
		{
			return new Region();
		}

		internal bool InternalSetFocus()
		{
			return true;
		}

		internal bool InternalValidateContainer()
		{
			return true;
		}

		internal void InvalidateActiveTab()
		{
			MonoTab activeTab = this.ActiveTab;

			// Nothing to repaint when no tab is active.
			if (activeTab == null)
				return;

			this.MonoTabManager.InvalidateTabItem(activeTab);
		}

		internal void OnAppStyleChanged()
		{
		}

		internal void OnFirstCreated()
		{
			// Ends initialization. SetSelectedTab keeps deferring while delayedInitializePending
			// is still set.
			this.initializing = false;
		}

		internal void OnPropertiesChanged()
		{
			// A change reported here is passed on to the design environment.
			this.NotifyDesignEnvironmentOfChange();
		}

		internal void PositionTabPages()
		{
			// The default positions only the shared and selected tab pages and leaves old regions
			// in place.
			this.PositionTabPages(true, false);
		}

		internal void PositionTabPages(bool sharedAndSelectedTabsOnly)
		{
			// Keeps old regions; only the first argument is chosen by the caller.
			this.PositionTabPages(sharedAndSelectedTabsOnly, false);
		}

		internal void PositionTabPages(bool sharedAndSelectedTabsOnly, bool clearOldRegions)
		{
		}

		internal void ReparentSharedControlsToTab(MonoTab tab)
		{
			// Forwards with no previous tab.
			this.ReparentSharedControlsToTab(tab, null);
		}

		internal void ReparentSharedControlsToTab(MonoTab tab, MonoTab prevTab)
		{
		}

		internal void ResolveDefaultStateAppearance(MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		internal void ResolveMainAppearanceHelper(ref MonoAppearanceData appData, ref MonoAppearancePropFlags flags, bool isTabItem)
		{
		}

		internal void ResolveDefaultTabAppearance(MonoTab tab, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// Forwards with resolvingPageArea set to false; the state-taking overload below does
			// the same.
			this.ResolveDefaultTabAppearance(tab, ref appearance, ref requestedProps, false);
		}

		internal void ResolveDefaultTabAppearance(MonoTab tab, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool resolvingPageArea)
		{
		}

		internal void ResolveDefaultTabAppearance(MonoTab tab, MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.ResolveDefaultTabAppearance(tab, state, ref appearance, ref requestedProps, false);
		}

		internal void ResolveDefaultTabAppearance(MonoTab tab, MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool resolvingPageArea)
		{
		}

		internal void ResolveTabHeaderAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		internal void ResizeTabPage(MonoTabPageControl tabPage, Rectangle tabPageRect)
		{
		}

		internal void SetSelectedTab(MonoTab tab)
		{
			// Requests are ignored entirely while an inbox tab is being converted.
			if (this.ConvertingInboxTab)
				return;

			// A tab that is not visible after resolution becomes a request to clear the selection.
			if (tab != null && !tab.VisibleResolved)
				tab = null;

			// A tab owned by another control is ignored, and the selection does not change.
			if (tab != null && tab.TabControl != this)
				return;

			// Before the control is fully set up, the choice is recorded for
			// PerformDelayedInitialize and written straight to the active-tab field, so no
			// ActiveTab events are raised. After that, the manager performs the selection.
			if (this.initializing || this.delayedInitializePending)
			{
				this.persistedSelectedTab = tab;
				this.m_activeTab = tab;
			}
			else
				this.MonoTabManager.SelectedTabItem = tab;
		}

		private void SetTabPageRegion()
		{
		}

		internal void SyncBackColor()
		{
		}

		internal void VerifyCanCloseTabs()
		{
		}

		internal void AdjustAppearancePropertiesForTabOrientation(Color topColor, Color bottomColor, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// Starting values, kept only when the orientation matches none of the cases below.
			MonoGradientStyle gradientStyle = MonoGradientStyle.None;
			Color backColor = topColor;
			Color backColor2 = bottomColor;

			// Top and Default orientations use a vertical gradient from top colour to bottom
			// colour, and bottom orientations swap the two. Left orientations use a horizontal
			// gradient in the same order, and right orientations swap them. Example: BottomLeft
			// with top White and bottom Blue gives BackColor Blue, BackColor2 White and a Vertical
			// gradient.
			switch (this.TabOrientation)
			{
				case MonoTabOrientation.Default:
				case MonoTabOrientation.TopLeft:
				case MonoTabOrientation.TopRight:
					gradientStyle = MonoGradientStyle.Vertical;
					backColor = topColor;
					backColor2 = bottomColor;
					break;
				case MonoTabOrientation.BottomLeft:
				case MonoTabOrientation.BottomRight:
					gradientStyle = MonoGradientStyle.Vertical;
					backColor = bottomColor;
					backColor2 = topColor;
					break;
				case MonoTabOrientation.LeftTop:
				case MonoTabOrientation.LeftBottom:
					gradientStyle = MonoGradientStyle.Horizontal;
					backColor = topColor;
					backColor2 = bottomColor;
					break;
				case MonoTabOrientation.RightTop:
				case MonoTabOrientation.RightBottom:
					gradientStyle = MonoGradientStyle.Horizontal;
					backColor = bottomColor;
					backColor2 = topColor;
					break;
			}

			// Each property is filled only when it is requested and not already set on the
			// appearance; its request bit is then cleared so later resolvers leave it alone.
			// BackColor is skipped only when both the style and the view style resolve to
			// VisualStudio2005.
			if ((requestedProps & MonoAppearancePropFlags.BackColor) == MonoAppearancePropFlags.BackColor
				&& !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor)
				&& (this.StyleResolved != MonoTabControlStyle.VisualStudio2005 || this.ViewStyleResolved != MonoViewStyle.VisualStudio2005))
			{
				appearance.BackColor = backColor;
				requestedProps &= ~MonoAppearancePropFlags.BackColor;
			}

			// BackColor2 has no style exception: it is filled whenever it is requested and not yet
			// set.
			if ((requestedProps & MonoAppearancePropFlags.BackColor2) == MonoAppearancePropFlags.BackColor2
				&& !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor2))
			{
				appearance.BackColor2 = backColor2;
				requestedProps &= ~MonoAppearancePropFlags.BackColor2;
			}

			// The gradient style is skipped for the VisualStudio2005 style whatever the view style
			// is, unlike the BackColor rule above.
			if ((requestedProps & MonoAppearancePropFlags.BackGradientStyle) != MonoAppearancePropFlags.BackGradientStyle
				|| appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackGradientStyle)
				|| this.StyleResolved == MonoTabControlStyle.VisualStudio2005)
				return;

			appearance.BackGradientStyle = gradientStyle;
			requestedProps &= ~MonoAppearancePropFlags.BackGradientStyle;
		}

		#endregion Internal Helpers

		#endregion Private/Internal

		#region Public Methods

		public void LoadTabOrderFromBinary(System.IO.Stream stream)
		{
			// The four public load and save methods differ only in the xml flag they pass to Load
			// or Save.
			this.Load(stream, false);
		}

		public void LoadTabOrderFromXml(System.IO.Stream stream)
		{
			this.Load(stream, true);
		}

		public void SaveTabOrderAsBinary(System.IO.Stream stream)
		{
			this.Save(stream, false);
		}

		public void SaveTabOrderAsXml(System.IO.Stream stream)
		{
			this.Save(stream, true);
		}

		public void RestoreTabOrder()
		{
		}

		public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// Passes a null tab, so resolution uses control-level defaults with resolvingPageArea
			// false.
			this.ResolveDefaultTabAppearance(null, ref appearance, ref requestedProps);
		}

		public void ResolveClientAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		public void Scroll(Allabex.Core.MonoControls.Mdi.ScrollType scrollType)
		{
			// Ignored until the control has finished initializing and has a handle, and once
			// disposal starts.
			if (this.Initializing || this.Disposing || this.IsDisposed || !this.IsHandleCreated)
				return;

			// Asks the manager to scroll in the given direction with a count of 1.
			this.MonoTabManager.ScrollTabs(scrollType, 1);
		}

		public MonoTab TabFromPoint(Point point)
		{
			return new MonoTab();
		}

		#endregion Public Methods

		#region ShouldSerialize/Reset

		protected bool ShouldSerializeActiveTabAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetActiveTabAppearance()
		{
			// Only an existing holder that holds an appearance is reset and notified; an empty or
			// missing holder is left alone. The other Reset...Appearance methods follow the same
			// rule.
			if (!this.HasActiveTabAppearance)
				return;

			this.activeTabAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.ActiveTabAppearance);
		}

		/// <summary>
		/// Each ShouldSerializeX reports whether X differs from its default, and the matching
		/// ResetX restores that default. Most resets assign through the public setter, so
		/// validation and NotifyPropChange run just as for any other assignment.
		/// </summary>
		public bool ShouldSerializeAllowTabClosing()
		{
			// The default is true, so only false needs to be persisted.
			return !this.allowTabClosing;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAllowTabClosing()
		{
			// Going through the setter means a real change is notified and an unchanged value is
			// not.
			this.AllowTabClosing = true;
		}

		protected bool ShouldSerializeAllowTabMoving()
		{
			return this.allowTabMoving;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAllowTabMoving()
		{
			this.AllowTabMoving = false;
		}

		protected bool ShouldSerializeAutoSelect()
		{
			return this.autoSelect;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAutoSelect()
		{
			this.AutoSelect = false;
		}

		protected bool ShouldSerializeAutoSelectDelay()
		{
			// Must use the same 250 as the field initializer and ResetAutoSelectDelay.
			return this.autoSelectDelay != 250;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAutoSelectDelay()
		{
			this.AutoSelectDelay = 250;
		}

		protected bool ShouldSerializeAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if (!this.HasAppearance)
				return;

			this.appearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.Appearance);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAppearances()
		{
			// Persisted only when the collection exists and holds at least one appearance. The
			// field is tested, so the check does not create the collection.
			return this.appearances != null && this.appearances.Count > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearances()
		{
			// Clears the collection in place instead of replacing it, so holders that point at it
			// keep the same instance.
			if (this.appearances == null)
				return;

			this.appearances.Clear();
			this.NotifyPropChange(MonoTabControlPropertyId.Appearances);
		}

		protected bool ShouldSerializeClientAreaAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetClientAreaAppearance()
		{
			if (!this.HasClientAreaAppearance)
				return;

			this.clientAreaAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.ClientAreaAppearance);
		}

		protected bool ShouldSerializeCloseButtonAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCloseButtonAppearance()
		{
			if (!this.HasCloseButtonAppearance)
				return;

			this.closeButtonAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.CloseButtonAppearance);
		}

		public bool ShouldSerializeCloseButtonLocation()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCloseButtonLocation()
		{
			this.CloseButtonLocation = TabCloseButtonLocation.Default;
		}

		protected bool ShouldSerializeUseHotTracking()
		{
			return MonoDefaultableBoolean.Default != this.useHotTracking;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetUseHotTracking()
		{
			this.UseHotTracking = MonoDefaultableBoolean.Default;
		}

		protected bool ShouldSerializeHotTrackAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHotTrackAppearance()
		{
			if (!this.HasHotTrackAppearance)
				return;

			this.hotTrackAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.HotTrackAppearance);
		}

		protected bool ShouldSerializeHotTrackCloseButtonAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHotTrackCloseButtonAppearance()
		{
			if (!this.HasHotTrackCloseButtonAppearance)
				return;

			this.hotTrackCloseButtonAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.HotTrackCloseButtonAppearance);
		}

		protected bool ShouldSerializeImageList()
		{
			return this.imageList != null;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageList()
		{
			if (this.imageList == null)
				return;

			// Assigns the field directly instead of using the ImageList setter, then raises the
			// same notification.
			this.imageList = null;
			this.NotifyPropChange(MonoTabControlPropertyId.ImageList);
		}

		protected bool ShouldSerializeImageSize()
		{
			// Compared with the 16 by 16 default shared with the field initializer.
			return this.imageSize != DefaultImageSize;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageSize()
		{
			this.ImageSize = DefaultImageSize;
		}

		protected bool ShouldSerializeImageTransparentColor()
		{
			return this.imageTransparentColor != Color.Transparent;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageTransparentColor()
		{
			this.ImageTransparentColor = Color.Transparent;
		}

		protected bool ShouldSerializeInterRowSpacing()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetInterRowSpacing()
		{
			this.InterRowSpacing = MonoDefaultableInteger.Default;
		}

		protected bool ShouldSerializeInterTabSpacing()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetInterTabSpacing()
		{
			this.InterTabSpacing = MonoDefaultableInteger.Default;
		}

		protected bool ShouldSerializeMaxVisibleTabRows()
		{
			// 3 must match the field initializer and ResetMaxVisibleTabRows.
			return this.maxVisibleTabRows != 3;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaxVisibleTabRows()
		{
			this.MaxVisibleTabRows = 3;
		}

		protected bool ShouldSerializeNavigationStyle()
		{
			return this._monoNavigationStyle != MonoNavigationStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNavigationStyle()
		{
			this.MonoNavigationStyle = MonoNavigationStyle.Default;
		}

		protected bool ShouldSerializeMultiRowSelectionStyle()
		{
			return this.multiRowSelectionStyle != MultiRowSelectionStyle.DefaultForStyle;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMultiRowSelectionStyle()
		{
			this.MultiRowSelectionStyle = MultiRowSelectionStyle.DefaultForStyle;
		}

		protected bool ShouldSerializePressedCloseButtonAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPressedCloseButtonAppearance()
		{
			if (!this.HasPressedCloseButtonAppearance)
				return;

			this.pressedCloseButtonAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.PressedCloseButtonAppearance);
		}

		protected bool ShouldSerializeScaleImages()
		{
			// The default is Always, matching the field initializer.
			return this.scaleImages != MonoScaleImage.Always;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScaleImages()
		{
			this.ScaleImages = MonoScaleImage.Always;
		}

		protected bool ShouldSerializeScrollArrowStyle()
		{
			return this.scrollArrowStyle != ScrollArrowStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollArrowStyle()
		{
			this.ScrollArrowStyle = ScrollArrowStyle.Default;
		}

		protected bool ShouldSerializeScrollButtonAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollButtonAppearance()
		{
			if (!this.HasScrollButtonAppearance)
				return;

			this.scrollButtonAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.ScrollButtonAppearance);
		}

		protected bool ShouldSerializeScrollButtons()
		{
			return this.scrollButtons != MonoTabScrollButtons.Automatic;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollButtons()
		{
			this.ScrollButtons = MonoTabScrollButtons.Automatic;
		}

		protected bool ShouldSerializeScrollButtonStyle()
		{
			return this.scrollButtonStyle != MonoUIElementButtonStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollButtonStyle()
		{
			this.ScrollButtonStyle = MonoUIElementButtonStyle.Default;
		}

		protected bool ShouldSerializeScrollButtonTypes()
		{
			return this._monoScrollButtonTypes != MonoScrollButtonTypes.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollButtonTypes()
		{
			this.MonoScrollButtonTypes = MonoScrollButtonTypes.Default;
		}

		protected bool ShouldSerializeScrollTrackAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollTrackAppearance()
		{
			if (!this.HasScrollTrackAppearance)
				return;

			this.scrollTrackAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.ScrollTrackAppearance);
		}

		protected bool ShouldSerializeSelectedTabAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetSelectedTabAppearance()
		{
			if (!this.HasSelectedTabAppearance)
				return;

			this.selectedTabAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.SelectedTabAppearance);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeSharedControls()
		{
			return false;
		}

		protected bool ShouldSerializeShowButtonSeparators()
		{
			return this.showButtonSeparators;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetShowButtonSeparators()
		{
			this.ShowButtonSeparators = false;
		}

		protected bool ShouldSerializeShowPartialTabs()
		{
			// Reads through the property, which returns the stored value unchanged.
			return this.ShowPartialTabs != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetShowPartialTabs()
		{
			this.ShowPartialTabs = MonoDefaultableBoolean.Default;
		}

		protected bool ShouldSerializeShowTabListButton()
		{
			return this.ShowTabListButton != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetShowTabListButton()
		{
			this.ShowTabListButton = MonoDefaultableBoolean.Default;
		}

		protected bool ShouldSerializeShowToolTips()
		{
			// The default is true, so only false needs to be persisted.
			return !this.showToolTips;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetShowToolTips()
		{
			this.ShowToolTips = true;
		}

		protected bool ShouldSerializeStyle()
		{
			return this.style != MonoTabControlStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetStyle()
		{
			this.Style = MonoTabControlStyle.Default;
		}

		protected bool ShouldSerializeTabButtonStyle()
		{
			return this.tabButtonStyle != MonoUIElementButtonStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabButtonStyle()
		{
			this.TabButtonStyle = MonoUIElementButtonStyle.Default;
		}

		public bool ShouldSerializeTabCloseButtonAlignment()
		{
			return this.tabCloseButtonAlignment != MonoTabCloseButtonAlignment.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabCloseButtonAlignment()
		{
			this.TabCloseButtonAlignment = MonoTabCloseButtonAlignment.Default;
		}

		public bool ShouldSerializeTabCloseButtonVisibility()
		{
			return this.tabCloseButtonVisibility != MonoTabCloseButtonVisibility.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabCloseButtonVisibility()
		{
			this.TabCloseButtonVisibility = MonoTabCloseButtonVisibility.Default;
		}

		protected bool ShouldSerializeTabHeaderAreaAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabHeaderAreaAppearance()
		{
			if (!this.HasTabHeaderAreaAppearance)
				return;

			this.tabHeaderAreaAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.TabHeaderAreaAppearance);
		}

		protected bool ShouldSerializeTabLayoutStyle()
		{
			return this.tabLayoutStyle != MonoTabLayoutStyle.SingleRowAutoSize;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabLayoutStyle()
		{
			this.TabLayoutStyle = MonoTabLayoutStyle.SingleRowAutoSize;
		}

		protected bool ShouldSerializeTabListButtonAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabListButtonAppearance()
		{
			if (!this.HasTabListButtonAppearance)
				return;

			this.tabListButtonAppearanceHolder.Reset();
			this.NotifyPropChange(MonoTabControlPropertyId.TabListButtonAppearance);
		}

		protected bool ShouldSerializeTabOrientation()
		{
			return this.tabOrientation != MonoTabOrientation.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabOrientation()
		{
			this.TabOrientation = MonoTabOrientation.Default;
		}

		protected bool ShouldSerializeTabPadding()
		{
			return this.tabPadding != DefaultTabPadding;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabPadding()
		{
			this.TabPadding = DefaultTabPadding;
		}

		protected bool ShouldSerializeTabPageMargins()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabPageMargins()
		{
			if (this.tabPageMargins == null)
				return;

			this.NotifyPropChange(MonoTabControlPropertyId.TabPageMargins);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeTabs()
		{
			// Nothing is persisted when the collection was never created or the control is bound.
			// The field check keeps this test from creating the collection.
			if (this.tabs == null || this.IsBound)
				return false;

			return this.Tabs.Count > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabs()
		{
			if (this.tabs == null)
				return;

			this.NotifyPropChange(MonoTabControlPropertyId.Tabs);
		}

		protected bool ShouldSerializeTabSize()
		{
			// An empty size means no fixed tab size was set.
			return !this.tabSize.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabSize()
		{
			this.TabSize = Size.Empty;
		}

		protected bool ShouldSerializeTabsPerRow()
		{
			return this.tabsPerRow != 3;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabsPerRow()
		{
			this.TabsPerRow = 3;
		}

		protected bool ShouldSerializeTextOrientation()
		{
			return this.textOrientation != MonoTextOrientation.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTextOrientation()
		{
			this.TextOrientation = MonoTextOrientation.Default;
		}

		protected bool ShouldSerializeUseMnemonics()
		{
			return this.useMnemonics != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetUseMnemonics()
		{
			this.UseMnemonics = MonoDefaultableBoolean.Default;
		}

		protected bool ShouldSerializeViewStyle()
		{
			return this.viewStyle != MonoViewStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetViewStyle()
		{
			this.ViewStyle = MonoViewStyle.Default;
		}

		#endregion ShouldSerialize/Reset

		#endregion Methods

		#region Accessibility

		protected internal virtual object CreateTabAccessibilityInstance(MonoTab tab)
		{
			return null;
		}

		protected object CreateAccessibilityInstance()
		{
			// Each call returns a new accessible object tied to this control.
			return new TabControlBaseAccessibleObject(this);
		}

		#region TabControlBaseAccessibleObject Class

		//
		/// <summary>
		/// Accessible object used by tab control.
		/// </summary>
		protected class TabControlBaseAccessibleObject
		{
			#region Member Vars

			/// <summary>
			/// Back-reference to the owning control, exposed through TabControlBase.
			/// </summary>
			private MonoTabControlBase tabControlBase;
			private Rectangle bounds;
			private object role;
			private object state;

			#endregion // Member Vars

			#region Constructor

			public TabControlBaseAccessibleObject(MonoTabControlBase tabControlBase)
			{
				this.tabControlBase = tabControlBase;
			}

			#endregion // Construtor

			#region Bounds

			public Rectangle Bounds
			{
				get
				{
					return this.bounds;
				}
				// Bounds, Role and State can be set only from this assembly and are returned
				// exactly as stored.
				internal set
				{
					this.bounds = value;
				}
			}

			#endregion // Bounds

			#region GetChild

			public Object GetChild(int index)
			{
				return null;
			}
			#endregion // GetChild

			#region GetChildCount

			public int GetChildCount()
			{
				return 0;
			}
			#endregion // GetChildCount

			#region Role

			public Object Role
			{
				get
				{
					return this.role;
				}
				internal set
				{
					this.role = value;
				}
			}

			#endregion // Role

			#region State

			public Object State
			{
				get
				{
					return this.state;
				}
				internal set
				{
					this.state = value;
				}
			}

			#endregion // State

			#region GetFocused

			public Object GetFocused()
			{
				return null;
			}

			#endregion // GetFocused

			#region GetSelected

			public Object GetSelected()
			{
				return null;
			}
			#endregion // GetSelected

			#region TabControlBase

			public MonoTabControlBase TabControlBase
			{
				get { return this.tabControlBase; }
			}

			#endregion // TabControlBase

			#region HitTest

			public Object HitTest(int x, int y)
			{
				return null;
			}
			#endregion // HitTest

			#region Navigate

			public Object Navigate(MonoAccessibleNavigation navdir)
			{
				return null;
			}
			#endregion // Navigate
		}
		#endregion // TabControlBaseAccessibleObject

		#endregion Accessibility

		#region CalculateTabPageRect

		/// <summary>
		/// Returns the rectangle in which tab pages are positioned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle CalculateTabPageRect()
		{
			return default(Rectangle);
		}

		#endregion CalculateTabPageRect

		#region MonoTabControlMonoTabManager Class

		/// <summary>
		/// Tab manager for this control. The base receives the control's tab provider, and the
		/// overrides below read resolved settings back from the control at call time.
		/// </summary>
		protected class MonoTabControlMonoTabManager : Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager
		{
			private MonoTabControlBase tabControl;

			/// <summary>
			/// The base constructor argument reads tabControl.TabProvider, which creates the
			/// control's provider if it does not exist yet.
			/// </summary>
			internal MonoTabControlMonoTabManager(MonoTabControlBase tabControl)
				: base(tabControl.TabProvider)
			{
				this.tabControl = tabControl;
			}

			internal bool CanActiveTabBeClosed
			{
				get
				{
					// With no active tab there is nothing to close; otherwise CanCloseTab decides.
					MonoTab activeTab = this.tabControl.ActiveTab;

					if (activeTab == null)
						return false;

					return this.CanCloseTab(activeTab);
				}
			}

			protected override TabCloseButtonLocation CloseButtonLocation
			{
				get { return this.tabControl.CloseButtonLocationResolved; }
			}

			protected internal override bool ShowPartialTabs
			{
				get { return this.tabControl.ShowPartialTabsResolved; }
			}

			protected internal override bool ShowTabListButton
			{
				get { return this.tabControl.ShowTabListButtonResolved; }
			}

			protected internal override int SpaceAfterTabs
			{
				get
				{
					// An explicit value set on the control wins, and Default falls back to the
					// base manager's own spacing. SpaceBeforeTabs follows the same rule.
					if (!this.tabControl.SpaceAfterTabs.IsDefault)
						return this.tabControl.SpaceAfterTabs.Value;

					return base.SpaceAfterTabs;
				}
			}

			protected internal override int SpaceBeforeTabs
			{
				get
				{
					if (!this.tabControl.SpaceBeforeTabs.IsDefault)
						return this.tabControl.SpaceBeforeTabs.Value;

					return base.SpaceBeforeTabs;
				}
			}

			protected override MonoTextRenderingMode TextRenderingMode
			{
				get { return this.tabControl.TextRenderingMode; }
			}

			protected override MonoComponentRole ComponentRole
			{
				get { return null; }
			}

			protected bool CanCloseTab(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab)
			{
				return false;
			}

			protected void CloseButtonClick(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab, MonoTabCloseReason reason)
			{
			}

			protected bool DrawTabBorders(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab, ref UIElementDrawParams drawParams)
			{
				return true;
			}

			private object GetCloseButtonRole(bool isSelectedTabItem)
			{
				return null;
			}

			protected void ResolveCloseButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, Allabex.Core.MonoControls.Mdi.IMonoTabItem tabItem, MonoUIElementButtonState buttonState)
			{
			}

			protected internal override void ResolveTabListButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoUIElementButtonState buttonState)
			{
			}

			protected MonoTabCloseButtonAlignment GetCloseButtonAlignment(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab)
			{
				// Items that are MonoTab use their own resolved alignment; any other item falls
				// back to the control-wide field. Close button visibility below works the same
				// way.
				MonoTab monoTab = tab as MonoTab;

				if (monoTab != null)
					return monoTab.CloseButtonAlignmentResolved;

				return this.tabControl.tabCloseButtonAlignment;
			}

			protected MonoTabCloseButtonVisibility GetCloseButtonVisibility(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab)
			{
				MonoTab monoTab = tab as MonoTab;

				if (monoTab != null)
					return monoTab.CloseButtonVisibilityResolved;

				return this.tabControl.TabCloseButtonVisibility;
			}

			private MonoUIRole GetRole(string roleName)
			{
				// Without a component role there is nothing to look up, so null is returned.
				MonoComponentRole componentRole = this.ComponentRole;

				if (componentRole == null)
					return null;

				return componentRole.GetRole(roleName);
			}

			protected internal override MonoUIRole GetRole(Allabex.Core.MonoControls.MonoWinTabs.MonoTabManager.TabRole role)
			{
				return null;
			}

			protected MonoUIRole GetTabItemRole(Allabex.Core.MonoControls.Mdi.IMonoTabItem item)
			{
				return null;
			}

			protected bool ShouldSuppressTabHighlightGlow(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab)
			{
				return false;
			}
		}

		#endregion MonoTabControlMonoTabManager Class

		#region TabControlTabProvider Class

		/// <summary>
		/// Adapter that gives the tab manager the control's settings through ITabProvider. Each
		/// member reads the control when it is called, so later property changes are seen without
		/// copying.
		/// </summary>
		private class TabControlTabProvider : ITabProvider
		{
			private MonoTabControlBase tabControl;

			internal TabControlTabProvider(MonoTabControlBase tabControl)
			{
				this.tabControl = tabControl;
			}

			bool ITabProvider.AllowTabMoving
			{
				get
				{
					// In design mode tabs can always be moved, whatever AllowTabMoving says.
					if (this.tabControl.IsDesignMode)
						return true;

					return this.tabControl.AllowTabMoving;
				}
			}

			bool ITabProvider.AutoSelect
			{
				get { return this.tabControl.AutoSelect; }
			}

			int ITabProvider.AutoSelectDelay
			{
				get { return this.tabControl.AutoSelectDelay; }
			}

			HotkeyPrefix ITabProvider.HotkeyPrefix
			{
				// Resolved mnemonics map to HotkeyPrefix.Show; otherwise the prefix is None.
				get { return this.tabControl.UseMnemonicsResolved ? HotkeyPrefix.Show : HotkeyPrefix.None; }
			}

			bool ITabProvider.HotTrack
			{
				get { return this.tabControl.HotTrackResolved; }
			}

			MonoImageList ITabProvider.ImageList
			{
				get { return this.tabControl.ImageList; }
			}

			Size ITabProvider.ImageSize
			{
				get { return this.tabControl.ImageSize; }
			}

			Color ITabProvider.ImageTransparentColor
			{
				get { return this.tabControl.ImageTransparentColorResolved; }
			}

			MonoDefaultableInteger ITabProvider.InterRowSpacing
			{
				get { return this.tabControl.InterRowSpacing; }
			}

			MonoDefaultableInteger ITabProvider.InterTabSpacing
			{
				get { return this.tabControl.InterTabSpacing; }
			}

			Size ITabProvider.MaxAvailableTabAreaSize
			{
				get { return default(Size); }
			}

			int ITabProvider.MaxTabWidth
			{
				get { return this.tabControl.MaxTabWidth; }
			}

			int ITabProvider.MinTabWidth
			{
				get { return this.tabControl.MinTabWidth; }
			}

			int ITabProvider.MaxVisibleTabRows
			{
				get { return this.tabControl.MaxVisibleTabRows; }
			}

			MultiRowSelectionStyle ITabProvider.MultiRowSelectionStyle
			{
				get { return this.tabControl.MultiRowSelectionStyle; }
			}

			MonoScaleImage ITabProvider.ScaleImages
			{
				get { return this.tabControl.ScaleImages; }
			}

			ScrollArrowStyle ITabProvider.ScrollArrowStyle
			{
				get { return this.tabControl.ScrollArrowStyleUnresolved; }
			}

			MonoTabScrollButtons ITabProvider.ScrollButtons
			{
				get { return this.tabControl.ScrollButtons; }
			}

			MonoUIElementButtonStyle ITabProvider.ScrollButtonStyle
			{
				get { return MonoUIElementButtonStyle.Default; }
			}

			bool ITabProvider.ShowButtonSeparators
			{
				get { return this.tabControl.ShowButtonSeparators; }
			}

			int ITabProvider.ScrollTrackExtent
			{
				get { return this.tabControl.ScrollTrackExtent; }
			}

			bool ITabProvider.ShowCloseButton
			{
				// Close buttons show whenever the resolved location is not None, and Default
				// resolves to None.
				get { return this.tabControl.CloseButtonLocationResolved != TabCloseButtonLocation.None; }
			}

			bool ITabProvider.ShowFocus
			{
				// Focus display follows the control's TabStop setting.
				get { return this.tabControl.TabStop; }
			}

			bool ITabProvider.ShowToolTips
			{
				get { return this.tabControl.ShowToolTips; }
			}

			MonoTabStyle ITabProvider.Style
			{
				get { return MonoTabStyle.Default; }
			}

			MonoUIElementButtonStyle ITabProvider.TabButtonStyle
			{
				get { return MonoUIElementButtonStyle.Default; }
			}

			MonoTabLayoutStyle ITabProvider.TabLayoutStyle
			{
				get { return this.tabControl.TabLayoutStyle; }
			}

			MonoTabOrientation ITabProvider.TabOrientation
			{
				get
				{
					// A Default orientation reaches the manager as TopLeft; any explicit
					// orientation passes through unchanged.
					return this.tabControl.TabOrientation != MonoTabOrientation.Default
						? this.tabControl.TabOrientation
						: MonoTabOrientation.TopLeft;
				}
			}

			Size ITabProvider.TabPadding
			{
				get { return this.tabControl.TabPadding; }
			}

			IList ITabProvider.Tabs
			{
				get { return new List<MonoTab>(); }
			}

			Size ITabProvider.TabSize
			{
				get { return this.tabControl.TabSize; }
			}

			int ITabProvider.TabsPerRow
			{
				get { return this.tabControl.TabsPerRow; }
			}

			MonoTextOrientation ITabProvider.TextOrientation
			{
				get { return this.tabControl.TextOrientation; }
			}

			int ITabProvider.VisibleTabsCount
			{
				get { return 0; }
			}

			private MonoScrollButtonTypes MonoScrollButtonTypes
			{
				get
				{
					// A value that does not contain all of Default's bits is used as set.
					if ((this.tabControl.MonoScrollButtonTypes & MonoScrollButtonTypes.Default) != MonoScrollButtonTypes.Default)
						return this.tabControl.MonoScrollButtonTypes;

					// Otherwise, a bound control gets next/previous buttons plus a thumb, and an
					// unbound one gets next/previous only.
					if (this.tabControl.IsBound)
						return MonoScrollButtonTypes.NextPrevious | MonoScrollButtonTypes.Thumb;

					return MonoScrollButtonTypes.NextPrevious;
				}
			}

			public MonoScrollButtonTypes ScrollButtonTypes
			{
				get { return MonoScrollButtonTypes.Default; }
			}

			Font ITabProvider.CreateMetricsFont()
			{
				return null;
			}

			public MonoTabState GetTabItemState(Allabex.Core.MonoControls.Mdi.IMonoTabItem tab)
			{
				return MonoTabState.Normal;
			}

			public MonoTabState GetTabItemState(Allabex.Core.MonoControls.MonoWinTabs.IMonoTabItem tab)
			{
				return MonoTabState.Normal;
			}

			void ITabProvider.ResolveClientAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
			{
				this.tabControl.ResolveClientAreaAppearance(ref appearance, ref requestedProps);
			}

			void ITabProvider.ResolveDefaultAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
			{
				this.tabControl.ResolveTabHeaderAreaAppearance(ref appearance, ref requestedProps);
			}

			void ITabProvider.ResolveScrollButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
			{
				// Merges only when the control already has a scroll button appearance. Testing
				// HasScrollButtonAppearance first keeps the property getter from creating a
				// holder; the scroll track below works the same way.
				if (!this.tabControl.HasScrollButtonAppearance)
					return;

				this.tabControl.ScrollButtonAppearance.MergeData(ref appearance, ref requestedProps);
			}

			void ITabProvider.ResolveScrollTrackAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
			{
				if (!this.tabControl.HasScrollTrackAppearance)
					return;

				this.tabControl.ScrollTrackAppearance.MergeData(ref appearance, ref requestedProps);
			}

			MonoControl ITabProvider.GetMarshallingControl()
			{
				// The control itself is returned as the control used for marshalling.
				return this.tabControl;
			}

			object ITabProvider.GetTabParentAccessibleObject()
			{
				return null;
			}
		}

		#endregion TabControlTabProvider Class
	}

	#endregion MonoTabControlBase Class
}
