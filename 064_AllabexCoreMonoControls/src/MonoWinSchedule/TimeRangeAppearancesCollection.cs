using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Allabex.Core.MonoControls.Shared;
using System.Collections;
using System.Security.Permissions;
using System.ComponentModel.Design;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// A strongly typed collection of <see cref="TimeRangeAppearance"/> instances.
	/// </summary>
	/// <remarks>
	/// <p class="body">Instances of this type are exposed off the 
	/// <see cref="MonoWinScheduleControlOwners.OwnerTimeSettings"/>.<see cref="OwnerTimeSlotSettings.TimeRangeAppearances"/>
	/// property.</p>
	/// </remarks>
	[Serializable()]   
	public class TimeRangeAppearancesCollection : SubObjectsCollectionBase, 
		IEnumerable<TimeRangeAppearance>, ISerializable
	{
		#region Nested Classes

		#region TimeRangeAppearancesCollectionSortComparer

		internal class TimeRangeAppearancesCollectionSortComparer : IComparer<TimeRangeAppearance>
		{
			#region IComparer<TimeRangeAppearance> Members

			/// <summary>
			/// Nulls, or items without a range, compare as equal, so their place after sorting is
			/// not fixed.
			/// </summary>
			int IComparer<TimeRangeAppearance>.Compare( TimeRangeAppearance x, TimeRangeAppearance y )
			{
				if ( x == null || y == null )
					return 0;

				TimeRange range1 = x.TimeRange;
				TimeRange range2 = y.TimeRange;

				if ( range1 == null || range2 == null )
					return 0;

				return range1.StartTime.CompareTo( range2.StartTime );
			}

			#endregion IComparer<TimeRangeAppearance> Members
		} 

		#endregion TimeRangeAppearancesCollectionSortComparer

		#endregion Nested Classes

		#region Private Variables

		private List<TimeRangeAppearance> internalList;
		private bool sortDirty;
		private TimeRangeAppearancesCollectionSortComparer sortComparer;

		#endregion Private Variables

		#region Public Properties

		#region InternalList Private
		private List<TimeRangeAppearance> InternalList
		{
			get
			{
				// Any read through this property first sorts the list when an add or remove has
				// marked it dirty, so items come out ordered by start time.
				if ( null == this.internalList )
					this.internalList = new List<TimeRangeAppearance>( 0 );

				if ( this.sortDirty )
				{
					// The flag is cleared before sorting so a sort that throws does not leave it
					// set.
					this.sortDirty = false;					
					this.internalList.Sort( this.SortComparer );					
				}

				return this.internalList;
			}
		}
		#endregion InternalList Private

		#region Count

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public override int Count
		{
			get { return this.InternalList.Count; }
		}

		#endregion Count

		#region this[int index]

		/// <summary>
		/// Gets an item a the specified index.
		/// </summary>
		/// <param name="index"></param>
		[SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." )]
		public MonoAppearanceBase this[ int index ]
		{
			get
			{
				return this.InternalList[ index ].Appearance;
			}
		}

		#endregion this[int index]

		#region this[TimeRange timeRange]

		/// <summary>
		/// Gets or sets a <see cref="MonoAppearanceBase"/> instance that has its <see cref="TimeRangeAppearance.TimeRange"/>
		/// property set to the specified value. If no instance of <see cref="TimeRangesCollection"/> has the specified time range,
		/// the indexer returns a null reference. When setting, if the timeRange parameter does not exist, a new instance is added.
		/// </summary>
		/// <param name="timeRange">A <see cref="TimeRange"/> to compare.</param>
		public TimeRangeAppearance this[ TimeRange timeRange ]
		{
			get
			{
				// The enumerator reads the raw list without sorting; the first item with an
				// identical start and end is returned, or null when there is none.
				foreach ( TimeRangeAppearance timeRangeAppearance in (IEnumerable<TimeRangeAppearance>)this )
					if ( timeRangeAppearance.TimeRange.IsSameAs( timeRange ) )
						return timeRangeAppearance;
				
				return null;
			}
		}

		#endregion this[TimeRange timeRange] 

		#region this[TimeSlot timeSlot] Public Since v8.2

		/// <summary>
		/// Returns the <see cref="MonoAppearanceBase"/> instance whose time range contains
		/// the time span of the specified timeslot.
		/// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance.")]
        public MonoAppearanceBase this[TimeSlot timeSlot]
		{
			get
			{
				// Only the time of day of each end is used for the lookup.
				TimeSpan ts1 = timeSlot.StartTime.TimeOfDay;
				TimeSpan ts2 = timeSlot.EndTime.TimeOfDay;
				List<TimeRangeAppearance> list = this.InternalList;
				int i = 0;
				// The list is sorted here, so with overlapping ranges the one with the earliest
				// start that matches wins.
				for ( int count = list.Count; i < count; i++ )
				{
					TimeRange tr = list[ i ].TimeRange;

					if ( TimeRange.IsTimeSpanInRange( ts1, ts2, tr.StartTime, tr.EndTime ) )
						return list[ i ].Appearance;
				}

				return null;
			}
		}

		#endregion this[TimeSlot timeSlot] Internal

		#region SortComparer Private
		private TimeRangeAppearancesCollectionSortComparer SortComparer
		{
			get
			{
				if ( null == this.sortComparer )
					this.sortComparer = new TimeRangeAppearancesCollectionSortComparer();

				return this.sortComparer;
			}
		}
		#endregion SortComparer Private

		#endregion Public Properties

		#region SubObjectsCollectionBase Overrides

		#region All

		/// <summary>
		/// Overridden. An array of all the items in the collection.
		/// </summary>
		/// <exception cref="NotSupportedException">Always throws a <see cref="NotSupportedException"/>.</exception>
		public override object[] All
		{
			get 
			{
				// Reads the raw list, so the array may be unsorted if items were added since the
				// last sort.
				if ( this.internalList == null )
					return new TimeRangeAppearance[ 0 ];
				else
					return this.internalList.ToArray();
			}
			set { throw new NotSupportedException(); }
		} 
		#endregion //All

		#region InitialCapacity Protected

		/// <summary>
		/// Indicates the required capacity when one some items have been added to the collection.
		/// The collection will use this value to avoid unnecessary grow operations.
		/// </summary>
		protected override int InitialCapacity
		{
			get { return 2; }
		}
		#endregion //InitialCapacity

		#region IsReadOnly

		/// <summary>
		/// Overridden. Returns false indicating whether the collection is read only.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return false; }
		} 

        #endregion //IsReadOnly	
    
		#endregion SubObjectsCollectionBase Overrides

		#region Constructor

		internal TimeRangeAppearancesCollection()
		{
		}

		#endregion Constructor

		#region Deserialization Constructor

		/// <summary>
		/// Initializes a new instance from serialized data.
		/// </summary>
		/// <param name="info">The serialization info instance.</param>
		/// <param name="context">The streaming context.</param>
		protected TimeRangeAppearancesCollection( SerializationInfo info, StreamingContext context )
		{		
		}
		#endregion Deserialization Constructor

		#region Methods

		#region Add

		/// <summary>
		/// Adds a new <see cref="TimeRange"/> to the collection.
		/// </summary>
		/// <param name="timeRange">The <see cref="TimeRange"/> to add to the collection.</param>
		/// <param name="appearance">Specifies the appearance of the <see cref="TimeRange"/></param>		
		/// <exception cref="ArgumentNullException">timeRange or appearance is null.</exception>		
		public TimeRangeAppearance Add( TimeRange timeRange, MonoAppearance appearance )
		{
			return this.AddHelper( timeRange, appearance, true );
		}

		#endregion Add

		#region AddHelper
		private TimeRangeAppearance AddHelper( TimeRange timeRange, MonoAppearance appearance, bool notify )
		{
			if ( timeRange == null )
				throw new ArgumentNullException( "timeRange" );

			if ( appearance == null )
				throw new ArgumentNullException( "appearance" );

			// Each appearance gets its own holder, watched by this collection so appearance
			// changes are raised as collection changes.
			MonoAppearanceHolder appearanceHolder = new MonoAppearanceHolder();
			appearanceHolder.Appearance = appearance;
			appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			TimeRangeAppearance timeRangeAppearance= new TimeRangeAppearance( timeRange, appearanceHolder );
			this.AddHelper( timeRangeAppearance, notify );
			return timeRangeAppearance;
		}
		#endregion AddHelper

		#region AddHelper
		private void AddHelper( TimeRangeAppearance timeRangeAppearance, bool notify )
		{
			// Once the list exists it is used directly, which avoids a sort that the dirty flag
			// would make redundant.
			List<TimeRangeAppearance> list = this.internalList != null ? this.internalList : this.InternalList;
			list.Add( timeRangeAppearance );
			// Sorting is deferred to the next read through InternalList.
			this.sortDirty = true;

			if ( !notify )
				return;

			this.NotifyPropChange( PropertyIds.TimeRangeAppearancesCollection );
		}
		#endregion AddHelper

		#region Remove
		/// <summary>
		/// Removes the specified <see cref="TimeRange" /> from this collection.
		/// </summary>
		/// <param name="timeRange">The <see cref="TimeRange"/> whose appearance is removed</param>
		[ SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." ) ]
		public void Remove( TimeRange timeRange )
		{
			if ( timeRange == null )
				throw new ArgumentNullException( "timeRange" );

			List<TimeRangeAppearance> list = this.InternalList;
			int index = -1;
			for ( int i = 0; i < list.Count; i++ )
			{
				TimeRangeAppearance tra = list[ i ];

				// Matches by reference, not by value; an equal but different TimeRange is not
				// found and throws.
				if ( tra != null && tra.TimeRange == timeRange )
				{
					index = i;
					break;
				}
			}

			if ( index < 0 )
				throw new Exception( "LE_TimeRangeAppearancesCollection_Remove" );

			this.RemoveAt( index );
		}

		#endregion Remove

		#region RemoveAt
		/// <summary>
		/// Removes an item at the specified index.
		/// </summary>
		/// <param name="index">The index of the appearance to remove.</param>
		public void RemoveAt( int index )
		{
			this.RemoveHelper( index, true );
		}

		#endregion RemoveAt

		#region RemoveHelper
		private void RemoveHelper( int index, bool notify )
		{
			if ( this.internalList != null && index >= 0 && index < this.internalList.Count )
			{
				// The holder is unhooked and emptied before removal so a removed item can no
				// longer raise changes through this collection.
				TimeRangeAppearance timeRangeAppearance = this.internalList[ index ];

				timeRangeAppearance.AppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				timeRangeAppearance.AppearanceHolder.Appearance = null;

				this.internalList.RemoveAt( index );				
				this.sortDirty = true;

				if ( !notify )
					return;

				this.NotifyPropChange( PropertyIds.TimeRangeAppearancesCollection );
			}
			else
				throw new ArgumentOutOfRangeException( "index" );
		} 

		#endregion RemoveHelper

		#region Clear

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		[ SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." ) ]
		public void Clear()
		{
			this.ClearHelper( true );
		}

		#endregion Clear

		#region ClearHelper
		internal void ClearHelper( bool notify )
		{
			// Walks backwards so each removal leaves the indices still to be visited unchanged;
			// one notification is raised at the end instead of one per item.
			if ( this.internalList != null )
				for ( int i = this.internalList.Count - 1; i >= 0; i-- )
					this.RemoveHelper( i, false );

			if ( !notify )
				return;

			this.NotifyPropChange( PropertyIds.TimeRangeAppearancesCollection );
		} 

		#endregion ClearHelper
		#endregion Methods

		#region Base Class Overrides

		#region Dispose

		/// <summary>
		/// Called when the instance is disposed.
		/// </summary>
		public override void Dispose()
		{
			// Items are cleared without raising notifications while the collection is going away.
			this.ClearHelper( false );
			base.Dispose();
		}

		#endregion Dispose

		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when a property on a contained item has changed.
		/// </summary>
		/// <param name="propChange">The property change notification data.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.TimeRangeAppearancesCollection, propChange );
		}

		#endregion OnSubObjectPropChanged

		#region GetItem Helper

		/// <summary>
		/// Used in the methods of the IList interface to avoid casting.
		/// </summary>
		[SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." )]
		[SuppressMessage( "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Public method throws exception if the index is out of range." )]
		public override object GetItem( int index )
		{
			// Falls back to the base lookup for an index outside the list or when no list exists
			// yet.
			if ( this.internalList != null && index >= 0 && index < this.internalList.Count )
				return this.internalList[ index ];

			return base.GetItem( index );
		} 

		#endregion GetItem Helper

		#endregion Base Class Overrides

		#region ISerializable/IXmlSerializable Implementations

		#region GetObjectData

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion GetObjectData

		#endregion ISerializable/IXmlSerializable Implementations

		#region IEnumerable<TimeRangeAppearance> Implementation

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator list instance that can be used to iterate the contained items.
		/// </summary>
		/// <returns>An enumerator.</returns>
		[SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." )]
		IEnumerator<TimeRangeAppearance> IEnumerable<TimeRangeAppearance>.GetEnumerator()
		{
			// Iterates the raw list, so order is the insertion order until a sort has happened,
			// and null entries are skipped.
			List<TimeRangeAppearance> list = this.internalList;

			if ( list != null )
				foreach ( TimeRangeAppearance item in list )
					if ( item != null )
						yield return item;
		}

		#endregion GetEnumerator 

		#endregion IEnumerable<TimeRangeAppearance> Implementation
	}
}
