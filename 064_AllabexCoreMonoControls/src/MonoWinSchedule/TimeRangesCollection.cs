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
	/// A strongly typed collection of <see cref="TimeRange"/> instances.
	/// </summary>
	/// <remarks>
	/// <p class="body">Instances of this type are exposed off the 
	/// <see cref="MonoWinScheduleControlOwners.OwnerTimeSettings"/>.<see cref="OwnerTimeSettings.TimeRanges"/>
	/// property.</p>
	/// </remarks>
	[Serializable()]   
	public class TimeRangesCollection : SubObjectsCollectionBase, 
		IEnumerable<TimeRange>, ISerializable
	{
		#region Nested Classes

		#region TimeRangesCollectionSortComparer

		internal class TimeRangesCollectionSortComparer : IComparer<TimeRange>
		{
			#region IComparer<TimeRange> Members

			/// <summary>
			/// Null ranges compare as equal; otherwise the order is by start time alone.
			/// </summary>
			int IComparer<TimeRange>.Compare( TimeRange x, TimeRange y )
			{
				return ( x == null ) || ( y == null ) ? 0 : x.StartTime.CompareTo( y.StartTime );
			}

			#endregion IComparer<TimeRange> Members
		} 

		#endregion TimeRangesCollectionSortComparer 

		#endregion Nested Classes

		#region Private Variables

		private List<TimeRange> internalList;
		private bool sortDirty;
		private TimeRangesCollectionSortComparer sortComparer;

		#endregion Private Variables

		#region Public Properties

		#region InternalList Private
		private List<TimeRange> InternalList
		{
			get
			{
				if ( null == this.internalList )
					this.internalList = new List<TimeRange>( 2 );

				// Any read through this property sorts the list first when an add or remove has
				// marked it dirty.
				if ( this.sortDirty )
				{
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
		public TimeRange this[ int index ]
		{
			get
			{
				return this.InternalList[ index ];
			}
		}

		#endregion this[int index]

		#region SortComparer Private
		private TimeRangesCollectionSortComparer SortComparer
		{
			get
			{
				if ( null == this.sortComparer )
					this.sortComparer = new TimeRangesCollectionSortComparer();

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
				if ( this.internalList == null )
					return new TimeRange[ 0 ];
				else
					return this.InternalList.ToArray();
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

		internal TimeRangesCollection()
		{
		}

		#endregion Constructor

		#region Deserialization Constructor

		/// <summary>
		/// Initializes a new instance from serialized data.
		/// </summary>
		/// <param name="info">The serialization info instance.</param>
		/// <param name="context">The streaming context.</param>
		protected TimeRangesCollection( SerializationInfo info, StreamingContext context )
		{		
		}
		#endregion Deserialization Constructor

		#region Methods

		#region Add

		#region Add(TimeSpan startTime, TimeSpan endTime)

		/// <summary>
		/// Adds a new <see cref="TimeRange"/> to the collection.
		/// </summary>
		/// <param name="startTime">The starting <see cref="TimeSpan"/> of the time range</param>
		/// <param name="endTime">The ending <see cref="TimeSpan"/> of the time range</param>
		public TimeRange Add( TimeSpan startTime, TimeSpan endTime )
		{
			return this.AddHelper( new TimeRange( startTime, endTime ), true );
		}

		#endregion Add(TimeSpan startTime, TimeSpan endTime)

		#region Add(TimeRange timeRange)

		/// <summary>
		/// Adds a new <see cref="TimeRange"/> to the collection.
		/// </summary>
		/// <param name="timeRange">The <see cref="TimeRange"/> to add to the collection.</param>
		/// <exception cref="ArgumentNullException">timeRange is null.</exception>		
		public void Add( TimeRange timeRange )
		{
			this.AddHelper( timeRange, true );
		}

		#endregion Add(TimeRange timeRange) 

		#region AddHelper
		private TimeRange AddHelper( TimeRange timeRange, bool notify )
		{
			if ( timeRange == null )
				throw new ArgumentNullException( "timeRange" );

			// The existing list is used directly when present, so the merge scan runs over the
			// possibly unsorted list.
			List<TimeRange> list = this.internalList != null ? this.internalList : this.InternalList;

			TimeRange tr = null;
			int i = 0;
			// The new range is merged into the first existing range it touches or overlaps, and
			// that existing instance is returned instead of the one passed in. Any later stored
			// range that the widened range then touches is merged into it and removed.
			for ( int count = list.Count; i < count; i++ )
			{
				TimeRange temp = list[ i ];
				if ( TimeRange.Merge( temp, timeRange ) )
				{
					tr = temp;
					break;
				}
			}

			for ( int j = list.Count - 1; null != tr && j > i; j-- )
				if ( TimeRange.Merge( tr, list[ j ] ) )
					list.RemoveAt( j );

			// No intersection: the passed instance itself is stored and returned.
			if ( null == tr )
			{
				list.Add( timeRange );
				tr = timeRange;
			}

			// Set even on a merge, because a widened start can change the order.
			this.sortDirty = true;

			if ( notify )
				this.NotifyPropChange( PropertyIds.TimeRangesCollection );

			return tr;			
		}
		#endregion AddHelper

		#endregion //Add

		#region Remove

		/// <summary>
		/// Removes the specified <see cref="TimeRange" /> from this collection.
		/// </summary>
		/// <param name="timeRange">The <see cref="TimeRange"/> to remove</param>
		public void Remove( TimeRange timeRange )
		{
			// Found by List.IndexOf on the raw list; an unknown range, or an empty collection,
			// gives -1 and throws ArgumentOutOfRangeException.
			this.RemoveAt( this.internalList == null ? -1 : this.internalList.IndexOf( timeRange ) );
		}

		#endregion Remove

		#region RemoveAt

		/// <summary>
		/// Removes an item at the specified index.
		/// </summary>
		/// <param name="index">The index of the TimeRange to remove.</param>
		public void RemoveAt( int index )
		{
			this.RemoveHelper( index, true );
		}

		#endregion RemoveAt

		#region RemoveHelper

		private void RemoveHelper( int index, bool notify )
		{
			if ( this.internalList == null || index < 0 || index >= this.internalList.Count )
				throw new ArgumentOutOfRangeException( "index" );

			this.internalList.RemoveAt( index );
			this.sortDirty = true;

			if ( !notify )
				return;

			this.NotifyPropChange( PropertyIds.TimeRangesCollection );
		} 

		#endregion RemoveHelper

		#region Clear

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		#region Code
		[ SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." ) ]
		public void Clear()
		{
			this.ClearHelper( true );
		} 
		#endregion Code

		#endregion Clear

		#region ClearHelper

		internal void ClearHelper( bool notify )
		{
			// Notification is raised even when the collection was already empty.
			if ( ( internalList == null ? 0 : this.internalList.Count ) > 0 )
				this.internalList.Clear();

			if ( !notify )
				return;

			this.NotifyPropChange( PropertyIds.TimeRangesCollection );
		} 

		#endregion ClearHelper

		#region Base Class Overrides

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
				return this.InternalList[ index ];

			return base.GetItem( index );
		} 

		#endregion GetItem Helper

		#endregion Base Class Overrides

		#endregion Methods

		#region ISerializable/IXmlSerializable Implementations

		#region GetObjectData

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion GetObjectData

		#endregion ISerializable/IXmlSerializable Implementations

		#region IEnumerable<TimeRange> Implementation

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator list instance that can be used to iterate the contained items.
		/// </summary>
		/// <returns>An enumerator.</returns>
		[SuppressMessage( "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Suppressed so as not to burden the GC with having to finalize an empty instance." )]
		IEnumerator<TimeRange> IEnumerable<TimeRange>.GetEnumerator()
		{
			// Iterates through InternalList, so the ranges are sorted first.
			List<TimeRange> list = this.InternalList;

			if ( list != null )
				foreach ( TimeRange item in list )
					if ( item != null )
						yield return item;
		}

		#endregion GetEnumerator 

		#endregion IEnumerable<TimeRange> Implementation
	}
}
