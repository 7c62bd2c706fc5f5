using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Allabex.Core.MonoControls.Shared  {
    /// <summary>
    /// Provides the underlying collection for classes that implement a keyed, sub-object
    /// collection. Functionally, this means enforcement of unique object keys. E.g. the
    /// items contained in this collection must uniquely identify themselves using the
    /// <c>Key</c> property.
    /// </summary>
    public abstract class KeyedSubObjectsCollectionBase : SubObjectsCollectionBase
    {

            /// <summary>
            /// Starts true so the first read of KeyDictionary builds the cache from whatever List
            /// already holds.
            /// </summary>
            private bool cachedKeysDictionaryNeedsRebuilding = true;
            /// <summary>
            /// Stays null until VerifyCachedKeys builds it, and it is only built when
            /// UseCachedKeysResolved is true. The add and remove helpers write to this field
            /// directly, so with caching on they depend on the dictionary having been built
            /// beforehand.
            /// </summary>
            private Dictionary<string, IKeyedSubObject> keyDictionary =
                null;

        /// <summary>
        /// Prevents a default instance of the <see cref="KeyedSubObjectsCollectionBase"/> class from being created.
        /// </summary>
        protected KeyedSubObjectsCollectionBase()
        {
        }

        /// <summary>
        /// If <see langword="true"/>, this collection allows duplicate keys. Otherwise,
        /// <see langword="false"/>.
        /// </summary>
        public virtual bool AllowDuplicateKeys
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a value indicating whether this collection allows empty keys or not. If <see langword="true"/>,
        /// this collection allows empty keys. Otherwise returns <see langword="false" />.
        /// </summary>
        public virtual bool AllowEmptyKeys {
            get { return true; }
        }

        /// <summary>
        /// Returns <see langword="true"/> if this collection allows multiple empty keys. Otherwise
        /// <see langword="false"/>.
        /// </summary>
        protected virtual bool AllowMultipleEmptyKeys {
            // Defaults to following AllowEmptyKeys. When true, empty keys are never put into the
            // cache, so cached lookups cannot find an item whose key is empty.
            get { return AllowEmptyKeys; }
        }

        /// <summary>
        /// Returns All of the items in this collection as an array.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object[] All {
            get { return base.All; }

            set {
                // Replacing the contents is a write, so a read-only collection rejects it before
                // anything is cleared.
                if ( IsReadOnly ) throw new NotSupportedException();
                try {
                    // The old items are notified of their removal and the key cache is marked for
                    // rebuilding. Each new item is then validated only against the items added
                    // before it in this assignment.
                    InternalClear();
                    // A null or empty array just leaves the collection empty.
                    if( value != null && value.Length > 0 ) {
                        foreach( IKeyedSubObject obj2 in value ) {
                            // InternalAdd validates the key, so a duplicate partway through the
                            // array throws and leaves only the items before it in the list.
                            InternalAdd( obj2 );
                        }
                    }
                }
                finally {
				}
            }
        }

        /// <summary>
        /// Returns <see langword="true"/> if we should internally use <see cref="string"/> internment or
        /// <see langword="false"/> is do not.
        /// </summary>
        protected virtual bool InternStrings {
            get { return true; }
        }

        /// <summary>
        /// Returns a value that indicates whether this collection prevents serialization or not. If <see langword="true"/>,
        /// this collection prevents serialization. If <see langword="false" />, our designer
        /// infrastructure will serialize this collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool PreventSerialization {
            get { return false; }
        }

        /// <summary>
        /// Returns <see langword="true"/> if we should cache our elements keys or <see langword="false"/>
        /// if we do <see cref="IndexOf(string)"/> lookup on the collection and just use <see cref="SubObjectsCollectionBase.List"/>
        /// as our data store.
        /// </summary>
        protected virtual bool CacheKeys {
            get { return false; }
        }

        /// <summary>
        /// Provides a lookup from our <see cref="IKeyedSubObject.Key"/> to the actual object instance,
        /// rebuilding it first when necessary.
        /// </summary>
        private Dictionary<string, IKeyedSubObject> KeyDictionary {
            get {
                VerifyCachedKeys();
                return this.keyDictionary;
            }
        }

        /// <summary>
        /// Returns <see langword="true"/> if we are using a dictionary to
        /// resolve our <see cref="IKeyedSubObject"/> items or <see langword="false"/> if we are using a linear
        /// search.
        /// </summary>
        private bool UseCachedKeysResolved {
            get {
                // The dictionary holds a single item per key, so duplicate-key collections must
                // use the linear search even when CacheKeys is true.
                if ( this.AllowDuplicateKeys )
                    return false; // use linear search
                return this.CacheKeys;
            }
        }

        /// <summary>
        /// Returns the index of the item with the specified key, or -1 if the key is
        /// not found.
        /// </summary>
        /// <param name="key">The key to retrieve the index for.</param>
        /// <param name="useStringInternment">If <see langword="true"/>, we will perform our lookup
        /// based on <see cref="string.Intern(string)"/> values for the two keys. Otherwise, we will do
        /// a normal lookup.</param>
        /// <returns>The index of the item with the specified key or -1 if the key is not found.</returns>
        private int IndexOf( string key, bool useStringInternment ) {
            // Null and empty keys are never found, so IndexOf returns -1 for them even when items
            // with empty keys exist.
            if ( key == null || key.Length < 1 )
                return -1;

            int num;
            string strA = null;

			// The key is lowercased with the current culture and interned once, so each item can
			// then be matched by a reference comparison instead of a string comparison.
			if( useStringInternment ) {
				strA = string.Intern( key.ToLower( CultureInfo.CurrentCulture ) );
			}

            for( num = 0; num < this.List.Count; num++ ) {
                IKeyedSubObject item = (IKeyedSubObject)this.GetItem( num );

                // Items that do not implement IKeyedSubObjectEx fall back to the case-insensitive
                // compare. This lets one collection hold both kinds of item.
                if( useStringInternment &&
					(item is IKeyedSubObjectEx) )
                {
					// This only matches if KeyLowercaseInterned was built with the same
					// lowercasing and interning. Otherwise an equal key compares as different.
					if (object.ReferenceEquals( strA, ((IKeyedSubObjectEx)item).KeyLowercaseInterned ) )
                    {
                        return num;
                    }
                }
				else
                {
                    // The comparison ignores case under the current culture, so "Tab" and "TAB"
                    // count as the same key.
                    if( string.Compare( ((IKeyedSubObject)this.GetItem( num )).Key, key, true, CultureInfo.CurrentCulture ) == 0 ) {
                        return num;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the index of the element in the collection with the specified key.
        /// </summary>
        /// <param name="key">The key of the element to look up</param>
        /// <returns>The index of the matching element or -1 if the key is not found.</returns>
        public virtual int IndexOf( string key ) {
            return this.IndexOf( key, InternStrings );
        }

        /// <summary>
        /// Returns the element in the collection with the specified key.
        /// </summary>
        /// <param name="key">The key of the element to look up</param>
        /// <returns>The matching element.</returns>
        /// <exception cref="System.ArgumentException"><paramref name="key"/> is not found in the collection.</exception>
        protected virtual IKeyedSubObject GetItem( string key ) {
            // The cached path throws ArgumentException itself when the key is missing, which
            // matches the linear path below.
            if ( this.UseCachedKeysResolved )
                return this.GetItemUsingCachedKeys( key, true );

            int i = IndexOf( key );
            if ( i < 0 )
                throw new ArgumentException();

            return (IKeyedSubObject)List[i];
        }

        /// <summary>
        /// Determines whether the collection contains any object with the specified key name.
        /// </summary>
        /// <param name="key">The key to look up.</param>
        /// <returns>Returns true if an object with the specified key exists in the collection, false otherwise.</returns>
        public virtual bool Exists( string key ) {
            if ( this.UseCachedKeysResolved ) {
                // Passing false makes a missing key return null instead of throwing.
                IKeyedSubObject tmp = GetItemUsingCachedKeys( key, false );
                return ( tmp != null );
            }
            else
                return ( IndexOf( key ) >= 0 );
        }

        /// <summary>
        /// Throws exceptions if <paramref name="key"/> is empty and empty keys are not allowed or
        /// if <see cref="AllowDuplicateKeys"/> is <see langword="false"/> and <paramref name="key"/> is not a
        /// unique key.
        /// </summary>
        /// <param name="key">The key to validate.</param>
        protected internal void ValidateKey( string key ) {
            this.ValidateKey( key, null );
        }

        /// <summary>
        /// Throws exceptions if <paramref name="key"/> is empty and empty keys are not allowed or
        /// if <see cref="AllowDuplicateKeys"/> is <see langword="false"/> and <paramref name="key"/> is not a
        /// unique key.
        /// </summary>
        /// <param name="key">The key to validate.</param>
        /// <param name="ignoreObject">If not <see langword="null"/>, an object to be ignored, i.e., when validating
        /// <paramref name="key"/>, do not consider this ignoreObject to be "in the keyspace.".</param>
        protected internal void ValidateKey( string key, IKeyedSubObject ignoreObject ) {
            // An empty key is rejected here only when empty keys are disallowed. Whether several
            // empty keys may coexist is decided later, in ValidateKeyDoesNotExist.
            if ( key == null || key.Length < 1 ) {
                if ( !AllowEmptyKeys )
                    throw new ArgumentException();
            }

            if ( !AllowDuplicateKeys )
                ValidateKeyDoesNotExist( key, ignoreObject );
        }

        /// <summary>
        /// Checks <paramref name="key" /> and throws an exception if it is found in the collection.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        protected internal void ValidateKeyDoesNotExist( string key ) {
            this.ValidateKeyDoesNotExist( key, null );
        }

        /// <summary>
        /// Checks <paramref name="key" /> and throws an exception if it is found in the collection.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <param name="ignoreObject">If not <see langword="null"/>, an object to be ignored, i.e., when validating
        /// <paramref name="key"/>, do not consider this ignoreObject to be "in the keyspace.".</param>
        protected internal virtual void ValidateKeyDoesNotExist( string key, IKeyedSubObject ignoreObject ) {
            // The cached check replaces everything below, including the scan for multiple empty
            // keys.
            if ( this.UseCachedKeysResolved ) {
                ValidateKeyDoesNotExistUsingCachedKeys( key, ignoreObject );
                return;
            }

            // When we allow empty or null keys, we need to ensure that we don't
            // have more than one item with an empty key in us.
            int i, count;
            string k;


            // IndexOf never matches an empty key, so a second empty key has to be found by this
            // separate scan.
            if( ( key == null || key.Length == 0 ) &&
                ( !this.AllowMultipleEmptyKeys ) )
            {
                for( i = 0, count = List.Count; i < count; i++ ) {
                    // The cast is to the IKeyedSubObject interface, so any implementation in the
                    // list can be scanned.
                    k = ( (IKeyedSubObject)this.List[i] ).Key;
                    if( k == null || k.Length == 0 ) {
                        // The object being re-validated may keep its own empty key without
                        // counting as a duplicate.
                        if( this.List[i] == ignoreObject )
                            continue;
                        // we found one, throw an exception
                        throw new ArgumentException();
                    }
                }
            }

            // Interning is turned off here, so the check uses a plain case-insensitive comparison
            // no matter what InternStrings says.
            int idx = IndexOf( key, false );
            if ( idx < 0 )
                return;

            if ( ignoreObject != null ) {
                try {
                    // The key counts as unique when the only match is ignoreObject itself, for
                    // example when an item is renamed to a different casing of its own key.
                    if ( idx == IndexOf( ignoreObject ) )
                        return;
                }
                catch ( Exception ) {
                    // Any failure while locating ignoreObject is ignored here.
                }
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Allocates a new array of objects of type Object, containing elements from this
        /// collection.
        /// </summary>
        /// <returns>An array of type Object.</returns>
        protected override object[] CreateArray() {
            // The array is typed as IKeyedSubObject[], so storing any other kind of element in it
            // throws ArrayTypeMismatchException.
            return new IKeyedSubObject[Count];
        }

        /// <summary>
        /// Copies all the elements of the current typed collection to the specified one-dimensional
        /// array.
        /// </summary>
        /// <param name="array">An IKeyedSubObject array.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public virtual void CopyTo( IKeyedSubObject[] array, int index ) {
            List.CopyTo( array, index );
        }

        /// <summary>
        /// Determines whether the <see cref="KeyedSubObjectsCollectionBase" /> contains the specified
        /// <see cref="IKeyedSubObject" />.
        /// </summary>
        /// <param name="value">The <see langword="IKeyedSubObject" /> to locate in the <see cref="KeyedSubObjectsCollectionBase" />. The value can be <see langword="null" />.</param>
        /// <returns><see langword="true"/> if value is found in the <see cref="KeyedSubObjectsCollectionBase" />; otherwise, <see langword="false"/>.</returns>
        public bool Contains( IKeyedSubObject value ) {
            return List.Contains( value );
        }

        /// <summary>
        /// Searches for the specified <see cref="IKeyedSubObject" /> and returns the zero-based index
        /// of the first occurrence within the <see cref="KeyedSubObjectsCollectionBase" />.
        /// </summary>
        /// <param name="value">The <see langword="IKeyedSubObject" /> to locate in the <see cref="KeyedSubObjectsCollectionBase" />. The value can be <see langword="null" />.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire <see cref="KeyedSubObjectsCollectionBase" />, if found; otherwise, -1.</returns>
        public int IndexOf( IKeyedSubObject value ) {
            return List.IndexOf( value );
        }

        /// <summary>
        /// Adds an <see cref="IKeyedSubObject"/> to the collection, taking into account the AllowDuplicateKeys property.
        /// </summary>
        /// <param name="obj">An object of type <see cref="IKeyedSubObject"/>.</param>
        /// <returns>The index counter indicating where <paramref name="obj"/> was inserted.</returns>
        protected int InternalAdd( IKeyedSubObject obj ) {
            if ( obj == null )
                throw new ArgumentNullException();

            // Validation happens before the add, so a rejected key leaves the list, the item and
            // the cache unchanged.
            ValidateKey( obj.Key );
            int idx = List.Add( obj );

            // The item is told about the collection only after it is in List, so code running in
            // the callback can already find it by index.
            obj.OnAddedToCollection( this );

            if ( this.UseCachedKeysResolved )
                AddItemToCache( obj );

            return idx;
        }

        /// <summary>
        /// Inserts an object into the KeyedSubObjectCollectionBase at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The IKeyedSubObject to insert.</param>
        protected void InternalInsert( int index, IKeyedSubObject value ) {
            // There is no null check here, unlike InternalAdd, so a null value throws
            // NullReferenceException.
            ValidateKey( value.Key );
			
            List.Insert( index, value );
            value.OnAddedToCollection( this );

            if ( this.UseCachedKeysResolved )
                AddItemToCache( value );
        }

        /// <summary>
        /// Removes all objects from the collection
        /// </summary>
        protected void InternalClear() {
            // Every item is notified before the list is emptied, while GetItem can still reach it.
            for( int i = 0; i < this.Count; i++ )
                ((IKeyedSubObject)GetItem( i ) ).OnRemovedFromCollection( this );

            List.Clear();

            // Marking the cache for rebuilding is cheaper than removing each key; the next
            // KeyDictionary read starts again from the now-empty list.
            if ( this.UseCachedKeysResolved )
                OnListChanged();
        }
        /// <summary>
        /// Removes the specified element from the KeyedSubObjectCollectionBase.
        /// </summary>
        /// <param name="value">The element to remove.</param>
        protected void InternalRemove( IKeyedSubObject value ) {
            // The notification runs before the removal, even when value is not in the list.
            value.OnRemovedFromCollection( this );
            List.Remove(value);

            if ( this.UseCachedKeysResolved )
                RemoveItemFromCache( value );
        }
        /// <summary>
        /// Removes the element at the specified index of the KeyedSubObjectCollectionBase.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected void InternalRemoveAt( int index ) {
            // The item is captured before RemoveAt so its key is still available for removing it
            // from the cache.
            IKeyedSubObject tmp = (IKeyedSubObject)GetItem( index );

            tmp.OnRemovedFromCollection( this );

            List.RemoveAt( index );

            if ( UseCachedKeysResolved )
                RemoveItemFromCache( tmp );
        }

        /// <summary>
        /// Adds the specified item to the cache of items.
        /// </summary>
        /// <param name="item">The item to add to the cache.</param>
        private void AddItemToCache( IKeyedSubObject item ) {
            string key = GetItemKey( item );
            AddItemToCache( item, key );
        }

        /// <summary>
        /// Adds the specified item to the cache of items.
        /// </summary>
        /// <param name="item">The item to add to the cache.</param>
        /// <param name="key">The <see cref="IKeyedSubObject.Key"/> value for <paramref name="item"/>.</param>
        private void AddItemToCache( IKeyedSubObject item, string key ) {
            if ( key == null )
                key = string.Empty;

            // Several items may share an empty key, but the dictionary would keep only one, so
            // none of them are cached.
            if ( AllowMultipleEmptyKeys &&  key.Length == 0 ){
                return; // do nothing
            }

            // The indexer overwrites an existing entry rather than throwing, so re-adding a key
            // replaces the cached item.
            keyDictionary[key] = item;
        }


        /// <summary>
        /// Gets the item key from the passsed <paramref name="item"/>.
        /// </summary>
        /// <param name="item">The item to get the <see cref="IKeyedSubObject.Key"/> from.</param>
        /// <returns>The key of the item to use when caching.</returns>
        private string GetItemKey( IKeyedSubObject item ) {
            string key;
            // This must use the same rule as IndexOf's internment so that cached keys and linear
            // lookups agree.
            if ( InternStrings && ( item is IKeyedSubObjectEx ) ) {
                key = ( (IKeyedSubObjectEx)item ).KeyLowercaseInterned;
            }
            else {
                key = item.Key;
            }
            return key;
        }

        /// <summary>
        /// Get the item with the specified key or <see langword="null"/> if the item is not found.
        /// </summary>
        /// <param name="key">The key to search for </param>
        /// <param name="throwException">If <see langword="true"/>, an exception is thrown when the item is not found.</param>
        /// <returns>An instance of <see cref="IKeyedSubObject"/> or <see langword="null"/>.</returns>
        private IKeyedSubObject GetItemUsingCachedKeys( string key, bool throwException ) {
            Debug.Assert( UseCachedKeysResolved, "We should never get into this method if we are not using a hash table" );

            IKeyedSubObject obj = null;
            bool d;

            // Empty keys are treated as not found, which matches the linear IndexOf.
            if( key != null && key.Length > 0 )
                d = KeyDictionary.TryGetValue( key, out obj );
            else
                d = false;

            if ( d )
                return obj;

            if ( throwException )
                throw new ArgumentException();

            return null;
        }

        /// <summary>
        /// Called when a key is changing so that our cache is always
        /// valid.
        /// </summary>
        /// <param name="item">The item whose key is changing.</param>
        /// <param name="oldKey">The old key.</param>
        /// <param name="newKey">The new key.</param>
        protected internal void OnKeyChanging( IKeyedSubObject item, string oldKey, string newKey ) {
            if ( !this.UseCachedKeysResolved )
                return;

            // The old key is removed before the new one is added, so an item renamed to its own
            // key (only the case differs) ends up cached again.
            RemoveItemFromCache( oldKey );
            AddItemToCache( item, newKey );
        }

        /// <summary>
        /// Marks the cached keys for rebuilding when we have not been keeping track of changes to the
        /// underlying collection.
        /// </summary>
        protected void OnListChanged() {
            // The dictionary itself is left alone; the next KeyDictionary read rebuilds it.
            this.cachedKeysDictionaryNeedsRebuilding = true;
        }

        /// <summary>
        /// Removes the specified item from our internal cache of items.
        /// </summary>
        /// <param name="item">The <see cref="IKeyedSubObject"/> item to retrieve the key value for.</param>
        private void RemoveItemFromCache( IKeyedSubObject item ) {
            string key = GetItemKey( item );
            RemoveItemFromCache( key );
        }

        /// <summary>
        /// Removes the specified item from our internal cache of items.
        /// </summary>
        /// <param name="key">The key of the item.</param>
        private void RemoveItemFromCache( string key ) {
            if ( key == null )
                key = string.Empty;

            if ( AllowMultipleEmptyKeys && key.Length == 0 ) {
                return; // do nothing
            }

            keyDictionary.Remove( key );
        }

        /// <summary>
        /// Verifies that our internal cache of keys and corresponding item objects is valid.
        /// </summary>
        private void VerifyCachedKeys() {
            if ( !this.cachedKeysDictionaryNeedsRebuilding )
                return;

            // The flag is cleared before the early return, so if caching becomes active later no
            // rebuild happens until OnListChanged is called again.
            this.cachedKeysDictionaryNeedsRebuilding = false;

            // If we don't need the dictionary, then don't build it.
            if ( !this.UseCachedKeysResolved )
                return;

            this.keyDictionary =
                new Dictionary<string, IKeyedSubObject>
                    ( Count, StringComparer.CurrentCultureIgnoreCase);

            for ( int i = 0; i < List.Count; i++ ) {
                IKeyedSubObject item = (IKeyedSubObject)GetItem( i );
                AddItemToCache( item );
            }
        }

        /// <summary>
        /// Implements logic similar to <see cref="ValidateKeyDoesNotExist(string)"/> using
        /// the cached keys. Will throw an exception if <paramref name="key"/> exists
        /// and is not <paramref name="ignoreObject"/>.
        /// </summary>
        /// <param name="key">The key to search for.</param>
        /// <param name="ignoreObject">Will not throw an exception if found with
        /// object.</param>
        private void ValidateKeyDoesNotExistUsingCachedKeys( string key, IKeyedSubObject ignoreObject ) {
            Debug.Assert( UseCachedKeysResolved, "We should never get into this method if we are not using a hash table" );

            // A null key is looked up as an empty string, which only exists in the dictionary when
            // multiple empty keys are disallowed.
            if ( key == null )
                key = string.Empty;

            IKeyedSubObject maybeObject = null;
			
            if( !KeyDictionary.TryGetValue( key, out maybeObject  ) )
                return;

            // A reference comparison: the key counts as free when it is already held by the object
            // being validated.
            if( maybeObject == ignoreObject )
                return;

            throw new ArgumentException();
        }
    }
	
}
