using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	#region DaysOfMonthLookCollection

	/// <summary>
	/// Enables access to specific day formatting properties in a Calendar object. DaysOfMonthLook 
	/// lets you style the visible days in the Monthly View.
	/// </summary>
	/// <remarks>
	/// <p class="body">Use the Calendar.CalendarLook.DaysOfMonth property to access a DayLook element.</p>
	/// </remarks>
	[Serializable()]
	public class DaysOfMonthLookCollection : MonoScheduleLookArray
	{
		#region Private Members

		/// <summary>
		/// Allows one slot for each day number 1 to 31, the most any month can have.
		/// </summary>
		private const int NumberOfDays = 31;

		#endregion Private Members

		#region Constructors

		internal DaysOfMonthLookCollection(MonoCalendarLook owningCalendarLook)
			: base(owningCalendarLook, NumberOfDays) => ArrayBase = 1;

		#endregion Constructors

		#region Public Properties (Non-Static)

		#region DayLook

		/// <summary>
		/// Returns a reference to a DayLook object.
		/// </summary>
		public  DayLook this[int index]
		{
			get
			{
				// Passing true creates a DayLook on first access, so reading the indexer fills the
				// slot.
				return (DayLook)GetItem(index, true);
			}
		}

		#endregion // DayLook

		#endregion Public Properties (Non-Static)

		#region Internal Methods (Non-Static)

		#region GetDayLook

		internal  DayLook GetDayLook( int index, bool createIfNull )
		{
			return (DayLook)GetItem( index, createIfNull );
		}

		#endregion // GetDayLook

		#endregion Internal Methods (Non-Static)

		#region Base Class Overrides

	    #region CreateSubObject

		/// <summary>
		/// Invoked when the collection needs to create a specific sub-object.
		/// </summary>
		/// <param name="index">The index/position of the sub-object in the collection, or -1.</param>
		/// <returns>The newly created sub-object.</returns>
		protected override SubObjectBase CreateSubObject( int index )
		{
			// The index is stored as the day number; GetSubObjectPosition reads it back as the
			// position.
			return new DayLook(this.CalendarLook, index);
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
			// Every change in any day look is raised under the single DayLook id, with the
			// original change attached.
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
			// The position is the day number, the same value CreateSubObject received as the
			// index.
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
	#endregion // DaysOfMonthLookCollection

	#region DayLookEnumerator Class

	/// <summary>
	/// Provides the ability to iterate over DayLook objects.
	/// </summary>
	/// <seealso cref="DaysOfMonthLookCollection"/><seealso cref="DaysOfYearLookCollection"/><seealso cref="DayLook"/>
	public class DayLookEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructors

		/// <summary>
		/// The same enumerator type serves both the month and the year collections because both
		/// hold DayLook items.
		/// </summary>
		internal DayLookEnumerator(DaysOfMonthLookCollection daysOfMonth)
			:
		base(daysOfMonth)
	{
	}

		internal  DayLookEnumerator(DaysOfYearLookCollection daysOfYear)
			:
		base(daysOfYear)
	{
	}
		
		#endregion Constructors

		#region Current

		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		public new DayLook Current
		{ 
			get 
			{ 
				return (DayLook)base.Current; 
			} 
		}

		#endregion // Current

	}

	#endregion DayLookEnumerator Class

	#region DaysOfWeekLookCollection

	/// <summary>
	/// Enables access to specific day formatting properties in a Calendar object. 
	/// DaysOfWeekLook lets you style the visible days in the Monthly View.
	/// </summary>
	/// <remarks>
	/// <p class="body">Use the Calendar.CalendarLook.DaysOfWeek property to access a DayOfWeekLook element elements.</p>
	/// </remarks>
	public class DaysOfWeekLookCollection : MonoScheduleLookArray
	{
		#region Private Members

		/// <summary>
		/// One slot for each weekday.
		/// </summary>
		private const int NumberOfDays = 7;

		#endregion Private Members

		#region Constructors

		internal DaysOfWeekLookCollection(MonoCalendarLook owningCalendarLook)
			: base(owningCalendarLook, NumberOfDays) => ArrayBase = 0;

		#endregion Constructors

		#region Public Properties (Non-Static)

		#region this[DayOfWeekEnum]
	
		/// <summary>
		/// Returns a reference to a DayOfWeekLook for the specified DayOfWeekEnum value.
		/// </summary>
		public DayOfWeekLook this[ DayOfWeekEnum DayOfWeek ]
		{
			get
			{
				// Assumes the enum values run 0 to 6 to fit the seven slots.
				return (DayOfWeekLook)this.GetItem( (int)DayOfWeek, true );
			}
		}

		#endregion // this[DayOfWeekEnum]

		#endregion Public Properties (Non-Static)

		#region Base Class Overrides

	    #region CreateSubObject

		/// <summary>
		/// Invoked when the collection needs to create a specific sub-object.
		/// </summary>
		/// <param name="index">The index/position of the sub-object in the collection, or -1.</param>
		/// <returns>The newly created sub-object.</returns>
		protected override SubObjectBase CreateSubObject( int index )
		{
			// The slot index becomes the weekday, so the slot order follows DayOfWeekEnum.
			return new DayOfWeekLook( this.CalendarLook, (DayOfWeekEnum)index );
		}

		#endregion // CreateSubObject

		#region OnSubObjectPropChanged

		/// <summary>
		/// Invoked when a property of a sub-object has changed.  
		/// </summary>
		/// <param name="propChange">Information concerning the change.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.DayOfWeekLook, propChange );
		}

		#endregion // OnSubObjectPropChanged		

		#region ArrayChanged

		/// <summary>
		/// Invoked when entire array changes.
		/// </summary>
		protected override void ArrayChanged()
		{
			this.NotifyPropChange( PropertyIds.DayOfWeekLook );
		}

		#endregion // ArrayChanged


		#region GetSubObjectPosition

		/// <summary>
		/// Implemented by derived class to return a sub-object's position in its collection.
		/// </summary>
		/// <param name="subObject">The sub-object whose position is required.</param>
		/// <returns>The day of the week of the sub-object as an integer.</returns>
		protected override int GetSubObjectPosition( SubObjectBase subObject )
		{
			DayOfWeekLook dayOfWeekLook = subObject as DayOfWeekLook;
			// In release builds a non-DayOfWeekLook fails only on the next line, with a
			// NullReferenceException.
			if ( dayOfWeekLook == null )
				System.Diagnostics.Debug.Fail( "Failed to convert to DayOfWeekLook in GetSubObjectPosition", "SubObject is not of type DayOfWeekLook" );
			return (int)dayOfWeekLook.DayOfWeek;
		}

		#endregion // GetSubObjectPosition

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator used to iterate through this collection.
		/// </summary>
		public new DayofWeekLookEnumerator GetEnumerator()
		{
			return new DayofWeekLookEnumerator( this );
		}

		#endregion // GetEnumerator


		#region ShouldSerializeSubObject

		/// <summary>
		/// Returns true if the sub-object should be serialized.
		/// </summary>
		/// <param name="subObject">The sub-object to check.</param>
		/// <returns>True if it should be serialized, false otherwise.</returns>
		protected override bool ShouldSerializeSubObject( SubObjectBase subObject )
		{
			if ( subObject == null )
				return false;

			// A sub-object of another type throws InvalidCastException, and since
			// DayOfWeekLook.ShouldSerialize is always false, no weekday look is serialized.
			return ((DayOfWeekLook)subObject).ShouldSerialize();
		}

		#endregion // ShouldSerializeSubObject

		#region ResetSubItem

		/// <summary>
		/// Informs the subObject that it should revert all of its properties to default values and allow its internal properties to be inherited.
		/// </summary>
		/// <param name="subObject">The specific sub-object to be reset.</param>
		/// <remarks>For internal use only. Supports 3rd parties .NET property browsing.</remarks>
		protected override void ResetSubItem( SubObjectBase subObject )
		{
			DayOfWeekLook dayOfWeekLook = subObject as DayOfWeekLook;
			if ( dayOfWeekLook != null )
				dayOfWeekLook.Reset();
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
		public void CopyTo(DayOfWeekLook[] array, int index)
		{
			base.CopyTo(array, index);
		} 
		#endregion Array Copying

		#region InitializeSubObject

		/// <summary>
		/// Invoked when a sub-object is created or added to a collection.
		/// </summary>
		protected override void InitializeSubObject(SubObjectBase subObject, MonoCalendarLook owningCalendarLook)
		{
		}

		#endregion // InitializeSubObject
	}
	#endregion // DaysOfWeekLookCollection
	#region DayofWeekLookEnumerator Class

	/// <summary>
	/// Provides the ability to iterate over DayOfWeekLook objects.
	/// </summary>
	/// <seealso cref="DaysOfWeekLookCollection"/><seealso cref="DayOfWeekLook"/>
	public class DayofWeekLookEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructors

		internal  DayofWeekLookEnumerator(DaysOfWeekLookCollection  days)
			:
		base(days)
	{
	}
		
		#endregion Constructors

		#region Current

		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		public new DayOfWeekLook Current
		{ 
			get 
			{ 
				return (DayOfWeekLook)base.Current; 
			} 
		}

		#endregion // Current

	}

	#endregion DayofWeekLookEnumerator Class
}
