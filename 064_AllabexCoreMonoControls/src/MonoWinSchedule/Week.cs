namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using Allabex.Core.MonoControls.Shared;

    #region Week

    /// <summary>
    /// One of the weeks of a year in a control.
    /// </summary>
    [Serializable]
    public class Week : SubObjectBase, ISerializable, ISelectableItem
    {
        /// <summary>
        /// A week can take focus by Tab but can never be dragged. These values are shared by all
        /// weeks.
        /// </summary>
        internal static readonly bool supportsTabStop = true;
        internal static readonly bool supportsDragging = false;

        /// <summary>
        /// This is the last FirstDate, at midnight, for which FirstDate.AddDays(6) still stays
        /// within DateTime. It is set once in the static constructor.
        /// </summary>
        private static readonly long FirstDateMaxTicks;

        #region Private Members
		
        private MonoCalendarInfo owningCalendarInfo;

		private Year owningYear;
		private int week;
		private object[] appointments = new object[0];
		private object[] holidays;
		private object[] notes;

		private bool enabled;

        private bool wasInitializeEventInvoked;

        /// <summary>
        /// FirstDate starts as the construction time, including the time of day, and nothing in the
        /// code shown changes it.
        /// </summary>
        private DateTime firstDate = DateTime.Now;

        #endregion //Private Members

        #region Properties

        #region Public

        #region ISelectableItem implementation

        bool ISelectableItem.IsTabStop
        {
            get { return Week.supportsTabStop; }
        }

        bool ISelectableItem.IsDraggable
        {
            get { return Week.supportsDragging; }
        }

        bool ISelectableItem.IsSelectable
        {
            get { return this.EnabledResolved; }
        }

        bool ISelectableItem.IsSelected
        {
            get
            {
                // A week itself is never held in the selection; only days are selected.
                return false;
            }
        }

        #endregion //ISelectableItem implementation

        #region Appointments

        /// <summary>
        /// Returns the appointments owned by this week
        /// </summary>
		public object[] Appointments
        {
            get { return appointments; }
        }

        #endregion //Appointments

        #region Holidays

        /// <summary>
        /// Returns the holidays that are assigned to the week or any of the days in the month
        /// </summary>
        public object[] Holidays
        {
            get
            {
                if (this.holidays == null)
                    this.holidays = new object[0];

                return this.holidays;
            }
        }

        #endregion //Holidays

        #region Notes

        /// <summary>
        /// Returns the notes that are assigned to the week or any of the days in the month
        /// </summary>
        public object[] Notes
        {
            get
            {
                if (this.notes == null)
                    this.notes = new object[0];

                return this.notes;
            }
        }

        #endregion //Notes

        #region Enabled

        /// <summary>
        /// Returns || Sets a boolean indicating if the item is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                // Setting the same value again returns early, so no property-change notification
                // is raised for it.
                if (value == this.enabled)
                    return;

                this.enabled = value;
                this.NotifyPropChange(PropertyIds.Enabled);
            }
        }

        #endregion // Enabled

        #region WeekNumber

        /// <summary>
        /// Return the index of the display week.
        /// </summary>
        public int WeekNumber
        {
            get { return this.week; }
        }

        #endregion //WeekNumber

        #region HasActivity

        /// <summary>
        /// Determines if the wek has associated activity.
        /// </summary>
        public bool HasActivity
        {
            get
            {
                return true;
            }
        }

        #endregion // HasActivity

        #region FirstDate

        /// <summary>
        /// Returns the first date in the week.
        /// </summary>
        public DateTime FirstDate
        {
            get
            {
                return this.firstDate;
            }
        }
        #endregion // FirstDate

        #region LastDate

        /// <summary>
        /// Returns the last date in the week.
        /// </summary>
        public DateTime LastDate
        {
            // Near the end of the DateTime range, AddDays(6) would overflow, so from
            // FirstDateMaxTicks onward the last date is capped at DateTime.MaxValue.
            get{ return this.FirstDate.Ticks >= FirstDateMaxTicks
                    ? DateTime.MaxValue
                    // We can't add 1 since then the week wouldn't include midnight
                    : this.FirstDate.AddDays( 6 );
            }
        }
        #endregion // LastDate

        #region EnabledResolved

        /// <summary>
        /// <p class="body">This property determines whether the item is enabled as determined by itself and its parent.</p>
        /// The item is considered to be enabled if all of its parents are enabled. This is true for child items like <see cref="Day"/> and <see cref="Week"/>; however it does not consider the enabled state of items that do not derive from <see cref="ScheduleItem"/>.
        /// </summary>
        public bool EnabledResolved
		{
			get
			{
				return true;
			}
		}
		#endregion // EnabledResolved	

		#region Year

		/// <summary>
		/// Returns the week's owning <see cref="Year"/>
		/// </summary>
		public Year Year
		{
			get { return this.owningYear; }
		}

		#endregion // Year

        #region WasInitializeEventInvoked

        internal bool WasInitializeEventInvoked
        {
            get { return this.wasInitializeEventInvoked; }
            set { this.wasInitializeEventInvoked = value; }
        }

        #endregion // WasInitializeEventInvoked

        #endregion //Public

        #region Private/Internal

        #region MonoCalendarInfo

        internal MonoCalendarInfo CalendarInfo
        {
            get { return this.owningCalendarInfo; }
        }
        #endregion //MonoCalendarInfo

        #region AlternateSelectableItem

        /// <summary>
        /// For the sub objects (day, adjacent month day, etc.), this will refer back
        /// to the parent (e.g. month). It will be returned as ISelectableItem and we
        /// return it here so that when the ui element that is to be returned from the 
        /// embeddable element, the correct item in hierarchy is given. Subclass Day is an 
        /// example for what this is used for.
        /// </summary>
        public ISelectableItem AlternateSelectableItem
        {
            get { return null; }
        }
        #endregion //AlternateSelectableItem	
        #endregion // Private/Internal

        #endregion //Properties	
    
        #region Constructor/Destructor

        static Week()
        {
            DateTime dateSentinal = DateTime.MaxValue;

            // Subtract 6 days such that Day.Date + 1 day does not wrap back
            dateSentinal = dateSentinal.Subtract(TimeSpan.FromDays(6));

            // Normalize to midnight
            Week.FirstDateMaxTicks = dateSentinal.Date.Ticks;
        }

        internal Week(MonoCalendarInfo owningCalendarInfo, Year owningYear, int week)
        {
            this.owningCalendarInfo = owningCalendarInfo;
            this.owningYear = owningYear;
            this.week = week;

            // Reset(false) sets Enabled to true, which raises a property-change notification while
            // the object is still being constructed.
            this.Reset();
        }

        #region Deserialization constructor

        /// <summary>
        /// Constructor used for deserialization of the object.
        /// </summary>
        /// <param name="info">SerializationInfo containing the information necessary to deserialize this object.</param>
        /// <param name="context">StreamingContext containing the source and destination of the serialized stream associated with this object.</param>
        protected Week(SerializationInfo info, StreamingContext context)
        {
            // Initialize to a default state
            this.Reset();

            SerializationEntry entry;
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                entry = enumerator.Current;

                switch (entry.Name)
                {
                    case "Enabled":
                        // The stored values are read back into Enabled and WeekNumber.
                        this.enabled = Convert.ToBoolean(entry.Value);
                        break;
                    case TagSerializationName:
                        break;
                    case "WeekNumber":
                        this.week = Convert.ToInt32(entry.Value);
                        break;
                }
            }

        }

        #endregion // Deserialization constructor

        #endregion //Constructor/Destructor

        public void Reset()
        {
            this.Reset(false);
        }

        /// <summary>
        /// The initialized flag is cleared only when asked, so the public Reset keeps a week marked
        /// as already initialized.
        /// </summary>
        internal void Reset(bool resetInitializedFlag)
        {
            this.ResetEnabled();

            this.ResetTag();

            if (resetInitializedFlag)
                this.wasInitializeEventInvoked = false;
        }            
        
        #region ISerializable Members

		/// <summary>
		/// Method used to serialize the object.
		/// </summary>
		/// <param name="info">The SerializationInfo to populate with data</param>
		/// <param name="context">The source and destination for the serialization</param>
        [SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter )]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion

        #region Internal
        internal void InitCalendarInfo(MonoCalendarInfo owningCalendarInfo, Year owningYear)
        {
            this.owningCalendarInfo = owningCalendarInfo;
            this.owningYear = owningYear;
        }
        #endregion // Internal

        #region IMonoControlSerializable interface properties/methods

        #region ShouldSerialize

        internal bool ShouldSerialize()
        {
			// dynamic objects do not get dirty so we need to always serialize this
			return true;
        }

        #region ShouldSerializeEnabled

        protected bool ShouldSerializeEnabled()
        {
            // Enabled defaults to true, so it is serialized only when it is false.
            return !this.enabled;
        }
        #endregion // ShouldSerializeEnabled

        #region ResetEnabled

        /// <summary>
        /// Resets the enabled back to its default value.
        /// </summary>
        public void ResetEnabled()
        {
            this.Enabled = true;
        }
        #endregion // ResetEnabled

        #endregion // ShouldSerialize

        #endregion // IMonoControlSerializable interface properties/methods

		#region Base Class Overrides

		#region ToString

        /// <summary>
        /// Overridden. Returns a friendlier information about the week object.
        /// </summary>
        /// <returns>Returns a string that represents information about this week object.</returns>
        public override string ToString()
        {
            return this.GetType().Name + " {WeekNumber = " + this.WeekNumber.ToString() + "}";
        }

        #endregion // ToString	

		#endregion // Base Class Overrides

		#region Other (Week)
        internal void VerifyInitializeEventWasInvoked()
        {
            if (this.wasInitializeEventInvoked)
                return;

            // A week with no calendar info stays not initialized, so a later call can still mark
            // it once calendar info is set.
            if (null == this.owningCalendarInfo)
                return;

            this.wasInitializeEventInvoked = true;
        }
		#endregion // Other (Week)

        #region IsSelectedInControl

        /// <summary>
        /// Determines if the week is selected in a particular control.
        /// </summary>
        /// <param name="control">The control to check.</param>
        public bool IsSelectedInControl(MonoScheduleControlBase control)
        {
            if (null == control)
                return false;

            return false;
        }

        internal bool IsSelectedHelper(object selectedDateRanges)
        {
            return true;
        }

        internal void ResetActivitySubsets(ActivityTypeEnum activityType)
        {
        }

        #endregion // IsSelectedInControl
    }

    #endregion // Week
}
