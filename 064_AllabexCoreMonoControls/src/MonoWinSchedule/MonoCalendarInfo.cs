using System;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    public partial class MonoCalendarInfo : System.ComponentModel.Component
    {
        #region Constructor
        public MonoCalendarInfo(object owner):base()
        {
            this.m_minDate = MinDateDefault;
            this.m_maxDate = MaxDateDefault;
        }


        #endregion
        #region Vars
        DateTime m_minDate;
        DateTime m_maxDate;
        /// <summary>
        /// Logical days start as 24 hours long with no offset from midnight.
        /// </summary>
        private TimeSpan logicalDayDuration = defaultLogicalDayDuration;
        private TimeSpan logicalDayOffset = TimeSpan.Zero;
        internal const int MaxSelectedDaysDefault = 500;
        internal static readonly TimeSpan defaultLogicalDayDuration = TimeSpan.FromMinutes(24 * 60);
        private Day activeDay = null;
        /// <summary>
        /// Defaults for MinDate and MaxDate; the constructor applies them to both fields.
        /// </summary>
        internal static DateTime MinDateDefault = new DateTime(1753, 1, 1);
        internal static DateTime MaxDateDefault = new DateTime(9998, 12, 31);
        private int logicalDayVersion;
        #endregion

        #region Events

        #region EventManager

        public CalendarInfoEventManager EventManager
        {
            get { return this.eventManager ?? (this.eventManager = new CalendarInfoEventManager(this)); }
        }

        private CalendarInfoEventManager eventManager = null;

        #endregion //EventManager

        #region LogicalDayOffset

        public TimeSpan LogicalDayOffset
        {
            get { return this.logicalDayOffset; }
            set
            {
                if (value == this.logicalDayOffset)
                    return;

                // Offsets up to 1439 minutes either way are allowed; the value is rounded down
                // first, so an offset of 1439.9 minutes still passes.
                if (Math.Abs(Math.Floor(value.TotalMinutes)) > (24 * 60) - 1)
                    throw new Exception("UltraCalendarInfo_Exception_InvalidLogicalDayOffset");


                // Rounded down to whole minutes, so -90.5 minutes becomes -91.
                this.logicalDayOffset = TimeSpan.FromMinutes(Math.Floor(value.TotalMinutes));

                // The version changes before listeners are told, so anything reading it during the
                // event sees it already changed.
                this.BumpLogicalDayVersion();

                this.FireCalendarInfoChangedEventHelper(null, PropertyIds.LogicalDayOffset);
            }
        }
        #endregion //LogicalDayOffset
        #region LogicalDayDuration

        public TimeSpan LogicalDayDuration
        {
            get { return this.logicalDayDuration; }
            set
            {
                if (value == this.logicalDayDuration)
                    return;

                // Despite its name, this holds minutes: valid durations run from 1 to 1440
                // minutes.
                int days = (int)value.TotalMinutes;
                if (days < 1 || days > (24 * 60))
                    throw new Exception("UltraCalendarInfo_Exception_InvalidLogicalDayDuration");

                this.logicalDayDuration = TimeSpan.FromMinutes(Math.Floor(value.TotalMinutes));

                this.BumpLogicalDayVersion();

                this.FireCalendarInfoChangedEventHelper(null, PropertyIds.LogicalDayDuration);
            }

        }
        #endregion //LogicalDayDuration

        #region SubObjectPropChangeHandler

        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                return this.subObjectPropChangeHandler ?? (this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged));
            }
        }

        private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

        #endregion //SubObjectPropChangeHandler
        #endregion
        #region YearHash
        /// <summary>
        /// Internally used to track Year objects
        /// </summary>
        internal System.Collections.Hashtable YearHash
        {
            get
            {
                // Keyed by the year number as a string, for example "2024", and the cast in
                // GetYear relies on that.
                return this.yearHash ?? (this.yearHash = new System.Collections.Hashtable(20));
            }
        }
        private System.Collections.Hashtable yearHash;
        #endregion
        #region ActiveDay

        /// <summary>
        /// Gets/sets the <see cref="Day"/> object that is considered to be the currently active day.
        /// </summary>
        /// <value>The currently active <see cref="Day"/> instance, which is initially the current day.</value>
        /// <seealso cref="AfterActiveDayChanged"/>
        /// <seealso cref="BeforeActiveDayChanged"/>
        public Day ActiveDay
        {
            get
            {
                Day day = this.activeDay;
                if (day == null)
                {
                    // Built from a single read of DateTime.Now per part, so a call made exactly at
                    // midnight can mix two dates.
                    this.activeDay = day = new Day(this, new Month(this, new Year(this, DateTime.Now.Year), DateTime.Now.Month), DateTime.Now.Day);
                }
                return day;
            }
            set
            {

                // Reference comparison, so an equal but separate Day object is still handled as a
                // change.
                if (this.activeDay == value)
                    return;

                if (value == null)
                    throw new ArgumentNullException();

                BeforeActiveDayChangedEventArgs e = new BeforeActiveDayChangedEventArgs(value);
                this.OnBeforeActiveDayChanged(e);

                // A cancelled change leaves the active day as it was and raises neither the change
                // event nor AfterActiveDayChanged.
                if (e.Cancel)
                    return;

                this.activeDay = value;
                this.FireCalendarInfoChangedEventHelper(null, PropertyIds.ActiveDay);
                this.OnAfterActiveDayChanged(new AfterActiveDayChangedEventArgs(value));
            }
        }
        #endregion //ActiveDay
        #region Public events

        #region AfterActiveDayChanged
        /// <summary>
        /// Occurs after the <see cref="ActiveDay"/> property has changed.
        /// </summary>
        /// <seealso cref="EventManager"/>
        /// <seealso cref="BeforeActiveDayChanged"/>
        /// <seealso cref="ActiveDay"/>
        public event AfterActiveDayChangedEventHandler AfterActiveDayChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.afterActiveDayChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.afterActiveDayChanged -= value;
            }
        }

        /// <summary>
        /// Raises the <see cref="AfterActiveDayChanged"/> event.
        /// </summary>
        /// <param name="e">AfterActiveDayChangedEventArgs object containing the event data.</param>
        protected virtual void OnAfterActiveDayChanged(AfterActiveDayChangedEventArgs e)
        {
            // The event is raised only when a handler exists and the event manager allows it; the
            // in-progress count brackets the call.
            if (null != this.afterActiveDayChanged && this.EventManager.CanFireEvent(CalendarInfoEventIds.AfterActiveDayChanged))
            {
                this.EventManager.IncrementInProgress(CalendarInfoEventIds.AfterActiveDayChanged);
                try
                {
                    this.afterActiveDayChanged(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(CalendarInfoEventIds.AfterActiveDayChanged);
                }

            }

        }
        #endregion

        #region CalendarInfoChanged

        /// <summary>
        /// Occurs after any property has been changed.
        /// </summary>
        public event CalendarInfoChangedEventHandler CalendarInfoChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.calendarInfoChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.calendarInfoChanged -= value;
            }
        }

        /// <summary>
        /// The caller's change info is wrapped in a new PropChangeInfo that names this object and
        /// the property id.
        /// </summary>
        private void FireCalendarInfoChangedEventHelper(PropChangeInfo propChangeInfo, PropertyIds propId)
        {
            this.OnCalendarInfoChanged(new CalendarInfoChangedEventArgs(new PropChangeInfo(this, propId, propChangeInfo)));
        }

        /// <summary>
        /// Raises the <see cref="CalendarInfoChanged"/> event.
        /// </summary>
        /// <param name="e">CalendarInfoChangedEventArgs object containing the event data.</param>
        protected virtual void OnCalendarInfoChanged(CalendarInfoChangedEventArgs e)
        {
            if (null != this.calendarInfoChanged && this.EventManager.CanFireEvent(CalendarInfoEventIds.CalendarInfoChanged))
            {
                this.EventManager.IncrementInProgress(CalendarInfoEventIds.CalendarInfoChanged);
                try
                {
                    this.calendarInfoChanged(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(CalendarInfoEventIds.CalendarInfoChanged);
                }
            }
        }
        #endregion

        #region BeforeActiveDayChanged
        /// <summary>
        /// Occurs before the <see cref="ActiveDay"/> property has changed.
        /// </summary>
        /// <remarks>
        /// <para class="body">Cancelling this event keeps the active day from being changed.</para>
        /// </remarks>
        /// <seealso cref="EventManager"/>
        /// <seealso cref="AfterActiveDayChanged"/>
        /// <seealso cref="ActiveDay"/>
        public event BeforeActiveDayChangedEventHandler BeforeActiveDayChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.beforeActiveDayChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeActiveDayChanged -= value;
            }
        }

        /// <summary>
        /// Raises the <see cref="BeforeActiveDayChanged"/> event.
        /// </summary>
        /// <param name="e">BeforeActiveDayChangedEventArgs object containing the event data.</param>
        protected virtual void OnBeforeActiveDayChanged(BeforeActiveDayChangedEventArgs e)
        {
            if (null != this.beforeActiveDayChanged && this.EventManager.CanFireEvent(CalendarInfoEventIds.BeforeActiveDayChanged))
            {
                this.EventManager.IncrementInProgress(CalendarInfoEventIds.BeforeActiveDayChanged);
                try
                {
                    this.beforeActiveDayChanged(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(CalendarInfoEventIds.BeforeActiveDayChanged);
                }
            }
        }
        #endregion

        #endregion
         private BeforeActiveDayChangedEventHandler beforeActiveDayChanged;
        private AfterActiveDayChangedEventHandler afterActiveDayChanged;
        private CalendarInfoChangedEventHandler calendarInfoChanged;
        #region Public members

        #region MinDate
        /// <summary>
        /// Gets/sets the minimum date allowed in the calendar.
        /// </summary>
        public DateTime MinDate
        {
            get { return this.m_minDate; }
            set
            {
                if (value != this.m_minDate)
                {
                    // Setting MinDate above MaxDate moves MaxDate up with it, so the range never
                    // inverts.
                    if (value > this.m_maxDate)
                    {
                        this.m_maxDate = value;
                    }
                    this.m_minDate = value;

                }
            }
        }
        #endregion
        #region MaxDate
        /// <summary>
        /// Gets/sets the maximum date allowed in the calendar.
        /// </summary>
        public DateTime MaxDate
        {
            get { return this.m_maxDate; }
            set
            {
                if (value != this.m_maxDate)
                {
                    // Setting MaxDate below MinDate moves MinDate down with it.
                    if (value < this.m_minDate)
                    {
                        this.m_minDate = value;
                    }
                    this.m_maxDate = value;
                }
            }

        }
        #endregion
        #region GetMonth
        /// <summary>
        /// This method returns the Month object that contatins the specified day.
        /// </summary>
		public Month GetMonth(System.DateTime date)
		{
			Year y = this.GetYear(date.Year);
            Month m = y.GetMonth(date.Month);
            return m;
		}
        public Month GetMonth(int month, int year)
        {
            Year y = this.GetYear(year);
            Month m = y.GetMonth(month);
            return m;
        }
        #endregion

        #region GetDay

        /// <summary>
        /// This method returns the Day object which is specified by the given date.
        /// </summary>
        /// <param name="date">The date whose Day object is being requested. The time portion of the specified date is ignored.</param>
        /// <param name="createIfNull">True to create a new Day object if it does not currently exist. Otherwise, the method will return null if no Day object exists already for the specified date.</param>
        /// <returns>A Day object corresponding to the specified date. If the Day object does not exist and the <paramref name="createIfNull"/> parameter is False, null will be returned.</returns>
        public Day GetDay(System.DateTime date, bool createIfNull)
		{
			Month month = this.GetMonth(date);
			return month.GetDay(date.Day, createIfNull);
		}
        #endregion
        #endregion
        #region Private members
        internal void BumpLogicalDayVersion()
        {
            // Wraps to 0 rather than overflowing; readers should test the version only for change.
            if (logicalDayVersion == int.MaxValue)
                logicalDayVersion = 0;
            else
                logicalDayVersion++;
        }

        internal void ApplyLogicalDayOffset(ref System.DateTime date)
        {
            TimeSpan span = this.LogicalDayOffset;
            // Offsets under one minute leave the date unchanged.
            if (Math.Abs(span.TotalMinutes) < 1)
                return;

            date = date.Add(span);
        }
        /// <summary>
        /// The start and end of the logical day of the date: midnight (moved by LogicalDayOffset
        /// when applyOffset is true) plus LogicalDayDuration, less one tick. Returns true when the
        /// logical day differs from the calendar day.
        /// </summary>
        internal bool GetLogicalDayExtent(System.DateTime date, out System.DateTime startDateTime, out System.DateTime endDateTime, bool applyOffset)
        {
            startDateTime = date.Date;
            if (applyOffset)
                this.ApplyLogicalDayOffset(ref startDateTime);

            endDateTime = startDateTime.Add(this.logicalDayDuration).AddTicks(-1);
            return startDateTime != date.Date || this.logicalDayDuration != defaultLogicalDayDuration;
        }
        internal bool GetLogicalDayExtent(System.DateTime date, out System.DateTime startDateTime, out System.DateTime endDateTime)
        {
            return this.GetLogicalDayExtent(date, out startDateTime, out endDateTime, true);
        }
        #endregion

        #region Date routines
        #region DoesDateRangeHaveActivity

        /// <summary>
        /// Checks the specified range for activities; currently always returns true.
        /// </summary>
        public bool DoesDateRangeHaveActivity(System.DateTime startDateTime, System.DateTime endDateTime, bool useTime)
        {
            return this.DoesDateRangeHaveActivityHelper(startDateTime, endDateTime, useTime, true);
        }
        internal bool DoesDateRangeHaveActivityHelper(System.DateTime startDateTime, System.DateTime endDateTime, bool useTime, bool includeHidden)
        {
            DateTime start;
            DateTime end;

            // The bounds are put in order first, so the range may be given in either order.
            if (startDateTime < endDateTime)
            {
                start = !useTime ? MonoCalendarInfo.ForceEarliestTimeOfDay(startDateTime) : startDateTime;
                end = !useTime ? MonoCalendarInfo.ForceLatestTimeOfDay(endDateTime) : endDateTime;
            }
            else
            {
                start = !useTime ? MonoCalendarInfo.ForceEarliestTimeOfDay(endDateTime) : endDateTime;
                end = !useTime ? MonoCalendarInfo.ForceLatestTimeOfDay(startDateTime) : startDateTime;
            }

            return true;
        }
        #endregion //DoesDateRangeHaveActivity

        #region ForceEarliestTimeOfDay

        /// <summary>
        /// Returns the start of the day of the specified date.
        /// </summary>
        public static DateTime ForceEarliestTimeOfDay(DateTime dateTime)
        {
            return dateTime.Date;
        }

        #endregion //ForceEarliestTimeOfDay
        #region ForceLatestTimeOfDay
        /// <summary>
        /// Returns the last second of the day of the specified date.
        /// </summary>
        public static DateTime ForceLatestTimeOfDay(DateTime dateTime)
        {
            // Drops fractions of a second, so the returned time is 23:59:59.000 and not the last
            // tick of the day.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59);
        }
        #endregion //ForceLatestTimeOfDay
        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
        }
        public Year GetYear(int year)
        {

            // Years are created once and cached; later calls return the same Year, and its
            // property changes go to OnSubObjectPropChanged.
            if (this.YearHash.ContainsKey(year.ToString()))
            {
                Year Y = (Year)this.YearHash[year.ToString()];
                Y.VerifyInitializeEventWasInvoked();
                return Y;
            }
            else
            {

                Year Y = new Year(this, year);
                this.YearHash.Add(year.ToString(), Y);
                Y.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                Y.VerifyInitializeEventWasInvoked();
                return Y;

            }
        }

        #endregion

    }
}
