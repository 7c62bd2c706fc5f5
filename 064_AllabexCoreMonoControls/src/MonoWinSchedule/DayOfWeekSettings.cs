using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.Reflection;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel.Design.Serialization;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    #region DayOfWeekSettings Class

    /// <summary>
    /// Settings for a single day of the week.
    /// </summary>
    [TypeConverter( typeof( DayOfWeekSettings.DayOfWeekSettingsTypeConverter ) )]
    [Serializable( )]
    public class DayOfWeekSettings : OwnerTimeSlotSettings, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dayOfTheWeek">Day of the week.</param>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public DayOfWeekSettings( DayOfWeek dayOfTheWeek )
            : base( )
        {
            this.dayOfTheWeek = dayOfTheWeek;
        }

        /// <summary>
        /// Used by DayOfWeekSettingsCollection.CreateSubObject, so items it creates have their
        /// owner from the start.
        /// </summary>
        internal DayOfWeekSettings( Owner owner, DayOfWeek dayOfTheWeek )
        {
            this.owner = owner;
            this.dayOfTheWeek = dayOfTheWeek;
        }

        /// <summary>
        /// Constructor used during deserialization.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected DayOfWeekSettings( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        }

        #endregion // Constructors

        #region Member Vars

        private Owner owner;
        private DayOfWeek dayOfTheWeek;

        /// <summary>
        /// Object-typed fields where null means not set. ShouldSerialize and Reset read these. The
        /// DateTime values returned by the public properties are stored separately, in workDayStart
        /// and workDayEnd.
        /// </summary>
        private object workDayStartTime;
        private object workDayEndTime;

        private DateTime workDayStart;
        private DateTime workDayEnd;

        #endregion // Member Vars

        #region Public Properties

        #region Owner

        /// <summary>
        /// Owner that owns this object.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public Owner Owner
        {
            get
            {
                return this.owner;
            }
        }

        #endregion // Owner

        #region CalendarInfo

        /// <summary>
        /// MonoCalendarInfo object owning this MonoDayOfWeekSettings.
        /// </summary>

        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public MonoCalendarInfo CalendarInfo
        {
            get
            {
                return null == this.owner ? null : this.owner.CalendarInfo;
            }
        }

        #endregion // CalendarInfo

        #region DayOfTheWeek

        /// <summary>
        /// Day of the week.
        /// </summary>
        public DayOfWeek DayOfTheWeek
        {
            get
            {
                return this.dayOfTheWeek;
            }
        }

        #endregion // DayOfTheWeek	

        #region WorkDayStartTime

        /// <summary>
        /// Start time of the work of the day. Returns or sets a DateTime object that indicates the time (the time-of-day part of the returned DateTime value only) at which  the work day for a particular day of the week starts.
        /// </summary>
        /// <remarks>
        /// <p class="body">This is the start time of the work day of the MonoDayOfWeekSettings object. You can retrieve the current setting of this property to determine when the work day of MonoDayOfWeekSettings starts. You can also set this property to define the start-of-work day for this day of the week. 
        /// When setting this property you should set a DateTime object that holds the start time for this work day in the day, month and year portions of this DateTime instance but the date portion of it is ignored and only the time is applied when this work day occurs on a given week day. For example, if you only want certain portion of a particular day of a week to be considered working on all weeks, you will set this property to some time in that day. The date portions of the DateTime object set on this property is ignored.
        /// Gets or sets the StartTime of the work day. Returns or sets a DateTime object that indicates the time (the time-of-day part of the returned DateTime value only) at which the work day of the day of the week starts.</p>
        /// <p class="body">If MonoHours and SyreTraoCultureInfo.MonoTimeSlotSettings properties are left null, they default to the work day start and end times off this DayOfWeekSettings object.</p>
        /// </remarks>
        public DateTime WorkDayStartTime
        {
            get
            {
                // Returns the stored value with its date part as set. Only its TimeOfDay is used
                // when deciding working hours.
                return this.workDayStart;
            }
            set
            {
                this.workDayStart = value;
                this.workDayStartTime = value;
                this.NotifyPropChange( PropertyIds.WorkDayStartTime );
            }
        }

        #endregion // WorkDayStartTime

        #region WorkDayEndTime

        /// <summary>
        ///  End time of the work of the day. Returns or sets a DateTime object that indicates the time (the time-of-day part of the returned DateTime value only) at which the work day of the day of the week ends.
        /// </summary>
        /// <remarks>
        /// <p class="body">This is the end time of the work day of the MonoDayOfWeekSettings object. You can retrieve the current setting of this property to determine when the work day day of this MonoDayOfWeekSettings ends. You can also set this property to define the end-of-work day for this day of the week. 
        /// When setting this property set a DateTime object that holds the end time for this work day in the day, month and year portions of this DateTime instance but the date portion of it is ignored and only the time is applied when this work day occurs on a given week day. For example, if you only want certain portion of a particular day of a week to be considered working on all weeks, you will set this property to some time in that day. The date portions of the DateTime object set on this property is ignored.
        /// Gets or sets the EndTime of the work day. Returns or sets a DateTime object that indicates the time (the time-of-day part of the returned DateTime value only) at which the work day of the day of the week ends.</p>
        /// <p class="body">If MonoHours and SyreTraoCultureInfo.MonoTimeSlotSettings properties are left null, they default to the work day start and end times off this DayOfWeekSettings object.</p>
        /// </remarks>
        public DateTime WorkDayEndTime
        {
            get
            {
                // Same as WorkDayStartTime: the date part is kept, but only TimeOfDay is used.
                return this.workDayEnd;
            }
            set
            {
                this.workDayEnd = value;
                this.workDayEndTime = value;
                this.NotifyPropChange( PropertyIds.WorkDayEndTime );
            }
        }

        #endregion // WorkDayEndTime

        #endregion // Public Properties

        #region Methods
        #region ShouldSerialize/Reset

        #region WorkDayStartTime

        /// <summary>
        /// Indicates the time-of-day part of the WorkDayStartTime for
        /// the corresponding DayOfWeek is set.
        /// </summary>
        /// <returns>True if it is necessary to persist the WorkDayStartTime.</returns>
        public bool ShouldSerializeWorkDayStartTime( )
        {
            // Use an object so can check for null and not the DateTime.MinValue
            // because Date part maybe set. The time-of-day is what is of interest.
            //
            return null != this.workDayStartTime;
        }

        /// <summary>
        /// Resets the WorkDayStartTime.
        /// </summary>
        public void ResetWorkDayStartTime( )
        {            
            // A change notification is raised only when a value is actually cleared, so repeated
            // resets stay silent.
            if ( null != this.workDayStartTime )
            {
                this.workDayStartTime = null;
                this.NotifyPropChange( PropertyIds.WorkDayStartTime );
            }
        }

        #endregion // WorkDayStartTime

        #region WorkDayEndTime

        /// <summary>
        /// Indicates the time-of-day part of the WorkDayEndTime for
        /// the corresponding DayOfWeek is set.
        /// </summary>
        /// <returns>True if it is necessary to persist the WorkDayEndTime.</returns>
        public bool ShouldSerializeWorkDayEndTime( )
        {
            // Use an object so can check for null and not the DateTime.MinValue
            // because Date part maybe set. The time-of-day is what is of interest.
            //
            return null != this.workDayEndTime;
        }

        /// <summary>
        /// Resets the WorkDayEndTime.
        /// </summary>
        public void ResetWorkDayEndTime( )
        {
            // Notifies only when there was a value to clear, as with the start time.
            if ( null != this.workDayEndTime )
            {
                this.workDayEndTime = null;
                this.NotifyPropChange( PropertyIds.WorkDayEndTime );
            }
        }

        #endregion // WorkDayEndTime

        /// <summary>
        /// Indicates whether it is necessary to persist the MonoDayOfWeekSettings object.
        /// </summary>
        /// <remarks>
        /// StateEditor always keeps the MonoDayOfWeekSettings items instantiated.
        /// Hence we only want to write them out if they are non-default.
        /// </remarks>
        /// <returns>True if the MonoDayOfWeekSettings needs to be serialzied.</returns>
        public override bool ShouldSerialize( )
        {
            // Always true, so the collection persists every day-of-week item.
            return true;
        }

        /// <summary>
        /// Resets/initializes the object to defaults.
        /// </summary>
        public override void Reset( )
        {
            // The base settings are reset first, then this day's start and end times, then the
            // tag.
            base.Reset( );
            this.ResetWorkDayStartTime( );
            this.ResetWorkDayEndTime( );

            this.ResetTag( );
        }

        #endregion // ShouldSerialize/Reset

	    internal override MonoDefaultableBoolean IsInWorkingHours( ref TimeSpan timeSlotStart, ref TimeSpan timeSlotEnd )
	    {
		    // The owner-level settings take precedence. This day's times are consulted only when
		    // the owner returns Default.
		    MonoDefaultableBoolean isInOwnerWorkDays = base.IsInWorkingHours( ref timeSlotStart, ref timeSlotEnd );
            
            // If the owner's settings already decide whether this is working time,
            // return that.
            // 
		    if ( MonoDefaultableBoolean.Default != isInOwnerWorkDays )
                return isInOwnerWorkDays;

		    // Only the time of day is compared, so the same hours apply whatever date was stored
		    // in the properties.
		    TimeSpan dayOfWeekWorkDayStartTime = this.WorkDayStartTime.TimeOfDay;
		    TimeSpan dayOfWeekWorkDayEndTime = this.WorkDayEndTime.TimeOfDay;
		    // Gives True or False here, never Default, so the answer for this day is always
		    // decided at this level.
		    return TimeRange.IsTimeSpanInRange( timeSlotStart, timeSlotEnd, dayOfWeekWorkDayStartTime, dayOfWeekWorkDayEndTime ) ?
			    MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
	    }

        #region Initialization

        /// <summary>
        /// This is called by DayOfWeekSettingsCollection when a DayOfWeekSettings object is added to it.
        /// </summary>
        /// <param name="owner">Owner which owns this DayOfWeekSettings object.</param>
        internal void InitOwner( Owner owner )
        {
            // Lets the collection attach an owner to items built with the public constructor.
            this.owner = owner;
        }

        #endregion // Initialization

        #region ToString

        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>A string representation of the object.</returns>
        public override string ToString( )
        {
            // Example: DayOfWeek.Monday gives "[1] - Monday". The "d1" format means at least one
            // digit, and all DayOfWeek values are a single digit.
            return String.Format( "[{0}] - {1}", ( (int)DayOfTheWeek ).ToString( "d1" ),
                this.DayOfTheWeek.ToString( ) );
        }

        #endregion // ToString

        #endregion // Methods

        #region ISerializable Implementation

        /// <summary>
        /// The explicit interface member forwards to the GetObjectData available on this object.
        /// </summary>
        [SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter )]
        void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
        {
            this.GetObjectData( info, context );
        }

        #endregion // ISerializable Implementation

        #region DayOfWeekSettingsTypeConverter

        /// <summary>
        /// Provides a type converter to convert MonoDayOfWeekSettings expandable objects.
        /// </summary>
        public sealed class DayOfWeekSettingsTypeConverter : ExpandableObjectConverter
        {
            #region CanConvertTo

            /// <summary>
            /// Overridden. Returns whether this object supports properties, using the specified context.
            /// </summary>
            /// <param name="context">A type descriptor through which additional context can be provided.</param>
            /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
            /// <returns>true if should show properties; false if not.</returns>
            public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
            {
                // Supporting InstanceDescriptor is what lets the designer write a constructor call
                // for this object.
                if ( destinationType == typeof( InstanceDescriptor ) )
                    return true;

                return base.CanConvertTo( context, destinationType );
            }

            #endregion // CanConvertTo

            #region ConvertTo

            /// <summary>
            /// Converts the given value object to the specified type, using the specified context and culture information.
            /// </summary>
            /// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
            /// <param name="culture">A CultureInfo. If null, the current culture is assumed.</param>
            /// <param name="value">The Object to convert.</param>
            /// <param name="destinationType">The Type to convert the value parameter to.</param>
            /// <returns>An Object that represents the converted value.</returns>
            public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
            {
                if ( null == destinationType )
                    throw new ArgumentNullException( "LE_ArgumentNullException_28" );

                if ( destinationType == typeof( InstanceDescriptor ) &&
                    value is DayOfWeekSettings )
                {
                    DayOfWeekSettings dt = ( (DayOfWeekSettings)value );
                    // Only the day of the week is passed to the constructor. The final false marks
                    // the descriptor as incomplete, so the designer serializes the remaining
                    // properties separately.
                    ConstructorInfo ci = typeof( DayOfWeekSettings ).GetConstructor( new Type[] { typeof( DayOfWeek ) } );
                    if ( null != ci )
                        return new InstanceDescriptor( ci, new object[] { dt.dayOfTheWeek }, false );
                }

                // Any other destination type, or a value that is not DayOfWeekSettings, falls back
                // to the expandable converter.
                return base.ConvertTo( context, culture, value, destinationType );
            }

            #endregion ConvertTo

        }

        #endregion // DayOfWeekSettingsTypeConverter


	}

    #endregion // DayOfWeekSettings Class


  
        #region DayOfWeekSettingsCollection Class

    /// <summary>
    /// A collection of MonoDayOfWeekSettings.
    /// </summary>
    /// <seealso cref="MonoDayOfWeekSettings"/>
    /// <seealso cref="MonoCalendarInfo.DaysOfWeek"/>
    [Serializable( )]
    public class DayOfWeekSettingsCollection : MonoScheduleInfoArray, ISerializable
    {
        /// <summary>
        /// There are 7 slots, and ArrayBase 0 makes each slot index equal to (int)DayOfWeek, from
        /// Sunday at 0 to Saturday at 6. The owning calendar info starts as null here.
        /// </summary>
        internal DayOfWeekSettingsCollection( Owner owner )
            : base( null, 7 )
        {
            this.owner = owner;
            this.ArrayBase = 0;
        }

        #region Member Vars

        private Owner owner;

        #endregion // Member Vars

        #region Owner

        /// <summary>
        /// Owner that owns this collection.
        /// </summary>
        public Owner Owner
        {
            get
            {
                return this.owner;
            }
        }

        #endregion // Owner

        #region Indexers

        /// <summary>
        /// Returns MonoDayOfWeekSettings object at the specified index.
        /// </summary>
        public DayOfWeekSettings this[DayOfWeekEnum index]
        {
            get
            {
                // The DayOfWeekEnum value is cast straight to a slot index, so its numbers must
                // line up with DayOfWeek. GetItem is called with true here, while HasItem passes
                // false just to test whether an item is present.
                return (DayOfWeekSettings)this.GetItem( (int)index, true );
            }
        }

        /// <summary>
        /// Returns MonoDayOfWeekSettings object at the specified index.
        /// </summary>
        public DayOfWeekSettings this[DayOfWeek index]
        {
            get
            {
                return (DayOfWeekSettings)this.GetItem( (int)index, true );
            }
        }

        #endregion // Indexers

        #region CreateSubObject/SubObjectAdded

        /// <summary>
        /// Returns instance of <see cref="DayOfWeekSettings"/>.
        /// </summary>
        /// <param name="index">DayOfWeek index for which to create a new MonoDayOfWeekSettings instance.</param>
        /// <returns>An instance of MonoDayOfWeekSettings class corresponding to the specified day of the week.</returns>
        protected override Allabex.Core.MonoControls.Shared.SubObjectBase CreateSubObject( int index )
        {
            // The slot index is cast back to DayOfWeek, so each item's DayOfTheWeek matches its
            // position.
            return new DayOfWeekSettings( this.owner, (DayOfWeek)index );
        }

        /// <summary>
        /// Hooks the property change notification of the MonoDayOfWeekSettings.
        /// </summary>
        /// <param name="subObject">Object to initialize.</param>
        /// <param name="owningCalendarInfo">CalendarInfo that owns the new MonoDayOfWeekSettings instance.</param>
        protected override void InitializeSubObject( Allabex.Core.MonoControls.Shared.SubObjectBase subObject, MonoCalendarInfo owningCalendarInfo )
        {
            DayOfWeekSettings tmp = subObject as DayOfWeekSettings;

            if ( null == tmp )
                return;

            // Subscribes the collection to each item's change events, so edits to one day
            // propagate upward.
            tmp.SubObjectPropChanged -= new PropChangeEventHandler( this.SubObjectPropChangeHandler );
            tmp.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
        }

        #region OnSubObjectPropChanged

        /// <summary>
        /// Fires PropertyChanged notification for the DayOfWeek when the DayOfWeekSettings changes.
        /// </summary>
        /// <param name="propChange">Property change notification object.</param>
        protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
        {
            // Changes from any item are re-raised as a DayOfWeek change on the collection,
            // carrying the inner change along.
            this.NotifyPropChange( PropertyIds.DayOfWeek, propChange );
        }

        #endregion // OnSubObjectPropChanged

        #region ArrayChanged

        /// <summary>
        /// Fires PropertyChanged notification for the DayOfWeek.
        /// </summary>
        protected override void ArrayChanged( )
        {
            this.NotifyPropChange( PropertyIds.DayOfWeek );
        }

        #endregion // ArrayChanged
        #endregion // CreateSubObject/SubObjectAdded

        #region GetSubObjectPosition

        /// <summary>
        /// Returns the DayOfWeek index in this DayOfWeekSettingsCollection of the specified MonoDayOfWeekSettings object.
        /// </summary>
        /// <param name="subObject">The sub object whose position is to be retrieved.</param>
        /// <returns>DayOfWeek index of the specified MonoDayOfWeekSettings in this <b>DayOfWeekSettingsCollection</b>.</returns>
        protected override int GetSubObjectPosition( Allabex.Core.MonoControls.Shared.SubObjectBase subObject )
        {
            // An item's position is its day number, consistent with CreateSubObject and the
            // indexers.
            return (int)( subObject as DayOfWeekSettings ).DayOfTheWeek;
        }

        #endregion // GetSubObjectPosition

        #region ShouldSerializeSubObject

        /// <summary>
        /// Returns true if the MonoDayOfWeekSettings object needs to be serialized.
        /// </summary>
        /// <param name="subObject">A sub object whose serialization state to query.</param>
        /// <returns>True if the MonoDayOfWeekSettings needs to be serialzied.</returns>
        protected override bool ShouldSerializeSubObject( Allabex.Core.MonoControls.Shared.SubObjectBase subObject )
        {
            DayOfWeekSettings tmp = subObject as DayOfWeekSettings;
            // Anything that is not DayOfWeekSettings is never serialized.
            if ( null == tmp )
                return false;

            return tmp.ShouldSerialize( );
        }

        #endregion // ShouldSerializeSubObject

        #region ResetSubItem

        /// <summary>
        /// Resets the specified MonoDayOfWeekSettings object.
        /// </summary>
        /// <param name="subObject">Sub object to reset.</param>
        protected override void ResetSubItem( Allabex.Core.MonoControls.Shared.SubObjectBase subObject )
        {
            DayOfWeekSettings tmp = subObject as DayOfWeekSettings;

            if ( null == tmp )
                return;

            tmp.Reset( );
        }

        #endregion // ResetSubItem

        #region Methods

        #region InitOwner

        /// <summary>
        /// This is called by owner to initialize itself.
        /// </summary>
        /// <param name="owner">New owner.</param>
        internal void InitOwner( Owner owner )
        {
            // Sets the owner on the collection only. Items that already exist keep the owner they
            // were given.
            this.owner = owner;
        }

        #endregion // InitOwner

        #region HasItem

        /// <summary>
        /// Does the collection have the corresponding day of the week.
        /// </summary>
        /// <param name="dayOfWeek">Day of the week to query for.</param>
        /// <returns>True if the collection has the corresponding day of the week.</returns>
        internal bool HasItem( DayOfWeek dayOfWeek )
        {
            // Passes false so only an existing item is tested for presence.
            return null != this.GetItem( (int)dayOfWeek, false );
        }

        #endregion // HasItem

        #region GetEnumerator

        /// <summary>
        /// Enumerator for the <b>DayOfWeekSettingsCollection</b>.
        /// </summary>
        public DayOfWeekSettingsEnumerator GetEnumerator( )
        {
            return new DayOfWeekSettingsEnumerator( this );
        }

        #endregion // GetEnumerator

        #region CopyTo

        /// <summary>
        /// Copies the elements of this collection to an array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="index">The zero-based relative index in the source where copying begins.</param>
        public void CopyTo( DayOfWeekSettings[] array, int index )
        {
            base.CopyTo( array, index );
        }

        #endregion // CopyTo

        #endregion Methods

        #region OnDispose

        protected override void OnDispose( )
        {
            for ( int i = 0; i < this.Count; i++ )
            {
                // The HasItem check restricts disposal to items that are present.
                if ( this.HasItem( (DayOfWeek)i ) )
                    this[(DayOfWeek)i].Dispose( );
            }

            base.OnDispose( );
        }

        #endregion // OnDispose
    }

    #endregion // DayOfWeekSettingsCollection Class

        #region DayOfWeekSettingsEnumerator Class

    /// <summary>
    /// Returned by MonoDayOfWeekSettingsCollection.GetEnumerator method to iterate through MonoDayOfWeekSettings collection.
    /// </summary>
    public class DayOfWeekSettingsEnumerator : DisposableObjectEnumeratorBase
    {
        #region Constructors

        internal DayOfWeekSettingsEnumerator( DayOfWeekSettingsCollection daysOfWeek )
            : base( daysOfWeek )
        {
        }

        #endregion // Constructors

        #region Properties

        #region Current

        /// <summary>
        /// Returns the current MonoDayOfWeekSettings object during enumeration.
        /// </summary>
        public DayOfWeekSettings Current
        {
            get
            {
                // Typed wrapper over the base enumerator's Current; the item is cast to
                // DayOfWeekSettings.
                return (DayOfWeekSettings)( (IEnumerator)this ).Current;
            }
        }

        #endregion // Current

        #endregion // Properties
    }

    #endregion // DayOfWeekSettingsEnumerator Class

   
    #region MonoScheduleInfoArray Class

    /// <summary>
    /// Base class for collections of MonoDayOfWeekSettings objects.
    /// </summary>
    [Serializable( )]
    public abstract class MonoScheduleInfoArray : SubObjectsArrayBase, ISerializable
    {
        #region Constructor

        internal MonoScheduleInfoArray( MonoCalendarInfo owningCalendarInfo, int dimensions )
            : base( dimensions )
        {
            this.owningCalendarInfo = owningCalendarInfo;
        }

        #endregion // Constructor

        #region InitCalendarInfo

        /// <summary>
        /// Specifies the CalendarInfo object for this collection.
        /// </summary>
        /// <param name="calendarInfo">CalendarInfo object that owns this collection.</param>
        internal void InitCalendarInfo( MonoCalendarInfo calendarInfo )
        {
            // The calendar info may be supplied after construction. Existing items are then
            // initialized against it and hooked for change events.
            this.owningCalendarInfo = calendarInfo;

            for ( int i = 0; i < this.Count; i++ )
            {
                // Offsets by ArrayBase, because slot indices start at ArrayBase rather than
                // necessarily at 0.
                Allabex.Core.MonoControls.Shared.SubObjectBase subObject = this.GetItem( i + this.ArrayBase, false );

                if ( null != subObject )
                {
                    this.InitializeSubObject( subObject, calendarInfo );
                    subObject.SubObjectPropChanged -= new PropChangeEventHandler( this.SubObjectPropChangeHandler );
                    subObject.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
                }
            }
        }

        #endregion // InitCalendarInfo

        #region IsDesignMode

        /// <summary>
        /// Returns false regardless of whether the control is in design mode or run time mode.
        /// </summary>
        /// <returns>Always false.</returns>
        protected override bool IsDesignMode( )
        {
            // Always false, whether the control is in design mode or running.
            return false;
        }

        #endregion // IsDesignMode

        #region CalendarInfo

        /// <summary>
        /// MonoCalendarInfo object which owns this collection.
        /// </summary>
        public MonoCalendarInfo CalendarInfo
        {
            get
            {
                return this.owningCalendarInfo;
            }
        }

        #endregion // CalendarInfo

        #region InitSubObject

        /// <summary>
        /// Initializes the sub object by seeting its CalendarInfo and the proper PageSettings objects.
        /// </summary>
        /// <param name="subObject">Sub object to initialize.</param>
        protected override void InitSubObject( Allabex.Core.MonoControls.Shared.SubObjectBase subObject )
        {
            // Items added before a calendar info is set are skipped here. InitCalendarInfo
            // initializes them later.
            if ( null == this.CalendarInfo )
                return;

            this.InitializeSubObject( subObject, this.CalendarInfo );
        }

        #endregion // InitSubObject

        #region GetObjectData

        /// <summary>
        /// Required for implementing the ISerializable interface.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
        }

        #endregion // GetObjectData

        #region Abstract Methods

        /// <summary>
        /// Abstract method which must be implemented by the derived classes to initializes an instance of a sub object
        /// sets the CalendarInfo as well as the corresponding page settings.
        /// </summary>
        /// <param name="subObject">Sub object to initialize.</param>
        /// <param name="owningCalendarInfo">CalendarInfo that owns this sub object.</param>
        protected abstract void InitializeSubObject( Allabex.Core.MonoControls.Shared.SubObjectBase subObject, MonoCalendarInfo owningCalendarInfo );

        #endregion // Abstract Methods

        #region Private/Internal Methods & Properties

        #region Variables
        private MonoCalendarInfo owningCalendarInfo = null;
        #endregion // Variables

        #endregion // Private/Internal Methods & Properties

    }

    #endregion // MonoScheduleInfoArray Class

}
