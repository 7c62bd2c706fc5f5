using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Abstract base class from which specific presentation layers will inherit. This class provides common
	/// behaviors and properties related to the year and monthView controls
	/// </summary>
	public abstract class SyreTrathViewMultiBase
		: MonoScheduleControlBase
	{
		#region Class Data/Methods

		/// <summary>
		/// Structure for containing monthView specific actions triggered via different hot keys
		/// </summary>
		protected enum MonthCalendarAction
		{
			/// <summary>Closes a drop down field editing list</summary>
			CloseMonthPopup,
			/// <summary>Individually toggles the selection state of the current pivot date day</summary>
			ToggleDaySelection,

			/// <summary>Changes current pivot date to the same day of the previous month</summary>
			SameDayInPreviousMonth,
			/// <summary>Keeps selction active, and changes current pivot date to the same day of the previous month</summary>
			SameDayInPreviousMonthKeepSelection,

			/// <summary>Changes current pivot date to the same day of the next month</summary>
			SameDayInNextMonth,
			/// <summary>Keeps selction active, and changes current pivot date to the same day of the next month</summary>
			SameDayInNextMonthKeepSelection,

			/// <summary>Displays the next month(s) in the calendar</summary>
			ScrollNext,
			/// <summary>Displays the previous month(s) in the calendar</summary>
			ScrollPrevious,

			/// <summary>Selects the next week as a supplemental to the current seelction</summary>
			SameDayInNextWeekKeepSelection,
			/// <summary>Changes current selection to pivot on the next week</summary>
			SameDayInNextWeek,

			/// <summary>Changes current selection to the previous week</summary>
			SameDayInPreviousWeek,
			/// <summary>Selects the previous week as a supplemental to the current seelction</summary>
			SameDayInPreviousWeekKeepSelection,

			/// <summary>Changes current pivot date to the next day relative to current</summary>
			NextDay,
			/// <summary>Changes current pivot date to the previous day relative to current</summary>
			PreviousDay,

			/// <summary>Selects the next day as a supplemental to the current seelction</summary>
			NextDayKeepSelection,
			/// <summary>Selects the previous day as a supplemental to the current seelction</summary>
			PreviousDayKeepSelection,

			/// <summary>tabs controls</summary>
			NextControl,
			/// <summary>reverse tabs controls</summary>
			PreviousControl,

			/// <summary>Selects the first (topleft) visble date as a supplemental to the current seelction</summary>
			FirstVisibleDayKeepSelection,
			/// <summary>Changes current selection to pivot on the first (topleft) visble date of the calendar</summary>
			FirstVisibleDay,

			/// <summary>Selects the last (bottomright) visble date as a supplemental to the current seelction</summary>
			LastVisibleDayKeepSelection,
			/// <summary>Changes current selection to pivot on the last (bottomright) visble date of the calendar</summary>
			LastVisibleDay,

			/// <summary>Changes current selection to pivot on the first date available in the current month</summary>
			FirstDayOfMonth,
			/// <summary>Selects the first date available in the current month as a supplemental to the current seelction</summary>
			FirstDayOfMonthKeepSelection,

			/// <summary>Changes current selection to pivot on the last date available in the current month</summary>
			LastDayOfMonth,
			/// <summary>Selects the last date available in the current month as a supplemental to the current seelction</summary>
			LastDayOfMonthKeepSelection,

			/// <summary>Selects the first visible day of the current week as a supplemental to the current seelction</summary>
			FirstVisibleDayOfWeekKeepSelection,
			/// <summary>Changes current selection to pivot on the first visible day of the current week</summary>
			FirstVisibleDayOfWeek,

			/// <summary>Changes current selection to pivot on the last visible day of the current week</summary>
			LastVisibleDayOfWeek,
			/// <summary>Selects the last visible day of the current week as a supplemental to the current seelction</summary>
			LastVisibleDayOfWeekKeepSelection,
		}

		/// <summary>
		/// Holds the size metrics used to lay out the months of a multi month control.
		/// </summary>
		internal class MetricInfo
		{
			/// <summary>
			/// percentage of the text size for a day which a weeknumber is calculated at
			/// </summary>
			public static float WeekNumberPercent
			{
				// This is a fraction of the day text size: 0.7 means a day text 20 pixels tall
				// gives week numbers about 14 pixels tall.
				get
				{
					return .7f;
				}
			}

			/// <summary>
			/// number of visible days of week
			/// </summary>
			public int VisibleDaysOfWeekCount
			{
				get
				{
					this.UpdateSizeCache();
					return this.visibleDaysOfWeekCount;
				}
			}

			/// <summary>
			/// gets the size of the day button
			/// </summary>
			public Size DaySize
			{
				get
				{
					UpdateSizeCache();
					return Size.Empty;
				}
			}

			/// <summary>
			/// gets an actual day size
			/// </summary>
			public Size DaySizeActual
			{
				get
				{
					this.UpdateSizeCache();
					return Size.Empty;
				}
			}

			/// <summary>
			/// is the size of the week number
			/// </summary>
			/// <remarks>
			///	the size does not include border or borderwidth
			/// </remarks>
			public Size WeekNumberSize
			{
				get 
				{
					UpdateSizeCache();
					return Size.Empty;
				}
			}

			/// <summary>
			/// is the size of the week area for a month
			/// </summary>
			/// <remarks>
			///	the size does not include border or borderwidth
			/// </remarks>
			public Size WeekAreaSize
			{
				get
				{
					UpdateSizeCache();
					return Size.Empty;
				}
			}

			/// <summary>
			/// is the size of the month header
			/// </summary>
			/// <remarks>
			///	the size does not include border or borderwidth
			/// </remarks>
			public Size MonthHeaderSize
			{
				get 
				{
					UpdateSizeCache();
					return Size.Empty;
				}
			}


			/// <summary>
			/// Gets the size that a single month of data would occupy if it was displayed with resizemode.onmonthperspective.
			/// </summary>
			public Size SingleMonthWithoutHeader 
			{
				get 
				{
					this.UpdateSizeCache();
					return Size.Empty;
				}
			}


			/// <summary>
			/// Gets the size that the calendar would need to occupy if it was to display all of its CalendarInfo data.  Used for
			/// <see cref="ResizeMode.SizeToCalendar"/> resize mode.
			/// </summary>
			public virtual Size SizeToShowAllMonths 
			{
				get 
				{
					UpdateSizeCache();
					return Size.Empty;
				}
			}


			/// <summary>
			///	is the size of the largest month area, not including monthheader or
			///	weeknumber area 
			/// </summary>
			/// <remarks>
			///	These values are used to calculate how many rows and columns of months to display
			///	in monthview multi calendar with resizemode = basedoncontrol or sizetocalendar
			/// </remarks>
			public Size MaxMonthAreaSize
			{
				get 
				{
					this.UpdateSizeCache();
					return Size.Empty;
				}
			}

			public int MaxMonthRows
			{
				get 
				{
					
					this.UpdateSizeCache();
					return 0;
				}
			}

			public int MaxMonthColumns
			{
				get 
				{
					
					this.UpdateSizeCache();
					return 0;
				}
			}
           
			/// <summary>
			///	is true if we are using a border style that should cause borders
			///	in the month area to overlap month headers and weeknumbers if 
			///	possible
			/// </summary>
			/// <remarks>
			///	if borderstyle.none is used, there will never be overlapping daylines!
			/// </remarks>
			public bool IsPartialDayBorder
			{
				get
				{
					UpdateSizeCache();
					return false;
				}
			}

			public bool ShowWeekNumberArea
			{
				get
				{
					UpdateSizeCache();
					return this.showWeekNumbers;
				}
			}

			/// <summary>
			/// Gets the month header padding
			/// </summary>
			public Size MonthHeaderPadding 
			{
				get 
				{
					this.UpdateSizeCache();
					return Size.Empty;
				}
			}

			/// <summary>
			/// gets the amount of extra padding needed in the area around the day control
			/// so that when a user clicks in this area when the calendar thinks they're in it
			/// we don't get an index outofrange.
			/// </summary>
			public int DayAreaExtraPaddingOnRight
			{
				get 
				{
					return 8;
				}
			}

			
			/// <summary>
			/// returns the first visible day of week
			/// </summary>
			public DayOfWeek FirstVisibleDayOfWeek
			{
				get
				{
					UpdateSizeCache();
					return DayOfWeek.Monday;
				}
			}

			/// <summary>
			/// is the size of the scroll buttons
			/// </summary>
			public Size ScrollButtonSize
			{
				get
				{
					UpdateSizeCache();
					return Size.Empty;

				}
			}

			// returns the amount of padding (in each direction!) to add to the monthtext size
			// as measured, to help make things a bit pretty vertically
			public Size TextUIElementAdjustment
			{
				get
				{
					this.UpdateSizeCache();
					return Size.Empty;
				}
			}

			private SyreTrathViewMultiBase multiMonthCtrl;
			
			//outdated version
			private int metricsVersion = Int32.MaxValue;
			private int visibleDaysOfWeekCount = 7;
			private bool showWeekNumbers = true;

			/// <summary>
			/// A metrics object without an owning control cannot resolve any border or style, so
			/// null is rejected with ArgumentNullException.
			/// </summary>
			internal MetricInfo(SyreTrathViewMultiBase multiMonthCtrl)
			{
				if (multiMonthCtrl == null)
					throw new ArgumentNullException();

				this.multiMonthCtrl = multiMonthCtrl;
				this.metricsVersion = this.multiMonthCtrl.metricsVersion;

				this.UpdateSizeCache();
			}

			/// <summary>
			/// returns the width of a border (the same value is returned in height)
			/// </summary>
			/// <param name="borderStyle"></param>
			/// <param name="possibleOverlap"></param>
			/// <returns></returns>
			public Size BorderWidth(MonoUIElementBorderStyle borderStyle, bool possibleOverlap)
			{
				return Size.Empty;
			}


			/// <summary>
			/// Gets the size that a calendar would need to have so that it can display the specified numberof
			/// columns and rows with the specified display characteristics
			/// </summary>
			/// <param name="columns">The number of columns to size for</param>
			/// <param name="rows">The number of rows to size for</param>
			/// <param name="dayOfWeekDisplayStyle">A value that controls how the days of week are displayed above the months</param>
			/// <param name="resizeModeValue">A value that controls how the calendar will size its display</param>
			/// <param name="borderStyleControl">A border style that would be used by the control being sized</param>
			/// <param name="borderStyleCalendar">An alternate border style that would be used by the calendar being sized</param>
			/// <returns></returns>
			public virtual Size GetPotentialControlSize(
				int columns, int rows, DayOfWeekDisplayStyle dayOfWeekDisplayStyle, ResizeMode resizeModeValue, MonoUIElementBorderStyle borderStyleControl,
				MonoUIElementBorderStyle borderStyleCalendar)
			{
				UpdateSizeCache();
				return CalculateRequiredControlSize(
					columns, rows,
					dayOfWeekDisplayStyle,
					resizeModeValue,
					borderStyleControl, borderStyleCalendar);
			}

			/// <summary>
			/// this is a utility method to return the size of a string
			/// </summary>
			protected Size MeasureString(string text, Font font, Graphics g)
			{
				return FontUtils.GetTextSize(text, font);
			}

			/// <summary>
			/// checks whether the day border style results in partial day borders
			/// </summary>
			/// <returns>true if it should, false if it shouldn't</returns>
			private bool CheckIfIsPartialDayBorder()
			{
				// Any visible day border (Default, Dotted, Dashed or Solid) lets day borders
				// overlap the header and week number areas. None never does, and any other style
				// follows flat mode.
				switch (this.multiMonthCtrl.BorderStyleDayResolved)
				{
					case MonoUIElementBorderStyle.Default:
					case MonoUIElementBorderStyle.Dotted:
					case MonoUIElementBorderStyle.Dashed:
					case MonoUIElementBorderStyle.Solid:
						return true;
					case MonoUIElementBorderStyle.None:
						return false;
					default:
						return this.multiMonthCtrl.UseFlatModeResolved;
				}
			}

			protected void UpdateSizeCache()
			{
			}
							
			/// <summary>
			/// returns a size to adjust font
			/// </summary>
			protected Size GetTextUIElementAdjustment(Font font, Graphics g)
			{
				// The font metrics read below are in font design units. They are scaled into
				// pixels with the ratio heightInPixels / em.
				FontStyle style = font.Style;
				//get the EmHeight for the font, which is what the text will be measued in
				int em = font.FontFamily.GetEmHeight(style);
				//store the pageunit for later restoration
				GraphicsUnit unitPrevious = g.PageUnit;
				//Adjust the pageunit
				g.PageUnit = GraphicsUnit.Pixel;
				//get the true height of the text (ask the graphics big with our adjusted pageunit type)
				float heightInPixels = font.GetHeight(g);
				//restore the graphics pageunit
				g.PageUnit = unitPrevious;

				//get the ascent plus descent height of the font
				int ascent = font.FontFamily.GetCellAscent(style)+ font.FontFamily.GetCellDescent(style);
				//get the line spacing of the font
				int descent = font.FontFamily.GetLineSpacing(style);

				//divide the heights and scale em-height-based heihts into pixel based heights, then resize
				//the pixelheights according to font height in pixels
				return new Size(
					Math.Max((int)Math.Round(((double)ascent * heightInPixels / em) / 6.0, 0), 0),
					Math.Max((int)Convert.ToInt32((descent - ascent) * heightInPixels / em), 0)
					);

			}

			/// <summary>
			/// calculated the size of the scrollbutton based on the month caption size
			/// </summary>
			/// <param name="monthHeaderText"></param>
			/// <returns></returns>
			private Size GetScrollButtonSize(Size monthHeaderText) 
			{
				// Use the smaller of the two to keep the buttons as square as we can.
				int val = Math.Min(monthHeaderText.Width, monthHeaderText.Height);

				// Base the size off of the actual caption of the months.
				return new Size(val, val);
			}
								
			/// <summary>
			/// adds BorderWidth to a size
			/// </summary>
			/// <param name="size"></param>
			/// <param name="borderStyle"></param>
			/// <param name="possibleOverlap"></param>
			protected void AdjustSizeForBorder(ref Size size, MonoUIElementBorderStyle borderStyle, bool possibleOverlap)
			{
				// The border's width and height are added, so the result covers both sides of the
				// border along each axis.
				Size borderWidth = this.BorderWidth(borderStyle, possibleOverlap);
				size = size + borderWidth;
			}

			/// <summary>
			/// calculates the required total control size of the control based
			/// on how many months the control will show
			/// </summary>
			private Size CalculateRequiredControlSize(int columns, int rows, DayOfWeekDisplayStyle dayOfWeekDisplayStyle, ResizeMode resizeModeValue, MonoUIElementBorderStyle borderStyleControl, MonoUIElementBorderStyle borderStyleCalendar)
			{				
				return Size.Empty;
			}

			/// <summary>
			/// This virtual function may be overridden by the presentation layer classes to
			/// return the monthsWide, monthsHigh values. Note that these values
			/// are "hints" and might not always reflect the absolute maximum values that can
			/// be fit in a space.
			/// </summary>
			protected virtual Size internalGetMaxMonthSize(int width, int height, out int monthsWide, out int monthsHigh)
			{
				monthsWide = 0;
				monthsHigh = 0;
				return Size.Empty;
			}

			internal Size GetMaxMonthSize(Rectangle rectAvailable, out int monthsWide, out int monthsHigh)
			{
				return this.GetMaxMonthSize(rectAvailable.Width, rectAvailable.Height, 
					out monthsWide, out monthsHigh);
			}

			internal Size GetMaxMonthSize(Size size, out int monthsWide, out int monthsHigh)
			{
				return this.GetMaxMonthSize(size.Width, size.Height,
					out monthsWide, out monthsHigh);
			}

			/// <summary>
			///  This function calculates the max month size that could fit in a rectangle
			///  in addition to giving "hints" as how many months wide and high would fit in the
			///  given space. These hints are used in resize modes that rely on control size and
			///  space avalaible for display.
			/// </summary>
			internal Size GetMaxMonthSize(int width, int height, out int monthsWide, out int monthsHigh)
			{
				UpdateSizeCache();

				// The control's own border is always deducted; the calendar border is added on top
				// only in modes where UseCalendarBorderStyle is true.
				Size borderSize = this.BorderWidth(this.multiMonthCtrl.CalendarControlBorderStyleResolved(), false);

				// Deduct the effect on the height and width if we are using the calendar borderstyle
				if (this.multiMonthCtrl.UseCalendarBorderStyle)
					AdjustSizeForBorder(ref borderSize, this.multiMonthCtrl.BorderStyleCalendarResolved, false);

				// Width and height are reduced by the border totals before the subclass works out
				// how many months fit, so borders never eat into month space.
				return this.internalGetMaxMonthSize(width - borderSize.Width, height - borderSize.Height, out monthsWide, out monthsHigh);
			}

		}

		#endregion //Class Data/Methods

		#region Instance Fields

		/// <summary>Default resize mode of the calendar.</summary>
		protected const ResizeMode resizeModeDefault = ResizeMode.SizeToCalendar;
		
		/// <summary>Handle property changes from objects that we use</summary>
		private CalendarInfoChangedEventHandler	calendarInfoChangedEventHandler		= null;
		private CalendarLookChangedEventHandler	calendarLookChangedEventHandler		= null;

		// Sizing cache
		private MetricInfo						mi									= null;

		/// <summary>Month shown first.</summary>
		private Month							firstMonth							= null;

		#region Behavior Properties

		/// <summary>Whether drag scrolling is enabled.</summary>
		private bool							allowDragScroll						= false;

		/// <summary>flag controlling whether end users are allowed to click on month titles to display the month
		/// popup that allows them to change to a different month</summary>
		private bool							allowMonthPopup						= true;
		/// <summary>
		/// Controls whether whole months may be selected
		/// </summary>
		private bool							allowMonthSelection					= false;
		/// <summary>
		/// Controls whether enduser interaction is allowed to cause whole weeks to select when clicking on weeknumbers
		/// </summary>
		private bool							allowWeekSelection					= false;
		/// <summary>
		/// determines the borderstyle for the calendar
		/// </summary>
		private MonoUIElementBorderStyle		borderStyleCalendar					= MonoUIElementBorderStyle.Default;
		/// <summary>
		/// determines the borderstyle for the days
		/// </summary>
		private MonoUIElementBorderStyle		borderStyleDay						= MonoUIElementBorderStyle.Default;
		/// <summary>
		/// determines the borderstyle for the monthheader.
		/// </summary>
		private MonoUIElementBorderStyle		borderStyleMonthHeader				= MonoUIElementBorderStyle.Default;

		/// <summary>Style that determines which days of the week are shown.</summary>
		private DayOfWeekDisplayStyle			dayOfWeekDisplayStyle;
		/// <summary>
		/// Property controls how much of the screen the calendar will acquire.
		/// </summary>
		protected ResizeMode					resizeMode							= ResizeMode.SizeToCalendar;
		/// <summary>Whether week numbers are displayed</summary>
		private bool							weekNumbersVisible					= false;
		/// <summary>Controls how the months are arranged</summary>
		private MonthOrientation				monthOrientation;

		private bool							scrollButtonsVisible				= true;
		private bool							trailingDaysVisible					= true;
		private Size							monthDimensions						= Size.Empty;
		private int								scrollChange						= 1;
		private int								metricsVersion						= Int32.MinValue + 1;
		private Size							monthPadding						= Size.Empty;
		private Size							minimumDaySize						= Size.Empty;
		private Size							monthHeaderPadding					= Size.Empty;
		private bool							monthHeadersVisible					= true;
		private bool							overrideFontSettings				= true;
		private MonthHeaderCaptionStyle			monthHeaderCaptionStyle				= MonthHeaderCaptionStyle.LongDescription;
		private int								monthScrollChange					= 0;
		private int								yearScrollChange					= 0;

		#endregion //Behavior Properties

		#region Appearance Properties


		/// <summary>Appearance used to display the month popup</summary> 
		private MonoAppearanceHolder			monthPopupAppearance				= null;
		/// <summary>Optional Appearance to override the default scroll button appearance.</summary>
		private MonoAppearanceHolder			scrollButtonAppearance				= null;

		/// <summary>determines the tooltip style that's shown</summary>
		private TipStyleDay						tipStyle;

		/// <summary>
		/// Object used to maintain a collection of Month Views that are shown.
		/// </summary>
		private MonthViewMulti.VisibleMonths	visibleMonths						= null;

		/// <summary>
		/// Controls whether alternate appearances should be used for adjacent months.
		/// </summary>
		private bool							useAlternateMonthAppearances		= false;
          
		/// <summary>
		/// controls what appearance should be used for the days of the week captions (eg. S M T W T F S)
		/// </summary>
		private DayOfWeekCaptionStyle			dayOfWeekCaptionStyle;

		/// <summary>
		/// Tooltip used to display day tooltips
		/// </summary>
		private MonoToolTip						toolTip								= null;

		/// <summary>
		/// flag controls whether or not we fill in the blank calendar areas
		/// </summary>
		private bool							placeHoldersVisible					= false;

		/// <summary>
		/// Controls how days are displayed
		/// </summary>
		private DayDisplayStyle					dayDisplayStyle;

		#endregion //Appearance Properties

		#region Miscellaneous Subobjects


		/// <summary>
		/// Month popup used to pick the month shown by the views.
		/// </summary>
		private MonthViewMulti.UltraMonthPopupControl monthPopupControl	= null;
		///<summary>eventhandler for the month popup close event</summary>
		private EventHandler					monthPopupCloseUpEventHandler		= null;

		/// <summary>
		/// month popup control
		/// </summary>
		private MonoControl						monthCalendarControl				= null;
     
		/// <summary>
		/// Disposed event handler to clear pointers to disposing sub objects
		/// </summary>
		private EventHandler disposedEventHandler = null;

		#endregion //Miscellaneous Subobjects

		/// <summary>Controls how buttons are displayed in the calendar control.</summary>
		private MonoUIElementButtonStyle buttonStyle;

		/// <summary>Collection of Owner keys that are used when displaying Calendar Data</summary>
		private string[]														filterByOwnerKeys					= null;

		private ISelectableItem					pivotItem							= null;
		private int								appearanceCacheVersionNumber		= 0;

		private MonoAppearanceHolder			monthScrollButtonAppearance			= null;
		private MonoAppearanceHolder			yearScrollButtonAppearance			= null;

		private MonoDefaultableBoolean			monthScrollButtonsVisible;
		private MonoDefaultableBoolean			yearScrollButtonsVisible;

		private bool							allowsMonthSelection				= false;

		private Allabex.Core.MonoControls.Shared.ISelectionStrategy			selectionstrategy = null;
		private MonoToolTip						tooltip;

		/// <summary>
		/// border style of the month popup
		/// </summary>
		private MonoUIElementBorderStyle		borderStyleMonthPopup	= MonoUIElementBorderStyle.Default;

		#endregion //Instance Fields

		static SyreTrathViewMultiBase()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SyreTrathViewMultiBase">SyreTrathViewMultiBase</see> class.
		/// </summary>
		protected SyreTrathViewMultiBase()
		{
			// The metrics object is created first, because the style calls and selection defaults
			// below may read layout state.
			mi = new SyreTrathViewMultiBase.MetricInfo( this );

			this.SetStyle( MonoControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( MonoControlStyles.ContainerControl, false );
			this.SetStyle( MonoControlStyles.SupportsTransparentBackColor, true );
			// The defaults come from virtual properties that a subclass may override; this runs
			// before the subclass constructor body.
			this.allowWeekSelection = this.AllowWeekSelectionDefault;
			this.allowMonthSelection = this.AllowMonthSelectionDefault;
		}

		protected abstract void InvalidateCalendarControlUIElement();
		protected abstract MonoUIElementBorderStyle CalendarControlBorderStyleResolved();
		protected abstract bool ShouldCalendarReceiveFocus();
		protected internal abstract MonoUIElement CalendarControlUIElement();
		protected internal abstract void ResolveCalendarAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps );
		protected internal abstract void InitializeFontOverride( ref MonoAppearanceData appearance );

		#region Selection

		/// <summary>
		/// Temporary dummy method, subclasses will support this
		/// method of selection clearing logic
		/// </summary>
		protected bool ClearSelection()
		{
			return false;
		}

		protected Week WeekNearestPoint( Point point, MonoUIElement calendarControlUIElement )
		{
			return null;
		}

		/// <summary>
		/// An evaluation method for week selection.
		/// </summary>
		protected bool InternalWeekSelected( Week week, bool clearCurrentSelection, bool select, object initialSelection )
		{
			return false;
		}

		/// <summary>
		/// An evaluation method for week range selection.
		/// </summary>
		/// <param name="pivotWeek"></param>
		/// <param name="selectWeek"></param>
		/// <param name="clearCurrentSelection"></param>
		/// <param name="select"></param>
		/// <param name="initialSelection"></param>
		/// <returns></returns>
		protected bool InternalWeekRangeSelected( Week pivotWeek, Week selectWeek, bool clearCurrentSelection, bool select, object initialSelection )
		{
			return false;
		}

		/// <summary>
		/// An evaluation method for selection logic
		/// </summary>
		/// <param name="day"></param>
		/// <param name="clearCurrentSelection"></param>
		/// <param name="select"></param>
		/// <param name="initialSelection"></param>
		/// <returns></returns>
		protected bool InternalDaySelected( object day, bool clearCurrentSelection, bool select, object initialSelection )
		{
			return false;
		}


		/// <summary>
		/// An evaluation method for day range selection.
		/// </summary>
		/// <param name="pivotDate"></param>
		/// <param name="selectItemDate"></param>
		/// <param name="clearSelection"></param>
		/// <param name="select"></param>
		/// <param name="initialSelection"></param>
		/// <returns></returns>
		protected bool InternalDayRangeSelection( DateTime pivotDate, DateTime selectItemDate, bool clearSelection, bool select, object initialSelection )
		{
			return false;
		}

		/// <summary>
		/// returns the daynearest the point or null
		/// </summary>
		protected Day DayNearestPoint( Point point, MonoUIElement calendarControlUIElement, ISelectableItem pivotItem )
		{
			return null;
		}

		/// <summary>
		/// returns the month nearest the point or null
		/// </summary>
		protected Month MonthNearestPoint( Point point, MonoUIElement calendarControlUIElement )
		{
			return null;
		}

		/// <summary>
		/// Selects a single month
		/// </summary>
		protected bool InternalMonthSelected( Month month, bool clearCurrentSelection, bool select, object initialSelection )
		{
			return false;
		}

		/// <summary>
		/// An evaluation method for month range selection.
		/// </summary>
		protected bool InternalMonthRangeSelected( Month pivotMonth, Month selectedItemMonth, bool clearCurrentSelection, bool select, object initialSelection )
		{	
			return false;
		}

		/// <summary>
		/// returns the day at the given point or null
		/// </summary>
		protected Day InternalGetDayFromPoint( Point point, MonoUIElement calendarControlUIElement )
		{
			return null;
		}

		protected bool PerformCalendarAction( MonthCalendarAction actionCode, bool shift, bool control )
		{
			return false;
		}

		/// <summary>
		/// Selects an Item passed in via Day object
		/// </summary>
		/// <param name="item"></param>
		/// <param name="shift"></param>
		/// <param name="control"></param>
		/// <returns></returns>
		internal bool SelectItem( ISelectableItem item, bool shift, bool control ) 
		{
			return false;
		}

		protected virtual void OnSelectionMouseUp( ref MouseMessageInfo msginfo )
		{
		}

		#endregion //Selection

		#region VerifyScrollButtonsEnabled
		/// <summary>
		/// base the button enabled/disabled states in the scrollbuttons that are visible on the control
		/// </summary>
		protected virtual void VerifyScrollButtonsEnabled() 
		{
		}

		/// <summary>
		/// base the button enabled/disabled states in the scrollbuttons that are visible on the control
		/// </summary>
		internal void VerifyScrollButtonsEnabledHelper( MonoUIElement containingElement ) 
		{
		}
		#endregion //VerifyScrollButtonsEnabled

		#region GetVisibleMonthForDate
		/// <summary>
		/// locate a visible month for a given date. Could return VisibleMonth or Null.
		/// </summary>
		protected Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonth GetVisibleMonthForDate( DateTime date ) 
		{
			// With no visible months there is nothing to match, so callers must handle a null
			// result.
			if ( VisibleMonths.Count == 0 )
			{
				return null;
			}
			else
			{
				MonthViewMulti.VisibleMonth firstMonth = (MonthViewMulti.VisibleMonth) VisibleMonths[ 0 ];
				int			firstMonthsPhysicalMonth = firstMonth.Month.MonthNumber;
				int			firstMonthsPhysicalYear = firstMonth.Month.Year.YearNumber;

				// Date before the first visible month: only the leading days may show it
				if ( date.Year < firstMonthsPhysicalYear || ( date.Month < firstMonthsPhysicalMonth && date.Year == firstMonthsPhysicalYear ))
				{
					// Leading days count only when the month shows them; otherwise a date from the
					// previous month is not visible even if it lies in the first week.
					if ( firstMonth.ShowsLeadingDays && date >= firstMonth.Weeks[ 0 ].FirstDate )
						return firstMonth;
					else
						return null;
				}
				else
				{
					// The first month is checked before the last one, so when only one month is
					// visible it is returned from this branch.
					if ( date.Year == firstMonthsPhysicalYear && date.Month == firstMonthsPhysicalMonth )
						return firstMonth;
					else
					{					
						MonthViewMulti.VisibleMonth lastMonth = (MonthViewMulti.VisibleMonth) VisibleMonths[ VisibleMonths.Count - 1 ];
						int		lastMonthsPhysicalMonth = lastMonth.Month.MonthNumber;
						int		lastMonthsPhysicalYear = lastMonth.Month.Year.YearNumber;

						// Date after the last visible month: only the trailing days may show it
						if ( date.Year > lastMonthsPhysicalYear || ( date.Month > lastMonthsPhysicalMonth && date.Year == lastMonthsPhysicalYear ))
						{
							// Weeks must hold at least one entry here, because the last week is
							// read at Length - 1.
							if ( lastMonth.ShowsTrailingDays && date <= lastMonth.Weeks[ lastMonth.Weeks.Length - 1 ].LastDate )
								return lastMonth;
							else
								return null;
						}
						else
						{
							if ( date.Year == lastMonthsPhysicalYear && date.Month == lastMonthsPhysicalMonth )
								return lastMonth;
							else
							{
								return ( MonthViewMulti.VisibleMonth ) VisibleMonths[( date.Year * 12 + date.Month ) - ( firstMonthsPhysicalYear * 12 + firstMonthsPhysicalMonth )];
							}
						}
					}
				}
			}
		}
		#endregion //GetVisibleMonthForDate

		#region InternalEnsureVisible
		/// <summary>
		/// Scrolls as many months as needed for the month of interest to be visible.
		/// </summary>
		protected virtual void InternalEnsureVisible( Month month ) 
		{
			// A null month is rejected before anything else, so an empty collection never hides a
			// null argument.
			if ( month == null )
				throw new ArgumentNullException("LE_ArgumentNullException_85");

			// Exit early if there isn't even one visible month yet.
			if ( VisibleMonths.Count == 0 )
			{
				this.FirstMonth = month;
				return;
			}

			// extract the values from the supplied arguments
			int monthNumber = month.MonthNumber;
			int yearNumber = month.Year.YearNumber;

			int lastVisibleMonth = VisibleMonths.Count - 1;
			Month firstVisibleMonth = ( (MonthViewMulti.VisibleMonth)VisibleMonths[ 0 ] ).Month;
			Month lastMonth = ( (MonthViewMulti.VisibleMonth)VisibleMonths[ lastVisibleMonth ] ).Month;

			// Are we trying to show month that is before the first visible month?
			int monthChange;
			if ( firstVisibleMonth.Year.YearNumber > yearNumber || ( firstVisibleMonth.MonthNumber > monthNumber && firstVisibleMonth.Year.YearNumber == yearNumber ) )
			{
				// Months to step back are counted from the first visible month. With February 2024
				// first and November 2023 as the target: (2024-2023)*12 + 2 - 11 = 3, which
				// becomes -3 after the sign flip.
				monthChange = firstVisibleMonth.Year.YearNumber == yearNumber 
					? 
					( firstVisibleMonth.MonthNumber - monthNumber )
					: 
					( ( ( firstVisibleMonth.Year.YearNumber - yearNumber ) * 12 ) + firstVisibleMonth.MonthNumber - monthNumber );

				// invert the sign since we need to scroll in the opposite direction
				monthChange = -1 * monthChange;
			}
			else
			{
				// Is the month after the last visible month?
				if ( lastMonth.Year.YearNumber < yearNumber || ( lastMonth.MonthNumber < monthNumber && lastMonth.Year.YearNumber == yearNumber ) )
				{
					// Months to step forward are counted from the last visible month, so the
					// target ends up as the last one shown. With February 2024 last and April 2025
					// as the target: (2025-2024)*12 - 2 + 4 = 14.
					monthChange = lastMonth.Year.YearNumber == yearNumber 
						? 
						( monthNumber - lastMonth.MonthNumber )
						: 
						( ( ( yearNumber - lastMonth.Year.YearNumber ) * 12 ) - lastMonth.MonthNumber + monthNumber );
				}
				else
				{
					// The range of months is visible - no need to scroll
					return;
				}
			}

			// The scroll moves FirstMonth by the computed count, so the whole block of visible
			// months shifts together.
			this.InternalScroll(monthChange);
		}

		protected virtual void InternalEnsureVisible( DateTime date ) 
		{
		}
		#endregion //InternalEnsureVisible

		#region InternalScroll

		protected void InternalScroll( int numberOfMonths )
		{
			// AddMonths clamps out-of-range results instead of throwing, so FirstMonth always
			// receives a month from CalendarInfo.
			this.FirstMonth = this.AddMonths( this.FirstMonth, numberOfMonths );
		}

		#endregion //InternalScroll

		#region Scrolling

		/// <summary>
		/// CanScroll reports whether one click of the given button keeps the edge month inside
		/// CalendarInfo's MinDate..MaxDate range.
		/// </summary>
		internal bool CanScroll( MonthViewMultiScrollButtonType buttonType, MonoScrollButton scrollDirection )
		{
			Month firstVisibleMonth = this.FirstMonth;
			int monthNumber = firstVisibleMonth.MonthNumber;
			int yearNumber = firstVisibleMonth.Year.YearNumber;
			int lastVisibleMonthOffset = this.VisibleMonths.Count - 1;
			DateTime minDate = this.CalendarInfo.MinDate;
			DateTime maxDate = this.CalendarInfo.MaxDate;
			// A year button steps YearScrollChangeResolved * 12 months and a month button steps
			// MonthScrollChangeResolved months. Any button type other than Month is treated as a
			// year button.
			int monthChange = buttonType != MonthViewMultiScrollButtonType.Month ? this.YearScrollChangeResolved * 12 : this.MonthScrollChangeResolved;
			// Only Left counts as backwards here; every other button value counts as forwards.
			int direction = scrollDirection != MonoScrollButton.Left ? 1 : -1;

			try
			{
				DateTime date = new DateTime( yearNumber, monthNumber, 1 );
				// Scrolling forward is measured from the last visible month, found as first month
				// plus Count - 1 months, so the check tests the month that would newly appear at
				// the end.
				if ( direction > 0 )
					date = date.AddMonths( lastVisibleMonthOffset );

				DateTime targetDate = date.AddMonths( monthChange * direction );
				// Scrolling back moves the target to the last day of its month, so a month that
				// only partly overlaps MinDate still counts as reachable. For example, a target of
				// March 2024 becomes 31 March 2024.
				if ( direction < 0 )
				{
					int daysInMonth = CultureInfo.CurrentCulture.Calendar.GetDaysInMonth( targetDate.Year, targetDate.Month );
					targetDate = targetDate.AddDays( daysInMonth - 1 );
				}

				return targetDate >= minDate && targetDate <= maxDate;
			}
			catch
			{
				return false;
			}
		}

		internal void ScrollMonths( MonoScrollButton scrollDirection )
		{
			this.ScrollHelper( MonthViewMultiScrollButtonType.Month, scrollDirection );
		}

		internal void ScrollYears( MonoScrollButton scrollDirection )
		{
			this.ScrollHelper( MonthViewMultiScrollButtonType.Year, scrollDirection );
		}

		private void ScrollHelper( MonthViewMultiScrollButtonType scrollButtonType, MonoScrollButton scrollDirection )
		{
			// The range check runs first, so a click that would leave MinDate..MaxDate does
			// nothing.
			if ( !this.CanScroll( scrollButtonType, scrollDirection ) )
				return;

			// The year step uses the current culture's month count for today's year, not the year
			// being scrolled.
			int monthsInYear = scrollButtonType != MonthViewMultiScrollButtonType.Month
				? CultureInfo.CurrentCulture.Calendar.GetMonthsInYear( DateTime.Today.Year )
				: 0;
			int monthChange = scrollButtonType != MonthViewMultiScrollButtonType.Month
				? this.YearScrollChangeResolved * monthsInYear
				: this.MonthScrollChangeResolved;

			// A step of zero months ends the scroll here, so no scroll is requested for it.
			if ( monthChange == 0 )
				return;

			// Only Left scrolls back here; every other value scrolls forward, as in CanScroll.
			int direction = scrollDirection != MonoScrollButton.Left ? 1 : -1;
			this.InternalScroll( monthChange * direction );
		}

		#endregion //Scrolling

		#region Month Popup

		internal void ShowMonthPopup( Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonth visibleMonth, MonoUIElement monthHeaderUIElement )
		{
		}

		internal void CloseMonthPopup()
		{
		}

		protected virtual void BeforeMonthPopupDropDown()
		{
		}

		protected virtual void AfterMonthPopupDropDown()
		{
		}

		protected virtual void AfterMonthPopupClosed()
		{
		}

		/// <summary>
		/// Executes when the month popup is closed and scrolls to the selected month.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event Arguments.</param>
		private void OnMonthPopupClosed(object sender, EventArgs e)
		{
			// The popup is closed and hidden before the event is raised, so handlers of
			// AfterDisplayMonthPopup see it already dismissed.
			this.MonthPopupControl.ClosePopup();
			this.MonthPopupControl.Visible = false;

			int originalVisibleMonthIndex = this.MonthPopupControl.OriginalVisibleMonthIndex;
			// The original index is clamped to Count - 1, so a popup opened on a month that is no
			// longer visible still maps to the last visible month.
			AfterDisplayMonthPopupEventArgs afterEventArgs = new AfterDisplayMonthPopupEventArgs( this.VisibleMonths[ Math.Min( originalVisibleMonthIndex, this.VisibleMonths.Count - 1 ) ].Month, this.MonthPopupControl.SelectedMonth );

			this.OnAfterDisplayMonthPopup( afterEventArgs );

			// A null MonthScrollingTo means no month was chosen, or a handler cleared it, and the
			// view stays where it is.
			if ( afterEventArgs.MonthScrollingTo != null )
			{
				// Both months are turned into absolute counts, year * 12 + month, so their
				// difference is a plain month delta.
				int previousMonthNumber = this.FirstMonth.MonthNumber + this.FirstMonth.Year.YearNumber * 12;
				int currentMonthNumber = afterEventArgs.MonthScrollingTo.MonthNumber + ( afterEventArgs.MonthScrollingTo.Year.YearNumber * 12 );

				// The original visible-month index is subtracted, so the chosen month lands in the
				// slot the popup was opened from rather than in the first slot. For example, with
				// January first, a popup opened from slot 2 (March) and May chosen: 5 - 2 - 1 = 2
				// months forward, which leaves May in slot 2.
				this.InternalScroll( currentMonthNumber - originalVisibleMonthIndex - previousMonthNumber );
			}

			this.AfterMonthPopupClosed();
		}

		#endregion //Month Popup

		#region GetMonthCaption

		/// <summary>
		/// Returns the caption for the month.
		/// </summary>
		internal string GetMonthCaption( object monthOfYear, int year ) 
		{
			return string.Empty;
		}

		private string OnMonthCaptionMatchEvaluation( System.Text.RegularExpressions.Match match )
		{
			return string.Empty;
		}

		internal string GetMonthCaption( Month month ) 
		{
			return string.Empty;
		}
		#endregion //GetMonthCaption

		#region Math Helpers

		/// <summary>
		/// advances (or decrements) month by the numberOfMonths from the specified month
		/// </summary>
		internal Month AddMonths(Month month, int numberOfMonths)
		{
			if (month == null)
				throw new ArgumentNullException();

			// The month arithmetic goes through DateTime on the first of the month, so
			// day-of-month never affects the result.
			DateTime date = AddMonths(month.MonthNumber, month.Year.YearNumber, numberOfMonths);
			return CalendarInfo.GetMonth(date.Month, date.Year);
		}

		internal DateTime AddMonths(int month, int year, int numberOfMonths)
		{
			// Day 1 is used so that adding months never hits a shorter month, for example 31
			// January plus 1 month.
			DateTime date = new DateTime(year, month, 1);

			// Catch the out of range exception thrown by the .net datetime object
			try
			{
				date = date.AddMonths(numberOfMonths);
			}
			catch (ArgumentException)
			{
				// On underflow the result is clamped to DateTime.MinValue. On overflow it is
				// clamped to MaxValue pulled back by Count - 1 months, so the whole block of
				// visible months still fits before MaxValue.
				date = numberOfMonths < 0 ? 
					DateTime.MinValue :
					DateTime.MaxValue.AddMonths(-(VisibleMonths.Count - 1));
			}

			return date;
		}
		#endregion //Math Helpers

		#region GetDayOfWeekCaption

		/// <summary>
		/// Returns the caption for the specified day of week.
		/// </summary>
		internal string GetDayOfWeekCaption( DayOfWeek dayOfWeek ) 
		{
			return string.Empty;
		}

		/// <summary>
		/// Returns the caption for the specified day of week talking into account what other days of week
		/// are displayed and a length needed.
		/// </summary>
		private string GetDayOfWeekCaption( DayOfWeek dayOfWeek, int index, int length ) 
		{
			return string.Empty;
		}

		/// <summary>
		/// Returns whether the text is unique among days of week. Used for "1st letter" style to verify that 
		/// Saturday Sunday are distinct.
		/// </summary>
		private bool InUniqueDayOfWeekCaption( int index, DayOfWeek dayOfWeek, string text, int length ) 
		{
			return false;
		}

		#endregion //GetDayOfWeekCaption

		#region HideDayToolTip
		/// <summary>
		/// Hides the days tool tip.
		/// </summary>
		internal void HideDayToolTip() 
		{
		}
		#endregion //HideDayToolTip

		#region DisplayDayToolTip
		/// <summary>
		/// displays the daytooltip for the given date
		/// </summary>
		internal void DisplayDayToolTip( DateTime date ) 
		{
		}
		#endregion //DisplayDayToolTip

		#region Reset/ShouldSerialize

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAllowDragScroll()
		{
			// The default is false, so only a true value is persisted.
			return this.allowDragScroll;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[Obsolete("This method is obsolete and will be removed in a future version of control.", false)]
		public void ResetAllowDragScroll()
		{
			this.AllowDragScroll = false;
		}


		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeAllowMonthPopup()
		{
			// The default is true, so only a false value is persisted.
			return !this.allowMonthPopup;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAllowMonthPopup()
		{
			this.AllowMonthPopup = true;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeAllowMonthSelection()
		{
			// The default comes from the virtual AllowMonthSelectionDefault, so a subclass that
			// changes that default also changes what counts as modified here.
			return this.allowMonthSelection != this.AllowMonthSelectionDefault;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAllowMonthSelection()
		{
			this.AllowMonthSelection = this.AllowMonthSelectionDefault;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeAllowWeekSelection()
		{
			// This compares against the virtual AllowWeekSelectionDefault, which is the same value
			// the constructor assigns.
			return this.allowWeekSelection != this.AllowWeekSelectionDefault;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAllowWeekSelection()
		{
			this.AllowWeekSelection = this.AllowWeekSelectionDefault;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeBorderStyleCalendar()
		{
			return this.borderStyleCalendar != MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBorderStyleCalendar()
		{
			this.BorderStyleCalendar = MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeBorderStyleDay()
		{
			return this.borderStyleDay != MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public void ResetBorderStyleDay()
		{
			this.BorderStyleDay = MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeBorderStyleMonthHeader()
		{
			return this.borderStyleMonthHeader != MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBorderStyleMonthHeader()
		{
			this.BorderStyleMonthHeader = MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeBorderStyleMonthPopup()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBorderStyleMonthPopup()
		{
			this.BorderStyleMonthPopup = MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDayOfWeekCaptionStyle()
		{
			this.DayOfWeekCaptionStyle = DayOfWeekCaptionStyle.FirstLetter;
		}


		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeDayOfWeekCaptionStyle()
		{
			return this.dayOfWeekCaptionStyle != DayOfWeekCaptionStyle.FirstLetter;
		}


		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDayOfWeekDisplayStyle()
		{
			this.DayOfWeekDisplayStyle = DayOfWeekDisplayStyle.AllMonths;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeDayOfWeekDisplayStyle()
		{
			return this.dayOfWeekDisplayStyle != DayOfWeekDisplayStyle.AllMonths;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDayDisplayStyle()
		{
			this.DayDisplayStyle = DayDisplayStyle.DayNumber;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeDayDisplayStyle()
		{
			return this.dayDisplayStyle != DayDisplayStyle.DayNumber;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeMonthHeadersVisible()
		{
			return !this.monthHeadersVisible;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthHeadersVisible()
		{
			this.MonthHeadersVisible = true;
		}

		/// <summary>
		/// Returns a value indicating whether this property should be persisted.
		/// </summary>
		/// <returns>True if this property should be persisted; otherwise false.</returns>
		protected bool ShouldSerializePlaceHoldersVisible()
		{
			return this.placeHoldersVisible;
		}

		/// <summary>
		/// Resets the flag to display place holders.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPlaceHoldersVisible()
		{
			this.PlaceHoldersVisible = false;
		}

		/// <summary>
		/// Returns true/false indicating whether ScrollButtonsVisible property needs serialization
		/// </summary>
		protected bool ShouldSerializeScrollButtonsVisible()
		{
			return !this.scrollButtonsVisible;
		}

		/// <summary>
		/// Clears ScrollButtonsVisible
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollButtonsVisible()
		{
			// This resets through the internal helper, so the obsolete public property is never
			// touched.
			this.ScrollButtonsVisibleHelper = true;
		}

		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeTrailingDaysVisible()
		{
			return !this.trailingDaysVisible;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTrailingDaysVisible()
		{
			this.TrailingDaysVisible = true;
		}

		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeWeekNumbersVisible()
		{
			return this.weekNumbersVisible;
		}

		/// <summary>
		/// Clears WeekNumbersVisible
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetWeekNumbersVisible()
		{
			this.WeekNumbersVisible = false;
		}

		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeMinimumDaySize()
		{
			return false;
		}

		/// <summary>
		/// Clears MinimumDaySize
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMinimumDaySize()
		{
		}


		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeMonthDimensions()
		{
			return false;
		}

		/// <summary>
		/// Clears MonthDimensions
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthDimensions()
		{
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthHeaderCaptionStyle()
		{
			this.MonthHeaderCaptionStyle = MonthHeaderCaptionStyle.LongDescription;
		}

		/// <summary>
		/// Returns whether the property value should be serialized.
		/// </summary>
		protected bool ShouldSerializeMonthHeaderCaptionStyle()
		{
			return this.monthHeaderCaptionStyle != MonthHeaderCaptionStyle.LongDescription;
		}

		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeMonthHeaderPadding()
		{
			return false;
		}

		/// <summary>
		/// Clears MonthHeaderPadding
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthHeaderPadding()
		{
		}


		/// <summary>
		/// Returns a value indicating whether this property should be persisted.
		/// </summary>
		/// <returns>True if this property should be persisted; otherwise false.</returns>
		protected bool ShouldSerializeMonthOrientation()
		{
			return this.monthOrientation != MonthOrientation.AcrossThenDown;
		}

		/// <summary>
		/// Resets the month orientation to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthOrientation()
		{
			this.MonthOrientation = MonthOrientation.AcrossThenDown;
		}

		/// <summary>
		/// Returns a value indicating whether this property should be persisted.
		/// </summary>
		/// <returns>True if this property should be persisted; otherwise false.</returns>
		protected bool ShouldSerializeMonthPopupAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the appearance of the control to a default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthPopupAppearance()
		{
			// When no appearance was ever assigned there is nothing to reset, and no change
			// notification is raised.
			if ( !this.HasMonthPopupAppearance ) return;
			this.monthPopupAppearance.Reset();
			this.NotifyPropChange(PropertyIds.MonthPopupAppearance);
		}

		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeMonthPadding()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthPadding()
		{
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeOverrideFontSettings()
		{
			return !this.overrideFontSettings;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetOverrideFontSettings()
		{
			this.OverrideFontSettings = true;
		}

		/// <summary>
		/// Returns a value indicating whether this property should be persisted.
		/// </summary>
		/// <returns>True if this property should be persisted; otherwise false.</returns>
		protected bool ShouldSerializeScrollButtonAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the appearance of the control to a default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollButtonAppearance()
		{
			if ( !this.HasScrollButtonAppearance ) return;
			// Resetting clears the appearance's settings in place and keeps the holder. The
			// calendar is repainted before listeners are told of the change.
			this.scrollButtonAppearance.Reset();
			this.InvalidateCalendarControlUIElement();
			this.NotifyPropChange(PropertyIds.ScrollButtonAppearance);
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeScrollChange()
		{
			return this.scrollChange != 1;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollChange()
		{
			this.ScrollChange = 1;
		}


		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeTipStyle()
		{
			return this.tipStyle != TipStyleDay.None;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTipStyle()
		{
			this.TipStyle = TipStyleDay.None;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeUseAlternateMonthAppearances()
		{
			return this.useAlternateMonthAppearances;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetUseAlternateMonthAppearances()
		{
			this.UseAlternateMonthAppearances = false;
		}

		/// <summary>
		/// Returns a boolean indicating if property must be serialized
		/// </summary>
		protected bool ShouldSerializeButtonStyle()
		{
			return this.buttonStyle != MonoUIElementButtonStyle.Default;
		}

		/// <summary>
		/// Clears ButtonStyle
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonStyle()
		{
			this.ButtonStyle = MonoUIElementButtonStyle.Default;
		}

		/// <summary>
		/// Returns a value indicating whether this property should be persisted.
		/// </summary>
		/// <returns>True if this property should be persisted; otherwise false.</returns>
		protected bool ShouldSerializeMonthScrollButtonAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the appearance of the control to a default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthScrollButtonAppearance()
		{
			if ( !this.HasMonthScrollButtonAppearance ) return;
			this.monthScrollButtonAppearance.Reset();
			this.InvalidateCalendarControlUIElement();
			this.NotifyPropChange(PropertyIds.MonthScrollButtonAppearance);
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeMonthScrollButtonsVisible()
		{
			return this.monthScrollButtonsVisible != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthScrollButtonsVisible()
		{
			this.MonthScrollButtonsVisible = MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeMonthScrollChange()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMonthScrollChange()
		{
		}

		/// <summary>
		/// Returns a value indicating whether this property should be persisted.
		/// </summary>
		/// <returns>True if this property should be persisted; otherwise false.</returns>
		protected bool ShouldSerializeYearScrollButtonAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the appearance of the control to a default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetYearScrollButtonAppearance()
		{
			if ( !this.HasYearScrollButtonAppearance ) return;
			this.yearScrollButtonAppearance.Reset();
			this.InvalidateCalendarControlUIElement();
			this.NotifyPropChange(PropertyIds.YearScrollButtonAppearance);
		}

		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		protected bool ShouldSerializeYearScrollButtonsVisible()
		{
			return this.yearScrollButtonsVisible != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetYearScrollButtonsVisible()
		{
			this.YearScrollButtonsVisible = MonoDefaultableBoolean.Default;
		}


		/// <summary>
		/// Returns whether the property value has changed from its default value and
		/// should be serialized.
		/// </summary>
		/// <returns>true if the value of the property has been changed from its
		/// default value; otherwise false</returns>
		protected bool ShouldSerializeYearScrollChange()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetYearScrollChange()
		{
		}

		#endregion //Reset/ShouldSerialize

		#region GetResolvedButtonStyle
		/// <summary>
		/// Returns the resolved MonoUIElementButtonStyle.
		/// </summary>
		internal MonoUIElementButtonStyle GetResolvedButtonStyle( MonoUIElementButtonStyle defaultValue, MonoUIRole role )
		{
			return MonoUIElementButtonStyle.Default;
		}
		#endregion //GetResolvedButtonStyle

		#region Handlers

		/// <summary>
		/// The delegate is created lazily and then reused, so the same instance is added and later
		/// removed by OnCalendarInfoAttach. A fresh delegate would not match for the -=
		/// unsubscribe.
		/// </summary>
		protected CalendarInfoChangedEventHandler CalendarInfoChangedHandler
		{
			get
			{
				if ( null == this.calendarInfoChangedEventHandler )
					this.calendarInfoChangedEventHandler = new CalendarInfoChangedEventHandler( this.CalendarInfoChanged );

				return this.calendarInfoChangedEventHandler;
			}
		}

		protected CalendarLookChangedEventHandler CalendarLookChangedHandler
		{
			get
			{
				if ( null == this.calendarLookChangedEventHandler )
					this.calendarLookChangedEventHandler = new CalendarLookChangedEventHandler( this.CalendarLookChanged );

				return this.calendarLookChangedEventHandler;
			}
		}

		/// <summary>
		/// The cached delegate lets OnSubObjectDisposed unsubscribe the exact instance that was
		/// attached.
		/// </summary>
		private EventHandler DisposedEventHandler
		{
			get
			{
				if ( null == this.disposedEventHandler )
					this.disposedEventHandler = new EventHandler( this.OnSubObjectDisposed );

				return this.disposedEventHandler;
			}
		}

		/// <summary>
		/// This is cached for the same reason as the handlers above: detaching the close-up handler
		/// needs the same delegate object.
		/// </summary>
		private EventHandler MonthPopupCloseUpEventHandler
		{
			get
			{
				if ( null == this.monthPopupCloseUpEventHandler )
					this.monthPopupCloseUpEventHandler = new EventHandler( this.OnMonthPopupClosed );

				return this.monthPopupCloseUpEventHandler;
			}
		}

		/// <summary>
		/// Handles CalendarInfo change notifications
		/// </summary>
		private void CalendarInfoChanged( object sender, CalendarInfoChangedEventArgs e )
		{
			this.CalendarInfoChanged( e );
		}

		protected virtual void CalendarInfoChanged( CalendarInfoChangedEventArgs e )
		{
			// Property ids from other enum types are ignored, and so are ids that are not
			// PropertyIds at all.
			if ( !( e.PropChangeInfo.PropId is PropertyIds ) )
				return;

			switch ( (PropertyIds)e.PropChangeInfo.PropId )
			{
				case PropertyIds.ActiveDay:
					// The pivot item is taken from ActiveDay only while none is set, so a pivot
					// already chosen by the user is not overwritten.
					if ( this.pivotItem != null )
						return;
					this.pivotItem = this.CalendarInfo.ActiveDay;
					break;
				// A new data source or a change to Owners can change which keys resolve, but a
				// redraw happens only when an owner filter is active.
				case PropertyIds.CalendarInfoStreamer:
				case PropertyIds.Owners:
					this.DirtyFilterByOwners();
					break;
			}
		}

		private void CalendarLookChanged( object sender, CalendarLookChangedEventArgs e )
		{
			this.CalendarLookChanged( e );
		}

		protected virtual void CalendarLookChanged( CalendarLookChangedEventArgs e )
		{
			this.BumpAppearanceCacheVersionNumber();
		}

		protected void OnCalendarLookChanged( CalendarLookChangedEventArgs e )
		{
			this.CalendarLookChanged( e );
		}

		protected internal void OnViewStyleChanged( MonoViewStyle newValue )
		{
		}

		protected void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			// The change is traced back to the object that started it, so nested appearance or
			// font edits still bump the appearance cache.
			PropChangeInfo rootPropChange = propChangeInfo.FindTrigger( null );

			if ( rootPropChange.Source is MonoAppearanceBase
				||
				rootPropChange.Source is MonoFontData
				||
				rootPropChange.Source is MonoAppearanceData
				)
			{
				this.BumpAppearanceCacheVersionNumber();
			}
		}

		protected void OnCalendarInfoAttach( MonoCalendarInfo newInfo, MonoCalendarInfo oldInfo )
		{
			// The handler is detached from the old info before being attached to the new one, so
			// the control never listens to two CalendarInfo objects at once.
			if ( oldInfo != null )
				oldInfo.CalendarInfoChanged -= this.CalendarInfoChangedHandler;

			if ( newInfo != null )
				newInfo.CalendarInfoChanged += this.CalendarInfoChangedHandler;
		}

		protected void OnCalendarLookAttach( MonoCalendarLook newLook, MonoCalendarLook oldLook )
		{
			this.BumpAppearanceCacheVersionNumber();
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged( e );

		}

		private void OnSubObjectDisposed( object sender, EventArgs e )
		{
			// Only the tooltip is tracked here; disposal of any other sub-object is ignored.
			if ( sender != this.toolTip )
				return;

			// The handler is unhooked before the reference is cleared, so the disposed tooltip no
			// longer keeps this control as a listener.
			this.toolTip.Disposed -= this.DisposedEventHandler;
			this.toolTip = null;
		}

		protected internal void OnApplicationStyleChanged()
		{
			this.BumpAppearanceCacheVersionNumber();
		}

		/// <summary>
		/// Appearance caches compare against this number. A bump makes every cached resolution
		/// stale, and at Int32.MaxValue it wraps to 0 rather than overflowing.
		/// </summary>
		internal void BumpAppearanceCacheVersionNumber()
		{
			if ( this.appearanceCacheVersionNumber == Int32.MaxValue )
				this.appearanceCacheVersionNumber = 0;
			else
				this.appearanceCacheVersionNumber++;
		}

		#endregion //Handlers

		#region DirtyFilterByOwners

		private void DirtyFilterByOwners()
		{
			// A null or empty key list means no owner filter is applied, so owner changes cannot
			// alter what is shown.
			if ( this.filterByOwnerKeys != null && this.filterByOwnerKeys.Length > 0 )
				this.DirtyCalendarElements();
		}
		#endregion //DirtyFilterByOwners

		#region ResetMonthDimensions
		protected void ResetMonthDimensions( Size newDimensions )
		{
			// Negative dimensions are ignored silently here. The public MonthDimensions setter
			// throws for values below 1 instead.
			if ( newDimensions.Width < 0 || newDimensions.Height < 0 )
				return;

			this.monthDimensions = newDimensions;
		}
		#endregion //ResetMonthDimensions

		#region MetricsChanged
		/// <summary>
		/// Any setting that affects size calls this so that MetricInfo can tell its cached sizes
		/// are out of date. At Int32.MaxValue the version wraps to its starting value instead of
		/// overflowing.
		/// </summary>
		protected virtual void MetricsChanged()
		{
			if ( this.metricsVersion == Int32.MaxValue )
				this.metricsVersion = Int32.MinValue + 1;
			else
				this.metricsVersion++;
		}
		#endregion //MetricsChanged

		#region AdjustSizeIfPossible
		protected virtual void AdjustSizeIfPossible()
		{
		}
		#endregion //AdjustSizeIfPossible

		#region DirtyCalendarElements
		protected virtual void DirtyCalendarElements()
		{
		}
		#endregion //DirtyCalendarElements

		#region Event Raisers

		protected virtual void OnBeforeDisplayDayToolTip( DayToolTipEventArgs e )
		{
		}

		protected virtual void OnBeforeMonthScroll( BeforeMonthScrollEventArgs e )
		{
		}

		protected virtual void OnAfterMonthScroll(EventArgs e)
		{
		}

		protected virtual void OnVisibleMonthsChanged(EventArgs e)
		{
		}

		protected virtual void OnBeforeDisplayMonthPopup( BeforeDisplayMonthPopupEventArgs e )
		{
		}

		protected virtual void OnAfterDisplayMonthPopup( AfterDisplayMonthPopupEventArgs e )
		{
		}

		internal void FireOnVisibleMonthsChanged()
		{
			// A fresh EventArgs is created on each call, so handlers can never share state through
			// it.
			this.OnVisibleMonthsChanged( new EventArgs() );
		}

		#endregion //Event Raisers

		#region GetMonthViewMultiBase

		internal static SyreTrathViewMultiBase GetMonthViewMultiBase( MonoControl control )
		{
			return null;
		}
		#endregion //GetMonthViewMultiBase
		
		#region ResolveMonthPopupAppearance

		/// <summary>
		/// Can be used by controls embedding MonthView or YearView (MonthViewMulti presentation layer views) as queried
		/// to get information about the appearance for subitems.
		/// </summary>
		public void ResolveMonthPopupAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		internal void ResolveMonthPopupAppearanceUltimateDefaults(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		internal void ResolveMonthPopupItemAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		#endregion //ResolveMonthPopupAppearance

		#region ResolveDayAppearance
		public void ResolveDayAppearance( DateTime date, Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonth visibleMonth, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
			this.ResolveDayAppearance(date, visibleMonth, ref appearance, ref requestedProps, true);
		}

		protected internal virtual void ResolveDayAppearance(DateTime date, Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonth visibleMonth, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool resolveFontOverrides)
		{
		}
		#endregion //ResolveDayAppearance
		
		#region ResolveDayOfWeekHeaderAppearance
		public void ResolveDayOfWeekHeaderAppearance( DayOfWeekEnum dow, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
			this.ResolveDayOfWeekHeaderAppearance(dow, ref appearance, ref requestedProps, true);
		}

		protected internal virtual void ResolveDayOfWeekHeaderAppearance(DayOfWeekEnum dow, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool resolveFontOverrides)
		{
		}

		#endregion //ResolveDayOfWeekHeaderAppearance

		#region ResolveWeekAppearance

		public void ResolveWeekAppearance( Week week, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
		}
		#endregion //ResolveWeekAppearance

		#region ResolveWeekHeaderAppearance

		public void ResolveWeekHeaderAppearance( Week week, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
		}

		protected internal virtual void ResolveWeekHeaderAppearance( Week week, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool resolveFontOverrides )
		{
		}
		#endregion //ResolveWeekHeaderAppearance

		#region ResolveScrollButtonAppearance

		[Obsolete("This method is obsolete and will be removed in a future version of the control; use the 'ResolveMonthScrollButtonAppearance' and 'ResolveYearScrollButtonAppearance' methods instead.", false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public void ResolveScrollButtonAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
			this.ResolveMonthScrollButtonAppearance(ref appearance, ref requestedProps);
		}


		/// <summary>
		/// Resolves the Month ScrollButton Appearance
		/// </summary>
		public void ResolveMonthScrollButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.ResolveScrollButtonAppearanceHelper( MonthViewMultiScrollButtonType.Month, ref appearance, ref requestedProps );
		}


		/// <summary>
		/// Resolves the Year ScrollButton Appearance
		/// </summary>
		public void ResolveYearScrollButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.ResolveScrollButtonAppearanceHelper( MonthViewMultiScrollButtonType.Year, ref appearance, ref requestedProps );
		}


		/// <summary>
		/// Resolves the month/year ScrollButton Appearance
		/// </summary>
		internal void ResolveScrollButtonAppearanceHelper(MonthViewMultiScrollButtonType buttonType, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		#endregion //ResolveScrollButtonAppearance

		#region ResolveMonthAppearance

		public void ResolveMonthAppearance( VisibleMonth visibleMonth, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
		}
		#endregion //ResolveMonthAppearance


		#region ResolveMonthHeaderAppearance
		public void ResolveMonthHeaderAppearance(Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonth visibleMonth, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			this.ResolveMonthHeaderAppearance(visibleMonth, ref appearance, ref requestedProps, true);
		}

		protected internal virtual void ResolveMonthHeaderAppearance(Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonth visibleMonth, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool resolveFontOverrides)
		{
		}

		internal void ResolveMonthHeaderFontInfo( ref MonoAppearanceData appearance )
		{
		}
		#endregion //ResolveMonthHeaderAppearance

		#region Instance Properties

		protected virtual bool AllowWeekSelectionDefault
		{
			get
			{
				return true;
			}
		}

		protected virtual bool AllowMonthSelectionDefault
		{
			get
			{
				return true;
			}
		}

		internal bool AreSelectedDaysInView
		{
			get { return this.allowsMonthSelection; }
			set { this.allowsMonthSelection = value; }
		}

		protected ISelectableItem PivotItem
		{
			get { return this.pivotItem; }
			set { this.pivotItem = value; }
		}

		protected Allabex.Core.MonoControls.Shared.ISelectionStrategy SelectionStrategy
		{
			get { return this.selectionstrategy; }
			set { this.selectionstrategy = value; }
		}

		/// <summary>
		/// Returns whether the calendar border style applies in the current resize mode.
		/// </summary>
		protected internal virtual bool UseCalendarBorderStyle
		{
			get
			{
				// The calendar border is counted only when the layout is sized from the control or
				// from MonthDimensions. In SizeToCalendar mode it has no effect on metrics.
				return this.resizeMode == ResizeMode.BaseOnControlSize
					|| this.resizeMode == ResizeMode.UseMonthDimensions;
			}
		}

		/// <summary>
		/// Returns the resize mode of the calendar.
		/// </summary>
		internal ResizeMode CalendarResizeMode 
		{
			get
			{
				return this.resizeMode;
			}
		}

		/// <summary>
		/// month popup control
		/// </summary>
		protected MonoControl MonthCalendarControl
		{
			get
			{
				return this.monthCalendarControl;
			}
			set
			{
				// Assigning the same instance again is a no-op.
				if ( object.ReferenceEquals( value, this.monthCalendarControl ) )
					return;

				this.monthCalendarControl = value;
			}
		}

		/// <summary>
		/// Internal Property that is used to access the MonthPopupDisplay that's
		/// contained within the control.
		/// </summary>
		protected Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.UltraMonthPopupControl MonthPopupControl
		{
			get
			{
				// The popup is created on first use and owned by this control; every later access
				// returns that same instance.
				if ( this.monthPopupControl == null )
					this.monthPopupControl = new Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.UltraMonthPopupControl( this );

				return this.monthPopupControl;
			}
		}

		protected MonoToolTip ToolTip
		{
			get { return this.tooltip; }
			set { this.tooltip = value; }
		}

		/// <summary>
		/// Returns the cursor used for week headers.
		/// </summary>
		internal static MonoCursor RightArrowCursor 
		{
			get 
			{ 
				return MonoCursor.Current;
			}
		}
		
		/// <summary>
		/// Property returns the current metrics version.
		/// </summary>
		internal int MetricsVersion
		{
			get
			{
				return this.metricsVersion;

			}
		} 

		internal MetricInfo MonthSizeInfo
		{
			get 
			{
				// The metrics object is rebuilt on demand if it was set to null, so readers never
				// receive null.
				if ( this.mi == null )
					this.mi = new SyreTrathViewMultiBase.MetricInfo( this );

				return this.mi;
			}
			set
			{
				this.mi = value;
			}
		}

		internal int AppearanceCacheVersionNumber
		{
			get
			{
				return this.appearanceCacheVersionNumber;
			}
		}

		#region AllowDragScroll
		/// <summary>
		/// Gets or sets a boolean value that controls whether end users can drag to scroll the control.
		/// </summary>
		public bool AllowDragScroll 
		{ 
			get 
			{ 
				return this.allowDragScroll; 
			} 
			set 
			{ 
				if (value == this.allowDragScroll)
					return;

				this.allowDragScroll = value;

				this.NotifyPropChange(PropertyIds.AllowDragScroll);
			}
		}

		#endregion  //AllowDragScroll

		#region AllowMonthPopup

		/// <summary>
		/// Gets or sets a value which indicates whether end users should be allowed to click a monthview's caption title to
		/// launch a dropdown that allows them to select the month to display.
		/// </summary>
		/// <seealso cref="AllowMonthSelection"/>
		/// <seealso cref="AllowWeekSelection"/>
		public bool AllowMonthPopup
		{
			get
			{
				return this.allowMonthPopup;
			}

			set
			{
				if (value == this.allowMonthPopup)
					return;

				this.allowMonthPopup = value;

				this.NotifyPropChange(PropertyIds.AllowMonthPopup);
			}
		}
		#endregion  //AllowMonthPopup

		#region AllowMonthSelection
		/// <summary>
		/// Gets or sets the value that determines whether users are allowed to select whole months within the calendar.
		/// </summary>
		public bool AllowMonthSelection 
		{ 
			get 
			{ 
				return this.allowMonthSelection;
			} 
			set 
			{ 
				if (value == this.allowMonthSelection)
					return;

				this.allowMonthSelection = value;

				this.NotifyPropChange(PropertyIds.AllowMonthSelection);
			}
		}
		#endregion // AllowMonthSelection

		#region AllowWeekSelection

		/// <summary>
		/// Gets or sets the value that determines whether users are allowed to select a whole week by its weeknumber.
		/// </summary>
		public bool AllowWeekSelection
		{
			get
			{
				return this.allowWeekSelection;
			}

			set
			{
				if (value == this.allowWeekSelection)
					return;

				this.allowWeekSelection = value;

				// The week-number area can be shown for week selection even when numbers are
				// hidden, so toggling selection then changes layout. When numbers are visible the
				// area is already there and no resize is needed.
				if ( ! this.WeekNumbersVisible )
				{
					this.MetricsChanged();

					this.AdjustSizeIfPossible();
				}

				this.NotifyPropChange(PropertyIds.AllowWeekSelection);
			}
		}
		#endregion //AllowWeekSelection

		#region BorderStyleCalendar

		/// <summary>
		/// Gets or sets the border style for the calendar.
		/// </summary>
		/// <value>The border style for the calendar.</value>
		public MonoUIElementBorderStyle BorderStyleCalendar 
		{ 
			get 
			{ 
				return this.borderStyleCalendar;
			} 
			set 
			{ 
				// If the border style hasn't changed, do not notify the prop change
				if ( value == this.borderStyleCalendar )
					return;

				// Validate the new value of the border style against the valid enumerated values
				if ( !Enum.IsDefined( typeof( MonoUIElementBorderStyle ), value ) )
					throw new ArgumentException();

				// Assign the new value
				borderStyleCalendar = value;

				// Only resize modes that use the calendar border re-measure here. In other modes
				// the stored value takes effect once the mode changes.
				if ( this.UseCalendarBorderStyle )
				{
					this.MetricsChanged();
					this.AdjustSizeIfPossible();
					this.DirtyCalendarElements();
				}

				// Indicate that the property has been modified
				this.NotifyPropChange( PropertyIds.BorderStyleCalendar );
			}
		}
		#endregion
		  
		#region BorderStyleCalendarResolved
		/// <summary>
		/// Returns the resolved calendar border style.
		/// </summary>
		/// <remarks>
		/// When BorderStyleCalendar is set to Default, this property returns MonoUIElementBorderStyle.None.
		/// </remarks>
		public MonoUIElementBorderStyle BorderStyleCalendarResolved
		{
			get
			{
				// Default is treated as no border around the calendar.
				if ( this.borderStyleCalendar == MonoUIElementBorderStyle.Default )
					return MonoUIElementBorderStyle.None;

				return this.borderStyleCalendar;
			}
		}

		#endregion  //BorderStyleCalendarResolved

		#region BorderStyleDay

		/// <summary>
		/// Gets or sets the border style for the day element surface area in the calendar control.
		/// </summary>
		public MonoUIElementBorderStyle BorderStyleDay
		{
			get
			{
				return this.borderStyleDay;
			}
			set
			{
				// If the border style hasn't changed, do not notify the prop change
				if ( value == this.borderStyleDay )
					return;

				// Validate the new value of the border style against the valid enumerated values
				if ( !Enum.IsDefined( typeof( MonoUIElementBorderStyle ), value ) )
					throw new ArgumentException();

				// Assign the new value
				this.borderStyleDay = value;

				// Day borders change cell sizes, so metrics are invalidated before any resize is
				// attempted.
				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				// Indicate that the property has been modified
				this.NotifyPropChange( PropertyIds.BorderStyleDay );
			}
		}
		#endregion

		#region BorderStyleDayResolved

		public MonoUIElementBorderStyle BorderStyleDayResolved
		{
			get
			{
				return MonoUIElementBorderStyle.Default;
			}
		}
		#endregion  //BorderStyleDayResolved

		#region BorderStyleMonthHeader

		/// <summary>
		/// Gets or sets the border style for the month header.
		/// </summary>
		/// <value>The border style for the month header.</value>
		public MonoUIElementBorderStyle BorderStyleMonthHeader 
		{ 
			get 
			{ 
				return this.borderStyleMonthHeader;
			} 
			set 
			{ 
				// If the border style hasn't changed, do not notify the prop change
				if ( value == this.borderStyleMonthHeader )
					return;

				// Validate the new value of the border style against the valid enumerated values
				if ( !Enum.IsDefined( typeof( MonoUIElementBorderStyle ), value ) )
					throw new ArgumentException();

				// Assign the new value
				this.borderStyleMonthHeader = value;

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				// Indicate that the property has been modified
				this.NotifyPropChange( PropertyIds.BorderStyleMonthHeader );
			}
		}
		#endregion


		#region BorderStyleMonthHeaderResolved

		/// <summary>
		/// Returns the resolved month header border style.
		/// </summary>
		public MonoUIElementBorderStyle BorderStyleMonthHeaderResolved
		{
			get
			{
				return MonoUIElementBorderStyle.Default;
			}
		}
		#endregion  //BorderStyleMonthHeaderResolved

		#region BorderStyleMonthPopup
		/// <summary>
		/// Gets or sets the border style of the month popup.
		/// </summary>
		public MonoUIElementBorderStyle BorderStyleMonthPopup
		{
			get { return this.borderStyleMonthPopup; }
			set { this.borderStyleMonthPopup = value; }
		}
		#endregion //BorderStyleMonthPopup

		#region BorderStyleMonthPopupResolved
		/// <summary>
		/// Retrieves the resolved border style of the month popup.
		/// </summary>
		public MonoUIElementBorderStyle BorderStyleMonthPopupResolved 
		{
			get
			{
				return MonoUIElementBorderStyle.Default;
			}
		}
		#endregion  //BorderStyleMonthPopupResolved

		#region DayOfWeekCaptionStyle

		/// <summary>
		/// Gets or sets the style to use to display days of weeka in a calendar.  Determines
		/// whether the days of week are shown using their full names or abbreviation.
		/// </summary>
		public DayOfWeekCaptionStyle DayOfWeekCaptionStyle
		{
			get
			{
				return dayOfWeekCaptionStyle;
			}

			set
			{
				if ( value == dayOfWeekCaptionStyle )
					return;

				if ( !Enum.IsDefined( typeof( DayOfWeekCaptionStyle ), value ) )
					throw new ArgumentException();

				dayOfWeekCaptionStyle = value;

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange( PropertyIds.DayOfWeekCaptionStyle );
			}
		}
		#endregion //DayOfWeekCaptionStyle

		#region DayOfWeekDisplayStyle

		/// <summary>
		/// Gets or sets a value indicating which days of weeks to show in the calendar.
		/// </summary>
		public DayOfWeekDisplayStyle DayOfWeekDisplayStyle
		{
			get
			{
				return this.dayOfWeekDisplayStyle;
			}
			set 
			{
				if ( value == this.dayOfWeekDisplayStyle )
					return;

				if ( !Enum.IsDefined( typeof( DayOfWeekDisplayStyle ), value ) )
					throw new ArgumentException();

				this.dayOfWeekDisplayStyle = value;

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange( PropertyIds.DayOfWeekDisplayStyle );
			}
		}
		#endregion //DayOfWeekDisplayStyle

		#region DayDisplayStyle

		/// <summary>
		/// Gets or sets how days are displayed in their cells.
		/// </summary>
		public DayDisplayStyle DayDisplayStyle
		{
			get
			{
				return this.dayDisplayStyle;
			}
			set 
			{
				if ( value == this.dayDisplayStyle )
					return;

				if ( !Enum.IsDefined( typeof( DayDisplayStyle ), value ) )
					throw new ArgumentException();

				this.dayDisplayStyle = value;

				this.InvalidateCalendarControlUIElement();

				this.NotifyPropChange( PropertyIds.DayDisplayStyle );
			}
		}
		#endregion //DayDisplayStyle

		#region MonthHeadersVisible

		/// <summary>
		/// Gets or sets whether the month headers are displayed.
		/// </summary>
		public bool MonthHeadersVisible
		{
			get
			{
				return this.monthHeadersVisible;
			}
			set
			{
				if ( value == this.monthHeadersVisible )
					return;

				this.monthHeadersVisible = value;

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange( PropertyIds.MonthHeaderVisible );
			}
		}
		#endregion //MonthHeadersVisible

		#region PlaceHoldersVisible

		/// <summary>
		/// Gets or sets a flag which controls whether place holders are rendered.
		/// </summary>
		public bool PlaceHoldersVisible
		{
			get
			{
				return this.placeHoldersVisible;
			}
			set
			{
				if ( this.placeHoldersVisible == value )
					return;

				this.placeHoldersVisible = value;

				this.DirtyCalendarElements();

				this.NotifyPropChange( PropertyIds.PlaceHoldersVisible );
			}
		}
		#endregion
	
		#region ScrollButtonsVisible

		/// <summary>
		/// The value of this property dictates whether buttons are displayed to scroll calendar by month and year when appropriate.
		/// </summary>
		[Obsolete("This property is obsolete and will be removed in a future version of the control; use the 'MonthScrollButtonsVisible' and 'YearScrollButtonsVisible' properties instead.", false)]
		public bool ScrollButtonsVisible
		{
			get { return this.ScrollButtonsVisibleHelper; }
			set { this.ScrollButtonsVisibleHelper = value; }
		}

		internal bool ScrollButtonsVisibleHelper
		{
			get { return this.scrollButtonsVisible; }
			set 
			{ 
				if ( this.scrollButtonsVisible == value )
					return;

				this.scrollButtonsVisible = value;

				// Elements are dirtied before metrics change, so the rebuilt elements take on the
				// new button visibility.
				this.DirtyCalendarElements();

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange( PropertyIds.ScrollButtonsVisible ); 
			}
		}

		internal bool ScrollButtonsVisibleResolved
		{
			get
			{
				// The control shows scroll buttons when either the month buttons or the year
				// buttons resolve to visible.
				if ( !this.MonthScrollButtonsVisibleResolved )
					return this.YearScrollButtonsVisibleResolved;

				return true;
			}
		}
		#endregion
		
		#region TrailingDaysVisible

		/// <summary>
		/// Gets or sets a flag which controls whether trailing days are visible.
		/// </summary>
		public bool TrailingDaysVisible
		{
			get
			{
				return this.trailingDaysVisible;
			}
			set
			{
				if ( this.trailingDaysVisible == value )
					return;

				this.trailingDaysVisible = value;

				this.MetricsChanged();
				// Showing or hiding trailing days changes which weeks each month covers, so the
				// visible month collection is rebuilt.
				this.VisibleMonths.Reset();

				this.DirtyCalendarElements();

				this.NotifyPropChange( PropertyIds.TrailingDaysVisible );
			}
		}
		#endregion	

		#region WeekNumbersVisible

		/// <summary>
		/// Gets or sets a boolean value that indicates whether to display WeekNumbers.
		/// </summary>
		/// <value><b>true</b> if the week numbers should be displayed adjacent to the month, otherwise <b>false</b>.</value>
		public bool WeekNumbersVisible
		{
			get
			{
				return weekNumbersVisible;
			}

			set 
			{
				if ( value == weekNumbersVisible )
					return;

				weekNumbersVisible = value;

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange( PropertyIds.WeekNumbersVisible );
			}
		}
        #endregion //WeekNumbersVisible

		#region MinimumDaySize

		/// <summary>
		/// Gets or sets the minimum size of each day element in the calendar.
		/// </summary>
		public Size MinimumDaySize 
		{
			get
			{
				return minimumDaySize;
			}
		
			set 
			{
				// Ensure we do not reset the prop and hence notify it
				if ( minimumDaySize != value )
				{
					// Zero is allowed for either side; only negative values are rejected.
					if ( value.Width < 0 || value.Height < 0 )
						throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_87");

					minimumDaySize = value;

					// Signal everything to recalculate
					this.MetricsChanged();
					this.AdjustSizeIfPossible();

					this.NotifyPropChange(PropertyIds.MinimumDaySize);
				}
			}
		}
        #endregion //MinimumDaySize

		#region MonthDimensions

		/// <summary>
		/// Gets or sets the dimensions of the month in cells.
		/// </summary>
		public Size MonthDimensions 
		{
			get
			{
				return monthDimensions;
			}
			set 
			{
				// Ensure we do not reset the prop and hence notify it
				if ( monthDimensions != value )
				{
					// Each dimension must be at least 1, because a month grid with no rows or
					// columns cannot be laid out.
					if ( value.Width < 1 || value.Height < 1 )
						throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_88");

					monthDimensions = value;

					// Only SizeToCalendar and UseMonthDimensions depend on these dimensions. In
					// other modes the value is stored and reported but nothing is re-laid out.
					if ( this.resizeMode == ResizeMode.SizeToCalendar )
					{
						// Signal everything to recalculate
						this.MetricsChanged();
						this.AdjustSizeIfPossible();
					}
					else if ( this.resizeMode == ResizeMode.UseMonthDimensions )
					{
						// Signal everything to recalculate
						this.MetricsChanged();
						// Update the visiblemonthscollection to reflect new dimensionality
						this.VisibleMonths.Reset();
						this.DirtyCalendarElements();
					}

					this.NotifyPropChange(PropertyIds.MonthDimensions);
				}
			}
		}

		/// <summary>
		/// Returns the resolved month dimensions.
		/// </summary>
		public Size MonthDimensionsResolved
		{
			get
			{
				if ( this.CalendarResizeMode == ResizeMode.UseMonthDimensions )
					return this.monthDimensions;
				else
				{
					int columns = this.MonthSizeInfo.MaxMonthColumns;
					int rows = this.MonthSizeInfo.MaxMonthRows;

					// If either count is zero, both are reported as zero so that callers never see
					// a half-empty grid such as 3x0.
					if ( columns == 0 || rows == 0 )
						return new Size(0,0);
					else
						return new Size( columns, rows );
				}
			}
		}
		#endregion
		
		#region MonthHeaderCaptionStyle
		/// <summary>
		/// Gets/sets a value which dictates whether months should be displayed via abbreviated names, full names, or
		/// as a numeric representation of a month in a year.
		/// </summary>
		public MonthHeaderCaptionStyle MonthHeaderCaptionStyle
		{
			get 
			{
				return monthHeaderCaptionStyle;
			}

			set
			{
				if ( value == monthHeaderCaptionStyle )
					return;
				
				if ( !Enum.IsDefined( typeof( MonthHeaderCaptionStyle ), value ) )
					throw new ArgumentException();

				monthHeaderCaptionStyle = value;
					
				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange( PropertyIds.MonthHeaderCaptionStyle );
			}
		}
		#endregion

		#region MonthHeaderPadding

		/// <summary>
		/// Gets or sets the padding around the month header text.
		/// </summary>
		public Size MonthHeaderPadding 
		{ 
			get
			{
				return this.monthHeaderPadding;
			}
			set 
			{
				// Ensure we do not reset the prop and hence notify it
				if ( value != this.monthHeaderPadding )
				{
					// Both components may go down to -1, so -1 is accepted where negatives
					// elsewhere are not.
					if ( value.Width < -1 || value.Height < -1 )
						throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_89");

					this.monthHeaderPadding = value;

					// Signal everything to recalculate
					this.MetricsChanged();
					this.AdjustSizeIfPossible();

					this.NotifyPropChange(PropertyIds.MonthHeaderPadding);
				}
			}
		}

		public Size MonthHeaderPaddingResolved
		{
			get
			{
				return this.MonthSizeInfo.MonthHeaderPadding;
			}
		}
		#endregion

		#region MonthOrientation
		/// <summary>
		/// Gets or sets a value which indicates how the months are arranged.
		/// </summary>
		public MonthOrientation MonthOrientation
		{
			get
			{
				return this.monthOrientation;
			}
			set 
			{
				if ( value == this.monthOrientation)
					return;

				if ( ! Enum.IsDefined( typeof( MonthOrientation ), value ) )
					throw new ArgumentException();

				this.monthOrientation = value;

				this.DirtyCalendarElements();

				this.NotifyPropChange( PropertyIds.MonthOrientation );
			}
		}
		#endregion

		#region MonthPopupAppearance

		/// <summary>
		/// Returns the appearance information used to displayed the appearance month drop down
		/// (used to change the month shown on the control).
		/// </summary>
		public MonoAppearanceBase MonthPopupAppearance
		{
			get
			{
				if (this.monthPopupAppearance == null)
				{
					this.monthPopupAppearance = new MonoAppearanceHolder();
					this.monthPopupAppearance.SubObjectPropChanged +=
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				// The holder's collection is refreshed on every read so that a named appearance
				// resolves against the current Appearances collection.
				this.monthPopupAppearance.Collection = this.Appearances;
				return this.monthPopupAppearance.Appearance;
			}
			set
			{
				// we don't have to do anything if we are getting the same object
				if ( this.monthPopupAppearance != null )
				{
					// The early return applies only when an appearance is already set and the same
					// object is assigned again; otherwise the value is stored and listeners are
					// notified.
					if ( this.monthPopupAppearance.HasAppearance )
					{
						if ( value == this.monthPopupAppearance.Appearance )
							return;
					}
				}

				if (this.monthPopupAppearance == null)
				{
					this.monthPopupAppearance = new MonoAppearanceHolder();
					this.monthPopupAppearance.SubObjectPropChanged +=
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.monthPopupAppearance.Collection = this.Appearances;
				this.monthPopupAppearance.Appearance = value;
				this.NotifyPropChange( PropertyIds.MonthPopupAppearance );
			}
		}

		/// <summary>
		/// Returns true if an appearance has been set for the appearance month drop down.
		/// </summary>
		public bool HasMonthPopupAppearance
		{
			get
			{
				if (this.monthPopupAppearance != null)
					return this.monthPopupAppearance.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Returns the collection-resolved root appearance for the month popup.
		/// </summary>
		protected MonoAppearanceBase MonthPopupRootAppearance
		{
			get
			{
				if ( this.HasMonthPopupAppearance )
					return this.monthPopupAppearance.RootAppearance;

				return null;
			}
		}
		#endregion

		#region MonthPadding

		/// <summary>
		/// Gets or sets the padding around the a month within the calendar.
		/// </summary>
		public Size  MonthPadding 
		{ 
			get
			{
				return this.monthPadding;
			}
			set 
			{
				// Ensure we do not reset the prop and hence notify it
				if ( value != this.monthPadding )
				{
					if ( value.Width < 0 || value.Height < 0 )
						throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_87");

					this.monthPadding = value;

					// Signal everything to recalculate
					this.MetricsChanged();
					this.AdjustSizeIfPossible();

					this.NotifyPropChange(PropertyIds.MonthPadding);
				}
			}
		}
		#endregion

		#region OverrideFontSettings

		/// <summary>
		/// Gets or sets a value which determines whether the calendar overrides the font settings of its elements.
		/// </summary>
		public bool OverrideFontSettings 
		{
			get
			{
				return this.overrideFontSettings;
			}
			set
			{
				if ( value == this.overrideFontSettings )
					return;

				this.overrideFontSettings = value;

				this.InvalidateCalendarControlUIElement();

				this.NotifyPropChange( PropertyIds.OverrideFontSettings );
			}
		}
		#endregion

		#region ScrollButtonAppearance
		/// <summary>
		/// Returns/sets the appearance object used to display the scroll buttons
		/// </summary>
		public MonoAppearanceBase ScrollButtonAppearance
		{
			get
			{
				if (this.scrollButtonAppearance == null)
				{
					this.scrollButtonAppearance = new MonoAppearanceHolder();
					this.scrollButtonAppearance.SubObjectPropChanged += 
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.scrollButtonAppearance.Collection = this.Appearances;
				return this.scrollButtonAppearance.Appearance;
			}

			set
			{
				// we don't have to do anything if we are getting the same object
				if ( this.scrollButtonAppearance != null )
				{
					if ( this.scrollButtonAppearance.HasAppearance )
					{
						if ( value == this.scrollButtonAppearance.Appearance )
							return;
					}
				}

				if (this.scrollButtonAppearance == null)
				{
					this.scrollButtonAppearance = new MonoAppearanceHolder();
					this.scrollButtonAppearance.SubObjectPropChanged += 
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.scrollButtonAppearance.Collection = this.Appearances;
				this.scrollButtonAppearance.Appearance = value;

				this.InvalidateCalendarControlUIElement();

				this.NotifyPropChange(PropertyIds.ScrollButtonAppearance);
			}
        
		}

		/// <summary>
		/// Returns true if an appearance has been set for the scroll buttons.
		/// </summary>
		public bool HasScrollButtonAppearance
		{
			get
			{
				if (this.scrollButtonAppearance != null)
					return this.scrollButtonAppearance.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Returns the collection-resolved root appearance for the scroll buttons.
		/// </summary>
		protected MonoAppearanceBase ScrollButtonRootAppearance
		{
			get
			{
				if ( this.HasScrollButtonAppearance )
					return this.scrollButtonAppearance.RootAppearance;

				return null;
			}
		}
		#endregion  //ScrollButtonAppearance

		#region ScrollChange
		/// <summary>
		/// Returns/sets a value indicating how many months the scrollbars will move per click.
		/// </summary>
		public int ScrollChange
		{
			get
			{
				return this.scrollChange;
			}
			set
			{
				if ( value == this.scrollChange)
					return;

				// Zero is accepted, so a scroll step of zero months can be stored.
				if ( value < 0 )
					throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_90");

				this.scrollChange = value;

				this.NotifyPropChange(PropertyIds.ScrollChange);
			}
		}
		#endregion

		#region TipStyle
		/// <summary>
		/// Property used to access a value controlling how (if at all) the day ToolTip is displayed
		/// </summary>
		public TipStyleDay TipStyle
		{
			get
			{
				return this.tipStyle;
			}
			set
			{
                // If the tooltip style has not changed then exit.
				if ( value == this.tipStyle )
					return;

				// Certify that the TipStyle enum has the desired incoming value
				if (!Enum.IsDefined(typeof(TipStyleDay), value))
					throw new ArgumentException();

                // Set the incoming TipStyle
				this.tipStyle = value;

				// Hide days tooltip
				this.HideDayToolTip();

				this.NotifyPropChange( PropertyIds.TipStyle );
			}
		}
		#endregion

		#region UseAlternateMonthAppearances

		/// <summary>
		/// Gets or sets a value which indicates whether alternate appearances should be used.
		/// </summary>
		public bool UseAlternateMonthAppearances 
		{ 
			get
			{
				return this.useAlternateMonthAppearances;
			} 
			set
			{
				if ( value == this.useAlternateMonthAppearances)
					return;

				this.useAlternateMonthAppearances = value;

				this.InvalidateCalendarControlUIElement();

				this.NotifyPropChange(PropertyIds.UseAlternateMonthAppearances);
			}
		}
		#endregion //UseAlternateMonthAppearances

		#region FirstMonth
		public Month FirstMonth
		{
			get { return this.firstMonth; }
			set { this.firstMonth = value; }
		}
		#endregion // FirstMonth

		#region VisibleMonths

		/// <summary>
		/// Returns a reference to the collection of VisibleMonths
		/// </summary>
		public Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonths VisibleMonths
		{
			get 
			{ 
				if ( this.visibleMonths == null )
					this.visibleMonths = new Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti.VisibleMonths( this );
		
				return this.visibleMonths;
			}
		}
		#endregion // VisibleMonths

		#region ButtonStyle

		/// <summary>
		/// The value of this property dictates how buttons in this view are displayed.
		/// </summary>
		public MonoUIElementButtonStyle ButtonStyle
		{
			get { return this.buttonStyle; }
			set
			{
				if ( this.buttonStyle == value )
					return;

				this.buttonStyle = value;
				this.ButtonStyleChanged();
				this.NotifyPropChange( PropertyIds.ButtonStyle );
			}
		}

		protected virtual void ButtonStyleChanged()
		{
			this.MetricsChanged();
			this.AdjustSizeIfPossible();
		}
		#endregion

		#region FilteredByOwnerKeys

		/// <summary>
		/// controls which owners will have their data displayed within this view
		/// </summary>
		public string[] FilteredByOwnerKeys
		{
			get 
			{
				// A copy is returned, so callers cannot change the filter without going through
				// the setter.
				if ( this.filterByOwnerKeys == null )
					return null;
				else
					return (string[])this.filterByOwnerKeys.Clone();
			}
			set
			{
				// Assigning the same array instance is ignored. Assigning a different array with
				// equal contents still replaces the filter and may trigger a redraw.
				if ( object.ReferenceEquals(value, this.filterByOwnerKeys))
					return;

				bool wasFiltered = this.filterByOwnerKeys != null && this.filterByOwnerKeys.Length > 0;

				if ( value == null )
				{
					this.filterByOwnerKeys = null;
				}
				else
				{
					// Every key is checked before anything is stored, so a rejected array leaves
					// the previous filter unchanged.
					foreach(string key in value)
						if (key == null)
							throw new ArgumentNullException();
					
					// The array is copied, so later changes to the caller's array do not alter the
					// filter behind the control's back.
					this.filterByOwnerKeys = (string[])value.Clone();
				}
				// Notify of the data change so that calendar can reflect the change
				if ( wasFiltered )
					this.DirtyCalendarElements();
				else
					this.DirtyFilterByOwners();
			}
		}

		internal Owner[] FilteredByOwners
		{
			get
			{
				return new Owner[0];
			}
		}

		#endregion //FilteredByOwnerKeys

		#region MonthScrollButtonAppearance

		/// <summary>
		/// Returns the appearance information used to display the month scroll buttons.
		/// </summary>
		public MonoAppearanceBase MonthScrollButtonAppearance
		{
			get
			{
				if (this.monthScrollButtonAppearance == null)
				{
					this.monthScrollButtonAppearance = new MonoAppearanceHolder();
					this.monthScrollButtonAppearance.SubObjectPropChanged +=
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.monthScrollButtonAppearance.Collection = this.Appearances;
				return this.monthScrollButtonAppearance.Appearance;
			}
			set
			{
				// we don't have to do anything if we are getting the same object
				if ( this.monthScrollButtonAppearance != null )
				{
					if ( this.monthScrollButtonAppearance.HasAppearance )
					{
						if ( value == this.monthScrollButtonAppearance.Appearance )
							return;
					}
				}

				if (this.monthScrollButtonAppearance == null)
				{
					this.monthScrollButtonAppearance = new MonoAppearanceHolder();
					this.monthScrollButtonAppearance.SubObjectPropChanged +=
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.monthScrollButtonAppearance.Collection = this.Appearances;
				this.monthScrollButtonAppearance.Appearance = value;

				this.InvalidateCalendarControlUIElement();

				this.NotifyPropChange(PropertyIds.MonthScrollButtonAppearance);
			}
		}

		/// <summary>
		/// Returns true if an appearance has been set for the month scroll buttons.
		/// </summary>
		public bool HasMonthScrollButtonAppearance
		{
			get
			{
				if (this.monthScrollButtonAppearance != null)
					return this.monthScrollButtonAppearance.HasAppearance;

				return false;
			}
		}
		#endregion // MonthScrollButtonAppearance

		#region MonthScrollButtonsVisible

		/// <summary>
		/// Controls whether the buttons optionally placed to the right and left of the MonthPopup caption button
		/// are visible
		/// </summary>
		public MonoDefaultableBoolean MonthScrollButtonsVisible
		{
			get
			{
				return this.monthScrollButtonsVisible;
			}
			set
			{
				if (value.Equals(this.monthScrollButtonsVisible))
					return;

				this.monthScrollButtonsVisible = value;

				this.DirtyCalendarElements();

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange(PropertyIds.MonthScrollButtonsVisible);
			}
		}

		public bool MonthScrollButtonsVisibleResolved
		{
			get
			{
				// Default defers to the general ScrollButtonsVisible setting, so month buttons
				// follow it unless explicitly set to True or False.
				switch (this.MonthScrollButtonsVisible)
				{
					case MonoDefaultableBoolean.Default:
						return this.ScrollButtonsVisibleHelper;

					case MonoDefaultableBoolean.True:
						return true;

				}

				return false;
			}
		}

		#endregion

		#region MonthScrollChange

		/// <summary>
		/// Returns/sets a value indicating how many months the month scroll buttons will move per click.
		/// </summary>
		public int MonthScrollChange
		{
			get
			{
				return this.monthScrollChange;
			}
			set
			{
				if ( value == this.monthScrollChange)
					return;

				if ( value < 0 )
					throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_90");

				this.monthScrollChange = value;

				this.NotifyPropChange(PropertyIds.MonthScrollChange);
			}
		}

		public int MonthScrollChangeResolved
		{
			get
			{
				return 0;
			}
		}
		#endregion // MonthScrollChange

		#region YearScrollButtonAppearance

		/// <summary>
		/// Returns the appearance information used to display the year scroll buttons.
		/// </summary>
		public MonoAppearanceBase YearScrollButtonAppearance
		{
			get
			{
				if (this.yearScrollButtonAppearance == null)
				{
					this.yearScrollButtonAppearance = new MonoAppearanceHolder();
					this.yearScrollButtonAppearance.SubObjectPropChanged +=
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.yearScrollButtonAppearance.Collection = this.Appearances;
				return this.yearScrollButtonAppearance.Appearance;
			}
			set
			{
				// we don't have to do anything if we are getting the same object
				if ( this.yearScrollButtonAppearance != null )
				{
					if ( this.yearScrollButtonAppearance.HasAppearance )
					{
						if ( value == this.yearScrollButtonAppearance.Appearance )
							return;
					}
				}

				if (this.yearScrollButtonAppearance == null)
				{
					this.yearScrollButtonAppearance = new MonoAppearanceHolder();
					this.yearScrollButtonAppearance.SubObjectPropChanged +=
						new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.yearScrollButtonAppearance.Collection = this.Appearances;
				this.yearScrollButtonAppearance.Appearance = value;

				this.InvalidateCalendarControlUIElement();

				this.NotifyPropChange(PropertyIds.YearScrollButtonAppearance);
			}
		}

		/// <summary>
		/// Returns true if an appearance has been set for the year scroll buttons.
		/// </summary>
		public bool HasYearScrollButtonAppearance
		{
			get
			{
				if (this.yearScrollButtonAppearance != null)
					return this.yearScrollButtonAppearance.HasAppearance;

				return false;
			}
		}
		#endregion // YearScrollButtonAppearance

		#region YearScrollButtonsVisible

		/// <summary>
		/// Controls whether the year scroll buttons are visible
		/// </summary>
		public MonoDefaultableBoolean YearScrollButtonsVisible
		{
			get
			{
				return this.yearScrollButtonsVisible;
			}
			set
			{
				if (value.Equals(this.yearScrollButtonsVisible))
					return;

				this.yearScrollButtonsVisible = value;

				this.DirtyCalendarElements();

				this.MetricsChanged();
				this.AdjustSizeIfPossible();

				this.NotifyPropChange(PropertyIds.YearScrollButtonsVisible);
			}
		}

		public bool YearScrollButtonsVisibleResolved
		{
			get
			{
				// The general ScrollButtonsVisible switch overrides everything: when it is off,
				// year buttons are hidden even if set to True.
				if (!this.ScrollButtonsVisibleHelper)
					return false;

				switch (this.YearScrollButtonsVisible)
				{
					// Unlike the month buttons, year buttons stay hidden under Default, so they
					// appear only when explicitly set to True.
					case MonoDefaultableBoolean.Default:
						return false;

					case MonoDefaultableBoolean.True:
						return true;
				}

				return false;
			}
		}

		#endregion

		#region YearScrollChange

		/// <summary>
		/// Returns/sets a value indicating how many years the scrollbars will move per click.
		/// </summary>
		public int YearScrollChange
		{
			get
			{
				return this.yearScrollChange;
			}
			set
			{
				if ( value == this.yearScrollChange)
					return;

				if ( value < 0 )
					throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_90");

				this.yearScrollChange = value;

				this.NotifyPropChange(PropertyIds.YearScrollChange);
			}
		}

		public int YearScrollChangeResolved
		{
			get
			{
				return 0;
			}
		}
		#endregion // YearScrollChange

		#region BackColor
		/// <summary>
		/// Returns/sets the background color of the control.
		/// </summary>
		public override Color BackColor 
		{ 
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
			}
		}
		#endregion

		#region BackgroundImage
		/// <summary>
		/// Returns/sets the background image of the control.
		/// </summary>
		public override Image BackgroundImage 
		{
			get { return base.BackgroundImage; } 
			set 
			{ 
				base.BackgroundImage = value;
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// Returns/sets the font of the control.
		/// </summary>
		public override Font Font 
		{ 
			get { return base.Font; }
			set
			{
				base.Font = value;
			}
		}
		#endregion

		#region ForeColor
		/// <summary>
		/// Returns/sets the foreground color of the control.
		/// </summary>
		public override Color ForeColor 
		{ 
			get { return base.ForeColor; }
			set
			{
				base.ForeColor = value;
			}
		}
		#endregion

		#region Cursor

		/// <summary>
		/// Gets or sets the <see cref="MonoCursor"/> that is displayed when the mouse pointer is over the control.
		/// </summary>
		public override MonoCursor Cursor	
		{
			get { return base.Cursor; }
			set 
			{
				base.Cursor = value;
			}
		}
		#endregion

		#endregion //Instance Properties
	}
}
