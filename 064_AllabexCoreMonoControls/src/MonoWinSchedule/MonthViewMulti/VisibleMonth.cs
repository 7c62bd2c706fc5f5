namespace Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti
{
    using System;
    using System.Security.Permissions;
    using Allabex.Core.MonoControls.MonoWinSchedule;
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// One month row shown in the multi-month view. It holds the Month, its position in the view,
    /// and whether it is drawn with the alternate-month appearance.
    /// </summary>
    public class VisibleMonth : SubObjectBase
    {
        #region Private Variables

        private Month month = null;
        private SyreTrathViewMultiBase owningControl;
        private Week[] weeks;
        private bool isAlternateMonth;
        /// <summary>
        /// The value -1 is only a field default. Both the constructor and Reset overwrite it before
        /// the object can be used.
        /// </summary>
        private int index = -1;

        #endregion //Private Variables
            
        #region Constructor

        /// <summary>
        /// A null month is rejected because CheckIfIsAlternateMonth and Contains read from it.
        /// owningControl is stored without a null check.
        /// </summary>
        internal VisibleMonth(Month month, int index, SyreTrathViewMultiBase owningControl)
        {
            if (month == null)
                throw new System.ArgumentNullException();

            this.month = month;

            this.index = index;
            this.owningControl = owningControl;

            // The alternate flag is computed once from today's date and is not recomputed later.
            // If the current month changes while the view is open, the flag stays stale until
            // Reset is called.
            this.isAlternateMonth = this.CheckIfIsAlternateMonth();
        }

        #endregion // Constructor

        #region Init

        /// <summary>
        /// Initialize the index of the VisibleMonth.
        /// </summary>
        internal void Reset(Month month, int index)
        {
            // Reset lets the object be reused for another month. The cached weeks are cleared so
            // the Weeks getter rebuilds them for the new month.
            if (month == null)
                throw new ArgumentNullException();

            this.index = index;
            this.weeks = null;
            this.month = month;

            this.isAlternateMonth = this.CheckIfIsAlternateMonth();
        }

        #endregion // Init

        /// <summary>
        /// Returns the month being displayed
        /// </summary>
        public Month Month
        {
            get
            {
                return this.month;
            }
        }

        #region Row

		/// <summary>
		/// Returns the visible row index.
		/// </summary>
        public int Row
        {
            get
            {
                return this.index;
            }
        }

        #endregion // Row

        #region Col

		/// <summary>
		/// Returns zero as the columns index.
		/// </summary>
        public int Col
        {
            get
            {
                // There is always one column, so the position comes only from Row, which is the
                // same value as Index.
                return 0;
            }
        }

        #endregion // Col

        #region UIElement

        /// <summary>
        /// IGNORE_API_DOC
        /// Returns null
        /// </summary>
        /// <exclude />
        public object UIElement
        {
            get
            {
                return null;
            }
        }

        #endregion //UIElement	

        #region AccessibilityObject

        internal object AccessibilityObject
        {
            get
            {
                return null;
            }
        }

        #endregion // AccessibilityObject

        /// <summary>
        /// The index of the item within its associated collection.
        /// </summary>
        /// <remarks>WARNING! This property should only be used for items that are from a collection (Version 7.1 VisibleMonthsCollection)! This property may not give the index of the object within its collection if the object is not part of a collection.</remarks>
        public int Index
        {
            get
            {
                return this.index;
            }
        }

        #region Weeks

        /// <summary>
        /// IGNORE_API_DOC
        ///  Subobject that represents individual weeks within a month to be displayed in a month view.
        /// </summary>
        /// <exclude />
        public Week[] Weeks
        {
            get
            {
                // The weeks are created lazily and cached until Reset clears them.
                if (this.weeks == null)
                    this.weeks = this.GetWeeks();

                return this.weeks;	
            }
        }

        #endregion //Weeks
        
        #region ShowsTrailingDays

        /// <summary>
        /// Returns a boolean indicating whether days that are displayed in the adjacent month are displayed in this month.
        /// </summary>
        /// <remarks>
        /// <p class="body">The ShowTrailingDays and <see cref="ShowsLeadingDays"/> properties indicate whether or not days that would be displayed in the adjacent months should be displayed before (leading days) or after (trailing days) the other days in this month.</p>
        /// </remarks>
        public bool ShowsTrailingDays
        {
            get
            {
                return true;
            }
        }

        #endregion //ShowsTrailingDays
        
        #region ShowsLeadingDays

        /// <summary>
        /// Returns a boolean indicating whether days that are displayed in the adjacent month are displayed in this month.
        /// </summary>
        /// <remarks>
        /// <p class="body">The ShowTrailingDays and <see cref="ShowsTrailingDays"/> properties indicate whether or not days that would be displayed in the adjacent months should be displayed before (leading days) or after (trailing days) the other days in this month.</p>
        /// </remarks>
        public bool ShowsLeadingDays
        {
            get
            {
                return false;
            }
        }

        #endregion //ShowsLeadingDays

        #region HasDayOfWeekHeader

		/// <summary>
		/// Returns a boolean indicating whether the months in a month view show a header with the days of the week.
		/// </summary>
        public bool HasDayOfWeekHeader
        {
            get
            {
                return true;
            }
        }

        #endregion //HasDayOfWeekHeader

        #region IsAlternateMonth

        /// <summary>
        /// Returns a boolean indicating whether odd or even months are secondary month states.
        /// </summary>
        public bool IsAlternateMonth
        {
            get
            {
                return this.isAlternateMonth;
            }
        }

        #endregion // IsAlternateMonth

        #region Methods

            #region Private/Internal

        /// <summary>
        /// Called when the object has been disposed.
        /// </summary>
        protected override void OnDispose()
        {
            // Dropping the month makes Contains return false after disposal instead of reading a
            // released Month.
            this.month = null;

            base.OnDispose();

            // Finalization is suppressed because disposal has already run.
            GC.SuppressFinalize(this);
        }


        #region IsMonthAlternate

        /// <summary>
        /// Returns true if the month has alternate month appearance.
        /// </summary>
        /// <param name="month">1-based month number.</param>
        /// <returns>True if the month parity differs from that of the current month.</returns>
        public static bool IsMonthAlternate(int month)
        {
            // This compares only parity. For example, if today is in March (odd), then month 4
            // gives 1 != 0 and is alternate, while month 5 is not. So months alternate between
            // plain and alternate appearance, anchored on the current month.
            return System.DateTime.Today.Month % 2 != month % 2;
        }

        #endregion // IsMonthAlternate

        #region CheckIfIsAlternateMonth

        private bool CheckIfIsAlternateMonth()
        {
            return IsMonthAlternate(this.month.MonthNumber);
        }

        #endregion // CheckIfIsAlternateMonth
        
        #region GetWeeks

        private Week[] GetWeeks()
        {
            return new Week[0];
        }
        #endregion //GetWeeks        	

        #region Contains

        internal bool Contains(System.DateTime date)
        {
            if (null == this.month)
                return false;

            // The time of day is dropped so the week boundary comparisons below work on whole
            // days.
            date = date.Date;

            // Each date becomes a running month count, year * 12 + month, so neighbouring months
            // differ by exactly 1 even across a year boundary. For example, Dec 2023 = 24288 and
            // Jan 2024 = 24289.
            int index1 = date.Month + date.Year * 12;
            int index2 = this.month.MonthNumber + this.month.Year.YearNumber * 12;

            if (index1 == index2)
                return true;

            // Only the shown month and its two neighbours can contain the date. Anything two or
            // more months away is rejected without building the weeks.
            if (Math.Abs(index1 - index2) != 1)
                return false;

            if (index1 == index2 - 1)
            {
                // Leading date.
                if (!this.ShowsLeadingDays)
                    return false;

                // ShowsLeadingDays is always false, so this line is never reached in the code
                // shown. If it were, indexing [0] would throw on an empty week array.
                return date >= this.GetWeeks()[0].FirstDate;
            }
            else if (index1 == index2 + 1)
            {
                // Trailing date.
                if (!this.ShowsTrailingDays)
                    return false;

                // The length check keeps an empty week array from throwing. With no weeks, no
                // trailing day counts as contained.
                Week[] weeks = this.GetWeeks();
                return weeks.Length > 0 && date <= weeks[weeks.Length - 1].LastDate;
            }
            else
                return false;
        }

        #endregion // Contains


            #endregion Private/Internal

        #endregion Methods
    }
}
