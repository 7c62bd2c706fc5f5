using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Utils;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls {
	/// <summary>
	/// Tree node with a key. It holds a parent link, a child collection created on demand, and
	/// cached index and level values that the owning collection maintains.
	/// </summary>
	public class MonoFreeElement : KeyedSubObjectBase, ICloneable, IComparable, ISelectableItem {
        #region Nested T:MonoTreeNodeTypeConverter

		/// <summary>
		/// TypeConverter for changing an object reference into a different representation to be used in code serialization
		/// </summary>
		public sealed class MonoTreeNodeTypeConverter : System.ComponentModel.TypeConverter
		{
			/// <summary>
			/// Initializes a new <b>MonoTreeNodeTypeConverter</b>
			/// </summary>
			public MonoTreeNodeTypeConverter()
			{
			}

			/// <summary>
			/// Determines source type conversion capabilities
			/// </summary>
			/// <param name="context"></param>
			/// <param name="destinationType">The type to test conversion capabilities to</param>
			/// <returns></returns>
			public override bool CanConvertTo( System.ComponentModel.ITypeDescriptorContext context, Type destinationType )
			{
				if ( destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) )
				{
					return true;
				}
			
				return base.CanConvertTo( context, destinationType );
			}
			

			/// <summary>
			/// Returns the converted data
			/// </summary>
			/// <param name="context"></param>
			/// <param name="culture">Culture info for conversion</param>
			/// <param name="value">The data being converted</param>
			/// <param name="destinationType">The type that the data is being converted to</param>
			/// <returns></returns>
			public override object ConvertTo(
				System.ComponentModel.ITypeDescriptorContext context,
				CultureInfo culture,
				object value,
				Type destinationType
			)
			{
				if ( destinationType == null )
				{
					throw new ArgumentNullException("LE_ArgumentNullException_17");
				}

				if ( destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is MonoFreeElement)
				{
					// Serialization uses the public parameterless constructor. A type without one
					// falls through to the base conversion.
					ConstructorInfo cInfo = value.GetType().GetConstructor( new Type[]{} );
					if ( cInfo != null )
					{	
						return new InstanceDescriptor( cInfo, new object[]{}, false );
					}
				}

				// We still need to handle the conversion through the base implementation...
				return base.ConvertTo( context, culture, value, destinationType );				
			}
		}

		#endregion // MonoTreeNodeTypeConverter
        #region Enums

		/// <summary>
		/// A MonoFreeElement element will be retrieved from the collection.
		/// </summary>
		public enum MonoFreeElementPosition 
		{
			/// <summary>
			/// Retrieve the first MonoFreeElement element in the collection
			/// </summary>
			First					= 0x0000,
			/// <summary>
			/// Retrieve the last MonoFreeElement element in the collection
			/// </summary>
			Last					= 0x0001,
			/// <summary>
			/// Retrieve the next MonoFreeElement element in the collection
			/// </summary>
			Next					= 0x0002,
			/// <summary>
			/// Retrieve the previous MonoFreeElement element in the collection
			/// </summary>
			Previous				= 0x0003,
		}

		#endregion // Enums

		#region Member Variables

		private MonoFreeElement m_parent;
		private MonoFreeCollection m_nodes;

		private const string DefaultText = "Node";

		private int m_index;
		private bool m_selected;
		private bool m_expanded;

		private int m_level;

		private MonoFreeOverride m_overrideObj;

		// Used by the MonoFreeElements collection for better performance.
		// 
		private int visibleIndex = -1;

		#region MFEStuff

		private bool m_enabled = true;
		private string m_text = string.Empty;
		private bool m_visible = true;
		private Color m_foreColor = Color.Black;

		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether to make the node visible.
		/// </summary>
		public bool Visible 
		{
			get 
			{
				return this.m_visible;
			}
			set 
			{
				this.m_visible = value;
			}
		}

		#endregion //Member Variables

		#region Constructor

        public MonoFreeElement()
        {
            
        }

		public MonoFreeElement( string key ) : base( key )
		{
			// A null key leaves the text empty. The internal constructor uses DefaultText instead.
			if ( null != key )
				this.m_text = key;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="key"></param>
		/// <param name="text"></param>
		public MonoFreeElement( string key, string text ) : base( key ) 
		{ 
			// A null text leaves the text as the empty string, not "Node".
			if ( null != text )
				this.m_text = text;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		internal MonoFreeElement( MonoFreeElement parent ) : this( parent, null, null ) { }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="key"></param>
		/// <param name="text"></param>
		internal MonoFreeElement( MonoFreeElement parent, string key, string text ) : base( key )
		{						
			// Use the default name when no text is given.
			//
			m_text = text ?? DefaultText;
			// The parent is stored through SetParent. Level and index stay unset until a
			// collection adds the node.
			this.InternalSetOwningControl( parent );
		}

		#endregion // Constructor

		#region Properties

		#region Properties Public

		/// <summary>
		/// Gets or sets the override object of this MonoFreeElement.
		/// </summary>
		public MonoFreeOverride Override
		{
			get
			{
				// Reading Override always creates an override object if none exists. It is
				// subscribed so its changes reach this node's SubObjectPropChangeHandler.
				if ( this.m_overrideObj == null )
				{
					this.m_overrideObj = new MonoFreeOverride( );
					this.m_overrideObj.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.m_overrideObj;
			}
			set
			{
				// Assigning the same object does nothing and raises no notification. The old
				// override is unhooked before replacement, so it stops raising through this node.
				// After null is assigned, the next read creates a fresh override.
				if ( value != this.m_overrideObj )
				{
					if ( this.m_overrideObj != null )
						this.m_overrideObj.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

					this.m_overrideObj = value;

					if ( this.m_overrideObj != null )
						this.m_overrideObj.SubObjectPropChanged += this.SubObjectPropChangeHandler;

					this.NotifyPropChange( MonoFreeElementPropertyIds.MonoFreeOverride, null );
				}
			}
		}

		/// <summary>
		/// Gets or sets the fore color of this MonoFreeElement.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return m_foreColor;
			}
			set
			{
				m_foreColor = value;
			}
		}

		/// <summary>
		/// Returns the parent TreeNode.
		/// </summary>
		public MonoFreeElement Parent
		{
			get 
			{
				return this.m_parent;
			}
		}

		/// <summary>
		/// Returns a string representing the full path of the node in the tree.
		/// </summary>
		public string FullPath
		{
			get 
			{
				return this.GetFullPathName();
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed for this MonoFreeElement.
		/// </summary>
		public string Text
		{
			get 
			{
				return m_text;
			}

			set 
			{
				
				if ( value != m_text)
				{
					m_text = value;
					
				}
			}
		}

		/// <summary>
		/// Returns or sets whether this MonoFreeElement object is enabled or disabled.
		/// </summary>
		public bool Enabled 
		{
			get 
			{
				    return m_enabled;
     
			}

			set {
                m_enabled = value;
				   }
		}

		public bool Expanded
		{
		    get
		    {
		        return m_expanded;
		    }
            set
            {
                m_expanded = value;
            }
		}

		/// <summary>
		/// Returns the node collection that this node belongs to. 
		/// </summary>
		public MonoFreeCollection ParentNodesCollection
		{
			get
			{				
				// A parentless node has no containing collection here, even when it sits in a root
				// collection. Reading m_parent.Nodes creates the parent's child collection if it
				// is missing.
				return null == m_parent ? null : m_parent.Nodes;
			}
		}

		/// <summary>
		/// Determines whether the MonoFreeElement is checked.
		/// </summary>		
		public CheckState CheckedState
		{
            get;
            set;
			
		}

		/// <summary>
		/// Gets or sets the key associated with the MonoFreeElement 
		/// </summary>
		public override string Key 
		{
			get
			{
				return base.Key;
			}
			set 
			{
				// Assigning the current key does not reach the base setter.
				if ( !Key.Equals( value ) )
					base.Key = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a data key associated with the MonoFreeElement.
		/// </summary>
		public object DataKey
		{
            get;
            set;
			
		}

		/// <summary>
		/// Determines the position of this MonoFreeElement within the collection of nodes that 
		/// it belongs to.
		/// </summary>
		public int Index
		{
			get
			{
				// Get the containing collection
				MonoFreeCollection containingNodes = this.ParentNodesCollection;

				// A node without a parent always reports 0.
				if ( null == containingNodes )
					return 0;

				// The cached index is trusted only when it is in range and the slot holds this
				// node; otherwise it is rescanned and recached. Example: a node cached at 2 moves
				// to slot 1 after the sibling at 0 is removed. Slot 2 no longer holds it, so
				// IndexOf returns 1.
				if (this.m_index  < 0 || 
				    this.m_index    >= containingNodes.Count || 
					this != containingNodes.GetNodeWithoutVerification( this.m_index ) )
					this.m_index = containingNodes.IndexOf(this);

				return this.m_index;
			}
		}

		/// <summary>
		/// Gets the collection of MonoFreeElement objects that are assigned to the current treenode. 
		/// </summary>
		public MonoFreeCollection Nodes
		{
			get 
			{
				// Reading Nodes always allocates a collection, with capacity 10. Code that must
				// not allocate uses HasNodesWithoutVerification.
				return this.m_nodes ?? ( this.m_nodes = new MonoFreeCollection( 10 ) );
			}
		}

		/// <summary>
		/// Returns the previous visible TreeNode in the TreeView.
		/// </summary>
		public MonoFreeElement PrevVisibleNode
		{
			get
			{				
				return this.GetPrevVisibleNode( true );				
			}
		}

		public bool HasNodes
		{
			get 
			{ 
				// Unlike Nodes, this never creates the collection.
				return m_nodes != null && m_nodes.Count > 0;	
			}
		}

		#endregion //Properties Public

		#region Properties Internal

		internal int VisibleIndex
		{
			get 
			{
				return this.visibleIndex;
			}
			set 
			{
				this.visibleIndex = value;
			}
		}

		/// <summary>
		/// Property: Determines the indentation level of the MonoFreeElement in the TreeView.
		/// </summary>
		public int Level
		{
			get 
			{
				return this.m_level;
			}
		}

		/// <summary>
		/// Returns true if the MonoFreeElement can be selected at runtime through the UI.
		/// </summary>
		public virtual bool IsSelectable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns true if the MonoFreeElement can be dragged.
		/// </summary>
		public virtual bool IsDraggable
		{
			get
			{
				// by default nodes are draggable. Derived classes can override this to false as necessary
				return true;
			}
		}

		/// <summary>
		/// Returns or sets whether this MonoFreeElement object is selected. 
		/// </summary>
		public virtual bool Selected
		{
			set 
			{
				this.m_selected = value;
				
			}
			get {return this.m_selected; }
		}

		/// <summary>
		/// Determines if the nodes collection property has been initialized - without creating a new collection object
		/// </summary>
		internal bool HasNodesWithoutVerification 
		{
			get
			{ 
				// Tests the list directly, so nothing is created and Count is not consulted.
				return HasNodesCollectionBeenCreated && m_nodes.ListCount > 0;	
			}
		}

		internal bool HasNodesCollectionBeenCreated
		{
			get
			{ 
				return  null != m_nodes;	
			}
		}

		#endregion //Properties Internal

		#endregion //Properties

		#region Methods

		#region Methods Public

		#region Expand()

		/// <summary>
		/// Expands the Treenode.
		/// </summary>
		internal void Expand()
		{

			this.m_expanded = true;
		}

		#endregion // Expand

		#region Collapse()

		/// <summary>
		/// Collapses the node.
		/// </summary>
		internal void Collapse()
		{

			this.m_expanded = false;
		}

		#endregion // Collapse

		#region Remove()

		/// <summary>
		/// Removes MonoFreeElement from its collection.
		/// </summary>
		public void Remove()
		{
			// Selection is cleared before the node leaves its collection.
			if( m_selected )
			{
				Selected = false;
			}

			this.InternalRemove();
		}

		#endregion // Remove

		#endregion // Methods Public

        #region Methods Internal

        #region InternalRemove()

        // A separate internal remove function so we can differentiate
		// between a public Remove and an internal Remove
		internal void InternalRemove()
		{
			// A node without a parent is left where it is.
			if( m_parent != null )
				m_parent.Nodes.Remove( this );
		}

		#endregion // InternalRemove

		#region GetFullPathName()

		internal string GetFullPathName()
		{
			string fullName ="";
			// Ancestors are joined root first with a backslash after each. Ancestor texts go
			// through HtmlRemoval.StripTagsRegex, but this node's own text is appended unchanged.
			// Example: root "A", child "B", grandchild "C" gives "A\B\C" for the grandchild.
			for( MonoFreeElement curNode = m_parent; curNode != null; curNode = curNode.Parent )
			{
				fullName = HtmlRemoval.StripTagsRegex( curNode.Text ) + "\\" + fullName;
			}
			fullName += Text;

			return fullName;
		}

		#endregion // GetFullPathName

		#region InternalSetOwningControl()

		internal void InternalSetOwningControl( MonoFreeElement parentNode )
		{


			this.SetParent( parentNode );
        }

		#endregion // InternalSetOwningControl

		#region InitializeIndex()
		// Allows manipulating the index. This is necessary
		// to optimize performance while adding multiple nodes.
		//
		internal void InitializeIndex( int index )
		{
			// Only a hint; Index rechecks it against the collection before use.
			this.m_index = index;
		}

		#endregion // InitializeIndex

		#region OnDispose()

		/// <summary>
		/// Overridden. Performs uninitialization on the tree node object before it is disposed of.
		/// </summary>
		protected override void OnDispose()
		{
			if ( null != this.m_nodes )
			{
				// The children collection is disposed with the node and dropped, so a later read
				// of Nodes creates a new empty one.
				this.m_nodes.Dispose( );
				this.m_nodes = null;			
			}
        }

		#endregion // OnDispose

		#region GetPrevVisibleNode

		internal MonoFreeElement GetPrevVisibleNode( bool disregardEnabledStatus )
		{
			return null;
		}
		#endregion //GetPrevVisibleNode

		#region SetLevel

		/// <summary>
		/// Sets the level property.
		/// </summary>
		internal void SetLevel( int lvl ) 
		{
			System.Diagnostics.Debug.Assert( lvl >= 0, "Can't have a negative value for a node's level." );
			this.m_level = lvl;
		}
		#endregion // SetLevel

		#region GetNodesWithoutVerification
		internal MonoFreeCollection GetNodesWithoutVerification()
		{
			if ( !this.HasNodesWithoutVerification )
				return null;

			return m_nodes;
		}

		#endregion // GetNodesWithoutVerification

		#endregion // Methods Internal

		#region Methods Private
		#region IComparable implementation

		int IComparable.CompareTo(object obj) 
		{
			// Case-sensitive comparison of Text in the current culture. A non-element argument
			// throws InvalidCastException, and null throws NullReferenceException.
			return String.Compare(Text, ((MonoFreeElement) obj).Text, false, System.Globalization.CultureInfo.CurrentCulture);
		}

		#endregion

		#region ICloneable

		/// <summary>
		/// Clones the node.
		/// </summary>
		/// <returns></returns>
		public virtual object Clone( ) 
		{
			// Parent, children, index, selection, expansion, visibility, fore color and override
			// are not copied. The clone starts detached.
			MonoFreeElement clonedNode = new MonoFreeElement( );
			clonedNode.InitializeFrom( this );
			return clonedNode;
		}

		/// <summary>
		/// Initializes the node from another node.
		/// </summary>
		/// <param name="source"></param>
		protected internal virtual void InitializeFrom( MonoFreeElement source )
		{
			this.CheckedState = source.CheckedState;
			this.Enabled = source.Enabled;
			this.Key = source.Key;
			this.Tag = source.Tag;
			this.DataKey = source.DataKey;
			this.Text = source.Text;
			// Level is copied without SetLevel. Adding the clone to a collection recomputes it.
			this.m_level = source.Level;
		}

		#endregion // ICloneable

		#region ResetParent()

		internal void ResetParent( )
		{
			
			SetParent( null );
		}

		#endregion // ResetParent

		internal void SetParent( MonoFreeElement node ) 
		{		
			
			this.m_parent = node;
		}

		#region GetSibling

		/// <summary>
		/// Returns the sibling node in the specified position.
		/// </summary>
		/// <param name="elementPosition">The MonoFreeElement element to return with respect to the current element.</param>
		/// <returns>The TreeNode in the enum specified position.</returns>
		public MonoFreeElement GetSibling( MonoFreeElementPosition elementPosition )
		{
			//  If no siblings exist there isn't any node to find
			//  so just return null.
			if ( !HasSibling( elementPosition ) )
				return null;

			// HasSibling has already checked the position, so the indexes below are in range.
			MonoFreeCollection neighboringNodes;
			if ( null != m_parent )
				neighboringNodes = m_parent.Nodes;
			else				
				return null;

			if ( elementPosition == MonoFreeElementPosition.Next )
				// If the next sibling is requested retrieve the sibling after
				// the current node. It will be in the parents child nodes.
				return neighboringNodes[ Index + 1 ];
			else if ( elementPosition == MonoFreeElementPosition.Previous )
				// If the previous sibling is requested retrieve the sibling before
				// the current node. It will be in the parents child nodes.
				return neighboringNodes[ Index - 1 ];
			else if ( elementPosition == MonoFreeElementPosition.First )
				return neighboringNodes[ 0 ];
			else if ( elementPosition == MonoFreeElementPosition.Last )
				return neighboringNodes[ neighboringNodes.Count - 1 ];

			return null;
		}

		#endregion // GetSibling
		#region HasSibling

		/// <summary>
		/// Returns true if a sibling node exists.
		/// </summary>
		/// <param name="elementPosition">The sibling node to determine existance for.</param>
		/// <returns>True if the specified node exists.</returns>
		public bool HasSibling( MonoFreeElementPosition elementPosition )
		{
			// Example with three siblings and this node at index 0: Next and Last are true, while
			// Previous and First are false. First and Last are true only when this node is not
			// already at that end.
			if ( Index < 0 )
				return false;

			MonoFreeCollection neighboringNodes;
			// Top-level nodes never have siblings.
			if ( null != m_parent )
				neighboringNodes = m_parent.Nodes;
			else
				return false;

			if ( elementPosition == MonoFreeElementPosition.Next && Index + 1 < neighboringNodes.Count )
				return true;
			else if ( elementPosition == MonoFreeElementPosition.Previous && Index - 1 >= 0 )
				return true;
			else if ( elementPosition == MonoFreeElementPosition.First && this != neighboringNodes[ 0 ] )
				return true;
			else if ( elementPosition == MonoFreeElementPosition.Last && this != neighboringNodes[ neighboringNodes.Count - 1 ] )
				return true;

			return false;
		}

		#endregion // HasSibling
        #endregion // Methods Private
		#endregion // Methods

		#region Override class

		/// <summary>
		/// Overrides class.
		/// </summary>
		public class MonoFreeOverride : SubObjectBase
		{
			/// <summary>
			/// Values are indexes into AppearanceHolders and AppearancePropIds. Order must match
			/// that array, and LastOverrideAppearanceIndex must equal the highest value. Example:
			/// Node = 3 selects NodeAppearance.
			/// </summary>
			internal enum OverrideAppearanceIndex
			{
				ActiveNode = 0,
				ExpandedNode = 1,
				HotTrackingNode = 2,
				Node = 3,
				SelectedNode = 4,
				LabelEdit = 5,
			}

			private MonoAppearanceHolder[] m_appearanceHolders = null;
			private const int LastOverrideAppearanceIndex = 5;

			private static readonly MonoFreeElementPropertyIds[] AppearancePropIds = new MonoFreeElementPropertyIds[] {
				MonoFreeElementPropertyIds.ActiveNodeAppearance,
				MonoFreeElementPropertyIds.ExpandedNodeAppearance,
				MonoFreeElementPropertyIds.HotTrackingNodeAppearance,
				MonoFreeElementPropertyIds.NodeAppearance,
				MonoFreeElementPropertyIds.SelectedNodeAppearance,
				MonoFreeElementPropertyIds.LabelEditAppearance
				};

			private MonoAppearanceHolder[] AppearanceHolders
			{
				get
				{
					// Allocated on first use with one slot per index, six in all.
					return this.m_appearanceHolders ?? ( this.m_appearanceHolders = new MonoAppearanceHolder[ LastOverrideAppearanceIndex + 1 ] );
				}
			}

			/// <summary>
			/// Initializes a new <b>Override</b> instance.
			/// </summary>
			public MonoFreeOverride( )
			{
				this.Reset( );
			}

			#region ImageSize

			/// <summary>
			/// Gets or sets the size of the images in the treenodes. Setting this property to Size( -1, -1 ) will revert back
			/// to the default image size.
			/// </summary>
			/// <remarks>
			/// <para class="body">
			/// <b>ImageSize</b> property specifies the size of the images displayed in the tree node. By default it is set to
			/// Size( -1, -1 ) which means the images will be displayed in their original size.
			/// </para>
			/// </remarks>
			public Size ImageSize 
			{
				get
				{
					return imageSize;
				}
				set
				{
					if ( imageSize != value )
					{
						imageSize = value;
						this.NotifyPropChange( MonoFreeElementPropertyIds.ImageSize, null );
					}

				}
			}
			/// <summary>
			/// Size(-1, -1) means images keep their original size.
			/// </summary>
			Size imageSize = new Size( -1, -1 );

			#endregion // ImageSize

			#region NodeAppearance

			/// <summary>
			/// Provides access to the appearance for the tree node.
			/// </summary>
			public MonoAppearanceBase NodeAppearance
			{
				get
				{
					return this.GetAppearance( OverrideAppearanceIndex.Node );
				}
				set
				{
					this.SetAppearance( OverrideAppearanceIndex.Node, value );
				}
			}

			#endregion // NodeAppearance

			#region ExpandedNodeAppearance

			/// <summary>
			/// Provides access to the appearance for the expanded tree node.
			/// </summary>
			public MonoAppearanceBase ExpandedNodeAppearance
			{
				get
				{
					return this.GetAppearance( OverrideAppearanceIndex.ExpandedNode );
				}
				set
				{
					this.SetAppearance( OverrideAppearanceIndex.ExpandedNode, value );
				}
			}

			#endregion // ExpandedNodeAppearance

			#region Reset

			/// <summary>
			/// Resets all the nullable properties to their default values.
			/// </summary>
			public void Reset( )
			{
				return;
			}

			#endregion // Reset

			#region Utilities for getting the appearance at the corresponding index

			internal MonoAppearanceBase GetAppearance( OverrideAppearanceIndex index )
			{
				// The holder is created on demand and subscribed, so reading an appearance
				// allocates it.
				if ( null == this.AppearanceHolders[ ( int ) index ] )
				{
					this.AppearanceHolders[ ( int ) index ] = new MonoAppearanceHolder( );
					this.m_appearanceHolders[ ( int ) index ].SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.AppearanceHolders[ ( int ) index ].Appearance;
			}

			private void SetAppearance( OverrideAppearanceIndex index, MonoAppearanceBase appearance )
			{
				// Notifies when the slot is empty, when the holder has no appearance, or when the
				// appearance differs. Setting the same appearance again does nothing.
				if ( null == this.AppearanceHolders[ ( int ) index ] 
					|| !this.AppearanceHolders[ ( int ) index ].HasAppearance
					|| appearance != this.AppearanceHolders[ ( int ) index ].Appearance )
				{
					if ( null == this.AppearanceHolders[ ( int ) index ] )
					{
						this.AppearanceHolders[ ( int ) index ] = new MonoAppearanceHolder( );
						this.m_appearanceHolders[ ( int ) index ].SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					this.AppearanceHolders[ ( int ) index ].Appearance = appearance;

					this.NotifyPropChange( AppearancePropIds[ ( int ) index ], null );
				}
			}
			#endregion // Utilities for getting the appearance at the corresponding index
		}

		#endregion // Override class

        #region ISelectableItem Members

        bool ISelectableItem.IsTabStop
        {
            get { return true; }
        }

        #endregion

        #region ISelectableItem Members

        bool ISelectableItem.IsSelected
        {
            get
            {
                return this.Selected;
            }
        }
        ISelectableItem ISelectableItem.AlternateSelectableItem { get { return null; } }

        #endregion
	}

}
