using System;
using System.Collections.Generic;
using Gtk;
using Gdk;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Popup menu tool.
	/// </summary>
	public class PopupMenuTool : ToolBase, IToolsCollectionOwner
	{
		#region Private Members
		// Popup menu tool widget
    	private readonly PopupMenuToolWidget m_widget;

		/// <summary>
		/// The PopupMenu.
		/// </summary>
		private Gtk.Menu m_popupMenu;

		// Menu items appended for each tool widget
		private readonly Dictionary<ToolWidget, ImageMenuItem> m_menuItems = new Dictionary<ToolWidget, ImageMenuItem>();

        // Tools
		private ToolsCollectionBase m_tools;

		// The extra shared properties
		private PopupToolExtraSharedProps extraSharedProps;
		#endregion Private Members

		#region Base Class Overrides
		
		object IToolsCollectionOwner.Object { get { return this; } }
		#endregion Base Class Overrides

		/// <summary>
		/// Handles the tool click event.
		/// </summary>
		public override event ToolClickEventHandler ToolClick;

		#region Public Methods

		// Constructor
    	public PopupMenuTool(string key):base(key)
    	{
			// The widget is built before the arrow style is read, so a fresh tool starts with the
			// owner's DefaultDropDownArrowStyle.
			m_widget = new PopupMenuToolWidget(this) { Visible = true };

			// The widget keeps its own copy of the style; the DropDownArrowStyle setter below
			// keeps the two the same.
			m_widget.DropDownArrowStyle = DropDownArrowStyle;

	      	// Add click event
	      	m_widget.Click += this.m_widget_Click; 
    	}

        /// <summary>
        /// Returns a collection of sub-tools that will be displayed when the the popup is dropped down.
        /// </summary>
        public ToolsCollectionBase Tools 
        {
            get
            {
                // Make sure the collection is instantiated.
				if (m_tools == null)
				{
					// Created on first access; sub-tool property changes are passed on through the
					// tool's own change handler.
					m_tools = new ToolsCollectionBase(this);

					m_tools.SubObjectPropChanged += this.GetSubObjectPropChangeHandler();
				}

                return m_tools;
            }
        }
		#endregion Public Methods

		#region Properties

		/// <summary>
		/// Gets the extra shared properties.
		/// </summary>
		/// <value>
		/// A <see cref="PopupToolExtraSharedProps"/>.
		/// </value>
		private PopupToolExtraSharedProps ExtraSharedProps
		{			
			get
			{
				// Built lazily; the arrow style starts from DefaultDropDownArrowStyle of this
				// tool.
				if (extraSharedProps == null) extraSharedProps = new PopupToolExtraSharedProps(this);

				return extraSharedProps;
			}
		}
		
		/// <summary>
		/// Gets or sets the arrow style next to the dropdown.
		/// </summary>
		/// <value>
		/// One of the DropDownArrowStyle enumerations that determines the arrow style next to the dropdown.
		/// </value>
		public DropDownArrowStyle DropDownArrowStyle
		{
			get
			{
				return ExtraSharedProps.DropDownArrowStyle;
			}
			set
			{
				ExtraSharedProps.DropDownArrowStyle = value;
				// m_widget is null only while the constructor has not yet assigned it.
				if (m_widget != null) m_widget.DropDownArrowStyle = value;
			}
		}

		internal Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler GetSubObjectPropChangeHandler()
        {
            return this.SubObjectPropChangeHandler;
        }

		bool IToolsCollectionOwner.CollectionIsReadOnly(ToolsCollectionBase toolsCollection ) { return false; }

		bool IToolsCollectionOwner.AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection ) { return false; }
		
		/// <summary>
		/// Tools added to the collection are cloned rather than shared with other owners.
		/// </summary>
		bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection ) { return true; }

		/// <summary>
		/// Determines whether this instance can add tool the specified tool and toolsCollection.
		/// </summary>
		/// <returns>
		/// A <see cref="System.Boolean"/>.
		/// </returns>
		/// <param name='tool'>
		/// A <see cref="ToolBase"/>.
		/// </param>
		/// <param name='toolsCollection'>
		/// A <see cref="ToolsCollectionBase"/>.
		/// </param>
		public bool CanAddTool(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			// Any non-null tool is accepted; duplicates are not checked here.
			return tool != null;
		}

		public void OnBeforeToolRemovedFromCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			// Do nothing
		}
		
		/// <summary>
		/// Called when [tool removed from collection].
		/// </summary>
		/// <param name="tool">A <see cref="ToolBase"/></param>
		/// <param name="toolsCollection">A <see cref="ToolsCollectionBase"/></param>
		public void OnToolRemovedFromCollection(ToolBase tool, ToolsCollectionBase toolsCollection)
		{
			// Do nothing
		}
		
		public void OnToolAddedToCollection (ToolBase tool, ToolsCollectionBase toolsCollection)
        {
        	// Do nothing
        }
		#endregion Properties

		#region Private Methods
	    	
	    	
		private class PopupToolExtraSharedProps : SubObjectBase
		{
			// Private Members
			private ToolBase owningTool;

			// Props
			internal DropDownArrowStyle dropDownArrowStyle;			

			internal bool isChecked;

			internal string keyTipForSegmentedButton;
			
			internal bool Checked
			{
				get { return isChecked; }
				set
				{
					if (value == isChecked) return;
					
					isChecked = value;					
				}
			}
			
			internal DropDownArrowStyle DropDownArrowStyle
			{
				get { return dropDownArrowStyle; }
				set
				{
					// Unlike KeyTipForSegmentedButton, changing the arrow style or Checked sends
					// no property-change notice.
					if (value == dropDownArrowStyle) return;
					
					this.dropDownArrowStyle = value;					
				}
			}
			
			internal string KeyTipForSegmentedButton
			{
				get { return keyTipForSegmentedButton; }
				set
				{
					if (value == keyTipForSegmentedButton) return;

					keyTipForSegmentedButton = value;
					
					// Notifies only on an actual change, since equal values return early.
					NotifyPropChange(PropertyIds.KeyTipForSegmentedButton);
				}
			}
			
			internal PopupToolExtraSharedProps(ToolBase owningTool)
			{
				this.owningTool = owningTool;
				this.dropDownArrowStyle		= owningTool.DefaultDropDownArrowStyle;
			}
		}

		#endregion Private Methods

		internal Gtk.Menu PopupMenu 
		{ 
			get
			{
				// The Gtk.Menu is created on first use and reused afterwards.
				return m_popupMenu ?? (m_popupMenu = new Gtk.Menu());
			}
		}
		
		internal void AddMenuItem(ToolWidget toolWidget)
		{	
			var menu = PopupMenu; 
			// Every item shows the fixed label "tool" and only the widget's image.
			var mItem = new ImageMenuItem("tool") { Visible = true };
			mItem.Image = new Gtk.Image(toolWidget.Pixbuf);
			menu.Append(mItem); 
			m_menuItems[toolWidget] = mItem;
		}
		
		internal void RemoveMenuItem(ToolWidget toolWidget)
		{	
			ImageMenuItem mItem;
			if (m_menuItems.TryGetValue(toolWidget, out mItem))
			{
				PopupMenu.Remove(mItem);
				m_menuItems.Remove(toolWidget);
			}
		}
		
		internal override ToolWidget Widget
		{
			get
			{   
				return m_widget;
			}
		}


		private void m_widget_Click(object sender, System.EventArgs e)
		{
			// Widget clicks are passed on as ToolClick with this tool, not the widget, as the
			// reported tool.
			if (ToolClick != null) ToolClick(sender, new ToolClickEventArgs(this));
		}
	}
}
