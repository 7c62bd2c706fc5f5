/*
 * A keyed collection of MonoAppearance objects. Adding an appearance sets its Collection to this
 * instance and subscribes to its SubObjectPropChanged; removal and Clear undo both. Every
 * structural change and every forwarded sub-object change is reported through NotifyPropChange
 * with the AppearancesCollection property id. Appearances can also be found by internal ID, which
 * GetUniqueAppearanceID assigns by probing for an unused number and which MonoAppearanceHolder
 * uses to share an appearance by reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Collection of MonoAppearance objects.
	/// </summary>
	[ListBindable( false )]
	[Serializable]
	public class MonoAppearancesCollection: KeyedSubObjectsCollectionBase, ISerializable, ICloneable
	{
		#region Private Vars

		private IImageListProvider imagelistProvider;
		/// <summary>
		/// Defaults to 10 unless the two-argument constructor supplies another value.
		/// </summary>
		private int initialCapacity = 10;

		#endregion // Private Vars

		#region Constructors

		public MonoAppearancesCollection( IImageListProvider imagelistProvider ) => this.imagelistProvider = imagelistProvider;

		public MonoAppearancesCollection( IImageListProvider imagelistProvider, int initialCapacity )
		{
			this.imagelistProvider = imagelistProvider;
			this.initialCapacity = initialCapacity;
		}

		#endregion 

		#region Protected Constructor/Methods

		protected MonoAppearancesCollection( SerializationInfo info, StreamingContext context )
		{
		}

		#endregion // Protected Constructor/Methods

		#region Base Class Overrides

        #region ImagelistProvider

        [Browsable( false ), EditorBrowsableAttribute( EditorBrowsableState.Advanced ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public IImageListProvider ImagelistProvider => imagelistProvider;

		#endregion // ImagelistProvider

		#region IsReadOnly

		public override bool IsReadOnly => false;

        #endregion // IsReadOnly

        #region IsFixedSize

        public bool IsFixedSize =>false;

        #endregion // IsFixedSize

        #region this[int index]

        /// <summary>
        /// Uses as, so an item that is not a MonoAppearance reads as null; the string indexer casts
        /// and throws instead.
        /// </summary>
        public new MonoAppearance this[ int index ] => GetItem( index ) as MonoAppearance;

        #endregion // this[int index]

        #region this[string key]

        public new MonoAppearance this[ string key ] => (MonoAppearance) GetItem( key );

        #endregion // this[string key]

		#region InitialCapacity

		protected override int InitialCapacity => initialCapacity;

        #endregion // InitialCapacity

        #region All

        /// <summary>
        /// Gets or sets the array of appearance objects.
        /// </summary>
        public override object[] All
		{
		    get => base.All;
		    // Any write throws NotSupportedException; contents change only through Add, Insert,
		    // Remove and Clear.
		    set => throw new NotSupportedException();
		}

        #endregion // All

		#region Initialize

		public void Initialize( IImageListProvider imagelistProvider ) => this.imagelistProvider = imagelistProvider;

		#endregion // Initialize

		#region Clone

		/// <summary>
		/// Builds a new collection with the same image list provider and a capacity of at least 10
		/// (4 becomes 10, 20 stays 20). It then adds a clone of each item, so the copies join the
		/// new collection rather than this one.
		/// </summary>
		public object Clone()
		{
			var clone = new MonoAppearancesCollection(imagelistProvider, Math.Max(initialCapacity, 10));
			int	count = Count;
			for ( int i = 0; i < count; i++ )
				clone.AddAppearanceHelper( (MonoAppearance) this[i].Clone() );

			return clone;
		}

        #endregion // Clone

        #region CloneAndAppendContents

        /// <summary>
        /// Appends clones made with Clone(true) through the same helper, so they join this
        /// collection; the source is left unchanged.
        /// </summary>
        public void CloneAndAppendContents( MonoAppearancesCollection source )
		{
			int count = source.Count;
			for ( int i = 0; i < count; i++ )
			{
				AddAppearanceHelper( source[i].Clone( true ) as MonoAppearance );
			}
		}

		#endregion // CloneAndAppendContents

		#region GetUniqueAppearanceID

		/// <summary>
		/// Starts from Environment.TickCount and moves forward one at a time until no stored
		/// appearance has the candidate ID; a tick count of 500 gives 501 if that ID is free. A
		/// candidate of 0 or int.MaxValue restarts at 1 instead of being incremented, which avoids
		/// overflow.
		/// </summary>
		internal int GetUniqueAppearanceID( )
		{
			int idCandidate = Environment.TickCount;
			
			do
			{
				if ( 0 == idCandidate || int.MaxValue == idCandidate )
					idCandidate = 1;
				else
					idCandidate++;
			} while ( null != GetAppearanceFromInternalID(idCandidate) );

			return idCandidate;
		}

		#endregion // GetUniqueAppearanceID

		#region GetAppearanceFromInternalID

		/// <summary>
		/// A linear scan that returns the first item with the given ID, or null when none matches,
		/// so its cost grows with Count.
		/// </summary>
		internal MonoAppearance GetAppearanceFromInternalID( int id )
		{
			int count = Count;
			for ( int i = 0; i < count; i++ )
			{
				if ( id == this[i].InternalID )
					return this[i];
			}

			return null;
		}

		#endregion // GetAppearanceFromInternalID

		#endregion // Base Class Overrides

		#region ISerializable Members

		[SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter )]
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context ) {}

		#endregion // ISerializable Members

		#region Base class Method Overrides

		/// <summary>
		/// Values that are not a MonoAppearance, including null, are rejected by
		/// GetAppearanceFromObject with an ArgumentException.
		/// </summary>
		public int Add( object value ) => AddAppearanceHelper(GetAppearanceFromObject(value));

		public void Remove( object value ) => Remove( GetAppearanceFromObject( value ) );

		public void RemoveAt( int index ) => Remove( this[index] );

		private static MonoAppearance GetAppearanceFromObject( object value )
		{
			var options = value as MonoAppearance;
			if ( null == options )
				throw new ArgumentException("LE_ArgumentException_3");
			return options;
		}

		public void Insert(int index, object value) => InsertAppearanceHelper(index, GetAppearanceFromObject(value));

		public void Insert(int index, MonoAppearance value) => InsertAppearanceHelper(index, GetAppearanceFromObject(value));

		#endregion // Base class Method Overrides

		#region Add

		public MonoAppearance Add()
		{
			var monoAppearance = new MonoAppearance();
			AddAppearanceHelper(monoAppearance);
			return monoAppearance;
		}

		public MonoAppearance Add(string key)
		{
			// The key is checked before the appearance is created, so nothing is added when the
			// check rejects it.
			ValidateKeyDoesNotExist(key);
			var monoAppearance = new MonoAppearance(key);
			AddAppearanceHelper(monoAppearance);

			return monoAppearance;
		}

		/// <summary>
		/// The subscription and Collection are set before the item is stored, and the notification
		/// follows the insert, so listeners see the new item already present.
		/// </summary>
		private int AddAppearanceHelper(MonoAppearance monoAppearance)
		{
			monoAppearance.SubObjectPropChanged += SubObjectPropChangeHandler;
			monoAppearance.Collection = this;
			int index = InternalAdd(monoAppearance);
			NotifyPropChange((MonoAppearancePropIds.AppearancesCollection));
			return index;
		}

		private void InsertAppearanceHelper(int index, MonoAppearance monoAppearance)
		{
			monoAppearance.SubObjectPropChanged += SubObjectPropChangeHandler;
			monoAppearance.Collection = this;
			InternalInsert(index, monoAppearance);
			NotifyPropChange((MonoAppearancePropIds.AppearancesCollection));
		}

		#endregion // Add

		#region Clear/Remove

		public void Clear()
		{
			int count = Count;
			// Each item is detached before InternalClear empties storage, so cleared appearances
			// no longer point back here or raise changes into this collection.
			for ( int i = 0; i < count; i++ )
			{
				this[i].Collection = null;
				this[i].SubObjectPropChanged -= SubObjectPropChangeHandler;
			}

			InternalClear();

			NotifyPropChange((MonoAppearancePropIds.AppearancesCollection));
		}

		public void Remove( MonoAppearance value )
		{
			// A null value is ignored and no notification is sent.
			if ( null == value )
				return;

			value.SubObjectPropChanged -= SubObjectPropChangeHandler;
			value.Collection = null;

			InternalRemove( value );

			NotifyPropChange((MonoAppearancePropIds.AppearancesCollection));
		}

		public void Remove( string key ) => Remove( this[key] );
		

		public void Remove( int index ) => Remove( this[index] );

		#endregion // Clear/Remove

		#region GetEnumerator

		public MonoAppearanceEnumerator GetEnumerator() => new MonoAppearanceEnumerator(this);

		#endregion // GetEnumerator

		#region OnSubObjectPropChanged

		/// <summary>
		/// Wraps an item's change in a collection-level notification, so subscribers to the
		/// collection see changes made inside any of its appearances.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange ) => NotifyPropChange( MonoAppearancePropIds.AppearancesCollection, propChange );

		#endregion // OnSubObjectPropChanged

		#region GetObjectData

		[SecurityPermission( SecurityAction.LinkDemand, SerializationFormatter = true )]
		protected virtual void GetObjectData( SerializationInfo info, StreamingContext context ) {}

		#endregion // GetObjectData
		#region Contains()
		/// <summary>
		/// Returns true if the collection contains the specified object.
		/// </summary>
		public new bool Contains([System.Runtime.InteropServices.In]object obj0) => base.Contains(obj0);

		#endregion
	}
}
