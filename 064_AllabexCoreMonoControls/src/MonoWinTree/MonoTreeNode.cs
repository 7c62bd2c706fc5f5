using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Globalization;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;


namespace Allabex.Core.MonoControls.MonoWinTree
{
	/// <summary>
	/// Represents a node in a MonoTree.
	/// </summary>
	public class MonoTreeNode: KeyedSubObjectBase, ICloneable, IComparable, ISelectableItem
	{
		#region Private Members

		// SelectionObject related members

		MonoTreeNode m_parent = null;
		MonoTreeNodesCollection m_nodes;
		MonoTree m_owningControl;
		const string DefaultText = "Node";
		int m_index;
		bool m_selected = false;

		bool m_expanded;

		/// <summary>
		/// Stays -1 until a visible index is assigned.
		/// </summary>
		int visibleIndex = -1;
		int m_level = 0;
		/// <summary>
		/// Row of this node in the control's TreeStore. It is assigned when the node is added to a
		/// collection of a control and is used by Expanded and by removal.
		/// </summary>
		Gtk.TreeIter iter;

		string m_text = string.Empty;
		NodeStyle nodeStyle;

		bool m_enabled = true;
		CheckState m_checkState;
		object dataKey = null;

		// (Hide/Show)Rows members
		bool m_visible = true;
		#endregion Private Members

		#region Constructor
		/// <summary>
		/// Initializes a new instance of MonoTreeNode class.
		/// </summary>
		public MonoTreeNode()
		{
		}

		#endregion Constructor

		bool ISelectableItem.IsTabStop { get { return true; } }
		bool ISelectableItem.IsSelected { get { return Selected; } }
		ISelectableItem ISelectableItem.AlternateSelectableItem { get { return null; } }

		internal Gtk.TreeIter Iter { get => iter; set => iter = value; }

		#region properties

		private Override m_overrideObj = null;

		/// <summary>
		/// Gets or sets the Override that applies specific properties to children of the element.
		/// </summary>
		public Override Override
		{
			get
			{
				// Created on first read and hooked to SubObjectPropChangeHandler. The setter
				// unhooks the old object before hooking the new one, so a replaced Override stops
				// reporting to this node.
				if (m_overrideObj == null)
				{
					m_overrideObj = new Override(m_owningControl);
					m_overrideObj.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				return m_overrideObj;
			}
			set
			{
				if (value != m_overrideObj)
				{
					if (m_overrideObj != null)
						m_overrideObj.SubObjectPropChanged -= SubObjectPropChangeHandler;
					m_overrideObj = value;
					if (m_overrideObj != null)
						m_overrideObj.SubObjectPropChanged += SubObjectPropChangeHandler;
					NotifyPropChange(PropertyIds.Override, null);
				}
			}
		}

		private Color m_foreColor = Color.Black;

		/// <summary> 
		/// Returns/sets the foreground color value of the element. Exposed on subtypes of TreeNode and is not serialized. 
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

		#endregion properties

		/// <summary>
		/// Returns/sets whether this tree element is visible in the tree.
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				// An unchanged value does nothing. With a Control, the filter model is rerun so
				// the row shows or hides.
				if (value != m_visible)
				{
					m_visible = value;
					if (Control != null)
						Control.TreeModelFilter.Refilter();
				}
			}
		}
		/// <summary>
		/// Initializes a new instance of MonoTreeNode class with the specified key.
		/// </summary>
		/// <param name="key">Key of the MonoTreeNode.</param>
		public MonoTreeNode(string key) : base(key)
		{
			// A keyed node shows its key as text. A null key leaves the text empty.
			if (key != null)
				m_text = key;
		}

		/// <summary>
		/// Initializes a new instance of MonoTreeNode class with the specified key and text.
		/// </summary>
		/// <param name="key">Key of the MonoTreeNode.</param>
		/// <param name="text">Text of the MonoTreeNode.</param>
		public MonoTreeNode(string key, string text) : base(key)
		{
			if (text != null)
				m_text = text;
		}

		/// <summary>
		/// Initializes a new instance of MonoTreeNode class with the owning control and parent node.
		/// </summary>
		/// <param name="owningControl">Control to which the node belongs</param>
		/// <param name="parent">The parent node of the node</param>
		internal MonoTreeNode(MonoTree owningControl, MonoTreeNode parent) : this(owningControl, parent, null, null)
        {
			
        }

		/// <summary>
		/// Initializes a new instance of MonoTreeNode class with the owning control, parent node, key and text.
		/// </summary>
		/// <param name="owningControl">Control to which the node belongs</param>
		/// <param name="parent">The parent node of the node</param>
		/// <param name="key">Key of the node</param>
		/// <param name="text">Text of the node</param>
		internal MonoTreeNode(MonoTree owningControl, MonoTreeNode parent, string key, string text) : base(key)
		{
			// Nodes created by the collection get the text "Node" when none is given.
			m_text = text != null ? text : DefaultText;
			InternalSetOwningControl(owningControl, parent);
		}

		#region Public Properties
		/// <summary>
		/// Returns a reference to the parent tree node, if any.
		/// </summary>
		public MonoTreeNode Parent { get { return m_parent; } }

		/// <summary>
		/// Returns the full delimited path to the node starting with the top level node.
		/// </summary>
		public string FullPath
		{
			get
			{
				return GetFullPathName();
			}
		}

		/// <summary>
		/// Returns the MonoTree instance in which the tree node resides.
		/// </summary>
		public MonoTree Control
		{
			get
			{
				return m_owningControl;
			}
		}

		/// <summary>
		/// Returns/sets the text values for the tree node.
		/// </summary>
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				if (value != m_text)
					m_text = value;
			}
		}

		/// <summary>
		/// Returns/sets the style of the node.
		/// </summary>
		public NodeStyle NodeStyle
		{
			get => nodeStyle; set => nodeStyle = value;
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the node is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				m_enabled = value;
			}
		}

		/// <summary>
		/// Returns/sets whether this node is expanded to show the sub-levels of nodes.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return m_expanded;
			}
			set
			{
				// The flag is stored even without a Control. ExpandRow with false opens only this
				// row, not its descendants. The view shows the filter model, so the path is the filter's.
				m_expanded = value;
				if (Control != null)
				{
					var path = Control.TreeModelFilter.ConvertChildPathToPath(Control.TreeStore.GetPath(Iter));
					if (value)
						Control.TreeView.ExpandRow(path, false);
					else
						Control.TreeView.CollapseRow(path);
				}
			}
		}
		/// <summary>
		/// Returns the collection of tree nodes at the current level of the tree.
		/// </summary>
		public MonoTreeNodesCollection ParentNodesCollection
		{
			get
			{
				// A child uses its parent's collection and a root node uses the control's. A node
				// with neither gets null.
				if (m_parent != null)
					return m_parent.Nodes;
				else if (m_owningControl != null)
					return m_owningControl.Nodes;
				else return null;
			}
		}
		/// <summary>
		/// Returns/Sets whether the node is checked.
		/// </summary>
		public CheckState CheckedState
		{
			get
			{
				return m_checkState;
			}
			set
			{
				// BeforeCheck handlers may cancel the change or replace NewValue. Unless the
				// change is cancelled, AfterCheck fires even when a handler set NewValue back to
				// the current state. A node without a Control stores the value and raises no
				// events.
				if (m_checkState != value)
				{
					BeforeCheckEventArgs args = new BeforeCheckEventArgs(this);
					args.NewValue = value;
					if (m_owningControl != null)
						m_owningControl.FireEvent(TreeEventIds.BeforeCheck, args);
					if (args.Cancel)
						return;

					if (m_checkState != args.NewValue)
					{
						m_checkState = args.NewValue;
					}
					if (m_owningControl != null)
					{						
						NodeEventArgs e = new NodeEventArgs(this);
						m_owningControl.FireEvent(TreeEventIds.AfterCheck, e);
					}
				}
			}
		}
		/// <summary>
		/// Gets/Sets a string for the key of this instance.
		/// </summary>
		public override string Key
		{
			get
			{
				return base.Key;
			}
			set
			{
				// The new key is validated before the old one is unregistered, so a duplicate is
				// rejected while the node is still listed under its old key. After that the key
				// changes and is registered again.
				if (!Key.Equals(value))
				{
					if (m_owningControl != null)
					{
						m_owningControl.ValidateKeyDoesNotExist(value);
						m_owningControl.RemoveNodeKey(this, false);
					}
					base.Key = value;
					if (m_owningControl != null)
						m_owningControl.AddNodeKey(this, false);
				}
			}
		}
		/// <summary>
		/// Returns/sets an object from the database associated with this item.
		/// </summary>
		public object DataKey
		{
			get => dataKey; set => dataKey = value;
		}

		/// <summary>
		/// Returns the relative position of the node in the TreeNodesCollection.
		/// </summary>
		public int Index
		{
            // m_index is a cached position. It is trusted only while it is in range and still
            // points at this node; otherwise it is looked up again with IndexOf. A node with no
            // parent collection reports 0.
            get
            {
                MonoTreeNodesCollection parentNodesCollection = ParentNodesCollection;
                if (parentNodesCollection == null)
                    return 0;
                else
                {
                    // Verify that the m_index of the node is correct
                    if (m_index < 0 || m_index >= parentNodesCollection.Count ||
                        this != parentNodesCollection.GetNodeWithoutVerification(m_index))
                        m_index = parentNodesCollection.IndexOf(this);

                    return m_index;
                }
            }
		}

		/// <summary>
		/// Returns the collection of child tree nodes.
		/// </summary>
		public MonoTreeNodesCollection Nodes
		{
			get
			{
				// Created on first access, so reading Nodes on a leaf allocates an empty
				// collection. If the parent now belongs to another control, this node and its
				// subtree are moved to that control.
				if (m_nodes == null)
				{
					m_nodes = new MonoTreeNodesCollection(m_owningControl, this);
				}
				if (m_parent != null && m_owningControl != m_parent.Control)
					InternalSetOwningControl(m_parent.Control, m_parent);
				return m_nodes;
			}
		}
		
		/// <summary>
		/// Returns the previously visible node taking the expansion state of ancestors nodes into account.
		/// </summary>
		public MonoTreeNode PrevVisibleNode
		{
			get
			{
				return GetPrevVisibleNode(true);
			}
		}
		internal int VisibleIndex
		{
			set
			{
				visibleIndex = value;
			}
			get
			{
				return visibleIndex;
			}
		}
		/// <summary>
		/// Returns whether child nodes are present on the tree node, visible or not.
		/// </summary>
		public bool HasNodes
		{
			get
			{	
				// Does not create the child collection, unlike Nodes.
				return m_nodes != null && m_nodes.Count > 0;
			}
		}
		/// <summary>
		/// Returns the level of the node in the tree hierarchy, where for example the top level nodes have a level=0.
		/// </summary>
		public int Level
		{
			get
			{
				return m_level;
			}
		}

		/// <summary>
		/// Returns whether the tree node is selectable.
		/// </summary>
		public virtual bool IsSelectable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns whether the tree node is draggable.
		/// </summary>
		public virtual bool IsDraggable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns/sets whether the node is selected.
		/// </summary>
		public virtual bool Selected
		{
			get
			{
				return m_selected;
			}	
			set
			{
				// Ignored on a node with no owning control.
				if (m_selected != value)
				{
					if (m_owningControl != null)
					{
						m_selected = value;
					}
				}
			}
		}
		#endregion Properties

		#region protected and internal members

		#region properties

		internal bool HasNodesWithoutVerification { get { return HasNodesCollectionBeenCreated && m_nodes.ListCount > 0; } }
		internal bool HasNodesCollectionBeenCreated { get { return m_nodes != null; } }

		#endregion properties

		#region methods

		/// <summary>
		/// Expand and Collapse change only the flag. Unlike the Expanded setter, they do not touch
		/// the TreeView.
		/// </summary>
		internal void Expand()
		{
			m_expanded = true;
		}

		internal void Collapse()
		{
			m_expanded = false;
		}

		/// <summary>
		/// Removes the element from the parent collection
		/// </summary>
		public void Remove()
		{
			// Selection is cleared through the setter before the node leaves its collection.
			if (m_selected)
			{
				Selected = false;
			}
			InternalRemove();
		}

		internal void InternalRemove()
		{
			if (m_parent != null)
				m_parent.Nodes.Remove(this);
			else if (m_owningControl != null)
				m_owningControl.Nodes.Remove(this);
		}

		#endregion methods
		#region events

		/// <summary>
		/// Upon being added to the collection, create the tree store iterator  
		/// for the TreeNode and all its children, and make sure all children are
		/// populated to the collection.
		/// </summary>
		/// <param name="primaryCollection"></param>
		protected override void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			// Runs after the base has added the node. A node without a Control gets no store row.
			// The row is appended under Parent.Iter, so the parent's row must already exist. The
			// key is registered, and then the existing children get rows, each parent before its
			// children.
			base.OnAddedToCollection(primaryCollection);
			if (Control == null)
				return;
			Iter = Parent == null ?
				Control.TreeStore.AppendValues(this) 
				: Control.TreeStore.AppendValues(Parent.Iter, this);
			Control.AddNodeKey(this, true);
			if( Nodes.Count > 0 )
			{
				InternalAddToStore(Iter, Nodes);
			}
			ExpandStored();
		}

		/// <summary>
		/// GTK opens no row without children, nor one under a closed row, and the view shows the filter
		/// model: a node added already expanded opens once its subtree has rows, parents first, through
		/// Expanded's filter path. Without a model (between BeginBuild and EndBuild) nothing opens.
		/// </summary>
		internal void ExpandStored()
		{
			if (!m_expanded || Control.TreeView.Model == null)
				return;
			Expanded = true;
			foreach (MonoTreeNode child in Nodes)
				child.ExpandStored();
		}

		/// <summary>
		/// Recursive and depth-first. Each row is appended under its parent's iterator, so parents
		/// get rows before children.
		/// </summary>
		void InternalAddToStore(Gtk.TreeIter iter, MonoTreeNodesCollection nodes)
		{
			MonoTreeNode child;
			for(NodeEnumerator e = nodes.GetEnumerator(); e.MoveNext();)
			{
				child = e.Current;
				child.Iter = Control.TreeStore.AppendValues(iter, child);
				if (child.Nodes.Count > 0)
					InternalAddToStore(child.Iter, child.Nodes);
			}
		}

		/// <summary>
		/// Tear down the TreeNode at this level and all children
		/// </summary>
		/// <param name="primaryCollection"></param>
		protected override void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			// Descendant rows are removed first, then this node's own row and key. Without a
			// Control the store is not touched.
			base.OnRemovedFromCollection(primaryCollection);
			if (Control == null)
				return;
			if(Nodes.Count > 0)
			{
				InternalRemoveFromStore(Nodes);
			}
			// Iter is a property and TreeStore.Remove takes the iterator by ref, so a local copy
			// is passed. The node's stored Iter is left unchanged.
			var iter = Iter;
            Control.TreeStore.Remove(ref iter);
            Control.RemoveNodeKey(this, true);
		}

		/// <summary>
		/// Post-order: a child's descendants are removed before the child's own row.
		/// </summary>
		void InternalRemoveFromStore(MonoTreeNodesCollection nodes)
		{
			MonoTreeNode child;
			for(NodeEnumerator e = nodes.GetEnumerator(); e.MoveNext();)
			{
				child = e.Current;
				if (child.Nodes.Count > 0)
					InternalRemoveFromStore(child.Nodes);
				var iter = child.Iter;
				Control.TreeStore.Remove(ref iter);
			}
		}

		#endregion events
		#region helper methods

		/// <summary>
		/// Walks up from the parent and prepends each ancestor's text after
		/// HtmlRemoval.StripTagsRegex. The node's own Text is appended as is. With ancestors "A"
		/// and "B", Text "C" and separator "/", the result is "A/B/C". A node without a control
		/// uses a backslash.
		/// </summary>
		internal string GetFullPathName()
		{
			string pathName = "";
			for (MonoTreeNode parent = m_parent; parent != null; parent = parent.Parent)
			{
				if (m_owningControl != null)
					pathName = HtmlRemoval.StripTagsRegex(parent.Text) + m_owningControl.PathSeparator + pathName;
				else
					pathName = HtmlRemoval.StripTagsRegex(parent.Text) + @"\" + pathName;
			}
			pathName = pathName + Text;
			return pathName;
		}

		/// <summary>
		/// PrimaryCollection is the control's root Nodes collection for nodes at every depth.
		/// Existing children are moved to the control recursively. With a null control only the
		/// control and parent fields change.
		/// </summary>
		internal void InternalSetOwningControl(MonoTree control, MonoTreeNode parentNode)
		{
			m_owningControl = control;
			SetParent(parentNode);
			if (m_owningControl != null)
			{
				PrimaryCollection = m_owningControl.Nodes;
				if (m_nodes != null)
				{
					m_nodes.InternalSetOwningControl(control, this);
				}
			}
		}

		internal void InitializeIndex(int index)
		{
			m_index = index;
		}

		/// <summary>
		/// Used to dispose off any objects that the KeyedSubObjectBase contains. This is overridden by other objects
		/// which contain references.
		/// </summary>
		protected override void OnDispose()
		{
			// Disposes the whole child collection and drops it, so HasNodes is false afterwards.
			if (m_nodes != null)
			{
				m_nodes.Dispose();
				m_nodes = null;
			}
		}

		internal MonoTreeNode GetPrevVisibleNode(bool disregardEnabledStatus)
		{
			int myVisibleIndex = VisibleIndex;
			MonoTreeNode currNode = this;
			return null;
		}

		internal void SetLevel(int lvl)
		{
			Debug.Assert(lvl >= 0, "Can't have a negative value for a node's level.");
			m_level = lvl;
		}

		internal void InitControl(MonoTree control)
		{
			InternalSetOwningControl(control, null);
		}
		internal MonoTreeNodesCollection GetNodesWithoutVerification()
		{
			if (!HasNodesWithoutVerification)
				return null;
			return m_nodes;
		}
		#endregion helper methods
		#endregion protected and internal members

		#region IComparable Interface

		/// <summary>
		/// Case-sensitive comparison of Text under the current culture. An argument that is not a
		/// MonoTreeNode throws InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			return string.Compare(Text, ((MonoTreeNode)obj).Text, false, CultureInfo.CurrentCulture);
		}

		#endregion IComparable Interface

		#region ICloneable Interface

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>A copy of this object</returns>
        public virtual object Clone()
		{
			// The clone starts without a control, so InitializeFrom sets its key and check state
			// without key validation or check events. Child nodes, Expanded, Visible, Selected,
			// NodeStyle, ForeColor and Override are not copied.
			MonoTreeNode clone = new MonoTreeNode();
			clone.InitializeFrom(this);
			return clone;
		}

		/// <summary>
		/// Initialize the internal member fields of the base class from the specified source.
		/// </summary>
		protected internal virtual void InitializeFrom(MonoTreeNode source)
		{
			// On a node that has a control, these assignments go through the properties. They can
			// raise BeforeCheck and AfterCheck, and setting Key registers the key with the
			// control.
			CheckedState = source.CheckedState;
			Enabled = source.Enabled;
			Key = source.Key;
			Tag = source.Tag;
			DataKey = source.DataKey;
			Text = source.Text;
			m_level = source.Level;
		}

		#endregion ICloneable Interface

		#region IKeyedSubObject Interface
		
		internal void ResetParent()
		{
			SetParent(null);
		}

		internal void SetParent(MonoTreeNode node)
		{
			m_parent = node;
		}

		/// <summary>
		/// Clears the owning control through the whole subtree, children before this node.
		/// </summary>
		internal void ResetControl()
		{
			if (HasNodesWithoutVerification)
			{
				for (int i = 0; i < m_nodes.ListCount; i++)
				{
					MonoTreeNode node = m_nodes.GetNodeWithoutVerification(i);
					node.ResetControl();
				}
			}
			else if (HasNodesCollectionBeenCreated)
			{
				m_nodes.ResetControl();
			}
			m_owningControl = null;
		}
        #endregion IKeyedSubObject Interface

        #region Siblings Property

        /// <summary>
        /// Used to get a particular sibling of the current node. The sibling can be 'First', 'Last'
        /// 'Next' and 'Previous'. If there is no sibling in the corresponding direction null is returned.
        /// </summary>
        /// <param name="nodePosition">NodePosition of the node.</param>
        /// <returns>The node if the sibling exists.</returns>
        /// <seealso cref="HasSibling"/>
        public MonoTreeNode GetSibling(NodePosition nodePosition)
		{
			// HasSibling has checked the same collection, so the indexes below are in range.
			if (!HasSibling(nodePosition))
				return null;

			MonoTreeNodesCollection nodes;
			if (m_parent != null)
				nodes = m_parent.Nodes;
			else if (m_owningControl != null)
				nodes = m_owningControl.Nodes;
			else
				return null;

			if (nodePosition == NodePosition.Next)
				return nodes[Index + 1];
			else if (nodePosition == NodePosition.Previous)
				return nodes[Index - 1];
			else if (nodePosition == NodePosition.First)
				return nodes[0];
			else if (nodePosition == NodePosition.Last)
				return nodes[nodes.Count - 1];
			else
				return null;
		}

        /// <summary>
        /// Used to check for the existence of a node in the specified position relative to the current node.
        /// If there is no sibling exists in the corresponding direction false is returned. Otherwise true is
        /// returned.
        /// </summary>
        /// <param name="nodePosition">Position of the node w.r.t. current node.</param>
        /// <returns>True if a sibling node exists corresponding to the specified node position else false.</returns>
        public bool HasSibling(NodePosition nodePosition)
		{
			// First and Last are false when this node already holds that position. Of three
			// siblings, the middle one has all four; the first has only Next and Last.
			if (Index < 0)
				return false;

			MonoTreeNodesCollection nodes;
			if (m_parent != null)
				nodes = m_parent.Nodes;
			else if (m_owningControl != null)
				nodes = m_owningControl.Nodes;
			else
				return false;

			if (nodePosition == NodePosition.Next && Index + 1 < nodes.Count)
				return true;
			else if (nodePosition == NodePosition.Previous && Index - 1 >= 0)
				return true;
			else if (nodePosition == NodePosition.First && this != nodes[0])
				return true;
			else if (nodePosition == NodePosition.Last && this != nodes[nodes.Count - 1])
				return true;
			else
				return false;
		}

        /// <summary>
        /// A type converter to convert the value into TreeNode.
        /// </summary>
        public sealed class MonoTreeNodeTypeConverter : TypeConverter
        {
            /// <summary>
            /// Checks whether the value can be converted to TreeNode.
            /// </summary>
            /// <param name="context">Value of type ITypeDescriptorContext which provides the context information.</param>
            /// <param name="destinationType">Value of type Type to which ttype value is to be converted.</param>
            /// <returns>true if this converter can convert ttype value to the spcified type.</returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // Lets designer serialization describe a node as a call to its parameterless
                // constructor.
                if (destinationType == typeof(InstanceDescriptor))
                {
                    return true;
                }

                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts a value of TreeNode object to a specified type
            /// </summary>
            /// <param name="context">Value of type ITypeDescriptorContext which provides the context information</param>
            /// <param name="culture">Value of type CultureInfo which contains the Culture specific information</param>
            /// <param name="value">Value of type Object to convert in the specified type</param>
            /// <param name="destinationType">Value of type Type to which type the value is converted</param>
            /// <returns></returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == null)
                {
                    throw new ArgumentNullException("LE_ArgumentNullException_17");
                }

                if (destinationType == typeof(InstanceDescriptor) && value is MonoTreeNode)
                {
                    // GetConstructor with an empty type array finds only a public parameterless
                    // constructor. A node type without one falls through to the base converter.
                    ConstructorInfo constructor = value.GetType().GetConstructor(new Type[0]);
                    if (constructor != null)
                    {
                        return new InstanceDescriptor(constructor, new object[0], false);
                    }
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        #endregion Siblings Property
		#region Enumerators

        /// <summary>
        /// Specifies the position of a sibling node relative to the current node.
        /// </summary>
        public enum NodePosition
		{
			/// <summary>
			/// Returns the first sibling node
			/// </summary>
			First = 0,
			/// <summary>
			/// returns the last sibling node.
			/// </summary>
			Last = 1,
			/// <summary>
			/// Returns the next sibling node.
			/// </summary>
			Next = 2,
            /// <summary>
            /// Returns the previous sibling node.
            /// </summary>
            Previous = 3
		}
		#endregion
	}

	#region MonoTreeNodesCollection

	/// <summary>
	/// Collection class to manage collection of TreeNode objects
	/// </summary>
	public class MonoTreeNodesCollection : KeyedSubObjectsCollectionBase, IList
	{
		#region Private Members

		// SelectionObject Related members
		MonoTree m_owningControl;
		MonoTreeNode m_parentNode;
		/// <summary>
		/// Default capacity for collections other than the control's root collection.
		/// </summary>
		private int m_initialCapacity = 5;

		#endregion PrivateMembers

		#region Internal Constructor

		/// <summary>
		/// Internal constructor to create the TreeNodesCollection with specified [initial] capacity.
		/// </summary>
		/// <param name="initialCapacity"></param>
		internal MonoTreeNodesCollection(int initialCapacity)
		{
			m_initialCapacity = initialCapacity;
		}

		/// <summary>
		/// Initializes a new instance of TreeNodesCollection class.
		/// </summary>
		/// <param name="owningControl">Value of type MonoTree which is the owning control of the collection.</param>
		/// <param name="parentNode">Value of type TreeNode which is the parent node of the collection.</param>
		internal MonoTreeNodesCollection(MonoTree owningControl, MonoTreeNode parentNode)
		{
			m_owningControl = owningControl;
			m_parentNode = parentNode;

			// It is our experience that on the average most TreeControls will
			// have somewhere around 50 nodes so create an initial capacity
			// of 50 to reduce heap fragmentation and for performance.
			if (owningControl != null && m_parentNode == null)
				m_initialCapacity = 50;
		}

		/// <summary>
		/// Creates a collection of TreeNodes, in which each node is assigned a key and text that is obtained from the item in source collection.
		/// </summary>
		/// <param name="owningControl"></param>
		/// <param name="parentNode"></param>
		/// <param name="keys"></param>
		internal MonoTreeNodesCollection(MonoTree owningControl, MonoTreeNode parentNode, IEnumerable<string> keys)
		{
			m_owningControl = owningControl;
			m_parentNode = parentNode;
			// Each key also becomes the node's text. A repeated key goes through the duplicate
			// check in Add.
			foreach(string key in keys)
			{
				Add(key);
			}
		}
		#endregion Internal Constructor

		#region Public Properties

		/// <summary>
		/// Returns the parent node of the TreeNodesCollection
		/// </summary>
		public MonoTreeNode ParentNode { get { return m_parentNode; } }

		/// <summary>
		/// Returns the number of nodes in the MonoTreeNodesCollection 
		/// </summary>
        public override int Count
        {
            get { return GetCount(true); }
        }

		/// <summary>
		/// Count of the underlying list, read directly rather than through Count.
		/// </summary>
		internal int ListCount { get { return List.Count; } }

        object IList.this[int index]
        {
            get
            {
                return GetItem(index);
            }
            set
            {
                // The value is converted before RemoveAt, so a non-node value throws before the
                // old node is removed.
                MonoTreeNode node = GetNodeFromObject(value);
                RemoveAt(index);
                InternalInsert(index, node);
            }
        }

		/// <summary>
		/// Returns whether the size of the MonoTreeNodesCollection can be changed.
		/// </summary>
		public bool IsFixedSize { get { return false; } }

		/// <summary>
		/// Returns the node[TreeNode] at the specified zero-based index.
		/// </summary>
		/// <param name="index">Value of type int which is the zero-based index of the TreeNode to return.</param>
		/// <returns>A value of type TreeNode representing the TreeNode at the given index.</returns>
        public MonoTreeNode this[int index] 
        {
            get 
            { 
                return (MonoTreeNode)GetItem(index);
            }
            set
            {
                // Replacement is a remove followed by an insert at the same index. Conversion
                // comes first, so a bad value removes nothing.
                MonoTreeNode node = GetNodeFromObject(value);
                RemoveAt(index);
                InternalInsert(index, node);
            }
        }

        /// <summary>
        /// Returns a TreeNode with the specified key, or null if not present.
        /// </summary>
        /// <param name="key">Key of the TreeNode to return.</param>
        /// <returns>A TreeNode object representing the node with the specified key.</returns>
        public MonoTreeNode this[string key]
        {
            get
            {
                return (MonoTreeNode) GetItem(key);
            }
        }

		/// <summary>
		/// Returns whether the MonoTreeNodesCollection is read-only.
		/// </summary>
		public override bool IsReadOnly { get { return false; } }

		/// <summary>
		/// Returns the starting capacity of the element.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
		]
		protected override int InitialCapacity { get { return m_initialCapacity; } }

		/// <summary>
		///  Returns the tree which the element is associated with. Read-only.
		/// </summary>
        public MonoTree Control
		{
			get
			{
				return m_owningControl;
			}
		}

		/// <summary>
		/// Returns an enumerator for the MonoTreeNodesCollection.
		/// </summary>
		/// <returns>An enumerator for the MonoTreeNodesCollection. Value of type NodesEnumerator.</returns>
		public NodeEnumerator GetEnumerator()
		{
			return new NodeEnumerator(this);
		}
		#endregion Public Properties

        #region Internal Property

        internal int GetCount(bool verifySortVersion)
        {
            return base.Count;
        }
        #endregion Internal Property

        #region IList Interface modifiers

		#region Add Methods

		/// <summary>
		/// Adds a maximum of one item to the collection.
		/// </summary>
		/// <param name="value">Value of type Object which is the item to be added to the collection.</param>
		/// <returns>Value of type int which is the index at which the new value is added to the collection.</returns>
		public int Add(object value)
		{
			// A non-node throws here. The node is added as externally created, so its key and its
			// children's keys are validated. A keyless node already in this collection returns its
			// existing index.
			if (!(value is MonoTreeNode))
				throw new ArgumentException("LER_Exception_2");
			// Make sure that the control and the nodes are in synch.
			//
			if (ParentNode != null && m_owningControl != ParentNode.Control)
				m_owningControl = ParentNode.Control;

			MonoTreeNode node = GetNodeFromObject(value);
			int pos = AddNodeHelper(node, true, false);
			if (node != null)
				node.SetParent(m_parentNode);
			return pos;
		}
		/// <summary>
		/// Adds a maximum of one item to the collection.
		/// </summary>
		/// <param name="node">Value of type MonoTreeNode which is the node to be added to the collection.</param>
		/// <returns>Value of type int which is the index at which the new node is added or -1 if the node couldn't be added.</returns>
		public int Add(MonoTreeNode node)
		{
			return Add((object)node);
		}

		/// <summary>
		/// Adds a set of nodes to the collection.
		/// </summary>
		/// <param name="nodes">Array of TreeNode objects</param>
		public void AddRange(MonoTreeNode[] nodes)
		{
			foreach(MonoTreeNode node in nodes)
			{
				Add(node);
			}
		}
		#endregion Add Methods
		#region Remove Modifiers
		/// <summary>
		/// Removes the specified node from the collection.
		/// </summary>
		/// <param name="value">Item to be removed from the collection.</param>
		public void Remove(MonoTreeNode value)
		{
			Remove(value, true);
		}
		internal void Remove(MonoTreeNode value, bool verifyBound)
		{
            // With null, the assert fires in debug builds, and InternalRemove then throws when it
            // reads the node.
            if (value == null)
            {
                Debug.Assert(false, "TreeNodesCollection.Remove called when 'value' parameter set to null - unexpected");
            }

			InternalRemove(value);
		}

		/// <summary>
		/// Removes the specified object from the collection.
		/// </summary>
		/// <param name="value">Value of the item to be removed.</param>
		public void Remove(object value)
		{
			Remove(GetNodeFromObject(value));
		}

		/// <summary>
		/// Removes the node[TreeNode] at the specified zero-based index.
		/// </summary>
		/// <param name="index">Index of the TreeNode to remove_</param>
		public void RemoveAt(int index)
		{
			Remove(this[index]);
		}
		#endregion Remove Modifiers

		#region GetNodeFromObject
		/// <summary>
		/// Returns the specified object as a TreeNode value. And initializes its control.
		/// </summary>
		/// <param name="value">The value to be converted to a TreeNode if possible.</param>
		/// <returns>TreeNode object.</returns>
		private MonoTreeNode GetNodeFromObject(object value)
		{
			// A node without a control is given this collection's control, which may itself be
			// null.
			MonoTreeNode node = value as MonoTreeNode;

			if (node == null)
				throw new ArgumentException("LE_V3_Exception_43");

			if (node.Control == null)
				node.InitControl(m_owningControl);

			return node;
		}
		#endregion GetNodeFromObject

		#region Insert Modifier

		/// <summary>
		/// Insert new element into the collection.
		/// </summary>
		/// <param name="index">Value of type int which is the index at which to insert the value.</param>
		/// <param name="value">Value of type Object which is the item to add to the collection.</param>
		public void Insert(int index, object value)
		{
			InternalInsert(index, GetNodeFromObject(value));
		}
		#endregion Insert Modifier
		#endregion IList Interface modifiers

		#region Internal Methods

		internal void InitControl(MonoTree control)
		{
			m_owningControl = control;
			foreach (MonoTreeNode node in this)
			{
				node.InitControl(control);
				// Only the root collection raises its capacity and recomputes levels for the
				// subtree.
				if (m_parentNode == null)
                {
                    // It is our experience that on the average most TreeControls will
                    // have somewhere around 50 nodes so create an initial capacity
                    // of 50 to reduce heap fragmentation and for performance.
                    m_initialCapacity = Math.Max(m_initialCapacity, 50);

                    SetLevelAndVerifyDescendantLevels(node);
                }
			}
		}
		/// <summary>
		/// Level is the node's parent level plus one, else this collection's parent level plus one,
		/// else 0. A root node is 0, its child 1 and a grandchild 2. Descendants are walked over
		/// the raw lists, so no child collections are created.
		/// </summary>
		internal void SetLevelAndVerifyDescendantLevels(MonoTreeNode node)
		{
			MonoTreeNode nodeParent = node.Parent;
			if (nodeParent != null)
				node.SetLevel(nodeParent.Level + 1);
			else
			{
				if (ParentNode != null)
					node.SetLevel(ParentNode.Level + 1);
				else
					node.SetLevel(0);
			}
			if (node.HasNodesWithoutVerification)
			{
				MonoTreeNodesCollection childNodes = node.GetNodesWithoutVerification();
				for (int i = 0; i < childNodes.ListCount; i++)
				{
					SetLevelAndVerifyDescendantLevels(childNodes.GetNodeWithoutVerification(i));
				}
			}
		}
		#endregion Internal Methods
		#region Overriden Methods

		/// <summary>
		/// Returns a string representation for the object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return "";
		}

		#endregion Overriden Methods

		#region Helper Methods

		#region Add Methods

		/// <summary>
		/// Adds a new TreeNode to the collection with null key and text and returns a reference to the added node.
		/// </summary>
		/// <returns>A reference to the newly added node.</returns>
		public MonoTreeNode Add()
		{
			// The new node has a null key and the default text, and it becomes the tree's active
			// node.
			MonoTreeNode node = InternalAdd();

			MonoTree tree = Control;

			if (tree != null)
				tree.SetActiveNode(node, false);

			return node;
		}

        /// <summary>
        /// For internal use only.
        /// </summary>
		internal MonoTreeNode InternalAdd()
		{
			// Internally created, so AddNodeHelper skips key validation.
			MonoTreeNode node = new MonoTreeNode(m_owningControl, m_parentNode);
			AddNodeHelper(node, true, true);
			return node;
		}
		internal int InternalAdd(MonoTreeNode node)
		{
			// Levels and the cached index are set after the base add, using the position it
			// returns.
			int pos = base.InternalAdd(node);

			SetLevelAndVerifyDescendantLevels(node);

			node.InitializeIndex(pos);

			return pos;
		}
		#endregion Add Methods

		internal void InternalInsert(int index, MonoTreeNode node)
		{
			// A node owned by another control is rejected. Levels are set before the insert and
			// the cached index after it.
			if (node.Control != null && node.Control != this.Control)
				throw new Exception("LER_Exception_CantAddNodeThatBelongsToDifferentControl"); 
			
			node.SetParent(m_parentNode);
			SetLevelAndVerifyDescendantLevels(node);

			base.InternalInsert(index, node);

			node.InitializeIndex(index);
		}

		internal void InternalRemove(MonoTreeNode node)
		{
			// Only a node whose parent collection is this one can be removed. Control and parent
			// are cleared only after the base removal, because OnRemovedFromCollection needs
			// Control to remove the store rows and the key.
			if (node.ParentNodesCollection != this)
				throw new Exception("LE_Exception_TreeNodesCollection_CannotRemoveNodeFromOtherCollection");

			base.InternalRemove(node);

			node.ResetControl();
			node.ResetParent();	

		}

        /// <summary>
        /// Adds a new TreeNode to the collection with specified key and null text.
        /// </summary>
        /// <param name="key">Value of type String which is the key to be associated with the node being added.</param>
        /// <returns>A value of type TreeNode which represents the reference to the newly added node.</returns>
        public MonoTreeNode Add(string key)
		{
			// The key doubles as the text.
			MonoTreeNode node = Add(key, key);
			
			return node;
		}

        /// <summary>
        /// Adds a new TreeNode to the collection with the specified key and text.
        /// </summary>
        /// <param name="key">Value of type String which should be used as a key to the node being added.</param>
        /// <param name="text">Value of type String which should be used as the text of the node being added.</param>
        /// <returns>Value of type TreeNode which represents the reference to the newly added node.</returns>
        public MonoTreeNode Add(string key, string text)
		{
			// Validate that the key itself does not exist. It can be string.Empty
			//
			ValidateKeyDoesNotExist(key);

			MonoTreeNode node = new MonoTreeNode(m_owningControl, m_parentNode, key, text);
			AddNodeHelper(node, true, true);
			return node;
		}

		/// <summary>
		/// internallyCreatedNode skips all validation. Callers that create the node validate its
		/// key themselves or give it no key.
		/// </summary>
		internal int AddNodeHelper(MonoTreeNode node, bool notify, bool internallyCreatedNode)
		{
			if (!internallyCreatedNode)
			{
				if (node.Key.Length > 0)
					ValidateKeyDoesNotExist(node.Key);
				else // This check is only required to prevent duplicate entries for a given node when an user does a 'node.Control.Nodes.Add(node)'
				{
					if (Contains(node))
						return IndexOf(node);
				}
				
				// The whole subtree's keys are checked before this node is added.
				if (node.HasNodes)
					ValidateChildKeysDontExist(node.Nodes);
			}
			node.SetParent(m_parentNode);
			return InternalAdd(node);
		}
		/// <summary>
		/// Checks against the tree rather than this collection. Reading childNode.Nodes creates an
		/// empty collection on each leaf. The instance overload below checks HasNodes first and so
		/// avoids that.
		/// </summary>
		internal static void ValidateChildKeysDontExist(MonoTreeNodesCollection nodes, MonoTree tree)
		{
			if (nodes != null)
			{
				MonoTreeNode childNode;
				for (NodeEnumerator e = nodes.GetEnumerator(); e.MoveNext();)
				{
					childNode = e.Current;
					tree.ValidateKeyDoesNotExist(childNode.Key);
					ValidateChildKeysDontExist(childNode.Nodes, tree);
				}
			}
		}

		internal void ValidateChildKeysDontExist(MonoTreeNodesCollection nodes)
		{
			if (nodes != null)
			{
				MonoTreeNode childNode;
				for (NodeEnumerator e = nodes.GetEnumerator(); e.MoveNext();)
				{
					childNode = e.Current;
					ValidateKeyDoesNotExist(childNode.Key);
					if (childNode.HasNodes)
						ValidateChildKeysDontExist(childNode.Nodes);
				}
			}
		}

		/// <summary>
		/// Clears the TreeNodesCollection.
		/// </summary>
		public void Clear()
		{
            // An empty collection returns at once. The root collection clears the whole key table
            // in one step, while a child collection unregisters each node's key separately.
            // Property-change handlers are detached from every node.
            if (List.Count == 0)
                return;

            if (Control != null && Control.Nodes == this)
                Control.TreeNodeKeys.Clear();

			int index;

            if (Control != null)
            {
                for (index = 0; index < Count; index++)
                {
                    this[index].SubObjectPropChanged -= SubObjectPropChangeHandler;
                    if (Control.Nodes != this)
                    {   // collection belongs to tree node
                        Control.RemoveNodeKey(this[index], true);
                    }
                }
            }

			// A copy is walked, because each Remove takes the node out of this list.
			foreach(MonoTreeNode node in this.All)
			{

                    node.Remove();
                    node.ResetParent();
                    node.ResetControl();

			}
			InternalClear();
		}

		internal void ResetControl()
		{
			m_owningControl = null;
		}

        internal MonoTreeNode GetNodeWithoutVerification(int index)
		{
			return (MonoTreeNode)List[index];
		}

		internal void InternalSetOwningControl(MonoTree owningControl, MonoTreeNode treeNode)
		{
			m_owningControl = owningControl;
			m_parentNode = treeNode;

			// Each child repeats this for its own children, so the whole subtree moves to the
			// control.
			for (int i=0; i < ListCount; i++)
			{
				GetNodeWithoutVerification(i).InternalSetOwningControl(owningControl, treeNode);
			}
		}
		#endregion helper methods
	}
	#endregion

	/// <summary>
	/// Enumerates the nodes of the TreeNodesCollection
	/// </summary>
	public class NodeEnumerator : DisposableObjectEnumeratorBase
	{
		internal NodeEnumerator(MonoTreeNodesCollection nodes) : base(nodes) { }

		/// <summary>
		/// Gets the current node in the collection
		/// </summary>
		public MonoTreeNode Current { get { return (MonoTreeNode)((IEnumerator)this).Current; } }
	}
}
