using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	#region DaysOfYearLookCollection

	/// <summary>
	/// Enables access to formatting properties for specific days of the year.
	/// </summary>    
	[
	Serializable()
	]
	public class DaysOfYearLookCollection : MonoScheduleLookArray
	{
		#region Private Members

		/// <summary>
		/// 366 slots so that the leap day has its own entry in every year.
		/// </summary>
		const int numberOfDays = 366;

		#endregion Private Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the collection.
		/// </summary>
		/// <param name="owningCalendarLook">The owning MonoCalendarLook.</param>
		public DaysOfYearLookCollection( MonoCalendarLook owningCalendarLook )
			: base( owningCalendarLook, numberOfDays ) => ArrayBase = 1;

		#endregion // Constructors

		#region Public Properties (Non-Static)

		#region this[ index ]

		/// <summary>
		/// Returns the DayLook for the specified day of the year.
		/// </summary>
		public  DayLook this[ int index ]
		{
			get
			{
				return (DayLook)this.GetItem( index, true );
			}
		}

		#endregion // this[ index ]

		#region this[ month, day ]

		/// <summary>
		/// Returns the DayLook for the specified month and day.
		/// </summary>
		public  DayLook this[ int month, int day ]
		{
			get
			{
				// The index comes from month and day, not from a specific year's DayOfYear, so the
				// same calendar date should map to one slot in every year.
				return (DayLook)this.GetItem( MonoCalendarLook.DayOfYearIndexFromMonthAndDay( month, day ), true );
			}
		}

		#endregion // this[ month, day ]
		#region this[ date ]

		/// <summary>
		/// Returns the DayLook for the month and day of the specified date.
		/// </summary>
		public DayLook this[ DateTime date ]
		{
			get
			{
				// The year of the date is ignored; only its month and day choose the slot.
				return (DayLook)this.GetItem( MonoCalendarLook.DayOfYearIndexFromMonthAndDay( date.Month, date.Day ), true );
			}
		}

		#endregion // this[ date ]
		#endregion Public Properties (Non-Static)

		#region Non-Public Methods

		#region Exists

		/// <summary>
		/// Determines whether an object for the specified month and day exists in the collection.
		/// </summary>
		public bool Exists( int month, int day )
		{
			// Passes false, so checking existence does not create the look.
			return ( null != this.GetItem( MonoCalendarLook.DayOfYearIndexFromMonthAndDay( month, day ), false ) );
		}

		#endregion // Exists

		#region GetDayLook

		internal  DayLook GetDayLook( int index, bool createIfNull )
		{
			return (DayLook)this.GetItem( index, createIfNull );
		}

		#endregion // GetDayLook

		#endregion // Non-Public Methods
		#region Base Class Overrides

		#region CreateSubObject

		/// <summary>
		/// Invoked when the collection needs to create a specific sub-object.
		/// </summary>
		/// <param name="index">The index/position of the sub-object in the collection, or -1.</param>
		/// <returns>The newly created sub-object.</returns>
		protected override SubObjectBase CreateSubObject( int index )
		{
			return new DayLook( this.CalendarLook, index );
		}

		#endregion // CreateSubObject

		#region InitializeSubObject

		/// <summary>
		/// Invoked when a sub-object is created or added to a collection.
		/// </summary>
		protected override void InitializeSubObject( SubObjectBase subObject, MonoCalendarLook owningCalendarLook )
		{
			DayLook dayLook = subObject as DayLook;
			if ( dayLook != null )
				dayLook.InitCalendarLook( owningCalendarLook );
		}

		#endregion // InitializeSubObject

		#region OnSubObjectPropChanged

		/// <summary>
		/// Invoked when a property of a sub-object has changed.  
		/// </summary>
		/// <param name="propChange">Information concerning the change.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.DayLook, propChange );
		}

		#endregion // OnSubObjectPropChanged	
		
		#region ArrayChanged

		/// <summary>
		/// Invoked when entire array changes.
		/// </summary>
		protected override void ArrayChanged()
		{
			this.NotifyPropChange( PropertyIds.DayLook );
		}

		#endregion // ArrayChanged

		#region GetSubObjectPosition

		/// <summary>
		/// Implemented by derived class to return a sub-object's position in its collection.
		/// </summary>
		/// <param name="subObject">The sub-object whose position is required.</param>
		/// <returns>The day number of the sub-object.</returns>
		protected override int GetSubObjectPosition( SubObjectBase subObject )
		{
			DayLook dayLook = subObject as DayLook;
			if ( dayLook == null )
				System.Diagnostics.Debug.Fail( "Failed to convert to DayLook in GetSubObjectPosition", "SubObject is not of type DayLook" );
			return (int)dayLook.DayNumber;
		}

		#endregion // GetSubObjectPosition

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator used to iterate through this collection.
		/// </summary>
		public new DayLookEnumerator GetEnumerator()
		{
			return new DayLookEnumerator( this );
		}

		#endregion // GetEnumerator

		#region ResetSubItem

		/// <summary>
		/// Informs the subObject that it should revert all of its properties to default values and allow its internal properties to be inherited.
		/// </summary>
		/// <param name="subObject">The specific sub-object to be reset.</param>
		/// <remarks>For internal use only. Supports 3rd parties .NET property browsing.</remarks>
		protected override void ResetSubItem( SubObjectBase subObject )
		{
			DayLook dayLook = subObject as DayLook;
			if ( dayLook != null )
				dayLook.Reset();
		}

		#endregion // ResetSubItem
		
		#endregion // Base Class Overrides

		#region Array Copying
		/// <summary>
		/// Copies the elements of the entire array to a one-dimensional array, starting at the specified index.
		/// </summary>
		/// <param name="array">The one-dimensional Array. The array must have zero-based indexing and strongly typed members.</param>
		/// <param name="index">The destination index on the array at which copying begins.</param>
		/// <remarks>Copies the array items starting at the specified destination index.</remarks>
		public void CopyTo(DayLook[] array, int index)
		{
			base.CopyTo(array, index);
		} 
		#endregion Array Copying

	}
	#endregion // DaysOfYearLookCollection
}
