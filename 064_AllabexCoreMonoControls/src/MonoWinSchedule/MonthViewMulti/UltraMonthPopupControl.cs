// System
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti
{
    /// <summary>
    /// Popup control used to display months when the SyreTrathPopupStyle on the SyreTrathViewMulti
    /// control is set to Months.
    /// </summary>
    [ToolboxItem( false )]
    public class UltraMonthPopupControl : MonoControlBase,
																		  IUIElementTextProvider,
																		  IMonoUIElementProvider
	{
		#region Obsolete overrides

		// The popup has no control element.
		// 
		protected override object ControlUIElement
		{
			// The popup has no control element of its own, so this is always null.
			get
			{
				return null;
			}
		}

		#endregion // Obsolete overrides

		/// <summary>
		/// An owning control is required; a null owner throws ArgumentNullException.
		/// </summary>
		internal UltraMonthPopupControl( SyreTrathViewMultiBase owningControl )
		{
			if ( null == owningControl )
				throw new ArgumentNullException( );

			this.monthViewMulti = owningControl;

		}

		/// <summary>
		/// Handle mouse up and close the popup.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp( MonoMouseEventArgs e )
		{
			// Any mouse-up inside the popup closes it, whichever item it lands on.
			this.ClosePopup( );
		}

		#region Methods

		/// <summary>
		/// The index is an offset in months from firstVisibleMonth. If the target month falls
		/// outside the allowed range, this returns null instead of a Month. For example, with
		/// firstVisibleMonth in June, index 2 gives August, unless August is past lastAllowedMonth.
		/// </summary>
		private Month GetMonthFromIndex( int index )
		{
			DateTime monthDate = GetMonthDateFromIndex( index );

			//Check for dates less than MinDate or greater than MaxDate.  
			if ( IsBeforeFirst( monthDate ) || IsAfterLast( monthDate ) )
				return null;

			return this.MonthViewMulti.CalendarInfo.GetMonth( this.monthViewMulti.AddMonths( this.firstVisibleMonth.Month, this.firstVisibleMonth.Year, index ) );
		}

		private DateTime GetMonthDateFromIndex( int index )
		{
			return this.firstVisibleMonth.AddMonths( index );
		}

		/// <summary>
		/// Returns true if the passed in date is less than the FirstAllowedMonth property.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		private bool IsBeforeFirst( DateTime date )
		{
			// Only the year and month are compared; the day is ignored. Any day inside the first
			// allowed month therefore counts as allowed.
			if ( date.Year < this.firstAllowedMonth.Year )
				return true;
			else if ( date.Year == this.firstAllowedMonth.Year )
				return date.Month < this.firstAllowedMonth.Month;

			return false;
		}

		/// <summary>
		/// Returns true if the passed in date is greater than the LastAllowedMonth property.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		private bool IsAfterLast( DateTime date )
		{
			// Mirrors IsBeforeFirst: year first, then month, and the day is ignored.
			if ( date.Year > this.lastAllowedMonth.Year )
				return true;
			else if ( date.Year == this.lastAllowedMonth.Year )
				return date.Month > this.lastAllowedMonth.Month;

			return false;
		}

		private void ResolveMonthPopupItemAppearance( ref MonoAppearanceData appearance,
			ref MonoAppearancePropFlags requestedProps, bool selected, bool enabled )
		{
		}

		#endregion // Methods

		#region Public Methods
		/// <summary>
		/// Returns the size of a single item in the popup.
		/// </summary>
		/// <returns></returns>
		internal Size GetItemSize( )
		{
            return Size.Empty;
		}

		#endregion // Public Methods

		#region ShowPopup

		public void Initialize( VisibleMonth visibleMonth )
		{
            MonoCalendarInfo calendarInfo = this.MonthViewMulti.CalendarInfo;

			// Clear the selected month.
			//
			this.selectedMonth = null;

			// Remember the clicked on month's index.
			//
			this.OriginalVisibleMonthIndex = visibleMonth.Index;

            // Set the calendar's min and max dates.
            //
			this.minDate = calendarInfo.MinDate;
			// The day is forced to 1 so the clamping below compares whole months against the min
			// and max dates.
			DateTime visibleDate = new DateTime( visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, 1 ); 

			
			//Run this for each possible visible month
			//since we should be able to slide the visible dates to the mindate, 
			//regardless if the current visible page is in the middle of the month view.
			int innerSpaces = this.monthViewMulti.VisibleMonths.Count - 1 - this.OriginalVisibleMonthIndex;
			this.maxDate = calendarInfo.MaxDate.AddMonths( -innerSpaces );

			//Make sure that a max date means
			//the date has to be greater than the first visible month - i.e. it should not be possible
			//to scroll way back.
			if ( this.maxDate < visibleDate)
				this.maxDate = visibleDate;

			// MinDate is moved forward by the clicked index, so the months shown before it in the
			// grid stay at or after the calendar's MinDate. With index 2, the earliest choice is
			// the MinDate month plus 2.
			this.minDate = calendarInfo.MinDate.AddMonths( this.OriginalVisibleMonthIndex );

			//Want to make sure that the MinDate is never greater than the first visible date since that
			//wouldn't make any sense. (The menu would be empty anyway.)
			if (this.minDate > visibleDate)
				this.minDate = visibleDate;

            
			// Both bounds are truncated to the first of the month, so IsBeforeFirst and
			// IsAfterLast work on whole months.
			this.firstAllowedMonth = new DateTime( this.minDate.Year, this.minDate.Month, 1 );
			this.lastAllowedMonth = new DateTime( this.maxDate.Year, this.maxDate.Month, 1 );

			// Set the starting point of the visible range of months.  
			//
			this.firstVisibleMonth = this.monthViewMulti.AddMonths( visibleMonth.Month.MonthNumber, visibleMonth.Month.Year.YearNumber, -3 );
            
			// The drawing, creation and cursor filters and the alpha blend mode are copied from
			// the owning control, so the popup renders the same way it does.
			this.DrawFilter = this.monthViewMulti.DrawFilter;
			this.CreationFilter = this.monthViewMulti.CreationFilter;
			this.CursorFilter = this.monthViewMulti.CursorFilter;
            this.AlphaBlendMode = this.monthViewMulti.AlphaBlendMode;
		}

		public void ClosePopup( )
		{
		}

		public void ShowPopup( )
		{			
		}

		#endregion //ShowPopup

		#region GetRequiredSize

		/// <summary>
		/// The size is one item wide and ItemCount items tall, plus the border. For example, a
		/// 80x20 item gives 80x140 before the border width is added.
		/// </summary>
		public Size GetRequiredSize( )
		{
			Size itemSize = this.GetItemSize();

            Size requiredSize = new Size( itemSize.Width,
                                          itemSize.Height * this.ItemCount );

            Size borderSize = this.monthViewMulti.MonthSizeInfo.BorderWidth( this.MonthViewMulti.BorderStyleMonthPopupResolved, false );

            return new Size( requiredSize.Width + borderSize.Width,
                             requiredSize.Height + borderSize.Height );
		}

		#endregion //GetRequiredSize

        #region IMonoUIElementProvider Members

        MonoUIElementBorderStyle IMonoUIElementProvider.GetBorderStyle( MonoUIElement element )
        {
            return MonoUIElementBorderStyle.None;
        }
        
        MonoBorder3DSide IMonoUIElementProvider.GetBorderSides( MonoUIElement element )
        {
            return MonoBorder3DSide.None;
        }

        MonoCursor IMonoUIElementProvider.GetCursor( MonoUIElement element )
        {
            return MonoCursors.Default;
        }

        void IMonoUIElementProvider.InitElementAppearance( MonoUIElement element,
            ref MonoAppearanceData appearance,
            ref MonoAppearancePropFlags requestedProps )
        {
        }


        #endregion // IMonoUIElementProvider Members

		#region IUIElementTextProvider Members

		string IUIElementTextProvider.GetText( DependentTextUIElement element )
		{
			return string.Empty;
		}

		/// <summary>
		/// Returns true if the text for the specified element is multi-line.
		/// </summary>
		/// <param name="element"></param>
		/// <returns>True to wrap text in the provided element.</returns>
		public bool IsMultiLine( DependentTextUIElement element )
		{
			return false;
		}

		bool IUIElementTextProvider.WrapText( DependentTextUIElement element )
		{
			return this.IsMultiLine( element );
		}

		void IUIElementTextProvider.GetTextPadding( DependentTextUIElement element, ref Size padding )
		{
		    // Only the horizontal padding is set, to 5; the height padding keeps whatever the
		    // caller passed in.
		    padding.Width = 5;
		}

		void IUIElementTextProvider.AdjustTextDisplayRect( DependentTextUIElement element, ref Rectangle displayRect )
		{	    
		}

		bool IUIElementTextProvider.IsVertical( DependentTextUIElement element )
		{
			return false;
		}
		
		// Don't display any hot key prefixes at all.
		HotkeyPrefix IUIElementTextProvider.HotkeyPrefix( DependentTextUIElement element )
		{
			return HotkeyPrefix.None;
		}

		#endregion // IUIElementTextProvider Members

		#region Private Vars

		private SyreTrathViewMultiBase monthViewMulti;

		private DateTime minDate;
		private DateTime maxDate;

		/// <summary>
		/// These defaults allow every month until Initialize narrows the range.
		/// </summary>
		private DateTime	firstAllowedMonth = DateTime.MinValue;
		private DateTime	lastAllowedMonth = DateTime.MaxValue;
        private DateTime	firstVisibleMonth = DateTime.Today;
		
		private Month selectedMonth;
        
		private int originalVisibleMonthIndex;
		#endregion // Private Vars

		#region Properties
		public Month SelectedMonth
		{
			get
			{
			    return this.selectedMonth;
			}
		}

		public DateTime MinDate
		{
			get
			{
			    return this.minDate;
			}
		}

		public DateTime MaxDate
		{
			get
			{
			    return this.maxDate;
			}
		}

		/// <summary>
		/// Returns null when there is no owning control or calendar info to build the Month from.
		/// </summary>
		public Month FirstAllowedMonth
		{
			get
			{
				if ( this.monthViewMulti == null || this.monthViewMulti.CalendarInfo == null )
					return null;

				return this.monthViewMulti.CalendarInfo.GetMonth( this.firstAllowedMonth.Month, this.firstAllowedMonth.Year );
			}
		}

		public Month LastAllowedMonth
		{
			get
			{
				if ( this.monthViewMulti == null || this.monthViewMulti.CalendarInfo == null )
					return null;

				return this.monthViewMulti.CalendarInfo.GetMonth( this.lastAllowedMonth.Month, this.lastAllowedMonth.Year );
			}
		}

		/// <summary>
		/// The item count is fixed at 7, which matches the -3 offset used in Initialize.
		/// </summary>
		public int ItemCount
		{
			get
			{
				return 7;
			}
		}

		public int OriginalVisibleMonthIndex
		{
			get
			{
			    return this.originalVisibleMonthIndex;
			}
			private set
			{
			    this.originalVisibleMonthIndex = value;
			}
		}

		public SyreTrathViewMultiBase MonthViewMulti
		{
			get
			{
			    return this.monthViewMulti;
			}
		}
		#endregion // Properties

	}
}
