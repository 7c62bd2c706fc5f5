/*
 * Holds the display settings for one month of a calendar look (three appearance holders that draw
 * from the calendar look's shared Appearances collection, plus a day-of-month look collection), a
 * converter that lets designers recreate a MonthLook from its month, and a fixed twelve-item
 * collection of MonthLook objects with a typed enumerator. Each MonthLook passes changes from its
 * holders and day collection up under its own property ids, and the collection passes them up as
 * PropertyIds.MonthLook. MonthViewMultiEventManager wraps an int-indexed event base with typed
 * event ids and fixed before and after event groups.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Globalization;
using System.Runtime.Serialization;
using System.ComponentModel.Design.Serialization;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	[Serializable()]
	[TypeConverterAttribute( typeof( MonthLook.MonthLookTypeConverter ) )]
	public class MonthLook : SubObjectBase
	{
		#region Type Converters

		#region MonthLookTypeConverter

		public sealed class MonthLookTypeConverter : System.ComponentModel.ExpandableObjectConverter
		{
			public MonthLookTypeConverter(){}		

			public override bool CanConvertTo( ITypeDescriptorContext context, System.Type destinationType ) 
			{
				// InstanceDescriptor support lets a designer write a MonthLook out as a
				// constructor call.
				if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
				{
					return true;
				}
				return base.CanConvertTo( context, destinationType );
			}

			
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType) 
			{
				if ( destinationType == null )
				{
					// A null destination type is rejected before any conversion is tried.
					throw new ArgumentNullException();
				}

				if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) 
					&& value is MonthLook )
				{
					MonthLook monthLook = (MonthLook)value;

					// Looks for the public constructor that takes only a YearMonthEnum.
					ConstructorInfo ctor = typeof( MonthLook ).GetConstructor( new Type[] {  typeof( YearMonthEnum ) } );
					if ( ctor != null )
					{
						// The month is the only constructor argument, and isComplete is false, so
						// the serializer still has to write the other properties, such as the
						// appearances, after the constructor call.
						return new InstanceDescriptor( ctor, new object[] { monthLook.month }, false );
					}
				}

				// Values that are not a MonthLook, and other destination types, go to the base
				// converter.
				return base.ConvertTo( context, culture, value, destinationType );
			}
		}
		#endregion MonthLookTypeConverter

		#endregion //Type Converters

		#region Constants

		private const string serializeTag = "Tag";
		private const string serializeAppearance = "Appearance";
		private const string serializeDayAppearance = "DayAppearance";
		private const string serializeHeaderAppearance = "HeaderAppearance";
		private const string serializeMonth = "Month";
		private const string serializeDaysOfMonth = "DaysOfMonth";

		#endregion //Constants

		#region Member Variables

		private MonoCalendarLook owningCalendarLook = null;

		private MonoAppearanceHolder appearance = null;

		private MonoAppearanceHolder dayAppearance = null;

		private MonoAppearanceHolder headerAppearance = null;

		private YearMonthEnum month = YearMonthEnum.January;

		private DaysOfMonthLookCollection daysOfMonth = null;

		#endregion //Member Variables

        /// <summary>
        /// Leaves the owning calendar look null until InitCalendarLook sets it, so until then the
        /// appearance holders have no collection assigned.
        /// </summary>
        public MonthLook(YearMonthEnum month)
        {
            this.month = month;
        }
		#region Constructor

		internal MonthLook( MonoCalendarLook owningCalendarLook, YearMonthEnum month )
		{
			this.month = month;
			this.owningCalendarLook = owningCalendarLook;
		}

		#endregion //Constructor

		#region CalendarLook
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public MonoCalendarLook CalendarLook
		{
			get
			{
				return this.owningCalendarLook;
			}
		}
		#endregion //CalendarLook		

		#region Appearance

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public MonoAppearanceBase Appearance
		{
			// Reading creates the holder and hooks its change event on first use, and it points
			// the holder at the calendar look's Appearances on every read, so a look attached
			// later is picked up.
			get
			{
				if ( this.appearance == null )
				{
					this.appearance = new MonoAppearanceHolder();
					appearance.SubObjectPropChanged +=new PropChangeEventHandler(SubObjectPropChangeHandler);
				}

				if ( this.CalendarLook != null )
					this.appearance.Collection = this.CalendarLook.Appearances;

				return this.appearance.Appearance;
			}
			set
			{
                // Skips the work only when a holder exists, already has an appearance, and that
                // appearance is the same as the value; in every other case it assigns the value
                // and raises PropertyIds.Appearance.
                if (this.appearance == null || !this.appearance.HasAppearance || value != this.appearance.Appearance)
				{
					if ( this.appearance == null )
					{
						this.appearance = new MonoAppearanceHolder();
                        appearance.SubObjectPropChanged += new PropChangeEventHandler(SubObjectPropChangeHandler);
					}
				
					if ( this.CalendarLook != null )
						this.appearance.Collection = this.CalendarLook.Appearances;
			
					this.appearance.Appearance = value;

					NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

		#endregion //Appearance

		#region HasAppearance
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Browsable( false ) ] 
		public bool HasAppearance
		{
			get
			{
				// Reads the field directly so that asking does not create a holder, which the
				// Appearance getter would do.
				return this.appearance != null && this.appearance.HasAppearance;
			}			
		}
		#endregion //HasAppearance

		#region DayAppearance

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public MonoAppearanceBase DayAppearance
		{
			// Works like the Appearance getter for the day appearance holder.
			get
			{
				if ( this.dayAppearance == null )
				{
					this.dayAppearance = new MonoAppearanceHolder();
					this.dayAppearance.SubObjectPropChanged +=new PropChangeEventHandler(SubObjectPropChangeHandler);
				}

				if ( this.CalendarLook != null )
					this.dayAppearance.Collection = this.CalendarLook.Appearances;

				return this.dayAppearance.Appearance;
			}
			set
			{
                // Same rule as the Appearance setter, raising PropertyIds.DayAppearance.
                if (this.dayAppearance == null || !this.dayAppearance.HasAppearance || value != this.dayAppearance.Appearance)
				{
					if ( this.dayAppearance == null )
					{
						this.dayAppearance = new MonoAppearanceHolder();
                        this.dayAppearance.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);
					}
				
					if ( this.CalendarLook != null )
						this.dayAppearance.Collection = this.CalendarLook.Appearances;
			
					this.dayAppearance.Appearance = value;

					NotifyPropChange( PropertyIds.DayAppearance );
				}
			}
		}

		#endregion //DayAppearance

		#region HasDayAppearance

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Browsable( false ) ]
		public bool HasDayAppearance
		{
			get
			{
				// Does not create the holder, unlike the DayAppearance getter.
				return this.dayAppearance != null && this.dayAppearance.HasAppearance;
			}			
		}
		#endregion //HasDayAppearance

		#region HeaderAppearance
		
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public MonoAppearanceBase HeaderAppearance
		{
			// Works like the Appearance getter for the header appearance holder.
			get
			{
				if ( this.headerAppearance == null )
				{
					this.headerAppearance = new MonoAppearanceHolder();
					this.headerAppearance.SubObjectPropChanged +=new PropChangeEventHandler(SubObjectPropChangeHandler);
				}

				if ( this.CalendarLook != null )
					this.headerAppearance.Collection = this.CalendarLook.Appearances;

				return this.headerAppearance.Appearance;
			}
			set
			{
                // Same rule as the Appearance setter, raising PropertyIds.HeaderAppearance.
                if ((this.headerAppearance == null || !this.headerAppearance.HasAppearance || value != this.headerAppearance.Appearance))
				{
					if ( this.headerAppearance == null )
					{
						this.headerAppearance = new MonoAppearanceHolder();
                        this.headerAppearance.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);
					}
				
					if ( this.CalendarLook != null )
						this.headerAppearance.Collection = this.CalendarLook.Appearances;
			
					this.headerAppearance.Appearance = value;

					NotifyPropChange( PropertyIds.HeaderAppearance );
				}
			}
		}
		#endregion //HeaderAppearance

		#region HasHeaderAppearance

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Browsable( false ) ]
		public bool HasHeaderAppearance
		{
			get
			{
				return this.headerAppearance != null && this.headerAppearance.HasAppearance;
			}			
		}
		#endregion //HasHeaderAppearance

		#region Month

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public YearMonthEnum Month
		{
			get
			{
				return this.month;
			}
		}

		#endregion //Month

		#region DaysOfMonth
		
		[ Browsable( false ) ]
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		internal DaysOfMonthLookCollection DaysOfMonth
		{
			get
			{
				// The collection gets the calendar look current at its creation, so it keeps a
				// null look if it is first read before InitCalendarLook.
				if ( this.daysOfMonth == null )
				{
					this.daysOfMonth = new DaysOfMonthLookCollection( this.CalendarLook );
					this.daysOfMonth.SubObjectPropChanged +=new PropChangeEventHandler(SubObjectPropChangeHandler);
				}

				return this.daysOfMonth;
			}
		}

		#endregion //DaysOfMonth

		#region Base Class Overrides

		#region Reset
		
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetAppearance( )		
		{
			// Nothing is reset or announced when no appearance was set.
			if ( this.HasAppearance )
			{
				appearance.Reset();
				NotifyPropChange( PropertyIds.Appearance );
			}
		}

		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetDayAppearance( )		
		{
			if ( this.HasDayAppearance )
			{
				dayAppearance.Reset();
				NotifyPropChange( PropertyIds.DayAppearance );
			}
		}

		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetHeaderAppearance( )		
		{
			if ( this.HasHeaderAppearance )
			{
				headerAppearance.Reset();
				NotifyPropChange( PropertyIds.HeaderAppearance );
			}
		}

		/// <summary>
		/// Clears the tag, the three appearances and the day-of-month looks; each appearance raises
		/// its change only if it had a value.
		/// </summary>
		public void Reset()
		{
			this.ResetTag();

			this.ResetAppearance();
			this.ResetDayAppearance();
			this.ResetHeaderAppearance();

			this.ResetDaysOfMonth( );
		}

		#endregion //Reset

		#region InitCalendarLook

		internal void InitCalendarLook( MonoCalendarLook owningCalendLook )
		{
			// Changes the owner only; the appearance holders take the new look's Appearances on
			// their next get or set.
			this.owningCalendarLook = owningCalendLook;
		}

		#endregion //InitCalendarLook	

		#region OnSubObjectPropChanged
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			//return if we recieved  a notifcation from
			//an unhandled holder, or if the holder is
			//not active
			if ( this.HasAppearance && propChange.Source == this.appearance.RootAppearance )
				NotifyPropChange( PropertyIds.Appearance, propChange );
			else if ( this.HasDayAppearance && propChange.Source == this.dayAppearance.RootAppearance )
				NotifyPropChange( PropertyIds.DayAppearance, propChange );
			else if ( this.HasHeaderAppearance && propChange.Source == this.headerAppearance.RootAppearance )
				NotifyPropChange( PropertyIds.HeaderAppearance, propChange );
			else if ( propChange.Source == this.daysOfMonth )
			{
				this.NotifyPropChange( PropertyIds.DaysOfMonthLook, propChange );
			}
				
		}
		#endregion //OnSubObjectPropChanged

		#endregion //Base Class Overrides	
	
		#region ResetDaysOfMonth

		internal void ResetDaysOfMonth()
		{
			// A collection that was never created has nothing to reset.
			if ( this.daysOfMonth != null )
				this.daysOfMonth.Reset();
		}

		#endregion ResetDaysOfMonth

		#region ToString

		public override string ToString()
		{
			// Pads the month number to two characters and adds the current culture's month name,
			// so March gives "MonthLook [ 3] - March" under an English culture.
			return String.Format( "MonthLook [{0}] - {1}", ((int)this.month).ToString().PadLeft( 2 ), CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName( (int)this.month ) );
		}
		#endregion ToString	
	}

	[Serializable]
	public class MonthsOfYearLookCollection : MonoScheduleLookArray
	{
		#region Constants
		private const int numberOfMonths = 12;
		#endregion //Constants

		#region Constructor

		/// <summary>
		/// The base is given twelve slots, and ArrayBase 1 makes the first slot index 1.
		/// </summary>
		internal MonthsOfYearLookCollection( MonoCalendarLook owningCalendarLook) :
			base( owningCalendarLook, MonthsOfYearLookCollection.numberOfMonths )
		{
			this.ArrayBase = 1;
		}

		#endregion //Constructor

		#region Indexers

		public MonthLook this[ YearMonthEnum month ]
		{
			get
			{
				// The enum is cast to its number and used as the index, so month value and index
				// are the same number.
				return (MonthLook)GetItem( (int)month ,true );
			}
		}

		public MonthLook this[ int index ]
		{
			get
			{
				return ( MonthLook )GetItem( index ,true );
			}
		}

		#endregion //Indexers

		#region Base Class Overrides

		
		protected override SubObjectBase CreateSubObject( int index )
		{
			// The index becomes the month value directly, so slot n holds the MonthLook for month
			// value n.
			return new MonthLook( this.CalendarLook, (YearMonthEnum)index );			
		}

		protected override void InitializeSubObject(SubObjectBase subObject, MonoCalendarLook owningCalendarLook)
		{
			MonthLook look = subObject as MonthLook;
			// Items of any other type are left as they are.
			if ( look != null )
				look.InitCalendarLook( owningCalendarLook );
		}

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// Every child change is passed up as PropertyIds.MonthLook, so listeners see only that
			// id and the wrapped change.
			NotifyPropChange( PropertyIds.MonthLook, propChange );
		}

		#region ArrayChanged
		/// <summary>
		/// Raises PropertyIds.MonthLook with no wrapped child change.
		/// </summary>
		protected override void ArrayChanged()
		{
			NotifyPropChange( PropertyIds.MonthLook );
		}
		#endregion ArrayChanged
		

		protected override int GetSubObjectPosition(SubObjectBase subObject)
		{
			MonthLook look = subObject as MonthLook;

			if ( look == null )
				Debug.Fail( "Failed to convert to MonthLook in GetSubObjectPosition", "SubObject is not of type MonthLook");

			// The position is the month value, the same number CreateSubObject got as its index.
			return (int)look.Month;
		}
		#endregion //Base Class Overrides		
		
		#region GetEnumerator

		public MonthLookEnumerator GetEnumerator()
		{
			return new MonthLookEnumerator( this );
		}

		#endregion GetEnumerator		

		#region ResetSubItem
		protected override void ResetSubItem(SubObjectBase subObject)
		{
			MonthLook item = subObject as MonthLook;
			if ( item != null ) item.Reset();
		}
		#endregion ResetSubItem	

		#region CopyTo

		/// <summary>
		/// A MonthLook-typed wrapper over the base CopyTo.
		/// </summary>
		public void CopyTo( MonthLook[] array, int index )
		{
			base.CopyTo( array, index );
		}

		#endregion //CopyTo
	}

	public class MonthLookEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructor
		
		internal MonthLookEnumerator( MonthsOfYearLookCollection months )
			: base( months ) { }
		#endregion Constructor

		#region Base Class Overrides
		public MonthLook Current
		{
			get
			{
				// Casts the non-generic Current of the base enumerator to MonthLook.
				return (MonthLook)((System.Collections.IEnumerator)this).Current;
			}
		}
		#endregion //Base Class Overrides	
	}

	public class MonthViewMultiEventManager : EventManagerBase
	{
		#region Constants
		/// <summary>
		/// Both group arrays are static, filled on first read and then shared by all instances.
		/// </summary>
		private static int[] beforeEventIndexes;
		private static int[] afterEventIndexes;
		#endregion //Constants

		#region Constructor
		static MonthViewMultiEventManager()
		{
		}

		public MonthViewMultiEventManager( SyreTrathViewMulti owningControl ) :
			base(System.Enum.GetValues(typeof(MonthViewMultiEventIds)).Length)
		{
			this.monthViewMulti = owningControl;
		}
		#endregion //Constructor

		#region Properties

		#region MonthViewMulti
		public SyreTrathViewMulti MonthViewMulti { get { return this.monthViewMulti; } }
		#endregion //MonthViewMulti

		#region AfterEventIndexes
		protected int[] AfterEventIndexes
		{
			get
			{
				// Holds ViewChanged and the four After appointment events.
				if ( MonthViewMultiEventManager.afterEventIndexes == null )				
					
					MonthViewMultiEventManager.afterEventIndexes = new int[]
					{ 
						(int)MonthViewMultiEventIds.ViewChanged,
						(int)MonthViewMultiEventIds.AfterAppointmentCancel, 
						(int)MonthViewMultiEventIds.AfterAppointmentDataChange, 
						(int)MonthViewMultiEventIds.AfterAppointmentDelete,							
						(int)MonthViewMultiEventIds.AfterAppointmentPrint 
					};

				return MonthViewMultiEventManager.afterEventIndexes;
			}
		}
		#endregion //AfterEventIndexes

		#region BeforeEventIndexes
		protected int[] BeforeEventIndexes
		{
			get
			{
				// Holds the four Before appointment events and ValuesChanged.
				if ( MonthViewMultiEventManager.beforeEventIndexes == null )				
					
					MonthViewMultiEventManager.beforeEventIndexes = new int[]
					{ 
						(int)MonthViewMultiEventIds.BeforeAppointmentCancel, 
						(int)MonthViewMultiEventIds.BeforeAppointmentDataChange, 
						(int)MonthViewMultiEventIds.BeforeAppointmentDelete,
						(int)MonthViewMultiEventIds.BeforeAppointmentPrint,
						(int)MonthViewMultiEventIds.ValuesChanged
					};

				return MonthViewMultiEventManager.beforeEventIndexes;
			}
		}
		#endregion //BeforeEventIndexes
		#endregion //Properties
			
		#region Methods


		#region InProgress
		public bool InProgress( MonthViewMultiEventIds eventid )
		{
			return base.InProgress( (int) eventid );
		}
		#endregion //InProgress

		#region IsEnabled
		public bool IsEnabled( MonthViewMultiEventIds eventid )
		{
			return base.IsEnabled( (int) eventid );
		}
		#endregion // IsEnabled

		#region IsEnabled

		public bool IsEnabled( MonthViewMultiEventGroups group )
		{
			// AllEvents uses the global switch; the other two groups ask the base about their
			// index arrays, and any other group value gives false.
			switch ( group )
			{
				case MonthViewMultiEventGroups.AllEvents:
					return AllEventsEnabled;

				case MonthViewMultiEventGroups.BeforeEvents:
					return base.IsEnabled( this.BeforeEventIndexes );

				case MonthViewMultiEventGroups.AfterEvents:
					return base.IsEnabled( this.AfterEventIndexes );
			}

			return false;
		}

		#endregion // IsEnabled

		#region SetEnabled
		public void SetEnabled( MonthViewMultiEventIds eventid, bool enabled )
		{
			base.SetEnabled( (int) eventid, enabled );
		}
		#endregion // SetEnabled

		#region SetEnabled
		public void SetEnabled( MonthViewMultiEventGroups group, bool enabled )
		{
			// Any group value other than these three changes nothing.
			switch ( group )
			{
				case MonthViewMultiEventGroups.AllEvents:
					this.AllEventsEnabled = enabled;
					break;

				case MonthViewMultiEventGroups.BeforeEvents:
					this.SetEnabled( this.BeforeEventIndexes, enabled );
					break;

				case MonthViewMultiEventGroups.AfterEvents:
					this.SetEnabled( this.AfterEventIndexes, enabled );
					break;
			}
		}
		#endregion // SetEnabled

		#region IncrementInProgress
		/// <summary>
		/// Increment and decrement go straight to the base counter for the event's index.
		/// </summary>
		internal void IncrementInProgress(MonthViewMultiEventIds eventid)
		{
			base.IncrementInProgress( (int) eventid );
		}
		#endregion //IncrementInProgress

		#region DecrementInProgress
		internal void DecrementInProgress( MonthViewMultiEventIds eventid )
		{
			base.DecrementInProgress( (int) eventid );
		}
		#endregion //DecrementInProgress

		#region CanFireEvent
		public bool CanFireEvent( MonthViewMultiEventIds eventid )
		{
			// Depends only on the event's enabled flag and does not look at the in-progress count.
			return this.IsEnabled(eventid);
		}
		#endregion //CanFireEvent
		#endregion //Methods
	
		#region Member Variables

		/// <summary>
		/// The control passed to the constructor and returned by MonthViewMulti.
		/// </summary>
		private SyreTrathViewMulti monthViewMulti;

		#endregion //Member Variables
	}
}
