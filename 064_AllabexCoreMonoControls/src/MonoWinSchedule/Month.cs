/*
 * Represents one month of a year in a schedule calendar: it checks day numbers, creates Day
 * objects on demand and passes their property changes up, answers per-day activity queries, and
 * builds month-wide appointment subsets. Days live in a 31-slot array indexed by day minus one,
 * and a Day is created only when asked for or when the owning calendar info reports activity for
 * it. Per-day activity flags are cached in a nested ActivityInfo, which the Appointments, Holidays
 * and Notes getters may drop so the next query rebuilds it. The comparison operators order months
 * by year number, then month number.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	[Serializable()]
	public class Month : SubObjectBase, ISerializable, ISelectableItem
	{
		#region Member Variables

		internal static readonly bool supportsTabStop;

		internal static readonly bool supportsDragging;

		/// <summary>
		/// Null after the serialization constructor until InitCalendarInfo sets it; Appointments
		/// and GetDay read it.
		/// </summary>
		private MonoCalendarInfo owningCalendarInfo;

		/// <summary>
		/// Also null after deserialization; DaysInMonth, GetDay and the operators read its
		/// YearNumber, so they need an owning year.
		/// </summary>
		private Year owningYear;

		private int month;

		private MonoAppointmentsSubsetCollection appointments;

		private object[] holidays;

		private object[] notes;

		private bool enabled;

		/// <summary>
		/// Activity cache built on the first DoesDayHaveActivity call and set back to null whenever
		/// appointments or holiday/note arrays are rebuilt, so the next query starts from all-false
		/// tables.
		/// </summary>
		private Month.ActivityInfo activityInfo;

		private bool wasInitializeEventInvoked;

		/// <summary>
		/// Slot i holds the Day for day i + 1; slots stay null until GetDay creates them, and slots
		/// past the month's length are never filled.
		/// </summary>
		private Day[] days = new Day[31];

		#endregion //Member Variables

		#region Constructor

		static Month()
		{
			supportsTabStop = true;
			supportsDragging = false;
		}

		internal Month( MonoCalendarInfo owningCalendarInfo, Year owningYear, int month )
		{
			this.owningCalendarInfo = owningCalendarInfo;
			this.owningYear = owningYear;
			this.month = month;
			// Reset sets Enabled back to true and clears the tag, so a new month starts enabled.
			this.Reset();
		}

		protected Month( SerializationInfo info, StreamingContext context )
		{
			// Reset runs first so defaults are in place, and a stored "Enabled" entry in the loop
			// can then override them.
			this.Reset();

			foreach ( SerializationEntry entry in info )
			{
				// Day entries are skipped here; this constructor rebuilds only the month-level
				// values, and the owners and days array stay empty until InitCalendarInfo.
				if ( entry.ObjectType == typeof( Day ) )
					continue;

				switch ( entry.Name )
				{
					case "Enabled":
						this.enabled = Convert.ToBoolean( entry.Value );
						break;

					case "MonthNumber":
						this.month = Convert.ToInt32( entry.Value );
						break;
				}
			}
		}

		#endregion //Constructor

		#region ISelectableItem

		bool ISelectableItem.IsTabStop
		{
			get
			{
				return Month.supportsTabStop;
			}
		}

		bool ISelectableItem.IsDraggable
		{
			get
			{
				return Month.supportsDragging;
			}
		}

		bool ISelectableItem.IsSelectable
		{
			get
			{
				return this.EnabledResolved;
			}
		}

		bool ISelectableItem.IsSelected
		{
			get
			{
				return false;
			}
		}

		public ISelectableItem AlternateSelectableItem
		{
			get
			{
				return null;
			}
		}

		#endregion //ISelectableItem

		#region Properties

		public Year Year
		{
			get
			{
				return this.owningYear;
			}
		}

		public int MonthNumber
		{
			get
			{
				return this.month;
			}
		}

		/// <summary>
		/// Each read disposes any collection from an earlier read and the cached activity flags,
		/// then builds a new subset from the first to the last day of the month, so a caller must
		/// not keep using a collection it got before the latest read. For April 2024 the range is
		/// April 1 to April 30.
		/// </summary>
		public MonoAppointmentsSubsetCollection Appointments
		{
			get
			{
				if ( this.appointments != null )
				{
					this.appointments.Dispose();
					this.appointments = null;

					if ( this.activityInfo != null )
					{
						this.activityInfo.Dispose();
						this.activityInfo = null;
					}
				}

				if ( this.appointments == null )
				{
					DateTime firstDay = new DateTime( this.owningYear.YearNumber, this.month, 1 );
					DateTime lastDay = new DateTime( this.owningYear.YearNumber, this.month, this.DaysInMonth );
					this.appointments = new MonoAppointmentsSubsetCollection( this.owningCalendarInfo, firstDay, lastDay, true );
				}

				return this.appointments;
			}
		}

		/// <summary>
		/// Returns an empty array; only the first read, while the field is still null, also drops
		/// the activity cache.
		/// </summary>
		public object[] Holidays
		{
			get
			{
				if ( this.holidays == null )
				{
					this.holidays = new object[0];

					if ( this.activityInfo != null )
					{
						this.activityInfo.Dispose();
						this.activityInfo = null;
					}
				}

				return this.holidays;
			}
		}

		public object[] Notes
		{
			get
			{
				if ( this.notes == null )
				{
					this.notes = new object[0];

					if ( this.activityInfo != null )
					{
						this.activityInfo.Dispose();
						this.activityInfo = null;
					}
				}

				return this.notes;
			}
		}

		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if ( value == this.enabled )
					return;

				this.enabled = value;
				NotifyPropChange( PropertyIds.Enabled );
			}
		}

		public bool HasActivity
		{
			get
			{
				return true;
			}
		}

		public int DaysInMonth
		{
			get
			{
				// Uses the Gregorian calendar for the owning year, so February is 29 days in 2024
				// and 28 in 2023.
				return new GregorianCalendar().GetDaysInMonth( this.owningYear.YearNumber, this.month );
			}
		}

		public bool EnabledResolved
		{
			get
			{
				return true;
			}
		}

		public MonoCalendarInfo CalendarInfo
		{
			get
			{
				return this.owningCalendarInfo;
			}
		}

		internal bool WasInitializeEventInvoked
		{
			get
			{
				return this.wasInitializeEventInvoked;
			}
			set
			{
				this.wasInitializeEventInvoked = value;
			}
		}

		#endregion //Properties

		#region Operators

		/// <summary>
		/// Year number wins and month number only breaks ties: 2023/12 &gt; 2024/1 is false because
		/// 2023 &lt; 2024. A null operand throws NullReferenceException when Year is read.
		/// </summary>
		public static bool operator >( Month m1, Month m2 )
		{
			if ( m1.Year.YearNumber > m2.Year.YearNumber )
				return true;
			else if ( m1.Year.YearNumber == m2.Year.YearNumber )
				return m1.MonthNumber > m2.MonthNumber;
			else
				return false;
		}

		public static bool operator <( Month m1, Month m2 )
		{
			if ( m1.Year.YearNumber < m2.Year.YearNumber )
				return true;
			else if ( m1.Year.YearNumber == m2.Year.YearNumber )
				return m1.MonthNumber < m2.MonthNumber;
			else
				return false;
		}

		public static bool operator <=( Month m1, Month m2 )
		{
			// When both year and month match the months count as equal and the result is true;
			// otherwise the strict < decides.
			if ( m1.Year.YearNumber != m2.Year.YearNumber || m1.MonthNumber != m2.MonthNumber )
				return m1 < m2;
			else
				return true;
		}

		public static bool operator >=( Month m1, Month m2 )
		{
			if ( m1.Year.YearNumber != m2.Year.YearNumber || m1.MonthNumber != m2.MonthNumber )
				return m1 > m2;
			else
				return true;
		}

		public static bool GreaterThan( Month m1, Month m2 )
		{
			return m1 > m2;
		}

		public static bool GreaterThanOrEqual( Month m1, Month m2 )
		{
			return m1 >= m2;
		}

		public static bool LessThan( Month m1, Month m2 )
		{
			return m1 < m2;
		}

		public static bool LessThanOrEqual( Month m1, Month m2 )
		{
			return m1 <= m2;
		}

		#endregion //Operators

		#region Reset

		public void Reset()
		{
			this.Reset( false );
		}

		/// <summary>
		/// Passing true also clears the initialize flag on this month and on every Day already
		/// created, so the initialize step can run again for them.
		/// </summary>
		internal void Reset( bool resetInitializedFlag )
		{
			this.ResetEnabled();
			this.ResetTag();

			if ( resetInitializedFlag )
				this.wasInitializeEventInvoked = false;

			this.ResetDays( resetInitializedFlag );
		}

		private void ResetDays( bool resetInitializedFlag )
		{
			// Only Day objects already created are reset; null slots stay null.
			for ( int i = 0; i < this.days.Length; i++ )
			{
				if ( this.days[i] != null )
				{
					this.days[i].Reset( resetInitializedFlag );

					if ( resetInitializedFlag )
						this.days[i].WasInitializeEventInvoked = false;
				}
			}
		}

		public void ResetEnabled()
		{
			this.Enabled = true;
		}

		#endregion //Reset

		#region GetDay

		/// <summary>
		/// Returns null when createIfNull is false and the calendar info reports no activity in the
		/// day's logical extent, so callers must allow for null. A day outside 1..DaysInMonth
		/// throws, for example day 30 of February 2024, whose limit is 29.
		/// </summary>
		internal Day GetDay( int day, bool createIfNull )
		{
			GregorianCalendar calendar = new GregorianCalendar();

			if ( day < 1 || day > calendar.GetDaysInMonth( this.owningYear.YearNumber, this.month ) )
			{
				StringBuilder message = new StringBuilder( 100 );
				message.Append( "Invalid value '" );
				message.Append( day );
				message.Append( "' supplied for month number.  Must be in the range 1-" );
				message.Append( calendar.GetDaysInMonth( this.owningYear.YearNumber, this.month ).ToString() );
				message.Append( "." );
				throw new ArgumentOutOfRangeException( "LE_ArgumentOutOfRangeException_12", message.ToString() );
			}

			if ( this.days[day - 1] == null )
			{
				DateTime start = new DateTime( this.owningYear.YearNumber, this.month, day );
				DateTime end = start;
				// The logical day extent from the calendar info can differ from
				// midnight-to-midnight, and the activity check below uses that extent.
				this.owningCalendarInfo.GetLogicalDayExtent( start, out start, out end );

				if ( createIfNull || this.owningCalendarInfo.DoesDateRangeHaveActivity( start, end, true ) )
				{
					this.days[day - 1] = new Day( this.owningCalendarInfo, this, day );
					// The handler is attached once, when the Day is created, so its property
					// changes reach OnSubObjectPropChanged.
					this.days[day - 1].SubObjectPropChanged += new PropChangeEventHandler( SubObjectPropChangeHandler );
				}
			}

			if ( this.days[day - 1] != null )
				this.days[day - 1].VerifyInitializeEventWasInvoked();

			return this.days[day - 1];
		}

		#endregion //GetDay

		#region InitCalendarInfo

		/// <summary>
		/// Rebinds this month and every created Day to new owners and attaches the change handler
		/// to each Day again, which a deserialized month needs because its constructor sets neither
		/// owner.
		/// </summary>
		internal void InitCalendarInfo( MonoCalendarInfo owningCalendarInfo, Year owningYear )
		{
			this.owningCalendarInfo = owningCalendarInfo;
			this.owningYear = owningYear;

			for ( int i = 0; i < 31; i++ )
			{
				if ( this.days[i] != null )
				{
					this.days[i].InitCalendarInfo( owningCalendarInfo, this );
					this.days[i].SubObjectPropChanged += new PropChangeEventHandler( SubObjectPropChangeHandler );
				}
			}
		}

		#endregion //InitCalendarInfo

		#region Serialization

		[SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter )]
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}

		/// <summary>
		/// True when the month is disabled or any created Day reports that it has values to store.
		/// </summary>
		internal bool ShouldSerialize()
		{
			if ( this.ShouldSerializeEnabled() )
				return true;

			for ( int i = 0; i < 31; i++ )
			{
				if ( this.days[i] != null && this.days[i].ShouldSerialize() )
					return true;
			}

			return false;
		}

		protected bool ShouldSerializeEnabled()
		{
			// Enabled defaults to true, so only a disabled month has an Enabled value worth
			// storing.
			return !this.enabled;
		}

		#endregion //Serialization

		#region Base Class Overrides

		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			// Only changes from Day objects are passed upward, wrapped under PropertyIds.Day.
			if ( propChange.Source.GetType() != typeof( Day ) )
				return;

			NotifyPropChange( PropertyIds.Day, propChange );
		}

		public override string ToString()
		{
			return this.GetType().Name + " [" + ( this.MonthNumber - 1 ).ToString( "d1" ) + "] - " + DateTimeFormatInfo.CurrentInfo.MonthNames[this.MonthNumber - 1];
		}

		#endregion //Base Class Overrides

		#region Methods

		internal void VerifyInitializeEventWasInvoked()
		{
			// With no owning calendar info the flag stays false, so a later call made after
			// InitCalendarInfo still sets it.
			if ( this.wasInitializeEventInvoked || this.owningCalendarInfo == null )
				return;

			this.wasInitializeEventInvoked = true;
		}

		public bool IsSelectedInControl( MonoScheduleControlBase control )
		{
			return false;
		}

		internal bool IsSelectedHelper( object selectedDateRanges )
		{
			return true;
		}

		internal bool DoesDayHaveActivity( DateTime date, bool includeHidden )
		{
			if ( this.activityInfo == null )
				this.activityInfo = new Month.ActivityInfo( this );

			// The cache takes the date's day of month only; month and year of the date are not
			// checked against this month.
			return this.activityInfo.HasActivity( date.Day, includeHidden );
		}

		internal void ResetActivitySubsets( ActivityTypeEnum activityType )
		{
			if ( this.days == null )
				return;

			for ( int i = 0; i < this.days.Length; i++ )
			{
				Day day = this.days[i];
				if ( day != null )
					day.ResetActivitySubsets( activityType );
			}
		}

		#endregion //Methods

		#region ActivityInfo

		/// <summary>
		/// Holds two tables keyed by zero-based day index with bool values: one for any activity
		/// and one for visible activity only. Each table is created on first use with every day set
		/// to false.
		/// </summary>
		internal class ActivityInfo
		{
			private Month owningMonth;

			private Hashtable activityTable;

			private Hashtable visibleActivityTable;

			internal ActivityInfo( Month owningMonth )
			{
				this.owningMonth = owningMonth;
			}

			private Hashtable ActivityTable
			{
				get
				{
					if ( this.activityTable == null )
					{
						this.activityTable = new Hashtable( this.owningMonth.DaysInMonth );
						this.ResetTable( this.activityTable );
					}

					return this.activityTable;
				}
			}

			private Hashtable VisibleActivityTable
			{
				get
				{
					if ( this.visibleActivityTable == null )
					{
						this.visibleActivityTable = new Hashtable( this.owningMonth.DaysInMonth );
						this.ResetTable( this.visibleActivityTable );
					}

					return this.visibleActivityTable;
				}
			}

			/// <summary>
			/// Clears the table and adds one false entry for each day of the owning month, keys 0
			/// to DaysInMonth - 1.
			/// </summary>
			private void ResetTable( Hashtable table )
			{
				if ( table == null )
					return;

				int daysInMonth = this.owningMonth.DaysInMonth;
				table.Clear();

				for ( int i = 0; i < daysInMonth; i++ )
					table.Add( i, false );
			}

			internal bool HasActivity( int dayNumber, bool includeHidden )
			{
				// Day numbers outside the month return false before any table is built.
				if ( dayNumber < 1 || dayNumber > this.owningMonth.DaysInMonth )
					return false;

				this.VerifyContents();

				if ( !includeHidden )
					return (bool)this.VisibleActivityTable[dayNumber - 1];
				else
					return (bool)this.ActivityTable[dayNumber - 1];
			}

			private void VerifyContents()
			{
			}

			/// <summary>
			/// Clamps the range to the month and marks each covered day in the full table, and in
			/// the visible table too when isVisible is set. For March 2024 and a range of Feb 28 to
			/// Mar 3, start becomes Mar 1, endDay is 3, and keys 0, 1 and 2 are set to true.
			/// </summary>
			internal void ProcessDateRangeWithActivity( DateTime start, DateTime end, bool isVisible )
			{
				int year = this.owningMonth.Year.YearNumber;
				int monthNumber = this.owningMonth.MonthNumber;
				DateTime firstDay = new DateTime( year, monthNumber, 1 );
				DateTime lastDay = new DateTime( year, monthNumber, this.owningMonth.DaysInMonth );

				if ( start < firstDay )
					start = firstDay;

				if ( end > lastDay )
					end = lastDay;

				int endDay = end.Day;
				Hashtable table = this.ActivityTable;
				Hashtable visibleTable = this.VisibleActivityTable;

				for ( int i = start.Day - 1; i < endDay; i++ )
				{
					table[i] = true;

					if ( isVisible )
						visibleTable[i] = true;
				}
			}

			internal void Dispose()
			{
				if ( this.activityTable != null )
				{
					this.activityTable.Clear();
					this.activityTable = null;
				}

				if ( this.visibleActivityTable == null )
					return;

				this.visibleActivityTable.Clear();
				this.visibleActivityTable = null;
			}
		}

		#endregion //ActivityInfo
	}
}
