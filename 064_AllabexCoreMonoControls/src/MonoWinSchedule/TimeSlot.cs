#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Shared;

#endregion Using Directives

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	#region TimeSlot Class

	/// <summary>
	/// Specifies the time-managed activity on the <see cref="DayView"/> control.
	/// </summary>
	[Serializable]    
    public class TimeSlot : SubObjectBase,
        ISerializable
	{
		#region Private Members

		private object dayView;
        private DateTime startTime;
        private DateTime endTime;
		private MonoAppearanceHolder nonWorkingHourMonoAppearanceHolder;
        private MonoAppearanceHolder workingHourMonoAppearanceHolder;
        private int index = -1;
        private TimeSlotsCollection timeSlotsCollection;
        private MonoAppearanceBase nonWorkingHourAppearance;
        private MonoAppearanceBase selectedAppearance;
        private MonoAppearanceBase workingHourAppearance;

		#endregion Private Members

        #region Public Properties

        #region Public Non-Browsable

        #region DayView

        /// <summary>
		/// The parent <see cref="DayView"/> object of this TimeSlot.
		/// </summary>
		public object DayView
		{
			get { return this.dayView; }
		}

		#endregion DayView

        #region EndTime

        /// <summary>
        /// Returns the time when the TimeSlot ends.
        /// </summary>
        public DateTime EndTime
        {
            get { return this.endTime; }
        }

        #endregion //EndTime

        #region Index Public
        /// <summary>
        /// Returns the index of the TimeSlot in the owning <see cref="MonoWinScheduleControl.TimeSlots"/>.
        /// </summary>
        public int Index
        {
            get
            {
                // The index is looked up once in the parent collection and cached; -1 means not
                // yet known. A parent collection is needed at that point.
                if ( -1 == this.index )
                    this.index = this.ParentCollection.IndexOf( this );

                return this.index;
            }
        }
        #endregion Index Public

        #region IsVisible
        /// <summary>
        /// Returns a value indicating whether the TimeSlot is visible in the viewport; always false.
        /// </summary>
        public bool IsVisible
        {
            get { return false; }
        }
        #endregion IsVisible

        #region NonWorkingHourAppearance

        /// <summary>
		/// Gets or sets the non-working time appearance.
		/// </summary>
		/// <seealso cref="TimeSlot.HasNonWorkingHourAppearance"/>
		/// <seealso cref="OwnerTimeSlotSettings.NonWorkingHourAppearance"/>
		public MonoAppearanceBase NonWorkingHourAppearance
		{
			get 
			{
                return this.nonWorkingHourAppearance; 
			}
			set
			{
                // Setting the same instance again does nothing.
                if ( this.nonWorkingHourAppearance == value )
                    return;

				this.nonWorkingHourAppearance = value;
            } 
		}
		#endregion NonWorkingHourAppearance

		#region HasNonWorkingHourAppearance
		/// <summary>
		/// Determines whether the instance specifies its own appearance for non-working time slot.
		/// </summary>
		/// <seealso cref="TimeSlot.NonWorkingHourAppearance"/>
		/// <seealso cref="OwnerTimeSlotSettings.NonWorkingHourAppearance"/>
		public bool HasNonWorkingHourAppearance
		{
			get
			{
				// True when an appearance is set directly or the holder has an appearance.
				return this.nonWorkingHourAppearance != null
                    || ( this.nonWorkingHourMonoAppearanceHolder != null
                    && this.nonWorkingHourMonoAppearanceHolder.HasAppearance );
			}
		}
		#endregion HasNonWorkingHourAppearance

        #region SelectedAppearance

        /// <summary>
        /// Gets or sets the <see cref="MonoAppearanceBase"/> used to customize the appearance
        /// of the TimeSlot, if the TimeSlot is within the SelectedRange.
        /// </summary>
        public MonoAppearanceBase SelectedAppearance
        {
            get
            {
                return this.selectedAppearance;
            }
            set
            {
                if ( this.selectedAppearance == value )
                    return;

                this.selectedAppearance = value;
            }
        }
        #endregion SelectedAppearance

        #region HasSelectedAppearance

        /// <summary>
        /// Gets a value indicating whether the instance specifies its own selected time slot appearance.
        /// </summary>
        public bool HasSelectedAppearance
        {
            get { return this.selectedAppearance != null; }
        }
        #endregion HasSelectedAppearance

        #region StartTime
        /// <summary>
        /// Returns the time when the TimeSlot starts.
        /// </summary>	
        public DateTime StartTime
        {
            get { return this.startTime; }
        }

        #endregion //StartTime

		#region WorkingHourAppearance

		/// <summary>
		/// Gets or sets the working hour appearance.
		/// </summary>
		/// <seealso cref="TimeSlot.HasWorkingHourAppearance"/>
		/// <seealso cref="OwnerTimeSlotSettings.WorkingHourAppearance"/>
		public MonoAppearanceBase WorkingHourAppearance
		{
			get 
			{
                return this.workingHourAppearance; 
			}
			set
			{
                if ( this.workingHourAppearance == value )
                    return;

                this.workingHourAppearance = value;
            } 
		}
		#endregion WorkingHourAppearance

		#region HasWorkingHourAppearance
		/// <summary>
		/// Determines whether the instance specifies its own working hour TimeSlots appearance.
		/// </summary>
		/// <seealso cref="TimeSlot.WorkingHourAppearance"/>
		/// <seealso cref="OwnerTimeSlotSettings.WorkingHourAppearance"/>
		public bool HasWorkingHourAppearance
		{
			get
			{
				return this.workingHourAppearance != null
                    || ( this.workingHourMonoAppearanceHolder != null
                    && this.workingHourMonoAppearanceHolder.HasAppearance );
			}
		}
		#endregion HasWorkingHourAppearance

		#endregion Public Non-Browsable

        #region Internal

        #region ParentCollection
        internal TimeSlotsCollection ParentCollection
        {
            get { return this.timeSlotsCollection; }
            set { this.timeSlotsCollection = value; }
        }
        #endregion ParentCollection

        #region TimeSpanned
        internal TimeSpan TimeSpanned
        {
            get
            {
                // The end is treated as inclusive, so one minute is added: a slot from 09:00 to
                // 09:29 spans 30 minutes.
                TimeSpan timeSpanned = this.endTime.Subtract( this.startTime );
                timeSpanned = timeSpanned.Add( new TimeSpan( 0, 1, 0 ) );
                return timeSpanned;
            }
        }
        #endregion TimeSpanned

        #region OffsetFromDayStart
        internal TimeSpan OffsetFromDayStart
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        #endregion OffsetFromDayStart 
        #endregion Internal

		#endregion Public Properties

		#region Constructor
        internal TimeSlot( object dayView, DateTime startTime, DateTime endTime, int index )
		{
			this.dayView = dayView;
            this.startTime = startTime;
            this.endTime = endTime;
            this.index = index;

            // Runs after the fields are set; on a new instance the holders are null, so nothing is
            // unhooked.
            this.PrivateReset();
        }
		#endregion Constructor

		#region Deserialization Constructor
		/// <summary>
		/// Initializes a new instance from serialized data.
		/// </summary>
		/// <param name="info">The serialization info instance.</param>
		/// <param name="context">The streaming context.</param>
		protected TimeSlot( SerializationInfo info, StreamingContext context )
		{	
		}
		#endregion Deserialization Constructor

        #region ISerializable/IXmlSerializable Implementation

        #region GetObjectData
        [ SecurityPermissionAttribute( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter ) ]
        void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
        {
            this.GetObjectData( info, context );
        } 
        #endregion GetObjectData

        #endregion ISerializable/IXmlSerializable Implementation

        #region Methods

        #region Private/Internal Methods

        #region PrivateReset
        private void PrivateReset()
        {
            // Unhooks this slot from the holder's appearance before dropping the holder so the
            // appearance no longer calls back into it.
            if ( this.HasNonWorkingHourAppearance )
            {
                this.nonWorkingHourMonoAppearanceHolder.Appearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.nonWorkingHourMonoAppearanceHolder = null;
            }

            if ( this.HasWorkingHourAppearance )
            {
                this.workingHourMonoAppearanceHolder.Appearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.workingHourMonoAppearanceHolder = null;
            }
        } 
        #endregion //PrivateReset

        #endregion //Private/Internal Methods

        #region Protected Methods

        #region EnsureVisible

		/// <summary>
		/// Ensures that this TimeSlot is visible in the <see cref="DayView"/>.
		/// </summary>
		/// <seealso cref="IsVisible"/>
		/// <param name="forceIntoFirstVisibleTimeSlot">If is true, forces the TimeSlot into the first visible TimeSlots position, even
		/// when there are no more than a total of visible TimeSlots starting at this item</param>
		public void EnsureVisible( bool forceIntoFirstVisibleTimeSlot )
		{
            // We don't need to do anything here
		}

        #endregion EnsureVisible

        #region Reset

        #region ShouldSerializeNonWorkingHourAppearance
        /// <summary>
		/// Returns a value indicating whether a non working time appearance should be persisted.
		/// </summary>
		/// <returns>Always false.</returns>
		protected bool ShouldSerializeNonWorkingHourAppearance()
		{
			return false;
		}
        #endregion ShouldSerializeNonWorkingHourAppearance

        #region ResetNonWorkingHourAppearance
        /// <summary>
		/// Reset method for <see cref="TimeSlot.NonWorkingHourAppearance"/>.
		/// </summary>
		public void ResetNonWorkingHourAppearance()
		{
			// Nothing to reset and no notification when the slot has no appearance of its own.
			if ( !this.HasNonWorkingHourAppearance )
				return;

			if ( this.nonWorkingHourMonoAppearanceHolder != null )
				this.nonWorkingHourMonoAppearanceHolder.Reset();
			this.nonWorkingHourAppearance = null;
			this.NotifyPropChange( PropertyIds.NonWorkingHourAppearance );
		}
        #endregion ResetNonWorkingHourAppearance


        #region ShouldSerializeSelectedAppearance

        /// <summary>
        /// Returns a value indicating whether a selected time appearance should be persisted.
        /// </summary>
        /// <returns>Always false.</returns>
        protected bool ShouldSerializeSelectedAppearance()
        {
            return false;
        }
        #endregion ShouldSerializeSelectedAppearance

        #region ResetSelectedAppearance
        /// <summary>
        /// Reset method for <see cref="TimeSlot.SelectedAppearance"/>.
        /// </summary>
        public void ResetSelectedAppearance()
        {
            if ( !this.HasSelectedAppearance )
                return;

            this.selectedAppearance = null;
            this.NotifyPropChange( PropertyIds.SelectedAppearance );
        }
        #endregion ResetSelectedAppearance


        #region ShouldSerializeWorkingHourAppearance
        /// <summary>
		/// Returns a value indicating whether a working time appearance should be persisted.
		/// </summary>
		/// <returns>Always false.</returns>
		protected bool ShouldSerializeWorkingHourAppearance()
		{
			return false;
		}
        #endregion ShouldSerializeWorkingHourAppearance

        #region ResetWorkingHourAppearance
        /// <summary>
		/// Reset method for <see cref="TimeSlot.WorkingHourAppearance"/>.
		/// </summary>
		public void ResetWorkingHourAppearance()
		{
			if ( !this.HasWorkingHourAppearance )
				return;

			if ( this.workingHourMonoAppearanceHolder != null )
				this.workingHourMonoAppearanceHolder.Reset();
			this.workingHourAppearance = null;
			this.NotifyPropChange( PropertyIds.WorkingHourAppearance );
		}
        #endregion ResetWorkingHourAppearance
        #endregion Reset

        #endregion Protected Methods

        #region Internal Methods

		#region Initialize

        #region Private InitControl
        internal void InitControl( object dayView )
		{
			this.dayView = dayView;
		} 
		#endregion // Private InitControl

		#endregion Initialize


        #region ContainsTime
        internal bool ContainsTime( int hour, int minute )
        {
            // Compared in minutes since midnight with both ends inclusive; seconds and the date
            // are ignored. For a 09:00-09:29 slot, 9:29 is inside and 9:30 is not.
            int time = hour * 60 + minute;
            return time >= this.startTime.Hour * 60 + this.startTime.Minute
                && time <= this.endTime.Hour * 60 + this.endTime.Minute;
        }
        #endregion ContainsTime

        #region GetStartDateTimeOnDate
        internal DateTime GetStartDateTimeOnDate( DateTime date )
        {
            // Takes the date part from the argument and hour and minute from the slot; seconds are
            // always zero.
            return new DateTime(
                date.Year, date.Month, date.Day, this.startTime.Hour, this.startTime.Minute, 0 );
        }
        #endregion GetStartDateTimeOnDate

        #region GetEndDateTimeOnDate
        internal DateTime GetEndDateTimeOnDate( DateTime date )
        {
            // Same as the start version, using the slot's end hour and minute.
            return new DateTime(
                date.Year, date.Month, date.Day, this.endTime.Hour, this.endTime.Minute, 0 );
        }
        #endregion GetEndDateTimeOnDate  
      
        #endregion Internal Methods

        #region Protected Methods

        #region GetObjectData
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        } 
        #endregion GetObjectData

        #endregion Protected Methods 
        #endregion //Methods

        #region Published static methods
        
        #region GetDefaultAppearancePropertyValues

        /// <summary>
        /// Leaves the appearance values of a given TimeSlot unchanged.
        /// </summary>
        /// <param name="dayView"></param>
        /// <param name="appearance"></param>
        /// <param name="requestedProps"></param>
        /// <param name="adjustBorderColor"></param>
        /// <param name="isSelected"></param>
        /// <param name="inWorkingHour"></param>
        /// <param name="timeSlot"></param>
        /// <param name="owner"></param>
        internal static void GetDefaultAppearancePropertyValues( object dayView, ref MonoAppearanceData appearance,
            ref MonoAppearancePropFlags requestedProps, bool adjustBorderColor, bool isSelected, bool inWorkingHour,
            TimeSlot timeSlot, Owner owner )
        {
        }

        #endregion GetDefaultAppearancePropertyValues


        #region HasActivity

        /// <summary>
        /// Returns whether the given owner has activity in this TimeSlot on the given date; always false.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        internal bool HasActivity( DateTime date, Owner owner )
        {
            return false;
        }

        #endregion //HasActivity

        #endregion Published static methods
    }

	#endregion //TimeSlot Class

	#region TimeSlotEnumerator Class
		
	/// <summary>
	/// The strongly-typed enumerator for a collection of <see cref="TimeSlot"/> objects. 
	/// </summary> 
	public class TimeSlotEnumerator : DisposableObjectEnumeratorBase
	{
        #region Constructor

        internal TimeSlotEnumerator( TimeSlotsCollection TimeSlots )
			: base( TimeSlots )
		{ }

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region Current
        /// <summary>
		/// Returns the current element in the collection. 
		/// </summary>
		public TimeSlot Current
		{
			get { return (TimeSlot)base.Current; }
		}
        #endregion Current
        #endregion Public Properties
		#endregion //Properties
	}
    #endregion //TimeSlotEnumerator Class
}
