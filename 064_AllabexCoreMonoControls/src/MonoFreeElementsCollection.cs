using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls {
	/// <summary>
	/// MonoFreeCollection class - Extends the KeyedSubObjectsCollectionBase class and introduces
	/// features to meet our specific needs as well as providing extra members to help us with implementation.
	/// </summary>
	public class MonoFreeCollection: KeyedSubObjectsCollectionBase, System.Collections.IList
	{
		#region Member Variables

		// Internal - We keep track of this so that we can notify it of our change in state.
		private readonly MonoFreeElement m_parentNode;

		/// <summary>
		/// Used when a parent-bound collection is created without a capacity. The parentless
		/// constructor raises it to 50, and the int constructor replaces it.
		/// </summary>
		private readonly int m_initialCapacity = 5;

		#endregion // Member Variables

		#region Constructors

		// Allows preinitializing the capacity
		internal MonoFreeCollection(int initialCapacity) 
		{ 			
			this.m_initialCapacity = initialCapacity;
		}

		/// <summary>
		/// A null parentFreeElement marks a root collection. Its initial capacity becomes 50
		/// instead of 5.
		/// </summary>
		internal MonoFreeCollection(MonoFreeElement parentFreeElement)
		{			
			this.m_parentNode = parentFreeElement;			

			// Increased the initial capacity for the root collection so it doesn't have
			// to keep growing as more and more nodes get added.
			//
			if(null == this.m_parentNode)
				m_initialCapacity = 50;

		}

		// Constructor that takes a key collection.
		internal MonoFreeCollection(MonoFreeElement parentFreeElement, IEnumerable<String> keys)
		{
			this.m_parentNode = parentFreeElement;

			// Each key goes through Add(string), which runs ValidateKeyDoesNotExist before
			// creating the node. The node's text is the key itself.
			foreach (String s in keys)
			{
				this.Add(s);
			}
		}

		#endregion // Constructors

		#region Properties Public

		/// <summary>
		/// Returns the parent node object if the this instance of the collection is currently the child nodes of a node. 
		/// </summary>		
		public MonoFreeElement ParentNode
		{
			get 
			{ 
				return this.m_parentNode;	
			}
		}

		/// <summary>
		/// returns the number of elements in the collection
		/// </summary>
		public override int Count
		{
			get
			{
				return this.GetCount(true);
			}
		}

		/// <summary>
		/// returns the number of nodes in the list
		/// </summary>
		internal int ListCount
		{
			get
			{
				return this.List.Count;
			}
		}

		/// <summary>
		/// Indicates whether the number of nodes in the collection is fixed. Always returns false.
		/// </summary>
		public bool IsFixedSize
		{
			get 
			{ 
				return false;
			}
		}

		/// <summary>
		/// Indicates whether the collection is read-only. Always returns false.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#endregion //Properties Public

		#region Properties Protected

		/// <summary>
		/// Returns the initial capacity of the collection.
		/// </summary>
		protected override int InitialCapacity
		{
			get
			{
				return this.m_initialCapacity;
			}
		}

		#endregion //Properties Protected

		#region Indexers Public

		public MonoFreeElement this[ int index ]
		{
			get
			{							
				return (MonoFreeElement)this.GetItem(index);
			}
			set 
			{
				// The value is converted first, so a non-element throws before anything is
				// removed. Removal must come before insertion. Inserting first would shift the old
				// node to index + 1 and leave the new node at index.
				MonoFreeElement elem = GetNodeFromObject( value );
				this.RemoveAt(index);
				this.InternalInsert(index, elem);	
			}
		}

		object System.Collections.IList.this[ int index ]
		{
			get
			{
				return this.GetItem(index);
			}
			set
			{
				// Same order as the typed indexer: convert, then remove the old node, then insert
				// at the freed index.
				MonoFreeElement elem = GetNodeFromObject( value );
				this.RemoveAt(index);
				this.InternalInsert(index, elem);
			}
		}

		/// <summary>
		/// Indexer by key - Returns the MonoFreeElement with the given key
		/// </summary>
		public MonoFreeElement this[string key] 
		{
			get 
			{
				return (MonoFreeElement)this.GetItem(key);
			}
		}
		#endregion //Indexers Public

		#region Events Public

		public event EventHandler ElementAdded;

		#endregion //Events Public

		#region Methods Public

		public MonoFreeElementEnumerator GetEnumerator( ) 
		{
			return new MonoFreeElementEnumerator(this);
		}

		internal int GetCount( bool verifySortVersion ) 
		{

			return base.Count;
		}

		/// <summary>
		/// Adds a node to the end of the collection.
		/// </summary>
		public int Add( object value )
		{
			// A null value also fails this test, so null is rejected here with an
			// ArgumentException.
			if (!( value is MonoFreeElement ))
				throw new ArgumentException( "LER_Exception_2" );

			MonoFreeElement node = GetNodeFromObject( value );



			// Passing false for internallyCreatedNode makes the helper validate the key and child
			// keys. A keyless node already in the list returns its existing index instead of being
			// added twice.
			int returnValue = AddNodeHelper(node, true, false);

			if ( node != null )
				node.SetParent( this.m_parentNode );

			return returnValue;
		}

		public int Add( MonoFreeElement node )
		{
			return this.Add( (object)node );
		}

		/// <summary>
		/// Removes the tree node object from the collection.
		/// </summary>
		public void Remove( MonoFreeElement value )
		{
			this.Remove( value, true );
		}

		internal void Remove( MonoFreeElement value, bool verifyBound ) 
		{
			if (value == null) 
			{
				System.Diagnostics.Debug.Assert(false, "MonoFreeCollection.Remove called when 'value' parameter set to null - unexpected");
			}

			InternalRemove(value);
		}

		/// <summary>
		/// Removes the object from the collection.
		/// </summary>
		public void Remove( object value )
		{
			this.Remove( this.GetNodeFromObject( value ) );
		}

		/// <summary>
		/// Removes the tree node at the specified position.
		/// </summary>
		public void RemoveAt( int index )
		{
			// The element is looked up by position and then removed by identity through Remove.
			this.Remove( this[ index ] );
		}

		private MonoFreeElement GetNodeFromObject( object value )
		{
			MonoFreeElement node = value as MonoFreeElement;

			if ( node == null )
				throw new ArgumentException("LE_V3_Exception_43");

			return node;
		}

		/// <summary>
		/// Inserts an object at the specified index.
		/// </summary>
		/// <param name='index'>
		/// Zero based index.
		/// </param>
		/// <param name='value'>
		/// The object to insert.
		/// </param>
		public void Insert( int index, object value )
		{
			this.InternalInsert(index, this.GetNodeFromObject( value ) );	

		}

		#endregion //Methods Public

		#region Methods Internal

		// Sets the level of the node and of all its descendants, traversing the
		// hierarchy from the top down.
		// 
		internal void SetLevelAndVerifyDescendantLevels( MonoFreeElement node )
		{
			// Level rule: one more than the node's parent. A parentless node takes one more than
			// this collection's ParentNode, or 0 in a root collection. Example: under a parent at
			// level 2, the node gets 3 and its children get 4.
			MonoFreeElement parent = node.Parent;
			if ( null != parent )
				node.SetLevel( parent.Level + 1 );
			else
			{
				
				if ( null != this.ParentNode )
					node.SetLevel( this.ParentNode.Level + 1 );
				else
					node.SetLevel( 0 );
			}

			// This walk uses the no-verification members so it never creates empty child
			// collections on nodes that have none.
			if ( node.HasNodesWithoutVerification )
			{
				MonoFreeCollection descNodes = node.GetNodesWithoutVerification( );
				for ( int i = 0; i < descNodes.ListCount; i++ )
				{
					this.SetLevelAndVerifyDescendantLevels( descNodes.GetNodeWithoutVerification( i ) );
				}
			}
		}

		public override String ToString() 
		{
			return "";
		}

		#endregion // Methods Internal

        #region Methods Private

        /// <summary>
		/// Adds a new MonoFreeElement to the end of the collection.
		/// </summary>
		/// <returns>The newly created item.</returns>
		public MonoFreeElement Add()
		{
			return InternalAdd();
			
		}

		/// <summary>
		/// Creates a new item and adds it to the collection.
		/// </summary>
		/// <returns>The newly created item.</returns>
		internal MonoFreeElement InternalAdd()
		{
			MonoFreeElement node = new MonoFreeElement( m_parentNode );

			AddNodeHelper(node, true, true );

			return node;
		}

		/// <summary>
		/// Adds the node to the collection, sets its level and index and raises the ElementAdded event.
		/// </summary>
		/// <param name="node"></param>
		/// <returns>The index of the added node.</returns>
		internal int InternalAdd( MonoFreeElement node )
		{
			// Order matters: the base add yields the index, then level and cached index are set.
			// Only then is ElementAdded raised, with the node as sender, so handlers see a fully
			// placed node.
			int index = base.InternalAdd( node );

			SetLevelAndVerifyDescendantLevels( node );
			node.InitializeIndex( index );

			if (this.ElementAdded != null)
				this.ElementAdded( node, new EventArgs());

			return index;
		}

		/// <summary>
		/// Inserts the node into the collection at the index position provided in the arguments.
		/// </summary>		
		internal void InternalInsert(int index, MonoFreeElement node)
		{
			// Nodes after the insertion point keep stale cached indexes. The Index property
			// detects that and rescans.
			node.SetParent( this.m_parentNode );
			SetLevelAndVerifyDescendantLevels( node );
			base.InternalInsert(index, node);
			node.InitializeIndex( index );
		}

		internal void InternalRemove( MonoFreeElement node )
		{
			// Only a node whose parent's Nodes is this collection can be removed. A node with no
			// parent also throws here.
			if ( node.ParentNodesCollection != this )
				throw new Exception( "LE_Exception_TreeNodesCollection_CannotRemoveNodeFromOtherCollection" );

			base.InternalRemove( node );

			node.ResetParent( );
		}

		/// <summary>
		/// Creates a new node object and adds it to the collection
		/// </summary>
		/// <returns>The just created (and now added to the collection) node.</returns>
		public MonoFreeElement Add( string key )
		{
			return Add( key, key );
		}

		/// <summary>
		/// Creates a new node object with the given key and text and adds it to the collection
		/// </summary>
		/// <param name="key"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		public MonoFreeElement Add( string key, string text )
		{
			// The key is checked before the node is constructed, so a duplicate key creates no
			// node.
			ValidateKeyDoesNotExist( key );
			MonoFreeElement node = new MonoFreeElement( m_parentNode, key, text );

			AddNodeHelper(node, true, true );

			return node;
		}

		/// <summary>
		/// return the added node's index
		/// </summary>
		/// <param name='node'></param>
		/// <param name='notify'></param>
		/// <param name='internallyCreatedNode'></param>
		/// <returns></returns>
		internal int AddNodeHelper(MonoFreeElement node, bool notify, bool internallyCreatedNode )
		{
			// The parent is set after validation and before the node is stored. Internally
			// created nodes skip the checks because Add(string, string) has already validated the
			// key.
			if ( !internallyCreatedNode )
			{
				if ( node.Key.Length > 0 )
					ValidateKeyDoesNotExist( node.Key );
				else {
					if ( Contains( node ) )
						return IndexOf( node );					
				}
				if ( node.HasNodes )
					ValidateChildKeysDontExist( node.Nodes );
			}

			node.SetParent( this.m_parentNode );

			return InternalAdd( node );
		}

		/// <summary>
		/// Recurses through every descendant, so a key anywhere in an added subtree is checked
		/// against this collection.
		/// </summary>
		internal void ValidateChildKeysDontExist( MonoFreeCollection nodes )
		{
			if ( null != nodes )
			{
				
				foreach ( MonoFreeElement node in nodes )
				{
					this.ValidateKeyDoesNotExist( node.Key );

					if ( node.HasNodes )
						this.ValidateChildKeysDontExist( node.Nodes );
				}
			}
		}

		#endregion //Methods Private

		#region Methods Public

		/// <summary>
		/// Clears the nodes of the collection.
		/// </summary>
		public void Clear()
		{
			// An empty list returns before any handler is detached.
			if ( this.List.Count == 0 )
			{
				return;
			}

			int i;
			for (i = 0; i < Count; i++)
			{
				this[i].SubObjectPropChanged -= SubObjectPropChangeHandler;
			}

			foreach (MonoFreeElement node in this)
			{
				node.Remove();
				node.ResetParent();
			}

			this.InternalClear();
		}

		#endregion //Methods Public

		#region Methods Internal

		internal MonoFreeElement GetNodeWithoutVerification( int index )
		{
			return (MonoFreeElement)this.List[ index ];
		}

		#endregion // Methods Internal
	}

	#region MonoFreeElementEnumerator class

	/// <summary>
	/// MonoFreeCollection's enumerator class.
	/// </summary>
	public class MonoFreeElementEnumerator : DisposableObjectEnumeratorBase
	{

		#region Constructor
		
		internal MonoFreeElementEnumerator(MonoFreeCollection nodes) : base(nodes)
		{
		}

		#endregion // Constructor
    
		#region Properties
    
		/// <summary>
		/// MonoFreeCollection's enumerator. Returns node at the current position.
		/// </summary>
		public MonoFreeElement Current
		{
			get
			{
				return (MonoFreeElement)((System.Collections.IEnumerator)this).Current;
			}
		}
		
		#endregion // Properties
	}

	#endregion // MonoFreeElementEnumerator  
}
