using System;
using System.Runtime.Serialization;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	#region Day class

	/// <summary>
	/// Represents a single day from a MonoCalendarInfo month.
	/// </summary>
	[Serializable()]
	public class Day : SubObjectBase, ISerializable, ISelectableItem
	{
		#region Private Members

		internal static readonly bool							supportsTabStop		=		true;
		
		internal static readonly bool							 supportsDragging = false;
		
		internal const string									Name = "Infragistics.Win.UltraWinSchedule";

		private MonoCalendarInfo						 owningCalendarInfo;
		private Month									 owningMonth;
		private DateTime								 date;
		private object[]								 appointments = new object[0];
		private object[]								 holidays;
		private object[]								 notes;
		private bool									 enabled;

		private bool									 wasInitializeEventInvoked;

		#endregion Private Members

		#region Constructors

		internal Day(MonoCalendarInfo owningCalendarInfo, Month owningMonth, int day)
		{
			// Both owners are stored before the date is built, because the next line reads the
			// year and month through owningMonth; a null owningMonth throws here.
			this.owningCalendarInfo = owningCalendarInfo;
			this.owningMonth = owningMonth;

			// A day number outside the month's length, or zero, makes the DateTime constructor
			// throw ArgumentOutOfRangeException, so Day cannot represent an invalid date.
			this.date = new DateTime( this.owningMonth.Year.YearNumber, this.owningMonth.MonthNumber, day );
			// Reset runs ResetEnabled, so a new day always starts enabled and raises an Enabled
			// change notification.
			this.Reset();
		}
		
		#endregion Constructors

		#region Deserialization

		/// <summary>Instantiates this type</summary>
		protected Day(SerializationInfo info, StreamingContext context)
		{
			// Reset runs before the entries are read, so any field that no entry sets keeps its
			// reset value.
			this.Reset();
			foreach (SerializationEntry serializationEntry in info)
			{
				switch (serializationEntry.Name)
				{
					case "Date":
						// The stored date is read back.
						this.date = Convert.ToDateTime(serializationEntry.Value);
						break;
					case "Enabled":
						// Enabled is restored from the stored value.
						this.enabled = Convert.ToBoolean(serializationEntry.Value);
						break;
					// The tag entry is recognised but ignored; names that match no case are
					// skipped without error.
					case TagSerializationName:
						break;
				}
			}
		}
		#endregion Deserialization

		#region Public Properties

		/// <summary>The day as a number</summary>
		public int DayNumber
		{
			get
			{
				return this.date.Day;
			}
		}

		/// <summary>
		/// The day, expressed as a System.Datetime
		/// </summary>
		public DateTime Date
		{
			get
			{
				return this.date;
			}
		}

		/// <summary>
		/// The day of the week, expressed as an enumerated value. 
		/// </summary>
		public DayOfWeek DayOfWeek
		{
			get
			{
				return date.DayOfWeek;
			}
		}

		/// <summary>
		/// The sequence of the day within the year.
		/// </summary>
		public int DayOfYear
		{
			get
			{
				return this.date.DayOfYear;
			}
		}	

		/// <summary>
		/// The month to which this day belongs.
		/// </summary>
		public Month Month
		{
			get
			{
				return this.owningMonth;
			}
		}

		/// <summary>
		/// The week to which this day belongs.
		/// </summary>
		public Week Week
		{
			get
			{
				// A new Week is built on every call, over year number 0 and week 0, so repeated
				// calls never return the same instance.
				return new Week( this.owningCalendarInfo, new Year( this.owningCalendarInfo, 0 ), 0 );
			}
		}
		/// <summary>
		/// The collection of appointments.
		/// </summary>
		public object[] Appointments
		{
			get
			{
				return this.appointments;
			}
		}

		/// <summary>
		/// The collection of holidays.
		/// </summary>
		public object[] Holidays
		{
			get
			{
				// never return null
				return this.holidays = this.holidays == null ? new object[]{} : this.holidays;
			}
		}

		/// <summary>
		/// The collection of notes.
		/// </summary>
		public object[] Notes
		{
			get
			{
				// never return null
				if (this.notes == null)
					this.notes = new object[0];
				return this.notes;
			}
		}

		/// <summary>
		/// A value indicating whether the current day has been enabled for updating and editing.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				// An unchanged value returns early, so listeners are notified only on a real
				// change.
				if (value == this.enabled)
					return;
				this.enabled = value;
				this.NotifyPropChange((Enum)PropertyIds.Enabled);
			}
		}

		/// <summary>Indicates if this day has an activity.</summary>
		public bool HasActivity
		{
			get
			{
				return true;
			}
		}

		/// <summary>Returns the owning MonoCalendarInfo.</summary>
		public MonoCalendarInfo CalendarInfo
		{
			get
			{
				return this.owningCalendarInfo;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the current day is enabled for editing and selection. Always returns true.
		/// </summary>
		public bool EnabledResolved
		{
			get
			{
				return true;
			}
		}

		#region Not Implemented Interface Members

		/// <summary>This property is not currently implemented.</summary>
		public virtual bool Selected
		{
			get
			{
				// EnabledResolved is always true, so this getter always returns true and the
				// setter discards its value.
				if (!this.EnabledResolved)
					return false;
				else
					return true;				
			}
			set
			{
			}
		}
		/// <summary>This property is not currently implemented.</summary>
		public virtual bool SelectedInAlternateDateRanges
		{
			get
			{
				if (!this.EnabledResolved)
					return false;
				else
					return true;				
			}
			set
			{
			}
		}
		/// <summary>This property is not currently implemented.</summary>
		public virtual bool Activated
		{
			get
			{
				return true;
			}
			set
			{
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

		/// <summary>This property is not currently implemented.</summary>
		public ISelectableItem AlternateSelectableItem
		{
			get
			{
				return null;
			}
		}

		bool ISelectableItem.IsSelected
		{
			get
			{
				return this.Selected;
			}
		}

		bool ISelectableItem.IsSelectable
		{
			get
			{
				return true;
			}
		}

		bool ISelectableItem.IsTabStop
		{
			get
			{
				return supportsTabStop;
			}
		}

		bool ISelectableItem.IsDraggable
		{
			get
			{
				return supportsDragging;
			}
		}

		#endregion Not Implemented Interface Members

		#endregion Public Properties

		#region Reset

		/// <summary>Resets this object</summary>
		public void Reset()
		{
			this.Reset(false);
		}

		internal void Reset(bool resetInitializedFlag)
		{
			// ResetEnabled goes through the Enabled setter and can raise a change notification.
			this.ResetEnabled();
			this.ResetTag();
			// The initialize flag is cleared only on request, so the public Reset keeps it.
			if (resetInitializedFlag)
				this.wasInitializeEventInvoked = false;
		}

		/// <summary>
		/// Only the owner references are replaced; the date keeps the year and month it was built
		/// with.
		/// </summary>
		internal void InitCalendarInfo(MonoCalendarInfo owningCalendarInfo, Month owningMonth)
		{
			this.owningCalendarInfo = owningCalendarInfo;
			this.owningMonth = owningMonth;
		}

		#endregion Reset

		#region Internal Methods

		/// <summary>Serializes this type</summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Serialization context</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion Internal Methods

		#region Persistence

		internal bool ShouldSerialize()
		{
			return true;
		}

		protected bool ShouldSerializeEnabled()
		{
			// Only a disabled day needs its state persisted, because true is the value
			// ResetEnabled restores.
			return !enabled;
		}

		/// <summary>Resets this object</summary>
		public void ResetEnabled()
		{
			this.Enabled = true;
		}

		#endregion Persistence

		internal bool IsInMinDateMaxDateRange()
		{
			// The date is rebuilt from year, month and day only, so a time part cannot push the
			// last day outside MaxDate. For example, 31 Dec 10:00 compares as 31 Dec 00:00.
			DateTime minMaxDate = new DateTime(this.Date.Year, this.Date.Month, this.Date.Day);
			// A null CalendarInfo throws here; both bounds are inclusive.
			return minMaxDate >= this.CalendarInfo.MinDate && minMaxDate <= this.CalendarInfo.MaxDate;
		}

		#region Helper Methods

		#region Public Overridden Methods

		/// <summary>Returns a string representation of this object</summary>
		public override string ToString()
		{
			return GetType().Name + " {Date = " + date.ToString() + "}";
		}

		#endregion Public Overridden Methods

		internal void VerifyInitializeEventWasInvoked( )
		{
			// The flag is set only while an owning calendar info exists, so a detached day stays
			// unflagged.
			if ( this.wasInitializeEventInvoked || this.owningCalendarInfo == null )
				return;

			this.wasInitializeEventInvoked = true;
		}

		#endregion Helper Methods

        public bool IsSelectedInControl(MonoScheduleControlBase control)
        {
            // A null control returns false; any other control returns true.
            if (control == null)
                return false;

            return true;
        }

        #region ResetActivitySubsets (not implemented)

        internal void ResetActivitySubsets(ActivityTypeEnum activityType)
        {
        }

        #endregion //ResetActivitySubsets
	}

	#endregion Day class
}
