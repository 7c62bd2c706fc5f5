/*
 * Manages tab-strip state for a list of tabs owned by an ITabProvider: the selection, the first
 * displayed (scrolled-to) tab, hot tracking, scrolling, paging, reordering and directional
 * navigation. Most settings are read from the provider and resolved here. Default values become
 * concrete ones according to StyleResolved, TabOrientationResolved and the provider's layout
 * style. Navigation walks provider.Tabs in list order, filtering by Visible and Enabled, and
 * multi-row queries group tabs by row number. Each tab's measurements live in a TabItemMetrics
 * object kept in its Tag, and size-dependent members call VerifyMetrics before they read cached
 * sizes. Selection changes and moves raise a cancelable -ing event before the change and an -ed
 * event after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.Shared;
#pragma warning disable 1591

namespace Allabex.Core.MonoControls.MonoWinTabs
{
	/// <summary>
	/// Controls the layout, rendering, and interaction of one or more tab items.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// CAUTION: This class is NOT thread-safe.
	/// </p>
	/// </remarks>
	[ComVisible(false)]
	public class MonoTabManager : SubObjectBase
	{
		internal const int CloseButtonPadding = 2;
		public const int TabWidthDefault = -1;
		public const int TabHeightDefault = -1;
		public const int MaxTabWidthDefault = 0;
		public const int MinTabWidthDefault = 0;
		public const int ScrollTrackExtentDefault = 0;
		public const ScrollArrowStyle ScrollArrowStyleDefault = ScrollArrowStyle.Default;

		/// <summary>
		/// Source of the tab list, the settings and appearance resolution; every navigation and
		/// resolution member reads through it. It is set once in the constructor and can be this
		/// instance itself when a subclass implements ITabProvider.
		/// </summary>
		private readonly ITabProvider tabProvider;
		/// <summary>
		/// Backing field for SelectedTabItem. The getter drops it when the tab is hidden or is no
		/// longer in the provider's list at its reported Index.
		/// </summary>
		private IMonoTabItem selectedTabItem;
		/// <summary>
		/// Tab currently under the mouse, as set by SetHotTrackTabItem. Only enabled tabs are
		/// stored; otherwise it is null.
		/// </summary>
		private IMonoTabItem hotTrackTabItem;
		/// <summary>
		/// The tab that starts the scrolled tab area. The index kept beside it is the last position
		/// at which the tab was confirmed in the list, so VerifyFirstDisplayedTabItem can pick a
		/// nearby replacement after the tab is removed or hidden.
		/// </summary>
		private IMonoTabItem firstDisplayedTabItem;
		private int firstDisplayedTabItemIndex;
		/// <summary>
		/// Created on first use by MetricsFont from the provider. DirtyFont disposes and clears it,
		/// so the next read builds a fresh font.
		/// </summary>
		private Font metricsFont;
		/// <summary>
		/// First visible tab of each row, with row N at list position N-1. GetFirstVisibleTabOnRow
		/// and GetLastVisibleTabOnRow consult it before falling back to a linear scan of all tabs.
		/// </summary>
		private List<IMonoTabItem> firstVisibleTabsOnRowArray;
		/// <summary>
		/// Replaced by DragManager when null or disposed. IsDragging reads the field directly, so
		/// asking whether a drag is running never creates a manager.
		/// </summary>
		private MonoTabDragManager dragManager;
		private const bool isStartingDrag = false;
		/// <summary>
		/// Visible tab count used by AreScrollButtonsRequired for the tabs-per-row layouts.
		/// SwapSelectedRow refreshes it from the provider after editing the list.
		/// </summary>
		private int cachedVisibleTabCount;
		private const int cachedTabRowHeight = 0;
		private const int cachedTabRowsVisible = 0;
		private const int cachedTabRowsTotal = 0;
		private const int cachedCompressedImageExtent = 0;
		private const int cachedCompressedSelectedExtent = 0;
		/// <summary>
		/// MoveTabItem points this at the moved tab when that tab is inserted right after the tab
		/// it referenced, so it keeps naming the tab at the end.
		/// </summary>
		private IMonoTabItem cachedLastMetricsRowLastTab;
		private const int cachedScrollTrackExtent = 0;
		/// <summary>
		/// Tab waiting for a middle-button release to close it. MouseUpTab reads and clears it on
		/// every call.
		/// </summary>
		private IMonoTabItem tabPendingMiddleClickClose;
		/// <summary>
		/// Private delegates behind the public events; each is invoked only when it is non-null.
		/// </summary>
		private SelectedTabItemChangingEventHandler selectedTabItemChanging;
		private SelectedTabItemChangedEventHandler selectedTabItemChanged;
		private TabItemMovingEventHandler tabItemMoving;
		private TabItemMovedEventHandler tabItemMoved;
		private TabScrollingEventHandler tabScrolling;
		private TabScrolledEventHandler tabScrolled;

		private readonly MonoUIElementBorderWidths cachedBorderWidths = default(MonoUIElementBorderWidths);
		private readonly MonoUIElement tabGroupUIElement = null;
		/// <summary>
		/// Gates ScrollButtonAreaSize, ScrollButtonCount and IsScrollButtonNeeded. When false, the
		/// area is reported as Size.Empty and the count as 0.
		/// </summary>
		private bool cachedScrollButtonsRequired = false;
		private readonly Size cachedTabAreaSize = default(Size);
		private Size cachedScrollButtonAreaSize = default(Size);
		private readonly Size cachedRequiredTabAreaSize = default(Size);
		/// <summary>
		/// Extent available for tabs, returned by GetTabArea. The fit, paging and ensure-in-view
		/// loops subtract tab extents and spacing from a copy of it.
		/// </summary>
		private Size cachedAvailableTabAreaSize = default(Size);
		/// <summary>
		/// Lets VerifyFirstDisplayedTabItem scroll back to the start when every tab fits, and
		/// chooses the glyph drawn by DrawTabListButtonImage.
		/// </summary>
		private bool cachedCanFitAllTabsInView = false;

		/// <summary>
		/// A null provider is accepted only when the subclass itself implements ITabProvider, in
		/// which case the manager serves as its own provider. Otherwise ArgumentNullException is
		/// thrown.
		/// </summary>
		public MonoTabManager(ITabProvider tabProvider)
		{
			if (tabProvider == null)
			{
				this.tabProvider = this as ITabProvider;
				if (this.tabProvider == null)
					throw new ArgumentNullException("tabProvider");
			}
			else
				this.tabProvider = tabProvider;
		}

		#region Properties

		/// <summary>
		/// The getter sets the first displayed tab on first use to the first visible tab and
		/// records its Index. Later reads revalidate the stored tab against the current list
		/// through VerifyFirstDisplayedTabItem. The setter goes through
		/// InitializeFirstDisplayedTabItem with ScrollType.Other and raises no scroll events.
		/// </summary>
		public IMonoTabItem FirstDisplayedTabItem
		{
			get
			{
				if (this.firstDisplayedTabItem == null)
				{
					this.firstDisplayedTabItem = this.FirstVisibleTabItem;
					if (this.firstDisplayedTabItem != null)
						this.firstDisplayedTabItemIndex = this.firstDisplayedTabItem.Index;
				}
				else
					this.VerifyFirstDisplayedTabItem();

				return this.firstDisplayedTabItem;
			}
			set
			{
				this.InitializeFirstDisplayedTabItem(value, ScrollType.Other, 0, false);
			}
		}

		/// <summary>
		/// Returns the first tab that is both visible and enabled. If no visible tab is enabled, it
		/// returns the first visible tab, and null when none is visible. Example: [hidden,
		/// visible-disabled, visible-enabled] gives the third tab; [hidden, visible-disabled] gives
		/// the second. Every entry in Tabs must be an IMonoTabItem: the as-cast yields null for
		/// anything else, and reading Visible from it would throw.
		/// </summary>
		public IMonoTabItem FirstSelectableTabItem
		{
			get
			{
				IMonoTabItem firstVisible = null;
				int count = this.tabProvider.Tabs.Count;
				IList tabs = this.tabProvider.Tabs;
				for (int i = 0; i < count; i++)
				{
					IMonoTabItem tab = tabs[i] as IMonoTabItem;
					if (tab.Visible)
					{
						if (tab.Enabled)
							return tab;
						if (firstVisible == null)
							firstVisible = tab;
					}
				}
				return firstVisible;
			}
		}

		/// <summary>
		/// Linear scan from the front. Returns null for an empty list or when every tab is hidden.
		/// </summary>
		public IMonoTabItem FirstVisibleTabItem
		{
			get
			{
				int count = this.tabProvider.Tabs.Count;
				IList tabs = this.tabProvider.Tabs;
				for (int i = 0; i < count; i++)
				{
					IMonoTabItem tab = tabs[i] as IMonoTabItem;
					if (tab.Visible)
						return tab;
				}
				return null;
			}
		}

		public IMonoTabItem HotTrackTabItem
		{
			get { return this.hotTrackTabItem; }
		}

		public bool IsDragging
		{
			get { return this.dragManager != null && this.dragManager.IsDragging; }
		}

		/// <summary>
		/// Mirror of FirstSelectableTabItem, scanning from the end. It returns the last visible
		/// enabled tab, else the visible tab nearest the end, else null.
		/// </summary>
		public IMonoTabItem LastSelectableTabItem
		{
			get
			{
				IMonoTabItem lastVisible = null;
				int count = this.tabProvider.Tabs.Count;
				IList tabs = this.tabProvider.Tabs;
				for (int i = count - 1; i >= 0; i--)
				{
					IMonoTabItem tab = tabs[i] as IMonoTabItem;
					if (!tab.Visible)
						continue;
					if (tab.Enabled)
						return tab;
					if (lastVisible == null)
						lastVisible = tab;
				}
				return lastVisible;
			}
		}

		/// <summary>
		/// Linear scan from the back; null when no tab is visible.
		/// </summary>
		public IMonoTabItem LastVisibleTabItem
		{
			get
			{
				int count = this.tabProvider.Tabs.Count;
				IList tabs = this.tabProvider.Tabs;
				for (int i = count - 1; i >= 0; i--)
				{
					IMonoTabItem tab = tabs[i] as IMonoTabItem;
					if (tab.Visible)
						return tab;
				}
				return null;
			}
		}

		/// <summary>
		/// Default becomes SwapRow for the PropertyPage style and HighlightTab for every other
		/// style. StyleResolved already maps a Default style to PropertyPage, so a provider that
		/// leaves both at Default gets SwapRow.
		/// </summary>
		public MultiRowSelectionStyle MultiRowSelectionStyleResolved
		{
			get
			{
				MultiRowSelectionStyle style = this.tabProvider.MultiRowSelectionStyle;
				if (style == MultiRowSelectionStyle.Default)
					style = this.StyleResolved == MonoTabStyle.PropertyPage ? MultiRowSelectionStyle.SwapRow : MultiRowSelectionStyle.HighlightTab;
				return style;
			}
		}

		/// <summary>
		/// An explicit provider value wins. Default maps to VisualStudio arrows only for the
		/// VisualStudio tab style, and to Standard otherwise.
		/// </summary>
		public ScrollArrowStyle ScrollArrowStyleResolved
		{
			get
			{
				ScrollArrowStyle style = this.TabProvider.ScrollArrowStyle;
				if (style != ScrollArrowStyle.Default)
					return style;
				return this.StyleResolved != MonoTabStyle.VisualStudio ? ScrollArrowStyle.Standard : ScrollArrowStyle.VisualStudio;
			}
		}

		/// <summary>
		/// Reports no area at all when scroll buttons are not required, whatever size is cached.
		/// </summary>
		public virtual Size ScrollButtonAreaSize
		{
			get
			{
				this.VerifyMetrics();
				return this.cachedScrollButtonsRequired ? this.cachedScrollButtonAreaSize : Size.Empty;
			}
		}

		/// <summary>
		/// Only Default is replaced, by NextPrevious. Every other value passes through, including
		/// None.
		/// </summary>
		public MonoScrollButtonTypes ScrollButtonTypesResolved
		{
			get
			{
				MonoScrollButtonTypes types = this.TabProvider.ScrollButtonTypes;
				return types == MonoScrollButtonTypes.Default ? MonoScrollButtonTypes.NextPrevious : types;
			}
		}

		/// <summary>
		/// Default becomes Button when the resolved button types include the Thumb flag, and Flat
		/// otherwise.
		/// </summary>
		public virtual MonoUIElementButtonStyle ScrollButtonStyleResolved
		{
			get
			{
				MonoUIElementButtonStyle style = this.tabProvider.ScrollButtonStyle;
				if (style == MonoUIElementButtonStyle.Default)
					style = (this.ScrollButtonTypesResolved & MonoScrollButtonTypes.Thumb) != 0 ? MonoUIElementButtonStyle.Button : MonoUIElementButtonStyle.Flat;
				return style;
			}
		}

		/// <summary>
		/// The getter forgets the stored tab when it is hidden, when its Index is out of range, or
		/// when the list no longer holds that same object at that Index, for example after a
		/// removal or reorder. A null result then runs the setter with DefaultSelectedTabItem. That
		/// property returns null in this class, so the getter can still return null.
		/// </summary>
		public IMonoTabItem SelectedTabItem
		{
			get
			{
				if (this.selectedTabItem != null)
				{
					int index = this.selectedTabItem.Index;
					if (!this.selectedTabItem.Visible || index < 0 || index >= this.TabProvider.Tabs.Count || this.TabProvider.Tabs[index] != (object)this.selectedTabItem)
						this.selectedTabItem = null;
				}
				if (this.selectedTabItem == null)
					this.SelectedTabItem = this.DefaultSelectedTabItem;
				return this.selectedTabItem;
			}
			// Assigning the tab that is already selected does nothing and raises no events. A
			// SelectedTabItemChanging handler that sets Cancel leaves the selection untouched.
			// Otherwise the new tab is stored first, then extents are reset, the tab is
			// repositioned, and SelectedTabItemChanged is raised with both the new tab and the
			// previous one.
			set
			{
				if (value == this.selectedTabItem)
					return;

				this.VerifyMetrics();

				if (this.selectedTabItemChanging != null)
				{
					SelectedTabItemChangingEventArgs args = new SelectedTabItemChangingEventArgs(value);
					this.selectedTabItemChanging(this, args);
					if (args.Cancel)
						return;
				}

				// Captured before the store so that the extent reset and the Changed event can
				// still reach the old tab.
				IMonoTabItem previous = this.selectedTabItem;
				this.selectedTabItem = value;

				// In the SingleRowCompressed layout, both the old and the new tab get their
				// display extent along the tab axis set to 0. ResetTabItemExtent ignores null, so
				// selecting from or to no tab is handled.
				if (this.TabProvider.TabLayoutStyle == MonoTabLayoutStyle.SingleRowCompressed)
				{
					this.ResetTabItemExtent(previous, 0);
					this.ResetTabItemExtent(value, 0);
				}

				// Brings the new selection into view, or swaps or scrolls rows in multi-row
				// layouts, before listeners are told of the change.
				this.RepositionTabAfterSelection();

				if (this.selectedTabItemChanged != null)
					this.selectedTabItemChanged(this, new SelectedTabItemChangedEventArgs(value, previous));
			}
		}

		public virtual Size TabAreaSize
		{
			get
			{
				this.VerifyMetrics();
				return this.cachedTabAreaSize;
			}
		}

		/// <summary>
		/// Default becomes Button3D; explicit styles pass through.
		/// </summary>
		public virtual MonoUIElementButtonStyle TabButtonStyleResolved
		{
			get
			{
				MonoUIElementButtonStyle style = this.tabProvider.TabButtonStyle;
				if (style == MonoUIElementButtonStyle.Default)
					style = MonoUIElementButtonStyle.Button3D;
				return style;
			}
		}

		/// <summary>
		/// A Default orientation becomes LeftTop when the layout is TabsOnLeft, and TopLeft
		/// otherwise. Explicit orientations pass through.
		/// </summary>
		public MonoTabOrientation TabOrientationResolved
		{
			get
			{
				MonoTabOrientation orientation = this.TabProvider.TabOrientation;
				if (orientation == MonoTabOrientation.Default && this.TabProvider.TabLayoutStyle == MonoTabLayoutStyle.TabsOnLeft)
					return MonoTabOrientation.LeftTop;
				return orientation != MonoTabOrientation.Default ? orientation : MonoTabOrientation.TopLeft;
			}
		}

		/// <summary>
		/// Border around the page area for each style. PropertyPage styles are Raised, StateButtons
		/// and Wizard have none, VisualStudio is RaisedSoft and the rest are Solid.
		/// </summary>
		public MonoUIElementBorderStyle TabPageBorderStyle
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
						return MonoUIElementBorderStyle.Raised;
					case MonoTabStyle.StateButtons:
					case MonoTabStyle.Wizard:
						return MonoUIElementBorderStyle.None;
					case MonoTabStyle.VisualStudio:
						return MonoUIElementBorderStyle.RaisedSoft;
					default:
						return MonoUIElementBorderStyle.Solid;
				}
			}
		}

		/// <summary>
		/// Explicit Horizontal values pass through. Default and the DefaultPlus values are relative
		/// to the tab side. Default is Horizontal for top and bottom tabs, HorizontalPlus270 for
		/// left tabs and HorizontalPlus90 for right tabs, and DefaultPlusN adds N degrees to that
		/// base, modulo 360. Example: DefaultPlus90 on right tabs gives 90 + 90 =
		/// HorizontalPlus180, and on left tabs 270 + 90 = 360, which is Horizontal. Unmatched
		/// values fall back to Horizontal.
		/// </summary>
		public MonoTextOrientation TextOrientationResolved
		{
			get
			{
				MonoTextOrientation orientation = this.tabProvider.TextOrientation;
				switch (orientation)
				{
					case MonoTextOrientation.Default:
						switch (this.TabOrientationResolved)
						{
							case MonoTabOrientation.TopLeft:
							case MonoTabOrientation.TopRight:
								return MonoTextOrientation.Horizontal;
							case MonoTabOrientation.BottomLeft:
							case MonoTabOrientation.BottomRight:
								return MonoTextOrientation.Horizontal;
							case MonoTabOrientation.LeftTop:
							case MonoTabOrientation.LeftBottom:
								return MonoTextOrientation.HorizontalPlus270;
							case MonoTabOrientation.RightTop:
							case MonoTabOrientation.RightBottom:
								return MonoTextOrientation.HorizontalPlus90;
						}
						break;

					case MonoTextOrientation.Horizontal:
					case MonoTextOrientation.HorizontalPlus90:
					case MonoTextOrientation.HorizontalPlus180:
					case MonoTextOrientation.HorizontalPlus270:
						return orientation;

					case MonoTextOrientation.DefaultPlus90:
						switch (this.TabOrientationResolved)
						{
							case MonoTabOrientation.TopLeft:
							case MonoTabOrientation.TopRight:
								return MonoTextOrientation.HorizontalPlus90;
							case MonoTabOrientation.BottomLeft:
							case MonoTabOrientation.BottomRight:
								return MonoTextOrientation.HorizontalPlus90;
							case MonoTabOrientation.LeftTop:
							case MonoTabOrientation.LeftBottom:
								return MonoTextOrientation.Horizontal;
							case MonoTabOrientation.RightTop:
							case MonoTabOrientation.RightBottom:
								return MonoTextOrientation.HorizontalPlus180;
						}
						break;

					case MonoTextOrientation.DefaultPlus180:
						switch (this.TabOrientationResolved)
						{
							case MonoTabOrientation.TopLeft:
							case MonoTabOrientation.TopRight:
								return MonoTextOrientation.HorizontalPlus180;
							case MonoTabOrientation.BottomLeft:
							case MonoTabOrientation.BottomRight:
								return MonoTextOrientation.HorizontalPlus180;
							case MonoTabOrientation.LeftTop:
							case MonoTabOrientation.LeftBottom:
								return MonoTextOrientation.HorizontalPlus90;
							case MonoTabOrientation.RightTop:
							case MonoTabOrientation.RightBottom:
								return MonoTextOrientation.HorizontalPlus270;
						}
						break;

					case MonoTextOrientation.DefaultPlus270:
						switch (this.TabOrientationResolved)
						{
							case MonoTabOrientation.TopLeft:
							case MonoTabOrientation.TopRight:
								return MonoTextOrientation.HorizontalPlus270;
							case MonoTabOrientation.BottomLeft:
							case MonoTabOrientation.BottomRight:
								return MonoTextOrientation.HorizontalPlus270;
							case MonoTabOrientation.LeftTop:
							case MonoTabOrientation.LeftBottom:
								return MonoTextOrientation.HorizontalPlus180;
							case MonoTabOrientation.RightTop:
							case MonoTabOrientation.RightBottom:
								return MonoTextOrientation.Horizontal;
						}
						break;
				}
				return MonoTextOrientation.Horizontal;
			}
		}

		public int TabRowCount
		{
			get
			{
				this.VerifyMetrics();
				return cachedTabRowsTotal;
			}
		}

		public virtual int TabRowHeight
		{
			get
			{
				this.VerifyMetrics();
				return cachedTabRowHeight;
			}
		}

		public int VisibleTabRowCount
		{
			get
			{
				this.VerifyMetrics();
				return cachedTabRowsVisible;
			}
		}

		/// <summary>
		/// Default resolves to None. The virtual CloseButtonLocation returns HeaderArea in this
		/// class, so that path is reached only through an override.
		/// </summary>
		internal TabCloseButtonLocation CloseButtonLocationResolved
		{
			get
			{
				TabCloseButtonLocation location = this.CloseButtonLocation;
				if (location == TabCloseButtonLocation.Default)
					location = TabCloseButtonLocation.None;
				return location;
			}
		}

		/// <summary>
		/// Single-row layouts get 0 whatever the provider says. Multi-row layouts use an explicit
		/// provider value, or else 6 for StateButtons and 0 for every other style.
		/// </summary>
		internal int InterRowSpacingResolved
		{
			get
			{
				if (!this.IsMultiRowTabStyle)
					return 0;

				MonoDefaultableInteger spacing = this.TabProvider.InterRowSpacing;
				if (!spacing.IsDefault)
					return spacing.Value;
				return this.StyleResolved == MonoTabStyle.StateButtons ? 6 : 0;
			}
		}

		/// <summary>
		/// An explicit provider value wins. The style defaults can be negative, which makes
		/// adjacent tabs overlap by that many pixels (Excel -8, several flat styles -1), while
		/// positive values leave a gap. MinTabWidthResolved and ShowTabSeparatorsResolved both
		/// depend on the sign.
		/// </summary>
		public int InterTabSpacingResolved
		{
			get
			{
				MonoDefaultableInteger spacing = this.TabProvider.InterTabSpacing;
				if (!spacing.IsDefault)
					return spacing.Value;

				int value;
				switch (this.StyleResolved)
				{
					case MonoTabStyle.StateButtons:
						value = 6;
						break;
					case MonoTabStyle.Flat:
						value = -1;
						break;
					case MonoTabStyle.Excel:
						value = -8;
						break;
					case MonoTabStyle.PropertyPageFlat:
						value = -1;
						break;
					case MonoTabStyle.PropertyPage2003:
						value = 0;
						break;
					case MonoTabStyle.VisualStudio2005:
						value = -1;
						break;
					case MonoTabStyle.Office2007Ribbon:
						value = 5;
						break;
					case MonoTabStyle.Office2010Ribbon:
						value = 2;
						break;
					default:
						value = 0;
						break;
				}
				return value;
			}
		}

		internal bool IsInitiatingDrag
		{
			get { return isStartingDrag; }
		}

		/// <summary>
		/// Created by the provider on first use and kept until DirtyFont disposes it. Callers
		/// therefore must not dispose the returned font themselves.
		/// </summary>
		internal Font MetricsFont
		{
			get { return this.metricsFont ?? (this.metricsFont = this.tabProvider.CreateMetricsFont()); }
		}

		/// <summary>
		/// Zero when scroll buttons are not required. Otherwise each button group adds 2 when all
		/// of its flag bits are set. Example: FirstLast together with NextPrevious gives 4.
		/// </summary>
		internal int ScrollButtonCount
		{
			get
			{
				this.VerifyMetrics();
				if (!this.cachedScrollButtonsRequired)
					return 0;

				MonoScrollButtonTypes types = this.ScrollButtonTypesResolved;
				int count = 0;
				if ((types & MonoScrollButtonTypes.FirstLast) == MonoScrollButtonTypes.FirstLast)
					count += 2;
				if ((types & MonoScrollButtonTypes.NextPrevious) == MonoScrollButtonTypes.NextPrevious)
					count += 2;
				if ((types & MonoScrollButtonTypes.NextPagePreviousPage) == MonoScrollButtonTypes.NextPagePreviousPage)
					count += 2;
				return count;
			}
		}

		internal MonoUIElementButtonStyle ScrollThumbButtonStyle
		{
			get { return this.ScrollButtonStyleResolved; }
		}

		/// <summary>
		/// Every style-dependent default in this class reads this property, so a provider left at
		/// Default behaves as PropertyPage throughout.
		/// </summary>
		protected internal MonoTabStyle StyleResolved
		{
			get
			{
				MonoTabStyle style = this.tabProvider.Style;
				// Default resolves to PropertyPage.
				if (style == MonoTabStyle.Default)
					style = MonoTabStyle.PropertyPage;
				return style;
			}
		}

		internal MonoUIElement TabGroupElement
		{
			get { return this.tabGroupUIElement; }
		}

		/// <summary>
		/// Only the Office2007Ribbon style uses the separate highlight element.
		/// </summary>
		internal bool UsesTabHighlightElement
		{
			get { return this.StyleResolved == MonoTabStyle.Office2007Ribbon; }
		}

		protected internal virtual bool AdjustSelectedTabItemZOrder
		{
			get { return true; }
		}

		[Obsolete("The AllowClose property has been deprecated. You should use or override the CanCloseTab method.", false)]
		protected internal bool AllowClose
		{
			get { return this.tabProvider.ShowCloseButton; }
		}

		protected virtual TabCloseButtonLocation CloseButtonLocation
		{
			get { return TabCloseButtonLocation.HeaderArea; }
		}

		/// <summary>
		/// Fallback used by the SelectedTabItem getter once its stored tab becomes invalid.
		/// Returning null here leaves the manager without a selection until one is set.
		/// </summary>
		protected virtual IMonoTabItem DefaultSelectedTabItem
		{
			get { return null; }
		}

		/// <summary>
		/// Creates the manager through the virtual CreateDragManager on first access and again
		/// after the previous one is disposed, so subclasses can supply their own type.
		/// </summary>
		protected internal MonoTabDragManager DragManager
		{
			get
			{
				if (this.dragManager == null || this.dragManager.Disposed)
					this.dragManager = this.CreateDragManager();
				return this.dragManager;
			}
		}

		protected internal virtual MonoVAlign ButtonAlignment
		{
			get { return MonoVAlign.Default; }
		}

		protected virtual int MaximumSizeToFitAdjustment
		{
			get { return 0; }
		}

		protected internal int ScrollTrackExtentResolved
		{
			get
			{
				this.VerifyMetrics();
				return cachedScrollTrackExtent;
			}
		}

		protected internal virtual bool ShowPartialTabs
		{
			get { return true; }
		}

		/// <summary>
		/// True only when the provider asks for button separators and its raw Style is
		/// StateButtons. StyleResolved is not used here, so a Default style does not qualify.
		/// </summary>
		protected internal virtual bool ShowTabSeparators
		{
			get
			{
				if (this.TabProvider.ShowButtonSeparators)
					return this.TabProvider.Style == MonoTabStyle.StateButtons;
				return false;
			}
		}

		/// <summary>
		/// Separators need a positive gap between tabs as well. The zero or negative default
		/// spacing of most styles suppresses them.
		/// </summary>
		protected internal bool ShowTabSeparatorsResolved
		{
			get { return this.InterTabSpacingResolved > 0 && this.ShowTabSeparators; }
		}

		protected internal virtual bool ShowTabListButton
		{
			get { return false; }
		}

		/// <summary>
		/// Wizard draws no sides and StateButtons draws all four. Other styles leave out the side
		/// facing the page; for example, top tabs draw Left, Right and Top but not Bottom.
		/// </summary>
		protected internal virtual MonoBorder3DSide TabBorderSides
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.Wizard:
						return default(MonoBorder3DSide);
					case MonoTabStyle.StateButtons:
						return MonoBorder3DSide.All;
				}

				switch (this.TabOrientationResolved)
				{
					case MonoTabOrientation.TopLeft:
					case MonoTabOrientation.TopRight:
						return MonoBorder3DSide.Left | MonoBorder3DSide.Right | MonoBorder3DSide.Top;
					case MonoTabOrientation.BottomLeft:
					case MonoTabOrientation.BottomRight:
						return MonoBorder3DSide.Bottom | MonoBorder3DSide.Left | MonoBorder3DSide.Right;
					case MonoTabOrientation.LeftTop:
					case MonoTabOrientation.LeftBottom:
						return MonoBorder3DSide.Bottom | MonoBorder3DSide.Left | MonoBorder3DSide.Top;
					case MonoTabOrientation.RightTop:
					case MonoTabOrientation.RightBottom:
						return MonoBorder3DSide.Bottom | MonoBorder3DSide.Right | MonoBorder3DSide.Top;
					default:
						return MonoBorder3DSide.All;
				}
			}
		}

		protected internal virtual MonoUIElementBorderWidths TabBorderWidths
		{
			get
			{
				this.VerifyMetrics();
				return this.cachedBorderWidths;
			}
		}

		protected virtual Color TabItemSeparatorColor
		{
			get { return SystemColors.WindowFrame; }
		}

		protected virtual Color TabItemSeparatorColor2
		{
			get { return SystemColors.WindowFrame; }
		}

		protected internal ITabProvider TabProvider
		{
			get { return this.tabProvider; }
		}

		protected virtual MonoTextRenderingMode TextRenderingMode
		{
			get { return MonoTextRenderingMode.Default; }
		}

		protected internal virtual object ToolTipProvider
		{
			get { return this; }
		}

		protected virtual bool UsesTabGroups
		{
			get { return false; }
		}

		private List<IMonoTabItem> FirstVisibleTabsOnRowArray
		{
			get { return this.firstVisibleTabsOnRowArray ?? (this.firstVisibleTabsOnRowArray = new List<IMonoTabItem>()); }
		}

		/// <summary>
		/// Only the two Fixed layouts count as fixed-size.
		/// </summary>
		internal bool IsFixedSize
		{
			get
			{
				switch (this.tabProvider.TabLayoutStyle)
				{
					case MonoTabLayoutStyle.SingleRowFixed:
					case MonoTabLayoutStyle.MultiRowFixed:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True for the four MultiRow layouts. Every other layout counts as single-row, including
		/// SingleRowTabsPerRow, which gives row number 1 for every tab and an inter-row spacing of
		/// 0.
		/// </summary>
		internal bool IsMultiRowTabStyle
		{
			get
			{
				switch (this.tabProvider.TabLayoutStyle)
				{
					case MonoTabLayoutStyle.MultiRowAutoSize:
					case MonoTabLayoutStyle.MultiRowFixed:
					case MonoTabLayoutStyle.MultiRowSizeToFit:
					case MonoTabLayoutStyle.MultiRowTabsPerRow:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Three-way answer. False when scroll buttons are turned off, or when a tabs-per-row
		/// layout holds every visible tab. True when they are forced or the count overflows.
		/// Default when only measuring can decide. Example: MultiRowTabsPerRow with 4 tabs per row
		/// and 2 visible rows holds 8 tabs, so 9 visible tabs gives True. Any ScrollButtons value
		/// other than None and Automatic reaches the final True.
		/// </summary>
		private MonoDefaultableBoolean AreScrollButtonsRequired
		{
			get
			{
				switch (this.tabProvider.ScrollButtons)
				{
					case MonoTabScrollButtons.None:
						return MonoDefaultableBoolean.False;

					case MonoTabScrollButtons.Automatic:
						if (this.ScrollButtonTypesResolved == MonoScrollButtonTypes.None)
							return MonoDefaultableBoolean.False;

						switch (this.tabProvider.TabLayoutStyle)
						{
							case MonoTabLayoutStyle.SingleRowTabsPerRow:
								return this.cachedVisibleTabCount <= this.tabProvider.TabsPerRow ? MonoDefaultableBoolean.False : MonoDefaultableBoolean.True;
							case MonoTabLayoutStyle.MultiRowTabsPerRow:
								return this.cachedVisibleTabCount <= this.tabProvider.TabsPerRow * this.tabProvider.MaxVisibleTabRows ? MonoDefaultableBoolean.False : MonoDefaultableBoolean.True;
							default:
								return MonoDefaultableBoolean.Default;
						}
				}
				return MonoDefaultableBoolean.True;
			}
		}

		/// <summary>
		/// Left and right tab sides lay the tabs out along the height. The extent arithmetic
		/// throughout uses Height when this is true and Width otherwise.
		/// </summary>
		protected internal bool IsVerticalTab
		{
			get
			{
				switch (this.TabOrientationResolved)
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

		/// <summary>
		/// Text at 90 or 270 degrees runs vertically.
		/// </summary>
		protected internal bool IsVerticalText
		{
			get
			{
				switch (this.TextOrientationResolved)
				{
					case MonoTextOrientation.HorizontalPlus90:
					case MonoTextOrientation.HorizontalPlus270:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Text at 180 and 270 degrees counts as rotated. Together with IsVerticalText this selects
		/// the angle of the close-button glyph and the alignment translation.
		/// </summary>
		protected internal bool IsRotatedText
		{
			get
			{
				switch (this.TextOrientationResolved)
				{
					case MonoTextOrientation.HorizontalPlus180:
					case MonoTextOrientation.HorizontalPlus270:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// A minimum of zero or less becomes 6. With negative spacing, the minimum is raised so
		/// that each tab keeps at least 2 pixels beyond the overlap. Example: Excel's -8 spacing
		/// gives 6 - 8 = -2, which is below 2, so the minimum becomes 2 - (-8) = 10.
		/// </summary>
		internal int MinTabWidthResolved
		{
			get
			{
				int minWidth = this.tabProvider.MinTabWidth;
				if (minWidth <= 0)
					minWidth = 6;
				int spacing = this.InterTabSpacingResolved;
				if (spacing < 0 && minWidth + spacing < 2)
					minWidth = 2 - spacing;
				return minWidth;
			}
		}

		protected internal virtual Size ButtonSize
		{
			get { return new Size(0, 0); }
		}

		/// <summary>
		/// Every listed style shows the client edge. StateButtons, Wizard and unlisted values do
		/// not.
		/// </summary>
		protected internal bool DisplayTabClientEdge
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
					case MonoTabStyle.VisualStudio:
					case MonoTabStyle.Excel:
					case MonoTabStyle.PropertyPageFlat:
					case MonoTabStyle.PropertyPage2003:
					case MonoTabStyle.VisualStudio2005:
					case MonoTabStyle.Office2007Ribbon:
					case MonoTabStyle.Office2010Ribbon:
						return true;
					case MonoTabStyle.Flat:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// PropertyPage styles make the selected tab 2 pixels larger; other styles add nothing.
		/// </summary>
		protected internal virtual int SelectTabHeightIncrease
		{
			get
			{
				if (this.StyleResolved == MonoTabStyle.PropertyPage || this.StyleResolved == MonoTabStyle.PropertyPageSelected)
					return 2;
				return 0;
			}
		}

		/// <summary>
		/// In the PropertyPage styles the selected tab reaches 2 pixels past its neighbours on each
		/// side. The resolved spacing properties reserve at least this much, so the overlap stays
		/// inside the tab area.
		/// </summary>
		protected internal virtual int SelectedTabOverlapBefore
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
						return 2;
				}
				return 0;
			}
		}

		protected internal virtual int SelectedTabOverlapAfter
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
						return 2;
				}
				return 0;
			}
		}

		/// <summary>
		/// Leading gap per style. VisualStudio uses 3 in the SingleRowJustified layout and 4
		/// otherwise.
		/// </summary>
		protected internal virtual int SpaceBeforeTabs
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
						return 2;
					case MonoTabStyle.StateButtons:
					case MonoTabStyle.Wizard:
					case MonoTabStyle.Excel:
						return 0;
					case MonoTabStyle.VisualStudio:
						if (this.tabProvider.TabLayoutStyle == MonoTabLayoutStyle.SingleRowJustified)
							return 3;
						return 4;
					case MonoTabStyle.Flat:
						return 2;
					case MonoTabStyle.PropertyPageFlat:
						return 2;
					case MonoTabStyle.PropertyPage2003:
						return 2;
					case MonoTabStyle.Office2007Ribbon:
					case MonoTabStyle.Office2010Ribbon:
						return 2;
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// The larger of the style gap and the selected-tab overlap. Example: PropertyPage gives
		/// max(2, 2) = 2 and VisualStudio gives max(4, 0) = 4.
		/// </summary>
		public int SpaceBeforeTabsResolved
		{
			get { return Math.Max(this.SpaceBeforeTabs, this.SelectedTabOverlapBefore); }
		}

		/// <summary>
		/// Trailing gap per style. VisualStudio uses 2 only in SingleRowJustified.
		/// </summary>
		protected internal virtual int SpaceAfterTabs
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
						return 2;
					case MonoTabStyle.StateButtons:
					case MonoTabStyle.Wizard:
					case MonoTabStyle.Excel:
						return 0;
					case MonoTabStyle.VisualStudio:
						if (this.tabProvider.TabLayoutStyle == MonoTabLayoutStyle.SingleRowJustified)
							return 2;
						return 0;
					case MonoTabStyle.Flat:
						return 2;
					case MonoTabStyle.PropertyPageFlat:
						return 2;
					case MonoTabStyle.PropertyPage2003:
						return 1;
					case MonoTabStyle.Office2007Ribbon:
					case MonoTabStyle.Office2010Ribbon:
						return 2;
					default:
						return 0;
				}
			}
		}

		public int SpaceAfterTabsResolved
		{
			// Same rule as SpaceBeforeTabsResolved, applied to the trailing side.
			get { return Math.Max(this.SpaceAfterTabs, this.SelectedTabOverlapAfter); }
		}

		protected internal virtual System.Drawing.Printing.Margins TabAreaMargins
		{
			get { return null; }
		}

		/// <summary>
		/// Tab line thickness: 2 for the PropertyPage styles, 0 for StateButtons and 1 for every
		/// other style.
		/// </summary>
		protected internal virtual int TabLineHeight
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
						return 2;
					case MonoTabStyle.StateButtons:
						return 0;
					case MonoTabStyle.Flat:
						return 1;
					case MonoTabStyle.PropertyPageFlat:
						return 1;
					case MonoTabStyle.PropertyPage2003:
						return 1;
					default:
						return 1;
				}
			}
		}

		/// <summary>
		/// Differs from TabPageBorderStyle only for StateButtons, which gets Raised here but no
		/// page border there.
		/// </summary>
		internal MonoUIElementBorderStyle BaseBorderStyle
		{
			get
			{
				switch (this.StyleResolved)
				{
					case MonoTabStyle.PropertyPage:
					case MonoTabStyle.PropertyPageSelected:
					case MonoTabStyle.StateButtons:
						return MonoUIElementBorderStyle.Raised;
					case MonoTabStyle.VisualStudio:
						return MonoUIElementBorderStyle.RaisedSoft;
					case MonoTabStyle.Wizard:
						return MonoUIElementBorderStyle.None;
					default:
						return MonoUIElementBorderStyle.Solid;
				}
			}
		}

		/// <summary>
		/// While this is null, GetRole(string) returns null for every role name.
		/// </summary>
		protected virtual MonoComponentRole ComponentRole
		{
			get { return null; }
		}

		#endregion // Properties

		#region Events

		/// <summary>
		/// Explicit accessors over the private delegate fields let the manager test for subscribers
		/// and invoke them directly.
		/// </summary>
		public event SelectedTabItemChangingEventHandler SelectedTabItemChanging
		{
			add { this.selectedTabItemChanging += value; }
			remove { this.selectedTabItemChanging -= value; }
		}

		public event SelectedTabItemChangedEventHandler SelectedTabItemChanged
		{
			add { this.selectedTabItemChanged += value; }
			remove { this.selectedTabItemChanged -= value; }
		}

		public event TabItemMovingEventHandler TabItemMoving
		{
			add { this.tabItemMoving += value; }
			remove { this.tabItemMoving -= value; }
		}

		public event TabItemMovedEventHandler TabItemMoved
		{
			add { this.tabItemMoved += value; }
			remove { this.tabItemMoved -= value; }
		}

		public event TabScrollingEventHandler TabScrolling
		{
			add { this.tabScrolling += value; }
			remove { this.tabScrolling -= value; }
		}

		public event TabScrolledEventHandler TabScrolled
		{
			add { this.tabScrolled += value; }
			remove { this.tabScrolled -= value; }
		}

		#endregion // Events

		#region Methods

		protected override void OnDispose()
		{
		}

		public void CancelDrag()
		{
		}

		public MonoUIElement CreateTabAreaUIElement(MonoUIElement parentElement)
		{
			return null;
		}

		public void Dirty(bool invalidate, bool tabListChanged, bool dirtyAllMetrics)
		{
		}

		/// <summary>
		/// Disposes the cached metrics font so MetricsFont builds a new one from the provider, then
		/// marks all metrics dirty with invalidation, without flagging a tab-list change.
		/// </summary>
		public void DirtyFont()
		{
			if (this.metricsFont != null)
			{
				this.metricsFont.Dispose();
				this.metricsFont = null;
			}
			this.Dirty(true, false, true);
		}

		/// <summary>
		/// Clears the cached text and/or image measurements on the tab's TabItemMetrics and resets
		/// HasText and HasImage to Default. DisplaySize is also cleared whenever either part is
		/// dirtied. A tab without metrics attached is skipped. The tab must not be null.
		/// </summary>
		public void DirtyTabItem(IMonoTabItem tab, bool invalidate, bool dirtyTextMetrics, bool dirtyImageMetrics)
		{
			if (tab == null)
				throw new ArgumentNullException("tab");

			TabItemMetrics metrics = tab.Tag as TabItemMetrics;
			if (metrics != null)
			{
				if (dirtyTextMetrics)
				{
					metrics.TextSize = Size.Empty;
					metrics.HasText = MonoDefaultableBoolean.Default;
				}
				if (dirtyImageMetrics)
				{
					metrics.ImageSize = Size.Empty;
					metrics.HasImage = MonoDefaultableBoolean.Default;
				}
				if (dirtyTextMetrics || dirtyImageMetrics)
					metrics.DisplaySize = Size.Empty;
			}

			// The first displayed tab is revalidated only when the dirtied tab is that tab and has
			// become hidden, so the view moves off a tab that can no longer be shown.
			if (tab != this.firstDisplayedTabItem || tab.Visible)
				return;

			this.VerifyFirstDisplayedTabItem();
		}

		/// <summary>
		/// Does nothing when there are no visible tabs, the tab is null or hidden, or there is no
		/// first displayed tab. A tab that lies before the current first tab becomes the first
		/// displayed tab, as does a tab larger than the whole area or any tab when the area is
		/// empty. Otherwise, if the tab is not already in view, multi-row layouts scroll by rows
		/// and single-row layouts search backward for a new first tab.
		/// </summary>
		public void EnsureTabItemInView(IMonoTabItem tab)
		{
			if (this.tabProvider.VisibleTabsCount == 0 || tab == null || !tab.Visible || this.FirstDisplayedTabItem == null)
				return;

			Size area = this.GetTabArea();
			int tabIndex = this.tabProvider.Tabs.IndexOf(tab);
			int firstIndex = this.FirstDisplayedTabItem.Index;
			bool vertical = this.IsVerticalTab;
			int spacing = this.InterTabSpacingResolved;

			if (tabIndex == firstIndex)
				return;

			// A tab that is not in the provider's list is rejected. This runs after the comparison
			// with the first displayed index, so it only fires when there is a first displayed
			// tab.
			if (tabIndex == -1)
				throw new NotSupportedException("LE_NotSupportedException_156");

			this.VerifyMetrics();

			TabItemMetrics metrics = this.GetTabItemMetrics(tab);

			if (tabIndex < firstIndex || area.Width <= 0 || area.Height <= 0 ||
				(vertical && area.Height <= metrics.DisplaySize.Height || !vertical && area.Width <= metrics.DisplaySize.Width))
			{
				this.InitializeFirstDisplayedTabItem(this.tabProvider.Tabs[tabIndex] as IMonoTabItem, ScrollType.Other, 0, true);
			}
			else
			{
				if (this.IsTabItemInView(tab))
					return;

				if (this.IsMultiRowTabStyle)
				{
					this.EnsureTabItemInView_MultiRowhelper(tab);
				}
				else
				{
					// Walks back from the target, subtracting each visible tab's extent and then
					// the spacing. newFirstIndex trails one step behind, so when the area runs
					// out, the tab counted just before is the earliest that still fits. Example:
					// width 100, tabs of 40 at indices 3, 4 and 5, spacing 0, target 5: 60 after
					// tab 5, 20 after tab 4, -20 after tab 3, so tab 4 becomes first. If the walk
					// reaches index 0 without running out, the first tab is not changed here.
					int newFirstIndex = tabIndex;
					for (int i = tabIndex; i >= 0; i--)
					{
						IMonoTabItem item = this.tabProvider.Tabs[i] as IMonoTabItem;
						if (!item.Visible)
							continue;

						TabItemMetrics itemMetrics = this.GetTabItemMetrics(item);
						if (vertical)
							area.Height -= itemMetrics.DisplaySize.Height;
						else
							area.Width -= itemMetrics.DisplaySize.Width;

						if (area.Width <= 0 || area.Height <= 0)
						{
							this.InitializeFirstDisplayedTabItem(this.tabProvider.Tabs[newFirstIndex] as IMonoTabItem, ScrollType.Other, 0, true);
							break;
						}

						if (vertical)
							area.Height -= spacing;
						else
							area.Width -= spacing;

						newFirstIndex = i;
					}
				}
			}
		}

		/// <summary>
		/// Rows are 1-based. Nothing changes when the tab's row lies in the visible band, from
		/// firstRow up to but not including firstRow + visibleRows. A row above the band becomes
		/// the first row. For a row below it, the first row is chosen so that the tab's row becomes
		/// the last visible one. Example: 2 visible rows, first row 1, tab on row 4: the first row
		/// becomes 4 + 1 - 2 = 3, showing rows 3 and 4.
		/// </summary>
		private void EnsureTabItemInView_MultiRowhelper(IMonoTabItem tab)
		{
			int visibleRows = this.VisibleTabRowCount;
			int tabRow = this.GetTabItemRowNumber(tab);
			int firstRow = this.GetTabItemRowNumber(this.FirstDisplayedTabItem);

			if (tabRow >= firstRow && tabRow < firstRow + visibleRows)
				return;

			this.InitializeFirstDisplayedTabItem(this.GetFirstVisibleTabOnRow(tabRow < firstRow ? tabRow : tabRow + 1 - visibleRows), ScrollType.Other, 0, true);
		}

		/// <summary>
		/// Wraps only when the resolved multi-row selection style is ScrollRowWrap; the same rule
		/// drives the other single-argument row and page overloads.
		/// </summary>
		public IMonoTabItem GetCorrespondingTabItemOnNextRow(IMonoTabItem tab)
		{
			return this.GetCorrespondingTabItemOnNextRow(tab, this.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.ScrollRowWrap);
		}

		/// <summary>
		/// Returns null for single-row layouts, for fewer than two rows, or for a tab whose row is
		/// below 1. It keeps the tab's 0-based position in its row and takes the tab at that
		/// position on the next row. From the last row it wraps to row 1 only when wrap is set. A
		/// shorter target row yields its last tab, and a disabled target is swapped for a
		/// selectable neighbour on the same row when there is one.
		/// </summary>
		public IMonoTabItem GetCorrespondingTabItemOnNextRow(IMonoTabItem tab, bool wrap)
		{
			this.VerifyMetrics();

			if (!this.IsMultiRowTabStyle || this.TabRowCount < 2)
				return null;

			int row = this.GetTabItemRowNumber(tab);
			if (row < 1)
				return null;

			int position = this.GetPositionInRow(tab);
			int targetRow;
			if (row < this.TabRowCount)
			{
				targetRow = row + 1;
			}
			else
			{
				if (!wrap)
					return null;
				targetRow = 1;
			}
			return this.GetTabItemAtPosition(position, targetRow, true);
		}

		public IMonoTabItem GetCorrespondingTabItemOnPreviousRow(IMonoTabItem tab)
		{
			return this.GetCorrespondingTabItemOnPreviousRow(tab, this.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.ScrollRowWrap);
		}

		/// <summary>
		/// Mirror of the next-row lookup: it moves one row up and wraps from row 1 to the last row
		/// only when wrap is set.
		/// </summary>
		public IMonoTabItem GetCorrespondingTabItemOnPreviousRow(IMonoTabItem tab, bool wrap)
		{
			this.VerifyMetrics();

			if (!this.IsMultiRowTabStyle || this.TabRowCount < 2)
				return null;

			int row = this.GetTabItemRowNumber(tab);
			if (row < 1)
				return null;

			int position = this.GetPositionInRow(tab);
			int targetRow;
			if (row > 1)
			{
				targetRow = row - 1;
			}
			else
			{
				if (!wrap)
					return null;
				targetRow = this.TabRowCount;
			}
			return this.GetTabItemAtPosition(position, targetRow, true);
		}

		public IMonoTabItem GetCorrespondingTabItemOnNextPage(IMonoTabItem tab)
		{
			return this.GetCorrespondingTabItemOnNextPage(tab, this.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.ScrollRowWrap);
		}

		/// <summary>
		/// Paging moves by the number of visible rows, or by a screenful of tabs in single-row
		/// layouts; see GetTabItemOnRelativePageHelper.
		/// </summary>
		public IMonoTabItem GetCorrespondingTabItemOnNextPage(IMonoTabItem tab, bool wrap)
		{
			return this.GetTabItemOnRelativePageHelper(tab, true, wrap);
		}

		public IMonoTabItem GetCorrespondingTabItemOnPreviousPage(IMonoTabItem tab)
		{
			return this.GetCorrespondingTabItemOnPreviousPage(tab, this.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.ScrollRowWrap);
		}

		public IMonoTabItem GetCorrespondingTabItemOnPreviousPage(IMonoTabItem tab, bool wrap)
		{
			return this.GetTabItemOnRelativePageHelper(tab, false, wrap);
		}

		/// <summary>
		/// Row numbers below 2 go straight to the first visible tab. Otherwise the cached per-row
		/// list answers when it covers the row, at index rowNumber - 1, and a linear scan over all
		/// tabs is the fallback. Returns null when no visible tab is found.
		/// </summary>
		public IMonoTabItem GetFirstVisibleTabOnRow(int rowNumber)
		{
			if (rowNumber < 2)
				return this.FirstVisibleTabItem;

			this.VerifyMetrics();

			if (rowNumber <= this.FirstVisibleTabsOnRowArray.Count)
				return this.FirstVisibleTabsOnRowArray[rowNumber - 1];

			int count = this.tabProvider.Tabs.Count;
			IList tabs = this.tabProvider.Tabs;
			for (int i = 0; i < count; i++)
			{
				IMonoTabItem tab = tabs[i] as IMonoTabItem;
				if (tab.Visible && rowNumber == TabItemMetrics.TabRowNumber)
					return tab;
			}
			return null;
		}

		/// <summary>
		/// Rows at or beyond the row count return the last visible tab. Otherwise a row ends at the
		/// visible tab just before the first tab of the following row, which the 0-based cached
		/// list holds at index rowNumber. Example: row 2 ends just before the first tab of row 3,
		/// found at index 2. Without a cached entry a backward linear scan is used.
		/// </summary>
		public IMonoTabItem GetLastVisibleTabOnRow(int rowNumber)
		{
			if (this.TabRowCount <= rowNumber)
				return this.LastVisibleTabItem;

			this.VerifyMetrics();

			if (rowNumber < this.FirstVisibleTabsOnRowArray.Count)
			{
				IMonoTabItem firstOnNextRow = this.FirstVisibleTabsOnRowArray[rowNumber];
				if (firstOnNextRow != null)
					return this.GetPreviousVisibleTabItem(firstOnNextRow);
			}

			int count = this.tabProvider.Tabs.Count;
			IList tabs = this.tabProvider.Tabs;
			for (int i = count - 1; i >= 0; i--)
			{
				IMonoTabItem tab = tabs[i] as IMonoTabItem;
				if (tab.Visible && rowNumber == TabItemMetrics.TabRowNumber)
					return tab;
			}
			return null;
		}

		public IMonoTabItem GetNextSelectableTabItem(IMonoTabItem tab)
		{
			return this.GetNextSelectableTabItem(tab, false);
		}

		/// <summary>
		/// Scans forward from just after the given tab, or from index 0 when tab is null, for a tab
		/// that is both visible and enabled. With wrap, a miss restarts once from index 0 through a
		/// non-wrapping call. The startIndex &gt; 0 test keeps a scan that already began at 0 from
		/// repeating. The wrapped scan can return the starting tab itself.
		/// </summary>
		public IMonoTabItem GetNextSelectableTabItem(IMonoTabItem tab, bool wrap)
		{
			int startIndex = tab != null ? tab.Index + 1 : 0;
			int count = this.tabProvider.Tabs.Count;
			IList tabs = this.tabProvider.Tabs;
			for (int i = startIndex; i < count; i++)
			{
				IMonoTabItem item = tabs[i] as IMonoTabItem;
				if (item.Visible && item.Enabled)
					return item;
			}
			if (wrap && startIndex > 0)
				return this.GetNextSelectableTabItem(null, false);
			return null;
		}

		public IMonoTabItem GetNextVisibleTabItem(IMonoTabItem tab)
		{
			return this.GetNextVisibleTabItem(tab, false);
		}

		/// <summary>
		/// Same forward scan and wrap rule as GetNextSelectableTabItem, but enabled state is
		/// ignored.
		/// </summary>
		public IMonoTabItem GetNextVisibleTabItem(IMonoTabItem tab, bool wrap)
		{
			int startIndex = tab != null ? tab.Index + 1 : 0;
			int count = this.tabProvider.Tabs.Count;
			IList tabs = this.tabProvider.Tabs;
			for (int i = startIndex; i < count; i++)
			{
				IMonoTabItem item = tabs[i] as IMonoTabItem;
				if (item.Visible)
					return item;
			}
			if (wrap && startIndex > 0)
				return this.GetNextVisibleTabItem(null, false);
			return null;
		}

		/// <summary>
		/// Returns the next visible tab only when it shares the tab's row; null at the end of a row
		/// or of the list. Single-row layouts put every tab on row 1, so there this is simply the
		/// next visible tab.
		/// </summary>
		public IMonoTabItem GetNextVisibleTabItemInRow(IMonoTabItem tab)
		{
			IMonoTabItem next = this.GetNextVisibleTabItem(tab);
			if (next == null)
				return null;
			if (this.GetTabItemRowNumber(tab) == this.GetTabItemRowNumber(next))
				return next;
			return null;
		}

		/// <summary>
		/// Counts the visible tabs on the same row that come before the tab in list order, giving
		/// its 0-based column. A tab not found in the list yields 0.
		/// </summary>
		public int GetPositionInRow(IMonoTabItem tab)
		{
			this.VerifyMetrics();

			int row = this.GetTabItemRowNumber(tab);
			int position = 0;
			int count = this.tabProvider.Tabs.Count;
			IList tabs = this.tabProvider.Tabs;
			for (int i = 0; i < count; i++)
			{
				IMonoTabItem item = tabs[i] as IMonoTabItem;
				if (item == tab)
					return position;
				if (item.Visible && row == TabItemMetrics.TabRowNumber)
					position++;
			}
			return 0;
		}

		public IMonoTabItem GetPreviousSelectableTabItem(IMonoTabItem tab)
		{
			return this.GetPreviousSelectableTabItem(tab, false);
		}

		/// <summary>
		/// Scans backward from just before the tab, or from the end when tab is null. The wrap
		/// retry from the end is tried only when the first scan did not already start there.
		/// </summary>
		public IMonoTabItem GetPreviousSelectableTabItem(IMonoTabItem tab, bool wrap)
		{
			int startIndex = tab != null ? tab.Index - 1 : this.tabProvider.Tabs.Count - 1;
			IList tabs = this.tabProvider.Tabs;
			for (int i = startIndex; i >= 0; i--)
			{
				IMonoTabItem item = tabs[i] as IMonoTabItem;
				if (item.Visible && item.Enabled)
					return item;
			}
			if (wrap && startIndex < this.tabProvider.Tabs.Count - 1)
				return this.GetPreviousSelectableTabItem(null, false);
			return null;
		}

		public IMonoTabItem GetPreviousVisibleTabItem(IMonoTabItem tab)
		{
			return this.GetPreviousVisibleTabItem(tab, false);
		}

		/// <summary>
		/// Same backward scan and wrap rule as GetPreviousSelectableTabItem, without the enabled
		/// test.
		/// </summary>
		public IMonoTabItem GetPreviousVisibleTabItem(IMonoTabItem tab, bool wrap)
		{
			int startIndex = tab != null ? tab.Index - 1 : this.tabProvider.Tabs.Count - 1;
			IList tabs = this.tabProvider.Tabs;
			for (int i = startIndex; i >= 0; i--)
			{
				IMonoTabItem item = tabs[i] as IMonoTabItem;
				if (item.Visible)
					return item;
			}
			if (wrap && startIndex < this.tabProvider.Tabs.Count - 1)
				return this.GetPreviousVisibleTabItem(null, false);
			return null;
		}

		/// <summary>
		/// Returns the previous visible tab only when it shares the tab's row; null at the start of
		/// a row or of the list.
		/// </summary>
		public IMonoTabItem GetPreviousVisibleTabItemInRow(IMonoTabItem tab)
		{
			IMonoTabItem previous = this.GetPreviousVisibleTabItem(tab);
			if (previous == null)
				return null;
			if (this.GetTabItemRowNumber(tab) == this.GetTabItemRowNumber(previous))
				return previous;
			return null;
		}

		/// <summary>
		/// The extent across the tab strip: Height for top and bottom tabs, Width for left and
		/// right tabs, the dimension that is not the tab axis.
		/// </summary>
		public int GetRequiredExtent()
		{
			Size size = this.GetRequiredSize();
			return !this.IsVerticalTab ? size.Height : size.Width;
		}

		public Size GetRequiredSize()
		{
			this.VerifyMetrics();
			return this.cachedRequiredTabAreaSize;
		}

		/// <summary>
		/// When the tab found at that position is disabled, the next selectable tab is preferred if
		/// it is on the same row, then the previous one. If neither is on the row, the disabled tab
		/// is still returned.
		/// </summary>
		public IMonoTabItem GetTabItemAtPosition(int positionInRow, int rowNumber, bool ignoreDisabled)
		{
			IMonoTabItem tab = this.GetTabItemAtPosition(positionInRow, rowNumber);
			if (tab != null)
			{
				if (ignoreDisabled && !tab.Enabled)
				{
					IMonoTabItem next = this.GetNextSelectableTabItem(tab);
					if (this.GetTabItemRowNumber(next) == rowNumber)
						return next;

					IMonoTabItem previous = this.GetPreviousSelectableTabItem(tab);
					if (this.GetTabItemRowNumber(previous) == rowNumber)
						return previous;
				}
			}
			return tab;
		}

		/// <summary>
		/// Walks the row's visible tabs in list order. It returns the tab at the 0-based position,
		/// the row's last tab when the position is past its end, or null when the row has no
		/// visible tabs. Example: a row holding A, B, C with position 5 returns C.
		/// </summary>
		public IMonoTabItem GetTabItemAtPosition(int positionInRow, int rowNumber)
		{
			this.VerifyMetrics();

			IMonoTabItem lastOnRow = null;
			int position = 0;
			int count = this.tabProvider.Tabs.Count;
			IList tabs = this.tabProvider.Tabs;
			for (int i = 0; i < count; i++)
			{
				IMonoTabItem tab = tabs[i] as IMonoTabItem;
				if (!tab.Visible || rowNumber != TabItemMetrics.TabRowNumber)
					continue;

				if (positionInRow == position)
					return tab;

				lastOnRow = tab;
				position++;
			}
			return lastOnRow;
		}

		/// <summary>
		/// Single-row layouts put every tab on row 1 without touching metrics.
		/// </summary>
		public int GetTabItemRowNumber(IMonoTabItem tab)
		{
			if (!this.IsMultiRowTabStyle)
				return 1;

			this.VerifyMetrics();
			return TabItemMetrics.TabRowNumber;
		}

		/// <summary>
		/// Attaches a fresh TabItemMetrics to the tab if it has none. A negative dimension across
		/// the tab axis is clamped to 0: Width for vertical tabs, Height for horizontal ones. The
		/// extent along the axis is returned as stored.
		/// </summary>
		public Size GetTabItemSize(IMonoTabItem tab)
		{
			this.VerifyMetrics();

			Size size = this.GetTabItemMetrics(tab).DisplaySize;
			if (this.IsVerticalTab)
			{
				if (size.Width < 0)
					size.Width = 0;
			}
			else if (size.Height < 0)
				size.Height = 0;
			return size;
		}

		public MonoTabState GetTabItemState(IMonoTabItem tab)
		{
			return this.tabProvider.GetTabItemState(tab);
		}

		/// <summary>
		/// Null when no tab group element exists or the tab is not even partly in view. Otherwise
		/// it searches the element tree for a descendant of the tab's element type whose context is
		/// the tab.
		/// </summary>
		public MonoUIElement GetUIElement(IMonoTabItem tab)
		{
			if (this.tabGroupUIElement == null)
				return null;
			return this.IsTabItemInView(tab, false) ? this.tabGroupUIElement.GetDescendant(this.GetTabItemUIElementType(tab), tab) : null;
		}

		/// <summary>
		/// The tab must not be null. The Wizard style returns early, and only the tab's own element
		/// is repainted when one exists in view.
		/// </summary>
		public void InvalidateTabItem(IMonoTabItem tab)
		{
			if (tab == null)
				throw new ArgumentNullException("tab");

			if (this.StyleResolved == MonoTabStyle.Wizard)
				return;

			MonoUIElement element = this.GetUIElement(tab);
			if (element == null)
				return;

			element.Invalidate();
		}

		/// <summary>
		/// The public form counts a partly visible tab as not in view.
		/// </summary>
		public bool IsTabItemInView(IMonoTabItem tab)
		{
			return this.IsTabItemInView(tab, true);
		}

		/// <summary>
		/// Raises a cancelable TabItemMoving first; a cancel returns false and leaves the list
		/// unchanged. If the moved tab was the first displayed tab, its next visible neighbour is
		/// captured before removal, so the view does not follow the tab to its new place.
		/// Afterwards TabItemMoved is raised and the layout is dirtied with the tab list marked as
		/// changed.
		/// </summary>
		public bool MoveTabItem(IMonoTabItem tab, IMonoTabItem relativeTab, MonoRelativePosition monoRelativePosition)
		{
			if (tab == null)
				throw new ArgumentNullException("tab");

			if (this.tabItemMoving != null)
			{
				TabItemMovingEventArgs args = new TabItemMovingEventArgs(tab, relativeTab, monoRelativePosition);
				this.tabItemMoving(this, args);
				if (args.Cancel)
					return false;
			}

			IMonoTabItem newFirstDisplayed = null;
			if (this.firstDisplayedTabItem == tab)
				newFirstDisplayed = this.GetNextVisibleTabItem(tab);

			IList tabs = this.tabProvider.Tabs;
			tabs.Remove(tab);

			// The index is computed after removal, so it already reflects the shifted list. A null
			// relativeTab targets Count - 1, which After bumps to Count, appending the tab. A
			// relativeTab not in the list, including the moved tab itself, gives -1 and inserts at
			// 0 whatever the position. Example: [A, B, C, D], move A after C: removal leaves [B,
			// C, D], C is at 1, After makes it 2, giving [B, C, A, D].
			int index = relativeTab != null ? tabs.IndexOf(relativeTab) : tabs.Count - 1;
			if (index < 0)
				index = 0;
			else if (monoRelativePosition == MonoRelativePosition.After)
				index++;

			tabs.Insert(index, tab);

			// Keeps the cached last tab of the last metrics row pointing at the real end when a
			// tab is placed right after it.
			if (this.cachedLastMetricsRowLastTab == relativeTab && monoRelativePosition == MonoRelativePosition.After)
				this.cachedLastMetricsRowLastTab = tab;

			// Inserting directly before the first displayed tab makes the moved tab the new first
			// displayed tab, so it shows at the front. Otherwise the saved neighbour takes over
			// when the moved tab had been first. Neither path raises scroll events.
			if (this.firstDisplayedTabItem == relativeTab && monoRelativePosition == MonoRelativePosition.Before)
				this.InitializeFirstDisplayedTabItem(tab, ScrollType.Other, 0, false);
			else if (newFirstDisplayed != null)
				this.InitializeFirstDisplayedTabItem(newFirstDisplayed, ScrollType.Other, 0, false);

			if (this.tabItemMoved != null)
				this.tabItemMoved(this, new TabItemMovedEventArgs(tab, relativeTab, monoRelativePosition));

			this.Dirty(true, true, false);
			return true;
		}

		/// <summary>
		/// Returns false for an undefined ScrollType, for a zero increment on a relative scroll, or
		/// when the target equals the current first tab. Otherwise it sets the new first tab with
		/// scroll events and returns the result of InitializeFirstDisplayedTabItem.
		/// </summary>
		public bool ScrollTabs(ScrollType scrollType, int scrollIncrement)
		{
			if (!Enum.IsDefined(typeof(ScrollType), scrollType))
				return false;

			// A negative increment on a relative scroll flips the direction and uses its
			// magnitude, so Next with -2 scrolls Previous by 2. First and Last ignore the
			// increment.
			if (scrollIncrement <= 0)
			{
				bool isAbsolute = scrollType == ScrollType.First || scrollType == ScrollType.Last;
				if (!isAbsolute && scrollIncrement == 0)
					return false;

				if (!isAbsolute && scrollIncrement < 0)
				{
					scrollIncrement *= -1;
					switch (scrollType)
					{
						case ScrollType.Next:
							scrollType = ScrollType.Previous;
							break;
						case ScrollType.Previous:
							scrollType = ScrollType.Next;
							break;
						case ScrollType.NextPage:
							scrollType = ScrollType.PreviousPage;
							break;
						case ScrollType.PreviousPage:
							scrollType = ScrollType.NextPage;
							break;
					}
				}
			}

			IMonoTabItem tab = this.FirstDisplayedTabItem;

			switch (scrollType)
			{
				case ScrollType.Next:
				{
					bool isMultiRow = this.IsMultiRowTabStyle;
					// Steps by whole rows in multi-row layouts and by single visible tabs
					// otherwise. Running off the end gives null, which is clamped to the last
					// visible tab, so an oversized increment scrolls to the end instead of
					// failing.
					for (int i = scrollIncrement; i > 0 && tab != null; i--)
						tab = isMultiRow ? this.GetFirstTabOnNextRow(tab) : this.GetNextVisibleTabItem(tab);
					if (tab == null)
						tab = this.LastVisibleTabItem;
					break;
				}
				case ScrollType.Previous:
				{
					bool isMultiRow = this.IsMultiRowTabStyle;
					// Same stepping backward; running past the start clamps to the first visible
					// tab.
					for (int i = scrollIncrement; i > 0 && tab != null; i--)
						tab = isMultiRow ? this.GetFirstTabOnPreviousRow(tab) : this.GetPreviousVisibleTabItem(tab);
					if (tab == null)
						tab = this.FirstVisibleTabItem;
					break;
				}
				case ScrollType.NextPage:
					// Each increment advances one page measured from the current tab, and running
					// out clamps to the last visible tab.
					for (int i = scrollIncrement; i > 0 && tab != null; i--)
						tab = this.GetFirstVisibleTabOnNextPage(tab);
					if (tab == null)
						tab = this.LastVisibleTabItem;
					break;
				case ScrollType.PreviousPage:
					// Each increment goes back one page, and a null result clamps to the first
					// visible tab.
					for (int i = scrollIncrement; i > 0 && tab != null; i--)
						tab = this.GetFirstVisibleTabOnPreviousPage(tab);
					if (tab == null)
						tab = this.FirstVisibleTabItem;
					break;
				case ScrollType.First:
					tab = this.FirstVisibleTabItem;
					break;
				case ScrollType.Last:
					tab = this.LastVisibleTabItem;
					break;
			}

			if (tab == null || tab == this.FirstDisplayedTabItem)
				return false;

			return this.InitializeFirstDisplayedTabItem(tab, scrollType, scrollIncrement, true);
		}

		/// <summary>
		/// Hit-tests the tab group element, then climbs parent links until an element carries an
		/// IMonoTabItem context, and returns that element. A point over a tab's inner part
		/// therefore resolves to the element that carries the tab. Returns null outside any tab or
		/// when no group element exists.
		/// </summary>
		public MonoUIElement TabElementFromPoint(Point point)
		{
			if (this.tabGroupUIElement == null)
				return null;

			MonoUIElement element = this.tabGroupUIElement.ElementFromPoint(point);
			for (IMonoTabItem tab = null; tab == null && element != null; element = element.Parent)
			{
				tab = element.GetContext(typeof(IMonoTabItem), false) as IMonoTabItem;
				if (tab != null)
					return element;
			}
			return null;
		}

		/// <summary>
		/// Turns an alignment given relative to the text into one for the physical rectangle when
		/// the text is vertical and/or rotated. The first switch reads the incoming vertical
		/// alignment and rewrites hAlign; the second reads the saved horizontal alignment and
		/// rewrites vAlign, so for vertical text the two axes swap. Example: Top/Left with
		/// vertical, unrotated text becomes Right/Top, and Top/Left with rotated horizontal text
		/// becomes Bottom/Right.
		/// </summary>
		public static void TranslateAlignment(ref MonoHAlign hAlign, ref MonoVAlign vAlign, bool vertical, bool rotated)
		{
			MonoHAlign originalHAlign = hAlign;

			switch (vAlign)
			{
				case MonoVAlign.Top:
					if (vertical && rotated)
						hAlign = MonoHAlign.Left;
					else if (vertical)
						hAlign = MonoHAlign.Right;
					else if (rotated)
						vAlign = MonoVAlign.Bottom;
					break;

				case MonoVAlign.Middle:
					if (vertical)
						hAlign = MonoHAlign.Center;
					break;

				case MonoVAlign.Bottom:
					if (vertical && rotated)
						hAlign = MonoHAlign.Right;
					else if (vertical)
						hAlign = MonoHAlign.Left;
					else if (rotated)
						vAlign = MonoVAlign.Top;
					break;
			}

			switch (originalHAlign)
			{
				case MonoHAlign.Left:
					if (vertical && rotated)
						vAlign = MonoVAlign.Bottom;
					else if (vertical)
						vAlign = MonoVAlign.Top;
					else if (rotated)
						hAlign = MonoHAlign.Right;
					break;

				case MonoHAlign.Center:
					if (vertical)
						vAlign = MonoVAlign.Middle;
					break;

				case MonoHAlign.Right:
					if (vertical && rotated)
						vAlign = MonoVAlign.Top;
					else if (vertical)
						vAlign = MonoVAlign.Bottom;
					else if (rotated)
						hAlign = MonoHAlign.Left;
					break;
			}
		}

		/// <summary>
		/// Returns false whenever the provider turns close buttons off. A null tab asks about the
		/// shared header-area button. A real tab asks about a per-tab button, which needs the
		/// resolved location Tab and a visibility other than Never.
		/// </summary>
		internal bool CanShowCloseButton(IMonoTabItem tab)
		{
			if (!this.TabProvider.ShowCloseButton)
				return false;

			TabCloseButtonLocation location = this.CloseButtonLocationResolved;
			if (tab == null)
				return location == TabCloseButtonLocation.HeaderArea;
			if (location != TabCloseButtonLocation.Tab)
				return false;
			return this.GetCloseButtonVisibilityResolved(tab) != MonoTabCloseButtonVisibility.Never;
		}

		internal void DrawTabSeparator(IMonoTabItem tabAfter, ref UIElementDrawParams drawParams)
		{
		}

		/// <summary>
		/// Default resolves to AfterContent.
		/// </summary>
		internal MonoTabCloseButtonAlignment GetCloseButtonAlignmentResolved(IMonoTabItem tab)
		{
			MonoTabCloseButtonAlignment alignment = this.GetCloseButtonAlignment(tab);
			return alignment != MonoTabCloseButtonAlignment.Default ? alignment : MonoTabCloseButtonAlignment.AfterContent;
		}

		/// <summary>
		/// Chooses which end of the tab holds the close button, following the text direction. For
		/// Horizontal text AfterContent gives TopLeft and BeforeContent gives TopRight;
		/// HorizontalPlus180 swaps these, and the 90 and 270 cases use the left-side orientations
		/// in the same paired way.
		/// </summary>
		internal MonoTabOrientation GetCloseButtonTabOrientation(IMonoTabItem tab)
		{
			MonoTextOrientation textOrientation = this.TextOrientationResolved;
			MonoTabCloseButtonAlignment alignment = this.GetCloseButtonAlignmentResolved(tab);
			switch (textOrientation)
			{
				case MonoTextOrientation.Horizontal:
					return alignment == MonoTabCloseButtonAlignment.BeforeContent ? MonoTabOrientation.TopRight : MonoTabOrientation.TopLeft;
				case MonoTextOrientation.HorizontalPlus90:
					return alignment == MonoTabCloseButtonAlignment.BeforeContent ? MonoTabOrientation.LeftBottom : MonoTabOrientation.LeftTop;
				case MonoTextOrientation.HorizontalPlus180:
					return alignment == MonoTabCloseButtonAlignment.BeforeContent ? MonoTabOrientation.TopLeft : MonoTabOrientation.TopRight;
				case MonoTextOrientation.HorizontalPlus270:
					return alignment == MonoTabCloseButtonAlignment.BeforeContent ? MonoTabOrientation.LeftTop : MonoTabOrientation.LeftBottom;
				default:
					return MonoTabOrientation.TopLeft;
			}
		}

		/// <summary>
		/// Default resolves to Always.
		/// </summary>
		internal MonoTabCloseButtonVisibility GetCloseButtonVisibilityResolved(IMonoTabItem tab)
		{
			MonoTabCloseButtonVisibility visibility = this.GetCloseButtonVisibility(tab);
			return visibility != MonoTabCloseButtonVisibility.Default ? visibility : MonoTabCloseButtonVisibility.Always;
		}

		/// <summary>
		/// Scans forward from just after the given tab for the first visible tab on the next row.
		/// Past the last row it restarts at row 1 from index 0 only under ScrollRowWrap. Otherwise
		/// it looks for a row number beyond the last and returns null if no tab matches. Fewer than
		/// two rows give null.
		/// </summary>
		internal IMonoTabItem GetFirstTabOnNextRow(IMonoTabItem firstTabOnRow)
		{
			if (this.TabRowCount < 2)
				return null;

			int targetRow = this.GetTabItemRowNumber(firstTabOnRow) + 1;
			int startIndex = firstTabOnRow.Index + 1;
			if (targetRow > this.TabRowCount && this.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.ScrollRowWrap)
			{
				targetRow = 1;
				startIndex = 0;
			}

			IList tabs = this.TabProvider.Tabs;
			for (int i = startIndex; i < tabs.Count; i++)
			{
				IMonoTabItem tab = tabs[i] as IMonoTabItem;
				if (tab != null && tab.Visible && this.GetTabItemRowNumber(tab) == targetRow)
					return tab;
			}
			return null;
		}

		/// <summary>
		/// Mirror of GetFirstTabOnNextRow: it scans backward for the previous row, and before row 1
		/// it restarts from the last row at the end of the list only under ScrollRowWrap.
		/// </summary>
		internal IMonoTabItem GetFirstTabOnPreviousRow(IMonoTabItem firstTabOnRow)
		{
			if (this.TabRowCount < 2)
				return null;

			int targetRow = this.GetTabItemRowNumber(firstTabOnRow) - 1;
			int startIndex = firstTabOnRow.Index - 1;
			IList tabs = this.TabProvider.Tabs;
			if (targetRow <= 0 && this.MultiRowSelectionStyleResolved == MultiRowSelectionStyle.ScrollRowWrap)
			{
				targetRow = this.TabRowCount;
				startIndex = tabs.Count - 1;
			}

			for (int i = startIndex; i >= 0; i--)
			{
				IMonoTabItem tab = tabs[i] as IMonoTabItem;
				if (tab != null && tab.Visible && this.GetTabItemRowNumber(tab) == targetRow)
					return tab;
			}
			return null;
		}

		/// <summary>
		/// Shrinks the rectangle by the provider's TabPadding on every side, so width and height
		/// each lose twice the padding. Example: 100x20 with padding 3x2 becomes 94x16, moved in by
		/// (3, 2).
		/// </summary>
		internal void RemoveTabPadding(ref Rectangle rect)
		{
			Size padding = this.TabProvider.TabPadding;
			rect.Inflate(-padding.Width, -padding.Height);
		}

		/// <summary>
		/// A disabled tab clears the hot track instead of taking it. Setting the same value again
		/// is a no-op.
		/// </summary>
		internal void SetHotTrackTabItem(IMonoTabItem tabItem)
		{
			IMonoTabItem hotTrack = null;
			if (tabItem != null && tabItem.Enabled)
				hotTrack = tabItem;

			if (hotTrack == this.hotTrackTabItem)
				return;

			this.hotTrackTabItem = hotTrack;
		}

		/// <summary>
		/// Adds a state check on top of CanShowCloseButton. WhenSelected needs the Selected state
		/// flag and WhenSelectedOrHotTracked also accepts Hot. Always and other values show the
		/// button. A null tab, meaning the header button, is shown whenever it can be.
		/// </summary>
		internal bool ShowCloseButton(IMonoTabItem tab)
		{
			if (!this.CanShowCloseButton(tab))
				return false;
			if (tab == null)
				return true;

			MonoTabCloseButtonVisibility visibility = this.GetCloseButtonVisibilityResolved(tab);
			switch (visibility)
			{
				case MonoTabCloseButtonVisibility.WhenSelected:
				case MonoTabCloseButtonVisibility.WhenSelectedOrHotTracked:
					MonoTabState state = this.TabProvider.GetTabItemState(tab);
					if ((state & MonoTabState.Selected) == MonoTabState.Selected ||
						visibility == MonoTabCloseButtonVisibility.WhenSelectedOrHotTracked && (state & MonoTabState.Hot) == MonoTabState.Hot)
						return true;
					return false;
			}
			return true;
		}

		internal void ShowTabListContextMenu(MonoControl control, Point pointToShowMenu)
		{
		}

		/// <summary>
		/// A null tab is ignored; otherwise the selection goes through the setter with its events.
		/// </summary>
		protected internal virtual void AutoSelectTab(IMonoTabItem tab)
		{
			if (tab == null)
				return;
			this.SelectedTabItem = tab;
		}

		protected internal virtual bool CanCloseTab(IMonoTabItem tab)
		{
			return true;
		}

		protected internal virtual bool CanSpin(MonoScrollButton direction, MonoSpinButtonTypes monoSpinButtonType)
		{
			return false;
		}

		protected internal virtual void CloseButtonClick(IMonoTabItem tab, MonoTabCloseReason reason)
		{
		}

		protected virtual MonoTabDragManager CreateDragManager()
		{
			return new MonoTabDragManager(this);
		}

		/// <summary>
		/// Trims 2 pixels from each end across the tab axis and drops the two sides across that
		/// axis, then drops one more side by orientation. Example: horizontal TopLeft tabs starting
		/// from All keep only Right.
		/// </summary>
		private void CalculateBorderDrawInfo(ref MonoBorder3DSide sides, ref Rectangle rect)
		{
			if (this.IsVerticalTab)
				rect.Inflate(-2, 0);
			else
				rect.Inflate(0, -2);

			if (this.IsVerticalTab)
				sides &= ~(MonoBorder3DSide.Left | MonoBorder3DSide.Right);
			else
				sides &= ~(MonoBorder3DSide.Top | MonoBorder3DSide.Bottom);

			switch (this.TabOrientationResolved)
			{
				case MonoTabOrientation.TopRight:
				case MonoTabOrientation.BottomRight:
					sides &= ~MonoBorder3DSide.Right;
					break;
				case MonoTabOrientation.LeftTop:
					sides &= ~MonoBorder3DSide.Top;
					break;
				case MonoTabOrientation.LeftBottom:
					sides &= ~MonoBorder3DSide.Bottom;
					break;
				case MonoTabOrientation.RightTop:
					sides &= ~MonoBorder3DSide.Top;
					break;
				case MonoTabOrientation.RightBottom:
					sides &= ~MonoBorder3DSide.Bottom;
					break;
				default:
					sides &= ~MonoBorder3DSide.Left;
					break;
			}
		}

		protected internal virtual bool DrawTabBorders(IMonoTabItem tab, ref UIElementDrawParams drawParams)
		{
			return false;
		}

		private static void DrawOffice2010RibbonTabBorders(Rectangle rect, Rectangle outerRect, ref UIElementDrawParams drawParams, Color outer)
		{
		}

		private static void DrawOffice2007RibbonNonSelectedInnerGlow(MonoTabOrientation tabOrientation, Rectangle rect, ref UIElementDrawParams drawParams)
		{
		}

		private static void DrawOffice2007RibbonSelectedInnerBorder(MonoTabOrientation side, Rectangle rect, ref UIElementDrawParams drawParams)
		{
		}

		private static void DrawOffice2007RibbonSelectedHotTrackedTab(MonoTabOrientation side, Rectangle rect, ref UIElementDrawParams drawParams, IMonoTabItem tab)
		{
		}

		private static void DrawBorderForVS2005Tab(ref Rectangle rect, ref UIElementDrawParams drawParams, ref MonoBorder3DSide sidesToDraw)
		{
		}

		protected void DrawPropertyTab(MonoTabOrientation side, Rectangle rect, ref UIElementDrawParams drawParams, Color baseColor, IMonoTabItem tab)
		{
		}

		/// <summary>
		/// Skips the draw when neither endpoint lies in the invalid rectangle and the line's
		/// bounding box does not meet it. A purely vertical or horizontal line gives a zero-width
		/// or zero-height box, which is widened to 1 pixel so the test treats it as an area.
		/// Example: (5,0)-(5,10) gives a 1x10 box at x = 5.
		/// </summary>
		private static void DrawLine(Graphics g, Rectangle invalidRect, Pen pen, int ptX, int ptY, int ptX2, int ptY2)
		{
			Rectangle lineRect = Rectangle.FromLTRB(Math.Min(ptX, ptX2), Math.Min(ptY, ptY2), Math.Max(ptX, ptX2), Math.Max(ptY, ptY2));
			if (lineRect.Width == 0 && ptX == ptX2)
				lineRect.Width += 1;
			else if (lineRect.Height == 0 && ptY == ptY2)
				lineRect.Height += 1;

			if (!invalidRect.Contains(ptX, ptY) && !invalidRect.Contains(ptX2, ptY2) && !invalidRect.IntersectsWith(lineRect))
				return;

			g.DrawLine(pen, ptX, ptY, ptX2, ptY2);
		}

		/// <summary>
		/// Draws with square corners at the base.
		/// </summary>
		protected void DrawVisualStudio2005Tab(MonoTabOrientation side, Rectangle rect, ref UIElementDrawParams drawParams, Color baseColor, IMonoTabItem tab)
		{
			this.DrawVisualStudio2005Tab(side, rect, ref drawParams, baseColor, tab, false);
		}

		protected void DrawVisualStudio2005Tab(MonoTabOrientation side, Rectangle rect, ref UIElementDrawParams drawParams, Color baseColor, IMonoTabItem tab, bool useRoundedCornersAtBase)
		{
		}

		internal void ElementCaptureAborted(MonoUIElement element)
		{
		}

		protected virtual MonoTabCloseButtonAlignment GetCloseButtonAlignment(IMonoTabItem tab)
		{
			return MonoTabCloseButtonAlignment.AfterContent;
		}

		protected virtual MonoTabCloseButtonVisibility GetCloseButtonVisibility(IMonoTabItem tab)
		{
			return MonoTabCloseButtonVisibility.Always;
		}

		/// <summary>
		/// Walks visible tabs from startIndex, forward or backward, adding extents plus spacing,
		/// and returns the last enabled tab that fitted. Until an enabled tab is taken, tabs are
		/// accepted without a size test. Disabled tabs use space but are never returned. Example:
		/// width 100, forward over enabled tabs of 40, 40, 40, spacing 0: used becomes 40 and then
		/// 80, the third fails 100 &gt;= 120, so the second is returned.
		/// </summary>
		private IMonoTabItem GetLastTabThatCanFit(int startIndex, bool forward)
		{
			Size area = this.GetTabArea();
			int spacing = this.InterTabSpacingResolved;
			bool vertical = this.IsVerticalTab;
			int usedExtent = 0;
			IMonoTabItem lastTab = null;
			int index = startIndex;

			while (forward ? index < this.tabProvider.Tabs.Count : index >= 0)
			{
				IMonoTabItem tab = this.tabProvider.Tabs[index] as IMonoTabItem;
				if (tab.Visible)
				{
					TabItemMetrics metrics = this.GetTabItemMetrics(tab);
					if (lastTab == null ||
						(vertical || area.Width >= usedExtent + metrics.DisplaySize.Width) && (!vertical || area.Height >= usedExtent + metrics.DisplaySize.Height))
					{
						if (tab.Enabled)
							lastTab = tab;

						int newExtent = vertical ? usedExtent + metrics.DisplaySize.Height : usedExtent + metrics.DisplaySize.Width;
						if (lastTab == null || (vertical || area.Width > newExtent) && (!vertical || area.Height > newExtent))
							usedExtent = newExtent + spacing;
						else
							break;
					}
					else
						break;
				}
				index += forward ? 1 : -1;
			}
			return lastTab;
		}

		protected internal virtual MonoImageList GetImageList(IMonoTabItem tab)
		{
			return this.tabProvider.ImageList;
		}

		/// <summary>
		/// Builds a one-entry map that turns the transparent key colour into Color.Transparent. The
		/// image list's TransparentColor replaces the provider's when the appearance image is not
		/// an Image instance and the list's key is not Transparent. Returns no map without an image
		/// or when the chosen key is Transparent.
		/// </summary>
		protected internal virtual ColorMap[] GetImageColorMapTable(IMonoTabItem tab, object appearanceImage)
		{
			if (appearanceImage == null)
				return null;

			Color transparentColor = this.tabProvider.ImageTransparentColor;
			if (this.tabProvider.ImageList != null && !(appearanceImage is Image) && this.tabProvider.ImageList.TransparentColor != Color.Transparent)
				transparentColor = this.tabProvider.ImageList.TransparentColor;

			if (transparentColor == Color.Transparent)
				return null;

			ColorMap colorMap = new ColorMap();
			colorMap.NewColor = Color.Transparent;
			colorMap.OldColor = transparentColor;
			return new ColorMap[] { colorMap };
		}

		protected virtual object GetGroupId(IMonoTabItem tabItem)
		{
			return null;
		}

		protected virtual int GetGroupPreferredExtent(object groupId)
		{
			return 0;
		}

		/// <summary>
		/// Resolves only the Image property of the tab's Normal-state appearance, then turns it
		/// into an Image with the provider's image list.
		/// </summary>
		protected virtual Image GetTabListItemImage(IMonoTabItem tab)
		{
			MonoAppearanceData appearance = default(MonoAppearanceData);
			MonoAppearancePropFlags requestedProps = MonoAppearancePropFlags.Image;
			tab.ResolveAppearance(MonoTabState.Normal, ref appearance, ref requestedProps);
			return appearance.GetImage(this.TabProvider.ImageList);
		}

		/// <summary>
		/// Multi-row layouts move by VisibleTabRowCount rows and keep the position within the row.
		/// Forward without wrap clamps to the last row, or returns null when already there; with
		/// wrap it continues from the top. Example: 5 rows, 2 visible, tab on row 4: 4 + 2 = 6 &gt;
		/// 5, so row 5 without wrap and row 6 - 5 = 1 with it. Backward from row 2: row 1 without
		/// wrap, or 2 + 5 - 2 = 5 with it.
		/// </summary>
		private IMonoTabItem GetTabItemOnRelativePageHelper(IMonoTabItem tab, bool nextPage, bool wrap)
		{
			this.VerifyMetrics();

			if (this.IsMultiRowTabStyle)
			{
				if (this.TabRowCount < 2)
					return null;

				int row = this.GetTabItemRowNumber(tab);
				if (row < 1)
					return null;

				int position = this.GetPositionInRow(tab);
				int targetRow;
				if (nextPage)
				{
					if (row + this.VisibleTabRowCount <= this.TabRowCount)
						targetRow = row + this.VisibleTabRowCount;
					else if (!wrap)
					{
						if (row >= this.TabRowCount)
							return null;
						targetRow = this.TabRowCount;
					}
					else
						targetRow = row + this.VisibleTabRowCount - this.TabRowCount;
				}
				else if (row > this.VisibleTabRowCount)
					targetRow = row - this.VisibleTabRowCount;
				else if (!wrap)
				{
					if (row <= 1)
						return null;
					targetRow = 1;
				}
				else
					targetRow = row + this.TabRowCount - this.VisibleTabRowCount;

				return this.GetTabItemAtPosition(position, targetRow, true);
			}

			// In single-row layouts, next page is the last fully visible tab, unless the given tab
			// already is that tab; then a full page beyond it is measured with
			// GetLastTabThatCanFit. Previous page works the same way from the first displayed tab.
			// A disabled candidate moves to the nearest selectable tab in that direction. With
			// wrap, failing to move lands on the first or last selectable tab.
			IMonoTabItem result;
			if (nextPage)
			{
				result = this.GetLastTabItemInView(true);
				if (result != null)
				{
					if (result != tab)
					{
						if (!result.Enabled)
							result = this.GetNextSelectableTabItem(result);
					}
					else
						result = this.GetLastTabThatCanFit(result.Index + 1, true);
				}
				if ((result == tab || result == null) && wrap)
					result = this.FirstSelectableTabItem;
			}
			else
			{
				result = this.FirstDisplayedTabItem;
				if (result != null)
				{
					if (result != tab)
					{
						if (!result.Enabled)
							result = this.GetPreviousSelectableTabItem(result);
					}
					else
						result = this.GetLastTabThatCanFit(result.Index - 1, false);
				}
				if ((result == tab || result == null) && wrap)
					result = this.LastSelectableTabItem;
			}
			return result;
		}

		protected internal virtual MonoUIElement GetTabItemUIElement(IMonoTabItem tab, MonoUIElement parentElement, MonoUIElement previousElement, MonoTabState state)
		{
			return null;
		}

		protected internal virtual Type GetTabItemUIElementType(IMonoTabItem tab)
		{
			return null;
		}

		protected virtual bool IsPriorityTab(IMonoTabItem tab)
		{
			return false;
		}

		protected internal virtual bool IsScrollButtonNeeded()
		{
			this.VerifyMetrics();
			return this.cachedScrollButtonsRequired;
		}

		protected internal virtual void MouseEnterTab(IMonoTabItem tab)
		{
			this.SetHotTrackTabItem(tab);
		}

		/// <summary>
		/// Leaving any tab clears hot tracking, whichever tab is passed.
		/// </summary>
		protected internal virtual void MouseLeaveTab(IMonoTabItem tab)
		{
			this.SetHotTrackTabItem(null);
		}

		protected internal virtual bool MouseDownTab(MonoUIElement element, IMonoTabItem tab, MonoMouseEventArgs e)
		{
			return false;
		}

		protected internal virtual bool AfterMouseDownTab(MonoUIElement element, IMonoTabItem tab, MonoMouseEventArgs e)
		{
			return false;
		}

		protected internal virtual void MouseHoverTab(MonoUIElement element, IMonoTabItem tab, bool isAllTextRendered)
		{
		}

		protected internal virtual void MouseMoveTab(MonoUIElement element, IMonoTabItem tab, MonoMouseEventArgs e)
		{
		}

		/// <summary>
		/// The pending middle-click tab is used up on every mouse release, so any other release
		/// cancels it. A close happens only for a middle-button release on that same tab with the
		/// pointer still inside its element, and it is reported as
		/// MonoTabCloseReason.MiddleMouseButton.
		/// </summary>
		protected internal virtual bool MouseUpTab(MonoUIElement element, IMonoTabItem tab, MonoMouseEventArgs e)
		{
			IMonoTabItem pendingTab = this.tabPendingMiddleClickClose;
			this.tabPendingMiddleClickClose = null;

			if (e.Button != MonoMouseButtons.Middle || tab == null || tab != pendingTab || !element.Contains(e.Location))
				return false;

			this.CloseButtonClick(tab, MonoTabCloseReason.MiddleMouseButton);
			return true;
		}

		protected internal virtual void DoubleClickTab(MonoUIElement element, IMonoTabItem tab)
		{
		}

		protected internal virtual void ClickTab(MonoUIElement element, IMonoTabItem tab)
		{
		}

		/// <summary>
		/// Mouse moves over the tab group are forwarded to the drag manager only while a drag is
		/// running.
		/// </summary>
		protected internal virtual void MouseMoveTabGroup(MonoMouseEventArgs e)
		{
			if (!this.IsDragging)
				return;
			this.DragManager.ProcessMouseMove(e);
		}

		/// <summary>
		/// Returns true after the drop to signal that the release was handled by the drag.
		/// </summary>
		protected internal virtual bool MouseUpTabGroup(MonoMouseEventArgs e)
		{
			if (!this.IsDragging)
				return false;
			this.DragManager.ProcessDrop();
			return true;
		}

		/// <summary>
		/// Close buttons share the provider's scroll-button appearance; the tab and button state
		/// are not consulted here.
		/// </summary>
		protected internal virtual void ResolveCloseButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, IMonoTabItem tabItem, MonoUIElementButtonState buttonState)
		{
			this.tabProvider.ResolveScrollButtonAppearance(ref appearance, ref requestedProps);
		}

		protected internal virtual void ResolveScrollButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.tabProvider.ResolveScrollButtonAppearance(ref appearance, ref requestedProps);
		}

		/// <summary>
		/// After the provider resolves the track, a requested BackColor it left unset becomes
		/// Transparent. The BackColor bit is then removed from requestedProps, marking it as
		/// satisfied.
		/// </summary>
		protected virtual void ResolveScrollTrackAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.tabProvider.ResolveScrollTrackAppearance(ref appearance, ref requestedProps);

			if (appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor) || (requestedProps & MonoAppearancePropFlags.BackColor) == 0)
				return;

			appearance.BackColor = Color.Transparent;
			requestedProps &= ~MonoAppearancePropFlags.BackColor;
		}

		protected virtual void ResolveScrollThumbAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.ResolveScrollButtonAppearance(ref appearance, ref requestedProps);
		}

		/// <summary>
		/// Same Transparent fallback as the scroll track, applied without asking the provider
		/// first.
		/// </summary>
		protected virtual void ResolveScrollBarAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			if (appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor) || (requestedProps & MonoAppearancePropFlags.BackColor) == 0)
				return;

			appearance.BackColor = Color.Transparent;
			requestedProps &= ~MonoAppearancePropFlags.BackColor;
		}

		protected internal virtual void ResolveTabListButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoUIElementButtonState buttonState)
		{
		}

		/// <summary>
		/// The tab line takes the provider's client-area appearance.
		/// </summary>
		protected internal virtual void ResolveTabLineAppearance(ref MonoAppearanceData appearanceData, ref MonoAppearancePropFlags requestedProps)
		{
			this.TabProvider.ResolveClientAreaAppearance(ref appearanceData, ref requestedProps);
		}

		/// <summary>
		/// Reports no glow; every out value is set to a neutral default.
		/// </summary>
		protected internal virtual void ShouldDrawGlow(IMonoTabItem tab, out bool shouldDraw, out Color glowColor, out MonoGlowOrientation monoGlowOrientation, out int circleExtentPercentage, out int firstFalloff, out int secondFalloff, out bool drawAmbientGlow)
		{
			shouldDraw = false;
			glowColor = Color.Empty;
			monoGlowOrientation = MonoGlowOrientation.Bottom;
			circleExtentPercentage = 0;
			firstFalloff = 0;
			secondFalloff = 0;
			drawAmbientGlow = false;
		}

		protected internal virtual bool ShouldSuppressTabHighlightGlow(IMonoTabItem tab)
		{
			return false;
		}

		/// <summary>
		/// Each press scrolls exactly one unit of the kind that GetScrollType derives from the
		/// arrow direction and the button group.
		/// </summary>
		protected internal virtual void Spin(MonoScrollButton direction, MonoSpinButtonTypes monoSpinButtonType)
		{
			this.ScrollTabs(this.GetScrollType(direction, monoSpinButtonType), 1);
		}

		/// <summary>
		/// A click on an unselected tab selects it with the usual events. A click on the tab that
		/// is already selected raises no selection events. It only runs DirtyTabItem without
		/// dirtying text or image metrics, then repositions the tab, which in SwapRow layouts can
		/// move its row.
		/// </summary>
		protected internal virtual void TabClick(IMonoTabItem tab)
		{
			if (tab == null)
				return;

			if (tab != this.SelectedTabItem)
			{
				this.SelectedTabItem = tab;
			}
			else
			{
				this.DirtyTabItem(tab, true, false, false);
				this.RepositionTabAfterSelection();
			}
		}

		/// <summary>
		/// When the required size fits the available area along the tab axis, the view scrolls back
		/// to the first visible tab so no tab is left hidden off the front. Horizontal tabs compare
		/// widths and vertical tabs compare heights.
		/// </summary>
		protected void VerifyAllItemsInView()
		{
			if (this.tabProvider.VisibleTabsCount == 0)
				return;

			this.VerifyMetrics();

			Size area = this.GetTabArea();
			Size required = this.cachedRequiredTabAreaSize;
			bool vertical = this.IsVerticalTab;

			if (vertical && area.Height >= required.Height)
			{
				this.FirstDisplayedTabItem = this.FirstVisibleTabItem;
			}
			else
			{
				if (vertical || area.Width < required.Width)
					return;
				this.FirstDisplayedTabItem = this.FirstVisibleTabItem;
			}
		}

		protected void VerifyMetrics()
		{
		}

		/// <summary>
		/// Splits an adjustment among the first tabsToAdjust visible tabs from startIndex, dealing
		/// with priority and normal tabs separately. When expanding, priority tabs take their share
		/// first; when shrinking, normal tabs give up space first. Whatever the first group does
		/// not absorb goes to the other group. Returns the total actually applied.
		/// </summary>
		private int AdjustTabsProportionally(IList<IMonoTabItem> tabs, int startIndex, int tabsToAdjust, bool vertical, int adjustment, bool expanding, int maxPerTabExtension)
		{
			int normalCount = 0;
			int priorityCount = 0;
			for (int i = startIndex, count = tabs.Count; i < count; i++)
			{
				IMonoTabItem tab = tabs[i];
				if (!tab.Visible)
					continue;

				if (!this.IsPriorityTab(tab))
					normalCount++;
				else
					priorityCount++;

				if (normalCount + priorityCount == tabsToAdjust)
					break;
			}

			int adjusted = this.AdjustTabsProportionally(tabs, startIndex, expanding ? priorityCount : normalCount, vertical, adjustment, expanding, maxPerTabExtension,
				expanding ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False);
			adjustment -= adjusted;

			if (adjustment != 0)
				adjusted += this.AdjustTabsProportionally(tabs, startIndex, expanding ? normalCount : priorityCount, vertical, adjustment, expanding, maxPerTabExtension,
					expanding ? MonoDefaultableBoolean.False : MonoDefaultableBoolean.True);

			return adjusted;
		}

		/// <summary>
		/// Gives each matching visible tab an equal share of what remains, adjustment / tabsLeft,
		/// so rounding remainders fall to later tabs. Example: expanding by 10 over 3 tabs gives
		/// 10/3 = 3, then 7/2 = 3, then 4/1 = 4. Growth per tab is capped at maxPerTabExtension
		/// when that is positive. A shrink that would pass MinTabWidthResolved is cut back and the
		/// difference returned to the remaining adjustment. Stops when all tabs are done, nothing
		/// remains, or the remainder changes sign.
		/// </summary>
		private int AdjustTabsProportionally(IList<IMonoTabItem> tabs, int startIndex, int tabsToAdjust, bool vertical, int adjustment, bool expanding, int maxPerTabExtension, MonoDefaultableBoolean priorityTab)
		{
			int adjustedCount = 0;
			int count = tabs.Count;
			int totalAdjusted = 0;
			int minTabWidth = this.MinTabWidthResolved;
			bool wantPriority = priorityTab == MonoDefaultableBoolean.True;
			bool anyTab = priorityTab == MonoDefaultableBoolean.Default;

			for (int i = startIndex; i < count; i++)
			{
				IMonoTabItem tab = tabs[i];
				if (!tab.Visible || !(anyTab || this.IsPriorityTab(tab) == wantPriority))
					continue;

				TabItemMetrics metrics = this.GetTabItemMetrics(tab);
				int extent = vertical ? metrics.DisplaySize.Height : metrics.DisplaySize.Width;
				int tabAdjustment = adjustment / (tabsToAdjust - adjustedCount);

				if (expanding && maxPerTabExtension > 0 && tabAdjustment > maxPerTabExtension)
					tabAdjustment = maxPerTabExtension;

				int newExtent = extent + tabAdjustment;
				if (newExtent < minTabWidth)
				{
					tabAdjustment += minTabWidth - newExtent;
					newExtent += minTabWidth - newExtent;
				}

				if (vertical)
					metrics.DisplaySize.Height = newExtent;
				else
					metrics.DisplaySize.Width = newExtent;

				totalAdjusted += tabAdjustment;
				adjustment -= tabAdjustment;
				adjustedCount++;

				if (adjustedCount == tabsToAdjust || adjustment == 0)
					return totalAdjusted;

				if (expanding)
				{
					if (adjustment < 0)
						return totalAdjusted;
				}
				else if (adjustment > 0)
					return totalAdjusted;
			}
			return totalAdjusted;
		}

		private void CalculateAllMetrics()
		{
		}

		/// <summary>
		/// Multi-row layouts step forward VisibleTabRowCount rows. Single-row layouts subtract
		/// visible tab extents plus spacing from the area, starting with startingTab. The first
		/// later tab that brings the area to zero or below begins the next page. Example: width
		/// 100, tabs of 30, spacing 0: 70, 40, 10, then -20 at the fourth tab, which is returned.
		/// Null when all remaining tabs fit.
		/// </summary>
		private IMonoTabItem GetFirstVisibleTabOnNextPage(IMonoTabItem startingTab)
		{
			IMonoTabItem tab;
			if (this.IsMultiRowTabStyle)
			{
				tab = startingTab;
				for (int rows = this.VisibleTabRowCount; tab != null && rows > 0; rows--)
					tab = this.GetFirstTabOnNextRow(tab);
			}
			else
			{
				Size area = this.GetTabArea();
				tab = startingTab;
				bool vertical = this.IsVerticalTab;
				int spacing = this.InterTabSpacingResolved;
				int tabCount = 0;

				for (; tab != null; tab = this.GetNextVisibleTabItem(tab))
				{
					TabItemMetrics metrics = this.GetTabItemMetrics(tab);
					if (vertical)
					{
						area.Height -= metrics.DisplaySize.Height;
						if (area.Height <= 0 && tabCount > 0)
							break;
						area.Height -= spacing;
					}
					else
					{
						area.Width -= metrics.DisplaySize.Width;
						if (area.Width <= 0 && tabCount > 0)
							break;
						area.Width -= spacing;
					}
					tabCount++;
				}
			}
			return tab;
		}

		private IMonoTabItem GetFirstVisibleTabOnPreviousPage(IMonoTabItem startingTab)
		{
			return null;
		}

		/// <summary>
		/// Walks visible tabs from the first displayed one. Multi-row layouts accept every tab
		/// until a row beyond MaxVisibleTabRows is reached, giving the last tab of the last visible
		/// row. Single-row layouts add extents as in GetLastTabThatCanFit. With
		/// excludePartiallyInView a tab must fit entirely; otherwise the tab that reaches or
		/// crosses the edge is still returned.
		/// </summary>
		private IMonoTabItem GetLastTabItemInView(bool excludePartiallyInView)
		{
			Size area = this.GetTabArea();
			int spacing = this.InterTabSpacingResolved;
			bool vertical = this.IsVerticalTab;
			bool isMultiRow = this.IsMultiRowTabStyle;
			int maxRows = !isMultiRow ? 1 : this.TabProvider.MaxVisibleTabRows;
			int currentRow = this.GetTabItemRowNumber(this.FirstDisplayedTabItem);
			int rowsUsed = 1;
			int usedExtent = 0;
			IMonoTabItem lastTab = null;

			for (int i = this.FirstDisplayedTabItem == null ? 0 : this.FirstDisplayedTabItem.Index; i < this.tabProvider.Tabs.Count; i++)
			{
				IMonoTabItem tab = this.tabProvider.Tabs[i] as IMonoTabItem;
				if (!tab.Visible)
					continue;

				TabItemMetrics metrics = this.GetTabItemMetrics(tab);

				if (isMultiRow && currentRow != TabItemMetrics.TabRowNumber)
				{
					if (rowsUsed < maxRows)
					{
						currentRow++;
						rowsUsed++;
						usedExtent = 0;
					}
					else
						break;
				}

				if (!excludePartiallyInView || isMultiRow ||
					(vertical || area.Width >= usedExtent + metrics.DisplaySize.Width) && (!vertical || area.Height >= usedExtent + metrics.DisplaySize.Height))
				{
					lastTab = tab;
					if (!isMultiRow)
					{
						int newExtent = vertical ? usedExtent + metrics.DisplaySize.Height : usedExtent + metrics.DisplaySize.Width;
						if ((vertical || area.Width > newExtent) && (!vertical || area.Height > newExtent))
							usedExtent = newExtent + spacing;
						else
							break;
					}
				}
				else
					break;
			}
			return lastTab;
		}

		/// <summary>
		/// The button group chooses First/Last, page or single-step scrolling, and
		/// IsScrollBackButton chooses the direction. Unlisted groups fall through to single steps.
		/// </summary>
		private ScrollType GetScrollType(MonoScrollButton direction, MonoSpinButtonTypes monoSpinButtonType)
		{
			bool isBack = this.IsScrollBackButton(direction);
			switch (monoSpinButtonType)
			{
				case MonoSpinButtonTypes.FirstOrLast:
					return isBack ? ScrollType.First : ScrollType.Last;
				case MonoSpinButtonTypes.NextOrPreviousPage:
					return isBack ? ScrollType.PreviousPage : ScrollType.NextPage;
			}
			return isBack ? ScrollType.Previous : ScrollType.Next;
		}

		/// <summary>
		/// Throws ArgumentNullException for a null text, graphics object or string format; the font
		/// is not checked.
		/// </summary>
		private Size GetTextSize(string text, Font font, Graphics g, StringFormat stringformat)
		{
			if (text == null || g == null || stringformat == null)
				throw new ArgumentNullException();
			return default(Size);
		}

		/// <summary>
		/// Attaches a TabItemMetrics to the tab's Tag the first time, overwriting any other value
		/// the Tag held. Tag is therefore reserved for the manager's use.
		/// </summary>
		private TabItemMetrics GetTabItemMetrics(IMonoTabItem tab)
		{
			TabItemMetrics metrics = tab.Tag as TabItemMetrics;
			if (metrics == null)
			{
				metrics = new TabItemMetrics();
				tab.Tag = metrics;
			}
			this.VerifyMetrics();
			return metrics;
		}

		private Size GetTabArea()
		{
			this.VerifyMetrics();
			return this.cachedAvailableTabAreaSize;
		}

		private bool InitializeFirstDisplayedTabItem(IMonoTabItem tab, ScrollType scrollType, int scrollIncrement, bool fireScrollEvents)
		{
			return false;
		}

		/// <summary>
		/// Decides which physical arrow means toward earlier tabs for each tab side. TopLeft and
		/// unlisted orientations treat Left and Down as back.
		/// </summary>
		private bool IsScrollBackButton(MonoScrollButton direction)
		{
			switch (this.TabOrientationResolved)
			{
				case MonoTabOrientation.TopRight:
					return direction == MonoScrollButton.Max || direction == MonoScrollButton.Down;
				case MonoTabOrientation.BottomLeft:
					return direction == MonoScrollButton.Left || direction == MonoScrollButton.Min;
				case MonoTabOrientation.BottomRight:
					return direction == MonoScrollButton.Max || direction == MonoScrollButton.Min;
				case MonoTabOrientation.LeftTop:
					return direction == MonoScrollButton.Max || direction == MonoScrollButton.Min;
				case MonoTabOrientation.LeftBottom:
					return direction == MonoScrollButton.Max || direction == MonoScrollButton.Down;
				case MonoTabOrientation.RightTop:
					return direction == MonoScrollButton.Left || direction == MonoScrollButton.Min;
				case MonoTabOrientation.RightBottom:
					return direction == MonoScrollButton.Left || direction == MonoScrollButton.Down;
				default:
					return direction == MonoScrollButton.Left || direction == MonoScrollButton.Down;
			}
		}

		private bool IsTabItemInView(IMonoTabItem tab, bool excludePartiallyInView)
		{
			return false;
		}

		private void OnScrollBarScroll(object sender, MonoScrollEventArgs e)
		{
		}

		/// <summary>
		/// A null selection or the Wizard style skips repositioning. Multi-row layouts follow the
		/// resolved selection style: SwapRow moves the selected row's tabs in front of the first
		/// displayed tab, ScrollRow and ScrollRowWrap make the selected tab the first displayed,
		/// and other styles only make it visible. Single-row layouts only make it visible.
		/// </summary>
		private void RepositionTabAfterSelection()
		{
			if (this.selectedTabItem == null || this.StyleResolved == MonoTabStyle.Wizard)
				return;

			if (this.IsMultiRowTabStyle)
			{
				switch (this.MultiRowSelectionStyleResolved)
				{
					case MultiRowSelectionStyle.SwapRow:
						this.SwapSelectedRow();
						break;
					case MultiRowSelectionStyle.ScrollRow:
					case MultiRowSelectionStyle.ScrollRowWrap:
						this.FirstDisplayedTabItem = this.selectedTabItem;
						break;
					default:
						this.EnsureTabItemInView(this.selectedTabItem);
						break;
				}
			}
			else
				this.EnsureTabItemInView(this.selectedTabItem);
		}

		/// <summary>
		/// Resets the tab item extent.
		/// </summary>
		/// <param name="tab">The tab whose extent needs to be reset.</param>
		/// <param name="extent">The new extent.</param>
		private void ResetTabItemExtent(IMonoTabItem tab, int extent)
		{
			if (tab == null)
				return;

			TabItemMetrics metrics = this.GetTabItemMetrics(tab);
			if (metrics == null)
				return;

			// Only the dimension along the tab axis is written: Height for vertical tabs, Width
			// otherwise. DisplaySize is a struct, so it is copied, changed and stored back.
			bool vertical = this.IsVerticalTab;
			Size size = metrics.DisplaySize;
			if (vertical)
				size.Height = extent;
			else
				size.Width = extent;
			metrics.DisplaySize = size;
		}

		/// <summary>
		/// Swaps the selected row with the current row.
		/// </summary>
		private void SwapSelectedRow()
		{
			this.VerifyMetrics();

			int selectedRow = this.GetTabItemRowNumber(this.SelectedTabItem);
			int firstRow = this.GetTabItemRowNumber(this.FirstDisplayedTabItem);
			if (selectedRow == firstRow)
				return;

			// The selected row covers the list indices from its first to its last visible tab,
			// inclusive, so hidden tabs between them move too. Each RemoveAt at the same
			// startIndex shifts the rest down, so the loop collects the row in order. Example: a
			// row at indices 6 to 8 fills an array of 3 with tabs 6, 7 and 8.
			IMonoTabItem firstOnRow = this.GetFirstVisibleTabOnRow(selectedRow);
			IMonoTabItem lastOnRow = this.GetLastVisibleTabOnRow(selectedRow);
			int startIndex = firstOnRow.Index;
			int endIndex = lastOnRow.Index;

			IList tabList = this.TabProvider.Tabs;

			IMonoTabItem[] rowTabs = new IMonoTabItem[1 + endIndex - startIndex];
			for (int i = 0; i < rowTabs.Length; i++)
			{
				rowTabs[i] = tabList[startIndex] as IMonoTabItem;
				tabList.RemoveAt(startIndex);
			}

			// The insertion point is looked up after removal, so it is the first displayed tab's
			// current index. Inserting the array from its last element at that same index leaves
			// the row in its original order, directly before the first displayed tab.
			int insertIndex = tabList.IndexOf(this.firstDisplayedTabItem);
			for (int i = rowTabs.Length - 1; i >= 0; i--)
				tabList.Insert(insertIndex, rowTabs[i]);

			// The list was edited directly, so the visible count and all metrics are recomputed
			// before the selected tab is made the first displayed tab.
			this.cachedVisibleTabCount = this.TabProvider.VisibleTabsCount;

			this.CalculateAllMetrics();

			// make sure we still show the current page too
			this.InitializeFirstDisplayedTabItem(this.selectedTabItem, ScrollType.Other, 0, false);
		}

		/// <summary>
		/// Ensures that <see cref="FirstDisplayedTabItem"/> is being set to a tab item that is not before the first displayable tab item in the tab list.
		/// </summary>
		private void VerifyFirstDisplayedTabItem()
		{
			IMonoTabItem firstTabItem = this.FirstVisibleTabItem;

			// No visible tabs clears both the tab and its saved index, to -1. A missing tab starts
			// at the first visible tab. In a single-row layout where scroll buttons were shown,
			// their need is decided by measurement, every tab now fits and the view is not at the
			// start, it resets to the first visible tab and dirties the layout.
			if (firstTabItem == null)
			{
				this.firstDisplayedTabItem = null;
				this.firstDisplayedTabItemIndex = -1;
			}
			else if (this.firstDisplayedTabItem == null)
			{
				this.InitializeFirstDisplayedTabItem(firstTabItem, ScrollType.Other, 0, false);
			}
			else if (this.cachedScrollButtonsRequired && this.AreScrollButtonsRequired == MonoDefaultableBoolean.Default &&
				firstTabItem != this.firstDisplayedTabItem && !this.IsMultiRowTabStyle && this.cachedCanFitAllTabsInView)
			{
				this.InitializeFirstDisplayedTabItem(firstTabItem, ScrollType.Other, 0, false);
				this.Dirty(true, true, false);
			}
			else
			{
				// Otherwise the stored tab is checked against the list. If its Index is in range
				// and that slot still holds the same object, the saved index is refreshed, and a
				// visible tab is confirmed. The other cases fall back on the saved index from the
				// last good check.
				IList tabList = this.tabProvider.Tabs;
				int index = this.firstDisplayedTabItem.Index;

				if (index < 0)
				{
					this.InitializeFirstDisplayedTabItem(firstTabItem, ScrollType.Other, 0, false);
				}
				else if (index >= tabList.Count)
				{
					if (this.firstDisplayedTabItemIndex >= 0 && this.firstDisplayedTabItemIndex < tabList.Count)
						this.InitializeFirstDisplayedTabItem(tabList[this.firstDisplayedTabItemIndex] as IMonoTabItem, ScrollType.Other, 0, false);
					else
						this.InitializeFirstDisplayedTabItem(firstTabItem, ScrollType.Other, 0, false);
				}
				else
				{
					if (index >= 0 && index < tabList.Count && tabList[index] == (object)this.firstDisplayedTabItem)
					{
						this.firstDisplayedTabItemIndex = index;
						if (this.firstDisplayedTabItem.Visible)
						{
							this.InitializeFirstDisplayedTabItem(this.firstDisplayedTabItem, ScrollType.Other, 0, false);
							return;
						}
					}

					// A saved index below 1 or beyond the list restarts at the first visible tab,
					// and one equal to Count goes to the last visible tab. Otherwise the search
					// runs backward from the tab's index for a visible tab, then forward past it.
					// Example: tab 4 is now hidden and tab 3 is visible, so tab 3 becomes first.
					if (this.firstDisplayedTabItemIndex < 1 || this.firstDisplayedTabItemIndex > tabList.Count)
						this.InitializeFirstDisplayedTabItem(firstTabItem, ScrollType.Other, 0, false);
					else if (this.firstDisplayedTabItemIndex == tabList.Count)
					{
						this.InitializeFirstDisplayedTabItem(this.LastVisibleTabItem, ScrollType.Other, 0, false);
					}
					else
					{
						if (index < 0)
							index = this.firstDisplayedTabItemIndex;

						for (int i = index; i >= 0; i--)
						{
							IMonoTabItem tab = tabList[i] as IMonoTabItem;
							if (tab.Visible)
							{
								this.InitializeFirstDisplayedTabItem(tab, ScrollType.Other, 0, false);
								return;
							}
						}

						int count = tabList.Count;
						for (int i = index + 1; i < count; i++)
						{
							IMonoTabItem tab = tabList[i] as IMonoTabItem;
							if (tab.Visible)
							{
								this.InitializeFirstDisplayedTabItem(tab, ScrollType.Other, 0, false);
								break;
							}
						}
					}
				}
			}
		}

		private void OnTabListContextMenuClick(object sender, EventArgs e)
		{
		}

		private void OnTabListContextMenuPopup(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Draws a popup arrow image for the specified rectangle.
		/// </summary>
		/// <param name="drawParams">The drawing params.</param>
		/// <param name="rect">The rectangle that the image should be drawn to and clipped against.</param>
		/// <param name="offset">The rendering offset.</param>
		internal void DrawPopupArrow(ref UIElementDrawParams drawParams, Rectangle rect, Point offset)
		{
			// Vertical tab strips turn the drop-down glyph by 90 degrees.
			float angle = this.IsVerticalTab ? 90 : 0;

			this.DrawButtonImage( ref drawParams, rect, TabButtonImage.DropDown, offset, angle );
		}

		/// <summary>
		/// Draws a close button image for the specified rectangle.
		/// </summary>
		/// <param name="drawParams">The drawing params.</param>
		/// <param name="rect">The rectangle that the image should be drawn to and clipped against.</param>
		/// <param name="offset">The rendering offset.</param>
		internal void DrawCloseImage(ref UIElementDrawParams drawParams, Rectangle rect, Point offset)
		{
			// A close button on a tab turns with the tab's text: 0, 90, 180 or 270 degrees for
			// Horizontal, Plus90, Plus180 and Plus270 text. A header-area button turns 90 degrees
			// only for vertical tab strips.
			float angle;

			if ( this.CloseButtonLocationResolved == TabCloseButtonLocation.Tab )
			{
				if ( this.IsVerticalText )
					angle = this.IsRotatedText ? 270 : 90;
				else
					angle = this.IsRotatedText ? 180 : 0;
			}
			else
				angle = this.IsVerticalTab ? 90 : 0;

			this.DrawButtonImage( ref drawParams, rect, TabButtonImage.Close, offset, angle );
		}

		/// <summary>
		/// Draws the associated tab list image for the specified rectangle.
		/// </summary>
		/// <param name="drawParams">The drawing params.</param>
		/// <param name="rect">The rectangle that the image should be drawn to and clipped against.</param>
		/// <param name="offset">The rendering offset.</param>
		internal void DrawTabListButtonImage(ref UIElementDrawParams drawParams, Rectangle rect, Point offset)
		{
			// This only really matters for VS, but so be it
			if ( this.cachedCanFitAllTabsInView )
			{
				// A different glyph is used depending on whether every tab fits in view.
				this.DrawButtonImage( ref drawParams, rect,
					TabButtonImage.DropDownNoBarVS2005, offset, 0 );
			}
			else
			{
				this.DrawButtonImage( ref drawParams, rect,
					TabButtonImage.DropDownVS2005, offset, 0 );
			}
		}

		/// <summary>
		/// Draws the associated scroll button images for the specified rectangle.
		/// </summary>
		/// <param name="drawParams">The drawing params.</param>
		/// <param name="rect">The rectangle that the image should be drawn to and clipped against.</param>
		/// <param name="buttonType">Identifies the group of buttons to which the specified direction is related.</param>
		/// <param name="direction">The direction of the scroll button that the image is associated with.</param>
		/// <param name="xpTheme">Flag indicating whether the button's image should be rendered in Xp style</param>
		/// <param name="offset">The rendering offset.</param>
		/// <seealso cref="MonoTabManager.ScrollThumbButtonStyle"/>
		/// <seealso cref="MonoTabManager.ScrollButtonStyleResolved"/>
		internal void DrawScrollButton(
						ref UIElementDrawParams drawParams,
						Rectangle rect,
						MonoSpinButtonTypes buttonType,
						MonoScrollButton direction,
						bool xpTheme,
						Point offset)
		{
			// VS 2005 support
			//
			if ( this.ScrollArrowStyleResolved == ScrollArrowStyle.WindowsXP )
				xpTheme = true;

			// The glyph family comes from the button group and the XP flag, which the WindowsXP
			// arrow style forces on. The direction then rotates it: Max 180, Min 90, Down 270, and
			// 0 for any other direction.
			TabButtonImage imageIndex;
			float angle = 0;

			switch (buttonType)
			{
				case MonoSpinButtonTypes.NextOrPreviousPage:
					imageIndex = xpTheme ? TabButtonImage.ScrollPageXp : TabButtonImage.ScrollPage;
					break;

				case MonoSpinButtonTypes.FirstOrLast:
					imageIndex = xpTheme ? TabButtonImage.ScrollMaxXp : TabButtonImage.ScrollMax;
					break;

				default:
					imageIndex = xpTheme ? TabButtonImage.ScrollItemXp : TabButtonImage.ScrollItem;
					break;
			}

			switch (direction)
			{
				case MonoScrollButton.Max:
					angle = 180;
					break;

				case MonoScrollButton.Min:
					angle = 90;
					break;

				case MonoScrollButton.Down:
					angle = 270;
					break;
			}

			this.DrawButtonImage(ref drawParams, rect, imageIndex, offset, angle);
		}

		#region DrawButtonImage

		private void DrawButtonImage(
						ref UIElementDrawParams drawParams,
						Rectangle rect,
						TabButtonImage imageIndex,
						Point offset,
						float angle)
		{
		}
		#endregion // DrawButtonImage

		/// <summary>
		/// Arrow navigation is brought back to the TopLeft layout. Orientations that run tabs
		/// right-to-left or bottom-to-top reverse the matching axis before the direction is mapped.
		/// Example: BottomRight reverses both axes, so Left is handled as Right.
		/// </summary>
		private IMonoTabItem GetRelativeTab(IMonoTabItem tabItem, MonoAccessibleNavigation navDirection)
		{
			bool reverseHorz = false;
			bool reverseVert = false;

			switch (this.TabOrientationResolved)
			{
				case MonoTabOrientation.TopRight:
				case MonoTabOrientation.LeftBottom:
					reverseHorz = true;
					break;

				case MonoTabOrientation.BottomLeft:
				case MonoTabOrientation.RightTop:
					reverseVert = true;
					break;

				case MonoTabOrientation.BottomRight:
				case MonoTabOrientation.LeftTop:
					reverseHorz = true;
					reverseVert = true;
					break;
			}

			return this.GetRelativeTab(tabItem, navDirection, this.IsVerticalTab, reverseHorz, reverseVert);
		}

		/// <summary>
		/// Gets the relative tab
		/// </summary>
		/// <param name="tabItem">The tab item.</param>
		/// <param name="navDirection">The nav direction.</param>
		/// <param name="isVertical">Whether the tabs are arranged vertically.</param>
		/// <param name="reverseHorz">Whether left and right are swapped.</param>
		/// <param name="reverseVert">Whether up and down are swapped.</param>
		/// <returns>The tab item to which the current item is relative.</returns>
		private IMonoTabItem GetRelativeTab(IMonoTabItem tabItem, MonoAccessibleNavigation navDirection, bool isVertical, bool reverseHorz, bool reverseVert)
		{
			// For horizontal strips, Left and Right move within a row, and Up and Down move
			// between rows, with Up going to the next row. Vertical strips swap the roles, and Up
			// means the next tab in the row. Row moves never wrap, and unlisted directions give
			// null.
			IMonoTabItem relativeTab = null;

			navDirection = ReverseNavDirection(navDirection, reverseHorz, reverseVert);

			if (isVertical)
			{
				switch (navDirection)
				{
					case MonoAccessibleNavigation.Up:
						relativeTab = this.GetNextVisibleTabItemInRow(tabItem); // vertical
						break;

					case MonoAccessibleNavigation.Down:
						relativeTab = this.GetPreviousVisibleTabItemInRow(tabItem); // vertical
						break;

					case MonoAccessibleNavigation.Left:
						relativeTab = this.GetCorrespondingTabItemOnPreviousRow(tabItem, false); // vertical
						break;

					case MonoAccessibleNavigation.Right:
						relativeTab = this.GetCorrespondingTabItemOnNextRow(tabItem, false); // vertical
						break;
				}
			}
			else
			{
				switch (navDirection)
				{
					case MonoAccessibleNavigation.Up:
						relativeTab = this.GetCorrespondingTabItemOnNextRow(tabItem, false); // horizontal
						break;

					case MonoAccessibleNavigation.Down:
						relativeTab = this.GetCorrespondingTabItemOnPreviousRow(tabItem, false); // horizontal
						break;

					case MonoAccessibleNavigation.Left:
						relativeTab = this.GetPreviousVisibleTabItemInRow(tabItem); // horizontal
						break;

					case MonoAccessibleNavigation.Right:
						relativeTab = this.GetNextVisibleTabItemInRow(tabItem); // horizontal
						break;
				}
			}

			return relativeTab;
		}

		/// <summary>
		/// Only a direction on an axis flagged for reversal is swapped; all others pass through.
		/// </summary>
		private static MonoAccessibleNavigation ReverseNavDirection(MonoAccessibleNavigation navDirection, bool reverseHorz, bool reverseVert)
		{
			switch (navDirection)
			{
				case MonoAccessibleNavigation.Up:
					if (reverseVert)
						return MonoAccessibleNavigation.Down;
					break;

				case MonoAccessibleNavigation.Down:
					if (reverseVert)
						return MonoAccessibleNavigation.Up;
					break;

				case MonoAccessibleNavigation.Left:
					if (reverseHorz)
						return MonoAccessibleNavigation.Right;
					break;

				case MonoAccessibleNavigation.Right:
					if (reverseHorz)
						return MonoAccessibleNavigation.Left;
					break;
			}
			return navDirection;
		}

		private MonoUIRole GetRole(string roleName)
		{
			MonoComponentRole componentRole = this.ComponentRole;
			return componentRole != null ? componentRole.GetRole(roleName) : null;
		}

		/// <summary>
		/// Maps a role to a name that depends on the tab side. Both close-button roles share one
		/// name, and unknown roles give null without consulting the component role.
		/// </summary>
		protected internal virtual MonoUIRole GetRole(TabRole role)
		{
			string roleName;
			switch (role)
			{
				case TabRole.ClientArea:
					roleName = this.IsVerticalTab ? "TabClientAreaVertical" : "TabClientAreaHorizontal";
					break;

				case TabRole.ItemArea:
					switch (this.TabOrientationResolved)
					{
						case MonoTabOrientation.BottomLeft:
						case MonoTabOrientation.BottomRight:
							roleName = "TabItemAreaHorizontalBottom";
							break;
						case MonoTabOrientation.LeftTop:
						case MonoTabOrientation.LeftBottom:
							roleName = "TabItemAreaVerticalLeft";
							break;
						case MonoTabOrientation.RightTop:
						case MonoTabOrientation.RightBottom:
							roleName = "TabItemAreaVerticalRight";
							break;
						default:
							roleName = "TabItemAreaHorizontalTop";
							break;
					}
					break;

				case TabRole.CloseButton:
				case TabRole.SelectedTabItemCloseButton:
					roleName = "TabCloseButton";
					break;

				case TabRole.TabListButton:
					roleName = "TabListButton";
					break;

				default:
					roleName = null;
					break;
			}
			return roleName != null ? this.GetRole(roleName) : null;
		}

		/// <summary>
		/// Per-item role name by tab side. TopLeft, TopRight and unlisted orientations use the top
		/// name.
		/// </summary>
		protected internal virtual MonoUIRole GetTabItemRole(IMonoTabItem item)
		{
			string roleName;
			switch (this.TabOrientationResolved)
			{
				case MonoTabOrientation.BottomLeft:
				case MonoTabOrientation.BottomRight:
					roleName = "TabItemHorizontalBottom";
					break;
				case MonoTabOrientation.LeftTop:
				case MonoTabOrientation.LeftBottom:
					roleName = "TabItemVerticalLeft";
					break;
				case MonoTabOrientation.RightTop:
				case MonoTabOrientation.RightBottom:
					roleName = "TabItemVerticalRight";
					break;
				default:
					roleName = "TabItemHorizontalTop";
					break;
			}
			return this.GetRole(roleName);
		}

		#endregion // Methods

		#region Nested types

		/// <summary>
		/// Pairs a group id with an adjustment. Ordering compares the adjustments only, so a sort
		/// puts the smallest adjustment first.
		/// </summary>
		private struct ContextualTabGroupAdjustmentInfo : IComparable<ContextualTabGroupAdjustmentInfo>
		{
			public readonly object groupId;
			public readonly int adjustment;

			internal ContextualTabGroupAdjustmentInfo(object groupId, int adjustment)
			{
				this.groupId = groupId;
				this.adjustment = adjustment;
			}

			int IComparable<ContextualTabGroupAdjustmentInfo>.CompareTo(ContextualTabGroupAdjustmentInfo other)
			{
				return this.adjustment.CompareTo(other.adjustment);
			}
		}

		/// <summary>
		/// Orders tabs largest first by original extent along the tab axis, and among equal extents
		/// puts the higher Index first. Hidden tabs and tabs without metrics go to the end.
		/// </summary>
		private class SortBySizeComparer : IComparer<IMonoTabItem>
		{
			private readonly bool vertical;

			internal SortBySizeComparer(bool vertical)
			{
				this.vertical = vertical;
			}

			int IComparer<IMonoTabItem>.Compare(IMonoTabItem tab1, IMonoTabItem tab2)
			{
				if (ReferenceEquals(tab1, tab2))
					return 0;
				if (!tab1.Visible)
					return 1;
				if (!tab2.Visible)
					return -1;

				TabItemMetrics metrics1 = tab1.Tag as TabItemMetrics;
				TabItemMetrics metrics2 = tab2.Tag as TabItemMetrics;
				if (metrics1 == null)
					return 1;
				if (metrics2 == null)
					return -1;

				int extent1, extent2;
				if (this.vertical)
				{
					extent1 = metrics1.OriginalDisplaySize.Height;
					extent2 = metrics2.OriginalDisplaySize.Height;
				}
				else
				{
					extent1 = metrics1.OriginalDisplaySize.Width;
					extent2 = metrics2.OriginalDisplaySize.Width;
				}

				if (extent1 < extent2 || extent1 <= extent2 && tab1.Index < tab2.Index)
					return 1;
				return -1;
			}
		}

		/// <summary>
		/// Measurement cache for one tab, kept in the tab's Tag. DisplaySize is the laid-out size
		/// that proportional adjustment and ResetTabItemExtent change, while SortBySizeComparer
		/// ranks tabs by OriginalDisplaySize. HasText and HasImage return to Default when their
		/// metrics are dirtied.
		/// </summary>
		private class TabItemMetrics
		{
			internal Size TextSize;
			internal Size ImageSize;
			internal Size DisplaySize;
			internal MonoDefaultableBoolean HasImage;
			internal MonoDefaultableBoolean HasText;
			internal const int TabRowNumber = 0;
			internal Size OriginalDisplaySize = default(Size);

			public TabItemMetrics()
			{
			}
		}

		/// <summary>
		/// Base for the -ing events; a handler sets Cancel to veto the change.
		/// </summary>
		public class CancelableTabItemEventArgs : CancelEventArgs
		{
			private IMonoTabItem tabItem;

			public IMonoTabItem TabItem
			{
				get { return this.tabItem; }
				private set { this.tabItem = value; }
			}

			public CancelableTabItemEventArgs(IMonoTabItem tab)
			{
				this.TabItem = tab;
			}
		}

		public class TabItemEventArgs : EventArgs
		{
			private readonly IMonoTabItem tab;

			public IMonoTabItem TabItem
			{
				get { return this.tab; }
			}

			public TabItemEventArgs(IMonoTabItem tab)
			{
				this.tab = tab;
			}
		}

		/// <summary>
		/// Carries the newly selected tab, which may be null, and the tab it replaced.
		/// </summary>
		public class SelectedTabItemChangedEventArgs : TabItemEventArgs
		{
			private readonly IMonoTabItem previousSelectedTabItem;

			public IMonoTabItem PreviousSelectedTabItem
			{
				get { return this.previousSelectedTabItem; }
			}

			public SelectedTabItemChangedEventArgs(IMonoTabItem tab, IMonoTabItem previousSelectedTabItem)
				: base(tab)
			{
				this.previousSelectedTabItem = previousSelectedTabItem;
			}
		}

		public class SelectedTabItemChangingEventArgs : CancelableTabItemEventArgs
		{
			public SelectedTabItemChangingEventArgs(IMonoTabItem tab)
				: base(tab)
			{
			}
		}

		/// <summary>
		/// Repeats the arguments given to MoveTabItem, so RelativeTab may be null.
		/// </summary>
		public class TabItemMovedEventArgs : TabItemEventArgs
		{
			private readonly IMonoTabItem relativeTab;
			private readonly MonoRelativePosition monoRelativePosition;

			public IMonoTabItem RelativeTab
			{
				get { return this.relativeTab; }
			}

			public MonoRelativePosition MonoRelativePosition
			{
				get { return this.monoRelativePosition; }
			}

			public TabItemMovedEventArgs(IMonoTabItem tab, IMonoTabItem relativeTab, MonoRelativePosition monoRelativePosition)
				: base(tab)
			{
				this.relativeTab = relativeTab;
				this.monoRelativePosition = monoRelativePosition;
			}
		}

		/// <summary>
		/// Raised before the list changes; setting Cancel makes MoveTabItem return false.
		/// </summary>
		public class TabItemMovingEventArgs : CancelableTabItemEventArgs
		{
			private readonly IMonoTabItem relativeTab;
			private readonly MonoRelativePosition monoRelativePosition;

			public IMonoTabItem RelativeTab
			{
				get { return this.relativeTab; }
			}

			public MonoRelativePosition MonoRelativePosition
			{
				get { return this.monoRelativePosition; }
			}

			public TabItemMovingEventArgs(IMonoTabItem tab, IMonoTabItem relativeTab, MonoRelativePosition monoRelativePosition)
				: base(tab)
			{
				this.relativeTab = relativeTab;
				this.monoRelativePosition = monoRelativePosition;
			}
		}

		/// <summary>
		/// Accessibility view of one tab. Selection actions go through the manager's
		/// SelectedTabItem setter, so they raise the normal selection events and can be cancelled.
		/// </summary>
		public class TabItemAccessibleObject
		{
			private readonly IMonoTabItem tabItem;
			private readonly MonoTabManager _monoTabManager;
			private string name;
			private object role;

			public Rectangle Bounds
			{
				get { return default(Rectangle); }
			}

			public string DefaultAction
			{
				get { return "DefaultAction_Switch"; }
			}

			public string Description
			{
				get { return null; }
			}

			public string Help
			{
				get { return null; }
			}

			public string Name
			{
				get { return this.name; }
				set { this.name = value; }
			}

			public object Parent
			{
				get { return this.MonoTabManager.TabProvider.GetTabParentAccessibleObject(); }
			}

			public object Role
			{
				get { return this.role; }
				set { this.role = value; }
			}

			/// <summary>
			/// Disabled tabs report Unavailable and hidden tabs Invisible. Visible enabled tabs are
			/// Focusable and Selectable, plus Selected, plus Focused only when also selected, and
			/// HotTracked, all taken from the provider's tab state. Offscreen is added whenever
			/// Bounds is empty.
			/// </summary>
			public MonoAccessibleStates State
			{
				get
				{
					MonoAccessibleStates states;
					if (!this.tabItem.Enabled)
						states = MonoAccessibleStates.Unavailable;
					else if (this.tabItem.Visible)
					{
						states = MonoAccessibleStates.Focusable | MonoAccessibleStates.Selectable;
						MonoTabState tabState = this._monoTabManager.GetTabItemState(this.tabItem);
						if ((tabState & MonoTabState.Selected) == MonoTabState.Selected)
						{
							states |= MonoAccessibleStates.Selected;
							if ((tabState & MonoTabState.Focused) == MonoTabState.Focused)
								states |= MonoAccessibleStates.Focused;
						}
						if ((tabState & MonoTabState.Hot) == MonoTabState.Hot)
							states |= MonoAccessibleStates.HotTracked;
					}
					else
						states = MonoAccessibleStates.Invisible;

					if (this.Bounds.IsEmpty)
						states |= MonoAccessibleStates.Offscreen;

					return states;
				}
			}

			public string Value
			{
				get { return null; }
				set { }
			}

			public IMonoTabItem TabItem
			{
				get { return this.tabItem; }
			}

			public MonoTabManager MonoTabManager
			{
				get { return this._monoTabManager; }
			}

			/// <summary>
			/// The tab item is required. The manager is not checked here, but Parent, State and the
			/// actions use it.
			/// </summary>
			public TabItemAccessibleObject(IMonoTabItem tabItem, MonoTabManager _monoTabManager)
			{
				if (tabItem == null)
					throw new ArgumentNullException("tabItem");

				this.tabItem = tabItem;
				this._monoTabManager = _monoTabManager;
			}

			public void DoDefaultAction()
			{
				this._monoTabManager.SelectedTabItem = this.tabItem;
			}

			/// <summary>
			/// The index is checked against GetChildCount, which counts only a shown close button.
			/// </summary>
			public object GetChild(int index)
			{
				if (index < 0 || index >= this.GetChildCount())
					return null;

				if (this._monoTabManager.ShowCloseButton(this.tabItem))
				{
					if (index == 0)
					{
						MonoUIElement element = this._monoTabManager.GetUIElement(this.tabItem);
						if (element == null)
							return null;
						return null;
					}
					index--;
				}
				return null;
			}

			public int GetChildCount()
			{
				int count = 0;
				if (this._monoTabManager.ShowCloseButton(this.tabItem))
					count++;
				return count;
			}

			public object GetFocused()
			{
				return null;
			}

			protected MonoControl GetMarshallingControl()
			{
				return this.MonoTabManager.TabProvider.GetMarshallingControl();
			}

			public object GetSelected()
			{
				return null;
			}

			public object HitTest(int x, int y)
			{
				return null;
			}

			public object Navigate(MonoAccessibleNavigation navdir)
			{
				return null;
			}

			/// <summary>
			/// Disabled tabs ignore selection requests. TakeSelection or AddSelection selects the
			/// tab; other flags do nothing.
			/// </summary>
			public void Select(MonoAccessibleSelection flags)
			{
				if (!this.tabItem.Enabled ||
					(flags & MonoAccessibleSelection.TakeSelection) != MonoAccessibleSelection.TakeSelection &&
					(flags & MonoAccessibleSelection.AddSelection) != MonoAccessibleSelection.AddSelection)
					return;

				this.MonoTabManager.SelectedTabItem = this.tabItem;
			}
		}

		public delegate void SelectedTabItemChangedEventHandler(object sender, SelectedTabItemChangedEventArgs e);

		public delegate void SelectedTabItemChangingEventHandler(object sender, SelectedTabItemChangingEventArgs e);

		/// <summary>
		/// Glyph identifiers passed to DrawButtonImage. DrawScrollButton chooses the Xp variants
		/// when the XP look applies.
		/// </summary>
		private enum TabButtonImage
		{
			ScrollItem = 0,
			ScrollPage = 1,
			ScrollMax = 2,
			ScrollItemXp = 3,
			ScrollPageXp = 4,
			ScrollMaxXp = 5,
			DropDown = 6,
			Close = 7,
			DropDownVS2005 = 8,
			DropDownNoBarVS2005 = 9,
		}

		public delegate void TabItemMovedEventHandler(object sender, TabItemMovedEventArgs e);

		public delegate void TabItemMovingEventHandler(object sender, TabItemMovingEventArgs e);

		/// <summary>
		/// Roles resolved by GetRole(TabRole). CloseButton and SelectedTabItemCloseButton map to
		/// the same name.
		/// </summary>
		protected internal enum TabRole
		{
			ClientArea = 0,
			ItemArea = 1,
			CloseButton = 2,
			TabListButton = 3,
			SelectedTabItemCloseButton = 4,
		}

		#endregion // Nested types
	}
}
