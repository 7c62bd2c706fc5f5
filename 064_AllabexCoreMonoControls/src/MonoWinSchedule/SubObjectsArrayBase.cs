namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Collections;
    using System.Security.Permissions;
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// A base class for sub object arrays that keep the array count fixed; e.g. collection
    /// of weeks in a month (there are always 6 weeks - 42 days) and collection of
    /// days in a week (always 7).
    /// </summary>
    [
    Serializable( ),
    TypeConverter( typeof( MonoScheduleArrayConverter ) )
    ]
    public abstract class SubObjectsArrayBase : SubObjectsCollectionBase, IEnumerable
    {
        /// <summary>
        /// The array is 1-based by default. Every public index is shifted by arrayBase before it
        /// reaches the list, which is always 0-based.
        /// </summary>
        private int arrayBase = 1;
		private int initialCapacity = 1;


        /// <summary>
        /// The list is filled with dimensions null slots, so Count is fixed from the start and
        /// items are created only when first accessed.
        /// </summary>
        internal SubObjectsArrayBase( int dimensions )
        {
			this.initialCapacity = dimensions;

            for ( int i = 0; i < this.initialCapacity; i++ )
                this.List.Add( null );
        }

        #region IsReadOnly

		/// <summary>
		/// Returns, indicates whether the object is read only.
		/// </summary>
		/// <remarks>
		/// In an array we delay the creation of the child item until it is explicitly accessed (either through a verb or the indexer).
		/// For that reason we return true for this property to indicate that we do not yet support the creation of the child
		/// objects via the serializer.
		/// </remarks>
		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

        #endregion // IsReadOnly

        #region All

        /// <summary>
        /// Returns or sets the objects in the collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object[] All
        {
            get
            {
                object[] items;

                // Reading All creates every missing item, because GetItem is called with create =
                // true. So this getter has side effects.
                if (this.Count > 0)
                {
                    items = new object[this.Count];
                    for (int i = 0; i < this.Count; i++)
                        items[i] = this.GetItem(i + this.arrayBase, true);
                }
                else
                {
                    items = new object[0];
                }

                return items;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion //All	
    
        #region InitialCapacity

        /// <summary>
        /// Returns the initial capacity of the list upon construction. For arrays this may not necessarily be zero since we create nested objects within the array.
        /// </summary>
        /// <remarks>WARNING! This property is used for API internal purposes only and is subject to change at any time.</remarks>
        protected override int InitialCapacity
		{
			get
			{
                return this.initialCapacity;
			}
		}

        #endregion //InitialCapacity
    
        #region Protected/Internal Properties/Methods

            #region ArrayBase

        /// <summary>
        /// Returns or sets the lower bound of the array (0 or 1).
        /// </summary>
        protected int ArrayBase
        {
            get
            {
                return this.arrayBase;
            }
            set
            {
                this.arrayBase = value;
            }
        }

        #endregion // ArrayBase

            #region CollectionBase

        /// <summary>
        /// Identical with <see cref="ArrayBase"/>. For array collections, lowerbound of the array represents an index.
        /// </summary>
        public int CollectionBase
        {
            get 
            {
                return this.arrayBase;                
            }
        }

        #endregion // CollectionBase

            #region ShouldSerialize

        /// <summary>
        /// Returns true if derived class has changed and needs serialization. This property needs to be overriden in derived class
        /// if the derived class contains any property nested under this sub collection.
        /// </summary>
        protected virtual bool ShouldSerializeDerived
        {
            get { return false; }
        }

            #endregion // ShouldSerialize

            #region ResetItems

        /// <summary>
        /// ResetItems
        /// </summary>
        protected void ResetItems()
        {
            for (int i = 0; i < this.Count; i++)
            {
                // create = false, so only items that already exist are reset, and empty slots stay
                // null.
                SubObjectBase subObj = this.GetItem(i + this.arrayBase, false) as SubObjectBase;
                if (subObj != null)
                {
                    this.ResetSubItem(subObj);
                    // ArrayChanged runs once for each reset item, not once per call.
                    this.ArrayChanged();
                }
            }
        }

        #endregion // ResetItems

            #region GetItem

        /// <summary>
        /// Returns an item from the list.
        /// </summary>
        /// <param name="index">Index of the item to retrieve.</param>
        /// <returns>An item from the list.</returns>
        [EditorBrowsable( EditorBrowsableState.Never)]
        public override object GetItem(int index)
        {
            // This public overload treats index as 0-based and turns it into a base-offset index.
            // For example, with arrayBase 1, index 0 becomes 1, and then subIndex is 0 again in
            // the overload below.
            return this.GetItem( index + this.arrayBase, true );
        }
        #endregion // GetItem

            #region protected SubObjectBase GetItem( int index, bool create )

        protected SubObjectBase GetItem( int index, bool create )
        {
            int subIndex = index - this.arrayBase;

            // The check is made on the 0-based subIndex, so the valid public indexes run from
            // arrayBase to arrayBase + Count - 1.
            if (subIndex < 0 || subIndex >= this.List.Count)
                throw new ArgumentOutOfRangeException( );

            SubObjectBase subObject = (SubObjectBase)this.List[subIndex];

            if ( subObject == null )
            {
                if ( create )
                {		
					// CreateSubObject receives the public (base-offset) index, not the list slot.
					// The handler is attached only to newly created items, so each item is
					// subscribed once.
					this.List[subIndex] = subObject = this.CreateSubObject( index );
                    subObject.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
            }

            return subObject;
        }

            #endregion protected SubObjectBase GetItem( int index, bool create )
        
            #region ResetItem

        internal void ResetItem(SubObjectBase subObject)
        {
            this.ResetSubItem(subObject);
        }
        #endregion // ResetItem

            #region Exists( int index )

        /// <summary>
        /// Determines if an item exists at the specified index.
        /// </summary>
        /// <param name="index">Index of the item to check.</param>
        /// <returns>True if an item exists at the specified position, false otherwise.</returns>
        internal bool Exists(int index)
        {
            // There is no bounds check here. An index outside the array throws the list's own
            // out-of-range exception.
            return this.List[index - this.arrayBase] != null;
        }
        #endregion // Exists

            #endregion // Protected/Internal Properties/Methods
        
            #region Public Methods

            #region Add(SubObjectBase subObject)

		/// <summary>
		/// Helper method for adding an object to the collection.
		/// </summary>
        /// <param name="subObject">The item to be added.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void Add( SubObjectBase subObject )
		{
            if ( subObject == null )
                throw new ArgumentNullException( );

			// The derived class decides the slot from the object itself, so the slot cannot be
			// passed in. The position it returns is base-offset.
			int subIndex = this.GetSubObjectPosition( subObject ) - this.arrayBase;

            if (subIndex < 0 || subIndex > this.List.Count - 1)
            {
				string msg = string.Format( "Invalid index: {0}[{1}].", subObject.GetType().Name, subIndex );
                throw new ArgumentOutOfRangeException( msg );
            }

			SubObjectBase oldItem = this.List[subIndex] as SubObjectBase;

            // The replaced item is unsubscribed before it is disposed, so it stops raising change
            // events into this collection.
            if ( oldItem != null )
            {
                oldItem.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				oldItem.Dispose( );
            }

            this.List[subIndex] = subObject;
			subObject.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			
			// InitSubObject runs after the new item is stored and subscribed, so its
			// initialization can already reach the item through the collection.
			this.InitSubObject(subObject);
		}

            #endregion // Add(SubObjectBase subObject)

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
         IEnumerator IEnumerable.GetEnumerator( )
		{
			// This enumerates the underlying items as stored, so slots that were never accessed
			// may come back as null.
			return new DisposableObjectEnumeratorBase( this );
		}
		
        #endregion // Public Methods

        #region Protected/Internal

            #region Abstract Methods

        // CreateItem
        /// <summary>
        /// Should be overriden to create the subobject instance. This method is called by GetItem.
        /// </summary>
        /// <param name="index">Index of the item.</param>
        /// <returns>The new subobject.</returns>
        protected abstract SubObjectBase CreateSubObject( int index );

        // GetSubObjectPosition
        /// <summary>
        /// Returns index of this subobject (In other words the array index where this subobject lives in). This method calls
        /// GetProertyIndex for the nested property.
        /// </summary>
		/// <param name="subObject">SubObject that needs to be added to the subobjects.</param>
        /// <returns>Position of the subobject in the subobject array.</returns>
		protected abstract int GetSubObjectPosition( SubObjectBase subObject );

        // ArrayChanged
        /// <summary>
        /// Called when the contents of the subobject collection have been reinitialized.
        /// </summary>
        protected abstract void ArrayChanged();

        //ResetSubItem
		/// <summary>
		/// Resets the subobject associated with a month or a week.
		/// <param name="subObject">Subobject that needs to be reset.</param>
		/// </summary>
		protected abstract void ResetSubItem( SubObjectBase subObject );

		// IsDesignMode
		/// <summary>
		/// Determines if the schedule is in design mode. 
		/// </summary>
		/// <returns>True if the schedule is in design mode</returns>
		protected abstract bool IsDesignMode( );

        // InitSubObject
        /// <summary>
        /// Called when an item is being created or replaced.
        /// </summary>
        /// <param name="subObject">The subobject to be initialized.</param>
        protected abstract void InitSubObject( SubObjectBase subObject );
            #endregion // Abstract Methods

            #region Virtuals

        // ShouldSerializeSubObject
        /// <summary>
        /// Determines if the specified item should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeSubObject(SubObjectBase subObject)
        {
            return true;
        }

        #endregion // Virtuals

            #region Internal Methods

                #region ShouldSerializeItem

            /// <summary>
            /// Returns true if the object has changed and needs to be serialized.
            /// </summary>
            internal bool ShouldSerializeItem( SubObjectBase subObject )
            {
                return this.ShouldSerializeSubObject(subObject);
            }
            #endregion // ShouldSerializeItem

            #region ResetExistingItems

        /// <summary>
        /// ResetExistingItems( )
        /// </summary>
        internal void ResetExistingItems()
        {
            this.ResetItems();
        }            			
            #endregion // ResetExistingItems  

            #endregion // Internal Methods

		#endregion //Protected/Internal		    
    
        #region Protected/Virtual Methods

		/// <summary>
		/// Raised during serialization of the object.
		/// </summary>
		/// <param name="info">Serialization info.</param>
		/// <param name="context">Serialization context.</param>
		protected virtual void SerializeObjectData( SerializationInfo info, StreamingContext context )
		{
		}
        #endregion //Protected/Virtual Methods    

        #region IMonoControlSerializable Methods

        #region Reset

        /// <summary>
        /// Method used to indicate we should reset this collection to its default state.
        /// </summary>
        public void Reset()
        {
            this.ResetTag();

            // The tag is reset first, and then only the items that already exist are reset. Null
            // slots are not created.
            this.ResetItems();
        }

        #endregion // Reset

        #endregion // IMonoControlSerializable Methods
    }
}
