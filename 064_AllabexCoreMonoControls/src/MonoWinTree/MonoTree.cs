/*
 * Wraps a GTK TreeView in a control that shows a tree of MonoTreeNode objects and raises
 * WinForms-style events. Each node is stored as the only column of a Gtk.TreeStore. The view sees
 * the store only through a Gtk.TreeModelFilter that hides nodes whose Visible is false, so paths
 * and iterators coming from the view are converted to store paths before a node is read. Three
 * cell data functions draw each row's check box, image and marked-up text straight from its node.
 * GTK signals for keys, clicks, selection, expansion, tooltips, checking and drag and drop become
 * Mono event arguments and go through FireEvent, which checks the EventManager and then invokes
 * the handlers stored under a static key. A case-insensitive table maps node keys to nodes, and
 * BeginBuild and EndBuild detach and reattach the model around bulk building.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;
using Color = System.Drawing.Color;
using IDataObject = Allabex.Core.MonoControls.Shared.IDataObject;
using DataObject = Allabex.Core.MonoControls.Shared.DataObject;
using System.Runtime.Serialization.Formatters.Binary;

namespace Allabex.Core.MonoControls.MonoWinTree
{
    #region MonoTree class

    /// <summary>
    /// Represents Mono Tree.
    /// </summary>
    public class MonoTree : MonoControlBase, ISupportInitialize
    {
        /// <summary>True between BeginInit and EndInit while the designer sets the properties.</summary>
        internal bool IsInitializing { get; private set; }

        /// <summary>
        /// Called before the designer sets properties in bulk; IsInitializing stays true until the
        /// matching EndInit call.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            this.IsInitializing = true;
        }

        /// <summary>
        /// Ends the designer's initialization phase that BeginInit opened.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.IsInitializing = false;
        }

        #region Member Variables

        /// <summary>
        /// Each static object is an identity-only key for one handler list in EventsOptimized. The
        /// add accessor, the remove accessor and the On method of an event must all use the same
        /// key, or handlers are never reached.
        /// </summary>
        private static readonly object EVENT_SELECTIONDRAGSTART = new object();

        private static readonly object EVENT_AFTERCHECK = new object();
        private static readonly object EVENT_AFTERCOLLAPSE = new object();
        private static readonly object EVENT_AFTEREXPAND = new object();
        private static readonly object EVENT_BEFOREACTIVATE = new object();
        private static readonly object EVENT_BEFORECHECK = new object();
        private static readonly object EVENT_BEFORECOLLAPSE = new object();
        private static readonly object EVENT_BEFOREEXPAND = new object();

        private static readonly object EVENT_QUERYTOOLTIP = new object();
        private static readonly object EVENT_NODEDOUBLECLICK = new object();
        private static readonly object EVENT_NODECLICK = new object();
        private static readonly object EVENT_NODEACTIVATED = new object();

        /// <summary>
        /// Root collection, created on first read of Nodes and replaced or cleared by its setter.
        /// </summary>
        private MonoTreeNodesCollection m_nodes;
        private Override m_overrideObj;
        private MonoTreeEventManager m_eventManager;
        /// <summary>
        /// Node last selected or explicitly activated. It is read through ActiveNode, which drops
        /// it once the node reports a different Control.
        /// </summary>
        private MonoTreeNode m_activeNode;

        /// <summary>
        /// The view never displays TreeStore directly. Its model is TreeModelFilter, so a view path
        /// and a store path name different rows whenever rows above are hidden.
        /// </summary>
        internal readonly Gtk.TreeView TreeView;
        internal Gtk.TreeViewColumn Column;
        internal Gtk.CellRendererText TextRenderer;
        internal Gtk.CellRendererPixbuf ImageRenderer;
        internal MonoCheckBoxRenderer CheckRenderer;
        internal Gtk.ScrolledWindow ScrolledWindow;
        internal Gtk.EventBox EmptyPanel;
        internal Gtk.TreeStore TreeStore;
        internal Gtk.TreeModelFilter TreeModelFilter;

        private readonly Gtk.VBox m_mainVbox;

        /// <summary>
        /// Built lazily by TreeNodeKeys with case-insensitive comparison, so keys that differ only
        /// by letter case collide.
        /// </summary>
        private HybridDictionary m_treeNodeKeys;

        private object m_mainElement;

        #endregion //Member Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MonoTree()
        {
            // Interactive search is off, and column 0 is the only column; it holds the node
            // object, not text.
            this.TreeView = new Gtk.TreeView
                                {
                                    HeadersVisible = false,
                                    EnableTreeLines = true,
                                    EnableSearch = false,
                                    SearchColumn = 0
                                };

            // Every view signal the control reacts to is wired here; the handlers below translate
            // each one into this control's events.
            this.TreeView.DragDataGet += this.TreeViewDragDataGet;
            this.TreeView.ButtonReleaseEvent += this.TreeViewButtonReleaseEvent;
            this.TreeView.RowActivated += this.TreeViewRowActivated;
            this.TreeView.Selection.Changed += this.TreeViewSelectionChanged;
            this.TreeView.RowExpanded += this.TreeViewRowExpanded;
            this.TreeView.RowCollapsed += this.TreeViewRowCollapsed;
            this.TreeView.KeyPressEvent += this.TreeViewKeyPressEvent;
            this.TreeView.DragBegin += this.TreeViewDragBegin;
            this.TreeView.DragMotion += this.TreeViewDragMotion;
            this.TreeView.DragDrop += this.TreeViewDragDrop;
            this.TreeView.DragEnd += TreeView_DragEnd;
            this.TreeView.QueryTooltip += this.TreeViewQueryTooltip;

            // A single column of type MonoTreeNode: each row carries its node object, and all
            // rendering reads properties from it.
            this.TreeStore = new Gtk.TreeStore(typeof(MonoTreeNode));

            // A null virtual root makes the filter span the whole store.
            this.TreeModelFilter = new Gtk.TreeModelFilter(this.TreeStore, null);
            
            // The visibility function is attached only once the view is realized; until then the
            // filter lets every row through.
            this.TreeView.Realized += (a, b) => this.TreeModelFilter.VisibleFunc = FilterFunction;
            this.TreeView.Model = this.TreeModelFilter;

            //
            // Setup Columns:
            //
            this.TextRenderer = new Gtk.CellRendererText
                                    {
                                        Editable = false,
                                        Mode = Gtk.CellRendererMode.Activatable,
                                        Xpad = 0,
                                        Ypad = 0,
                                        Xalign = 0.0f,
                                        Yalign = 0.0f
                                    };

            // Zero padding and top-left alignment on all three renderers keep the check box, image
            // and text packed tightly in one column.
            this.ImageRenderer = new Gtk.CellRendererPixbuf
                                     {
                                         Mode = Gtk.CellRendererMode.Activatable,
                                         Xpad = 0,
                                         Ypad = 0,
                                         Xalign = 0.0f,
                                         Yalign = 0.0f
                                     };

            this.CheckRenderer = new MonoCheckBoxRenderer
                                     {
                                         Mode = Gtk.CellRendererMode.Activatable,
                                         Xpad = 0,
                                         Ypad = 0,
                                         Xalign = 0.0f,
                                         Yalign = 0.0f
                                     };
            // A click on a check box goes to CheckRendererCheckedStateChanged, which cycles the
            // node's CheckedState.
            this.CheckRenderer.CheckedStateChanged += this.CheckRendererCheckedStateChanged;

            this.Column = new Gtk.TreeViewColumn();
            // The packing order places the check box first, then the image, then the text, none of
            // them expanding.
            this.Column.PackStart(this.CheckRenderer, false);
            this.Column.PackStart(this.ImageRenderer, false);
            this.Column.PackStart(this.TextRenderer, false);
            // Cell data functions run for each row as it is drawn and copy the node's current
            // state into the renderer, so changing a node only needs a redraw.
            this.Column.SetCellDataFunc(this.CheckRenderer, CheckDataFunction);
            this.Column.SetCellDataFunc(this.ImageRenderer, ImageDataFunction);
            this.Column.SetCellDataFunc(this.TextRenderer, TextDataFunction);

            this.TreeView.AppendColumn(this.Column);

            // NoShowAll keeps the empty panel hidden even when ShowAll is called on an ancestor.
            this.EmptyPanel = new Gtk.EventBox {NoShowAll = true, Visible = false};

            // Only the tree view scrolls; the empty panel sits beneath the scrolled window in the
            // vertical box.
            this.ScrolledWindow = new Gtk.ScrolledWindow {this.TreeView};

            this.m_mainVbox = new Gtk.VBox(false, 0);
            this.m_mainVbox.PackStart(this.ScrolledWindow);
            this.m_mainVbox.PackStart(this.EmptyPanel);

            this.Add(this.m_mainVbox);
        }

        #endregion //Constructors

        #region Properties

        #region AllowDrop

        /// <summary>
        /// Drag&Drop
        /// </summary>
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                // The base value is stored first, so the check below reads the newly assigned
                // setting.
                base.AllowDrop = value;
                if (this.AllowDrop)
                {
                    // Registers the control's child widget as a drop target for plain text from
                    // within the same application only, with move as the only accepted action and
                    // GTK's default highlight, motion and drop handling.
                    Gtk.Drag.DestSet(this.Bin.Child, Gtk.DestDefaults.All, new[] { new Gtk.TargetEntry("text/plain", Gtk.TargetFlags.App, 1) }, Gdk.DragAction.Move);
                }
                else
                {
                    // Removes the drop-target registration added above.
                    Gtk.Drag.DestUnset(this.Bin.Child);
                }
            }
        }

        #endregion //AllowDrop

        #region AllowDrag

        /// <summary>
        /// Drag&Drop
        /// </summary>
        public override bool AllowDrag
        {
            get { return base.AllowDrag; }
            set
            {
                // Only a real change re-registers or removes the drag source, so assigning the
                // same value twice has no side effect.
                if (base.AllowDrag != value)
                {
                    base.AllowDrag = value;
                    if (value)
                    {
                        // Enabling goes through DoDragDrop with the tree view and the current
                        // effects.
                        this.DoDragDrop(this.TreeView, this.DragDropEffects);
                    }
                    else
                    {
                        // Disabling removes the tree view as a GTK drag source.
                        Gtk.Drag.SourceUnset(this.TreeView);
                    }
                }
            }
        }

        #endregion //AllowDrag

        #region Font
        /// <summary>
        /// Gets or sets the font of the text displayed by the TreeView.
        /// </summary>
        public new System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                if (base.Font != value)
                {
                    base.Font = value;
                }

                // ApplyFont runs even when the font is unchanged, so assigning the same font again
                // reapplies it to the renderers.
                ApplyFont();
            }
        }
        #endregion //Font

        #region HasTooltip

        public bool HasTooltip
        {
            // GTK raises the query-tooltip signal, handled by TreeViewQueryTooltip, only while
            // this flag is true on the view.
            get { return this.TreeView.HasTooltip; }
            set { this.TreeView.HasTooltip = value; }
        }

        #endregion //HasTooltip

        #region Events

        #region SelectionDragStart

        /// <summary>
        /// Occurs when the user attempts to drag the selected node(s).
        /// </summary>
        public event EventHandler SelectionDragStart
        {
            // Handlers are kept in EventsOptimized under the matching static key rather than in a
            // delegate field; the other events below follow the same pattern.
            add { this.EventsOptimized.AddHandler(EVENT_SELECTIONDRAGSTART, value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_SELECTIONDRAGSTART, value); }
        }

        #endregion //SelectionDragStart

        #region OnQueryTooltip

        public event QueryTooltipEventHandler QueryTooltip
        {
            add { this.EventsOptimized.AddHandler(EVENT_QUERYTOOLTIP, value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_QUERYTOOLTIP, value); }
        }

        #endregion //OnQueryTooltip

        #region AfterCheck
        /// <summary>
        /// Occurs after a tree node check changes.
        /// <seealso cref="AfterNodeCheckEventHandler"/>
        /// </summary>
        public event AfterNodeCheckEventHandler AfterCheck
        {
            add { this.EventsOptimized.AddHandler(EVENT_AFTERCHECK,value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_AFTERCHECK,value); }
        }
        #endregion //AfterCheck
		
        #region BeforeCheck
        /// <summary>
        /// Occurs just before a tree node check changes.
        /// <seealso cref="BeforeNodeCheckEventHandler"/>
        /// <seealso cref="BeforeCheckEventArgs"/>
        /// </summary>
        public event BeforeNodeCheckEventHandler BeforeCheck
        {
            add { this.EventsOptimized.AddHandler(EVENT_BEFORECHECK,value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_BEFORECHECK,value); }
        }

        #endregion //BeforeCheck

        #region NodeDoubleClick

        /// <summary>
        /// Occurs when the the user double clicks on a node.
        /// <seealso cref="NodeClick"/>
        /// </summary>
        public event NodeDoubleClickEventHandler NodeDoubleClick
        {
            add { this.EventsOptimized.AddHandler(EVENT_NODEDOUBLECLICK,value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_NODEDOUBLECLICK,value); }
        }
        #endregion //NodeDoubleClick

        #region NodeClick

        /// <summary>
        /// Occurs when the the user clicks on a node.
        /// <seealso cref="NodeDoubleClick"/>
        /// </summary>
        public event MonoMouseEventHandler NodeClick
        {
            add { this.EventsOptimized.AddHandler(EVENT_NODECLICK, value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_NODECLICK, value); }
        }
        #endregion //NodeClick

        #region NodeActivated

        /// <summary>
        /// Occurs when a node is activated.
        /// <seealso cref="NodeActivatedEventHandler"/>
        /// <seealso cref="OnNodeActivated"/>
        /// </summary>
        public event NodeActivatedEventHandler NodeActivated
        {
            add { this.EventsOptimized.AddHandler(EVENT_NODEACTIVATED,value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_NODEACTIVATED,value); }
        }
        #endregion //NodeActivated

        #region AfterExpand
        /// <summary>
        /// Occurs after a tree node is expanded.
        /// <seealso cref="NodeExpandedEventHandler"/>
        /// </summary>
        public event NodeExpandedEventHandler NodeExpanded
        {
            add { this.EventsOptimized.AddHandler(EVENT_AFTEREXPAND,value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_AFTEREXPAND,value); }
        }
        #endregion //AfterExpand

        #region AfterCollapse
        /// <summary>
        /// Occurs after a tree node is collapsed.
        /// <seealso cref="NodeCollapsedEventHandler"/>
        /// </summary>
        public event NodeCollapsedEventHandler NodeCollapsed
        {
            add { this.EventsOptimized.AddHandler(EVENT_AFTERCOLLAPSE,value); }
            remove { this.EventsOptimized.RemoveHandler(EVENT_AFTERCOLLAPSE,value); }
        }

        #endregion //AfterCollapse

        #endregion //Events

        /// <summary>
        /// The <see cref="MonoTreeEventManager"/> that provides [Before]EventName[Canceled] to event enabling/disabling on per event basis through <see cref="MonoTreeEventManager.SetEnabled(MonoTreeEventIds, bool)"/> method.
        /// <seealso cref="MonoTreeEventManager.SetEnabled(MonoTreeEventIds, bool)"/>
        /// </summary>
        public MonoTreeEventManager EventManager
        {
            get
            {
                // Created on first access and then reused, so enabling or disabling set through it
                // persists for the life of the control.
                if ( null == this.m_eventManager )
                    this.m_eventManager = new MonoTreeEventManager( this );
                return this.m_eventManager;
            }
        }

        #region ControlUIElement
        protected override object ControlUIElement
        {
            get
            {
                // The control itself serves as its main UI element; the field only caches that
                // reference.
                if (this.m_mainElement == null)
                    this.m_mainElement = this;
                return this.m_mainElement;
            }
        }
        #endregion // ControlUIElement

        #region Override

        /// <summary>
        /// Gets or sets an object that controls many aspects of the MonoTree's appearance and behavior.
        /// </summary>
        public Override Override
        {
            get
            {
                // Created on demand and subscribed at once, so property changes inside the
                // override object reach SubObjectPropChangeHandler.
                if ( this.m_overrideObj == null )
                {
                    this.m_overrideObj = new Override( this );

                    
                    this.m_overrideObj.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.m_overrideObj;
            }

            set
            {
                if ( value != this.m_overrideObj )
                {
                    // The old object is unsubscribed before replacement so it stops notifying this
                    // tree.
                    if ( this.m_overrideObj != null )
                        this.m_overrideObj.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

                    // Assigning null leaves the field empty; the next get then creates a fresh
                    // default Override.
                    this.m_overrideObj = value;

                    if ( this.m_overrideObj != null )
                    {
                        this.m_overrideObj.SubObjectPropChanged += this.SubObjectPropChangeHandler;

                        // Binds the newly assigned override object to this control before the tree
                        // is told to refresh.
                        this.m_overrideObj.InitControl( this );
                    }

                    // refresh tree
                    this.NotifyPropChange(PropertyIds.Override);
                }
            }
        }

        public bool HasOverride
        {
            // Reads the field directly, so asking does not create an Override the way the getter
            // would.
            get { return ! ( null == this.m_overrideObj ); }
        }


        #endregion //Override

        #region ActiveNode

        /// <summary>
        /// Gets or sets the node which currently has the focus.
        /// </summary>
        public MonoTreeNode ActiveNode
        {
            get
            {
                
                // With no node set and at least one root, the first root is reported without being
                // stored in m_activeNode. This check runs before the stale-reference check below.
                if (this.m_activeNode == null && this.Nodes.Count > 0)
                {
                    return this.Nodes[0];
                }

                // fix stale references (happens when a node is added to a different tree)
                // 
                if ( null != this.m_activeNode && this.m_activeNode.Control != this )
                    this.m_activeNode = null;

                return this.m_activeNode;
            }

            set
            {
                // All assignments go through SetActiveNode, which also selects and scrolls to the
                // node.
                this.SetActiveNode(value);
            }
        }
        #endregion // ActiveNode
                
        #region Nodes
        /// <summary>
        /// Gets or sets the tree nodes.
        /// </summary>
        public MonoTreeNodesCollection Nodes
        {
            get
            {
                // Root collection with this control as owner and no parent node; created on first
                // read, so it is never null here.
                if (null == this.m_nodes)
                    this.m_nodes = new MonoTreeNodesCollection(this, null);

                return this.m_nodes;
            }

            set
            {
                if ( this.m_nodes != value )
                {
                    MonoTreeNodesCollection newValue = null;
                    // A collection already bound to another control is not adopted. m_nodes
                    // becomes null instead, and the next get creates a new empty collection.
                    if (value.Control != null && value.Control != this)
                    {
                    }
                    else
                        newValue = value;

                    this.m_nodes = newValue;

                    if ( null != this.m_nodes )
                    {
                        // InitControl ties the accepted collection to this tree.
                        this.m_nodes.InitControl( this );
                    }
                }
            }
        }

        #endregion // Nodes
        
        #region TreeNodeKeys

        internal HybridDictionary TreeNodeKeys
        {
            get
            {
                // The true argument requests case-insensitive keys: "Node" and "node" map to the
                // same entry.
                if (null == this.m_treeNodeKeys)
                    this.m_treeNodeKeys = new HybridDictionary(true);

                return this.m_treeNodeKeys;
            }
        }

        #endregion //TreeNodeKeys

        #region PathSeparator

        /// <summary>
        /// The default separator is a single backslash; the setter only stores the new value.
        /// </summary>
        private string m_pathSeparator = "\\";

        /// <summary>
        /// Gets or sets the path separator.
        /// </summary>
        public string PathSeparator
        {
            get
            {
                return this.m_pathSeparator;
            }
            set
            {
                if ( this.m_pathSeparator != value )
                {
                    this.m_pathSeparator = value;
                    
                }
            }
        }

        #endregion // PathSeparator
        #endregion //Properties

        #region Methods

        #region ApplyFont

        private void ApplyFont()
        {
            // Copies the System.Drawing font's point size, family name and height into the text
            // renderer, and the height into the other two renderers. The image cell is one pixel
            // taller: a font with Height 15 gives text and check cells of 15 and an image cell of
            // 16. Nothing happens when no font is set or before the text renderer exists.
            if (this.Font != null)
            {
                if (this.TextRenderer != null)
                {
                    this.TextRenderer.SizePoints = this.Font.SizeInPoints;
                    this.TextRenderer.Family = this.Font.Name;
                    this.TextRenderer.Height = this.Font.Height;

                    this.ImageRenderer.Height = this.Font.Height + 1;
                    this.CheckRenderer.Height = this.Font.Height;
                    this.Bin.QueueDraw();
                }
            }
        }
        #endregion //ApplyFont

        #region FireEvent
        /// <summary>
        /// Fires the specified event.
        /// </summary>
        /// <param name="id">Event id which indicates which event to fire</param>
        /// <param name="e">Corresponding event arguments</param>
		internal void FireEvent(TreeEventIds id, EventArgs e)
		{
            // Events disabled through the EventManager are dropped before anything else is
            // checked.
            if ( !EventManager.CanFireEvent( id ) )
                return;

			// An id outside the enum stops a debug build and is otherwise ignored.
			if ( !Enum.IsDefined(typeof(TreeEventIds), id) )
			{
				System.Diagnostics.Debug.Fail("Invalid event id in UltraTree.FireEvent, id: " + (int)id);
				return;
			}

            // The in-progress count is raised around the dispatch and lowered in finally, so it
            // stays balanced even when a handler throws.
            EventManager.IncrementInProgress( id );

            try
            {
                // Each id casts e to the argument type its On method expects; passing another type
                // throws InvalidCastException.
                switch (id)
                {
                    case TreeEventIds.NodeDoubleClick:
                        this.OnNodeDoubleClick((NodeEventArgs) e);
                        break;
                    case TreeEventIds.NodeClick:
                        this.OnNodeClick((MonoMouseEventArgs) e);
                        break;
                    case TreeEventIds.NodeActivated:
                        this.OnNodeActivated((NodeEventArgs) e);
                        break;
                    case TreeEventIds.BeforeCheck:
                        this.OnBeforeCheck((BeforeCheckEventArgs) e);
                        break;
                    case TreeEventIds.AfterCheck:
                        this.OnAfterCheck((NodeEventArgs) e);
                        break;
                    case TreeEventIds.AfterCollapse:
                        this.OnAfterCollapse((NodeEventArgs) e);
                        break;
                    case TreeEventIds.AfterExpand:
                        this.OnAfterExpand((NodeEventArgs) e);
                        break;
                    case TreeEventIds.QueryTooltip:
                        this.OnQueryTooltip((QueryTooltipEventArgs) e);
                        break;
                    default:
                        System.Diagnostics.Debug.Assert( false, "Unhandled Id passed into MonoTree.FireEvent" );
                        break;
                }
            }
            finally
            {
                EventManager.DecrementInProgress( id );
            }
		}

        #endregion //FireEvent

        #region FireXXXEvents
        #region OnSelectionDragStart
        /// <summary>
        /// Invokes the SelectionDragStart event
        /// </summary>
        protected virtual void OnSelectionDragStart()
        {
            // Handlers are looked up at raise time; with none registered, nothing happens.
            EventHandler eh = (EventHandler)this.EventsOptimized[EVENT_SELECTIONDRAGSTART];
            
            if ( null != eh )
                eh(this, new EventArgs());
        }

        #endregion //OnSelectionDragStart

        #region OnNodeDoubleClick
        /// <summary>
        /// Invokes the NodeDoubleClick event
        /// </summary>
        protected virtual void OnNodeDoubleClick( NodeEventArgs e )
        {
            // The NodeEventArgs instance passed in reaches every handler unchanged.
            NodeDoubleClickEventHandler eh = (NodeDoubleClickEventHandler)this.EventsOptimized[EVENT_NODEDOUBLECLICK];
            
            if ( null != eh )
                eh(this, e);
        }

        #endregion //OnNodeDoubleClick

        #region OnQueryTooltip
        /// <summary>
        /// Invokes the QueryTooltip event
        /// </summary>
        protected virtual void OnQueryTooltip(QueryTooltipEventArgs e)
        {
            QueryTooltipEventHandler eh = (QueryTooltipEventHandler)this.EventsOptimized[EVENT_QUERYTOOLTIP];

            if (null != eh)
                eh(this, e);
        }

        #endregion //OnQueryTooltip
        
        #region OnNodeClick
        /// <summary>
        /// Invokes the NodeClick event
        /// </summary>
        protected virtual void OnNodeClick( MonoMouseEventArgs e )
        {
            // Receives the button and pointer coordinates built in TreeViewButtonReleaseEvent; no
            // node is attached.
            MonoMouseEventHandler eh = (MonoMouseEventHandler)this.EventsOptimized[ EVENT_NODECLICK ];

            if ( null != eh )
                eh( this, e );
        }

        #endregion //OnNodeClick

        #region OnNodeActivated
        /// <summary>
        /// Invokes the NodeActivated event
        /// </summary>
        protected virtual void OnNodeActivated(NodeEventArgs e )
        {
            NodeActivatedEventHandler eh = (NodeActivatedEventHandler)this.EventsOptimized[EVENT_NODEACTIVATED];
            
            if ( null != eh )
                eh(this, e);
        }

        #endregion //OnNodeActivated

        #region OnAfterNodeCheck
        /// <summary>
        /// Invokes the AfterCheck event
        /// </summary>
        protected virtual void OnAfterCheck(NodeEventArgs e)
        {
            AfterNodeCheckEventHandler eh = (AfterNodeCheckEventHandler)this.EventsOptimized[EVENT_AFTERCHECK];
            
            if ( null != eh )
                eh(this, e);
        }

        #endregion //OnAfterCheck

        #region OnAfterNodeCollapse
        /// <summary>
        /// Invokes the AfterCollapse event
        /// </summary>
        protected virtual void OnAfterCollapse(NodeEventArgs e)
        {
            NodeCollapsedEventHandler eh = (NodeCollapsedEventHandler)this.EventsOptimized[EVENT_AFTERCOLLAPSE];
            
            if ( null != eh )
                eh(this, e);
        }


        #endregion //OnAfterCollapse
        
        #region OnAfterNodeExpand
        /// <summary>
        /// Invokes the AfterExpand event
        /// </summary>
        protected virtual void OnAfterExpand(NodeEventArgs e)
        {
            NodeExpandedEventHandler eh = (NodeExpandedEventHandler)this.EventsOptimized[EVENT_AFTEREXPAND];
            
            if ( null != eh )
                eh(this, e);
        }

        #endregion //OnAfterExpand

        #region OnBeforeNodeActivate
        /// <summary>
        /// Invokes the BeforeActivate event
        /// </summary>
        protected virtual void OnBeforeActivate(NodeEventArgs e)
        {
            NodeActivatedEventHandler eh = (NodeActivatedEventHandler)this.EventsOptimized[EVENT_BEFOREACTIVATE];
            
            if ( null != eh )
                eh(this, e);
        }

        #endregion //OnBeforeActivate
        
        #region OnBeforeNodeCheck
        /// <summary>
        /// Invokes the BeforeCheck event
        /// </summary>
        protected virtual void OnBeforeCheck( BeforeCheckEventArgs e )
        {
            BeforeNodeCheckEventHandler eh = (BeforeNodeCheckEventHandler)this.EventsOptimized[EVENT_BEFORECHECK];
            
            if ( null != eh )
                eh(this, e);
        }

        #endregion //OnBeforeCheck

        #region OnBeforeNodeCollapse
        /// <summary>
        /// Invokes the BeforeCollapse event
        /// </summary>
        protected virtual void OnBeforeCollapse(NodeEventArgs e)
        {
            NodeCollapsedEventHandler eh = (NodeCollapsedEventHandler)this.EventsOptimized[EVENT_BEFORECOLLAPSE];
            
            if ( null != eh )
                eh(this, e);
        }
        #endregion //OnBeforeCollapse

        #region OnBeforeNodeExpand
        /// <summary>
        /// Invokes the BeforeExpand event
        /// </summary>
        protected virtual void OnBeforeExpand(NodeEventArgs e)
        {
            NodeExpandedEventHandler eh = (NodeExpandedEventHandler)this.EventsOptimized[EVENT_BEFOREEXPAND];
            
            if ( null != eh )
                eh(this, e);
        }
        #endregion //OnBeforeNodeExpand
        #endregion //FireXXXEvents

        #region Event Handlers

        [GLib.ConnectBefore]
        private void TreeViewKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
        {
            // The key becomes its virtual-key code and KeyPress gets the typed character.
            // ConnectBefore lets these events run
            // before the TreeView handles the key itself.
            var key = MonoKeysConverter.FromGdk(args.Event);
            var eKey = new MonoKeyEventArgs(key, args.Event.State);
            var pKey = new MonoPreviewKeyDownEventArgs(key);
            // Preview, key-down and key-press run in that order for every key. For keys with no
            // Unicode character, ToUnicode yields 0, so KeyPress receives '\0'.
            OnPreviewKeyDown(pKey);
            OnKeyDown(eKey);
            OnKeyPress(new MonoKeyPressEventArgs((char)Gdk.Keyval.ToUnicode(args.Event.KeyValue)));
        }

        private void TreeViewQueryTooltip(object o, Gtk.QueryTooltipArgs args)
        {
            // Any exception while resolving the row is swallowed, so a failed lookup just raises
            // no QueryTooltip event.
            try
            {
                Gtk.TreePath path;
                // The pointer position is in view coordinates and yields a path in the filtered
                // model, or null over empty space.
                this.TreeView.GetPathAtPos(args.X, args.Y, out path);
                if (path != null)
                {
                    // Converted to a store path because hidden rows shift indices: the view's
                    // second row may be the store's third.
                    Gtk.TreePath childPath = this.TreeModelFilter.ConvertPathToChildPath(path);
                    Gtk.TreeIter iter;
                    // The path string, such as "0:2", locates the same row in the store.
                    if (this.TreeStore.GetIterFromString(out iter, childPath.ToString()))
                    {
                        var node = (MonoTreeNode)this.TreeStore.GetValue(iter, 0);
                        this.FireEvent(TreeEventIds.QueryTooltip, new QueryTooltipEventArgs(node, args));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void TreeViewDragDataGet(object o, Gtk.DragDataGetArgs args)
        {
            try
            {
                // The payload prepared by DoDragDrop is serialized with BinaryFormatter and handed
                // to GTK as raw bytes under the requested target. If serialization throws, the
                // exception is swallowed and the selection data is not set.
                var bytes = SerializeToMemoryStream(dragdropdata).ToArray();
                args.SelectionData.Set(args.SelectionData.Target, 0, bytes);
            }
            catch (Exception)
            {
            }
        }

        public static MemoryStream SerializeToMemoryStream(object obj)
        {
            // Returns the stream rewound to position 0, so a caller can read it from the start;
            // ToArray, as used above, ignores the position anyway.
            var ms = new MemoryStream();

            var writer = new BinaryFormatter();

            // rewind the stream...
            ms.Position = 0;
            writer.Serialize(ms, obj);
            ms.Position = 0;
            return ms;
        }

        private void TreeView_DragEnd(object o, Gtk.DragEndArgs args)
        {
        }

        /// <summary>
        /// DoDragDrop
        /// </summary>
        /// <param name="data">
        /// Can be any type
        /// </param>
        /// <param name="allowedEffects"></param>
        /// <returns></returns>
        public override MonoDragDropEffects DoDragDrop(object data, MonoDragDropEffects allowedEffects)
        {
            // An existing IDataObject is wrapped in a new DataObject; any other value becomes the
            // data of a fresh DataObject.
            if (data is IDataObject)
            {
                dragdropdata = new DataObject((IDataObject)data);
            }
            else
            {
                dragdropdata = new DataObject();
                dragdropdata.SetData(data);
            }
            // The payload is also published in MonoBufferData, keyed by the hash code of the bin,
            // the drag source, so other controls can read it.
            MonoBufferData.Put(Bin.GetHashCode(), dragdropdata);
            // The widget-level drag setup is done on the control's Bin, the same widget whose hash
            // code keys the buffered payload.
            DoDragDrop(this.Bin, allowedEffects);

            // The allowed effects are returned as given, not the effect of a finished drop.
            return allowedEffects;
        }

        private void TreeViewDragDrop(object o, Gtk.DragDropArgs args)
        {
            // The drop position comes from MonoCursor.Position, whereas DragMotion below uses the
            // widget-relative args.X and args.Y.
            var e = new MonoDragEventArgs(
                dragdropdata,
                0,
                MonoCursor.Position.X,
                MonoCursor.Position.Y,
                this.DragDropEffects,
                this.DragDropEffects);

            // The raw GTK arguments are attached so handlers can complete the GTK drop themselves.
            e.DragDropArgs = args;

            this.OnDragDrop(e);
        }


        private void TreeViewDragMotion(object o, Gtk.DragMotionArgs args)
        {
            var e = new MonoDragEventArgs(
                dragdropdata,
                0,
                args.X,
                args.Y,
                this.DragDropEffects,
                this.DragDropEffects);

            // Raised on every motion event over the tree, with the same effects offered as allowed
            // and current.
            this.OnDragOver(e);
        }

        private void TreeViewDragBegin(object o, Gtk.DragBeginArgs args)
        {
            // GTK's drag start is reported as SelectionDragStart, with empty event arguments.
            this.OnSelectionDragStart();
        }

        private void TreeViewButtonReleaseEvent(object o, Gtk.ButtonReleaseEventArgs args)
        {
            int x;
            int y;
            // The pointer position is relative to the Bin widget, not to the tree view.
            this.Bin.GetPointer(out x, out y);

            var clickButton = MonoMouseButtons.None;
            // GDK numbers the left, middle and right buttons 1, 2 and 3; any other button is
            // reported as None.
            switch (args.Event.Button)
            {
                case 1:
                    clickButton = MonoMouseButtons.Left;
                    break;
                case 2:
                    clickButton = MonoMouseButtons.Middle;
                    break;
                case 3:
                    clickButton = MonoMouseButtons.Right;
                    break;
            }
            // NodeClick is raised on every release, whether or not a row lies under the pointer,
            // and carries only the button and coordinates.
            this.FireEvent(TreeEventIds.NodeClick, new MonoMouseEventArgs(clickButton, 0, x, y, 0));
        }
       
        #endregion //Event Handlers

        #region Misc
        
        #region Helper

        internal void AddNodeKey(MonoTreeNode node, bool addChildKeys)
        {
            // Nodes with a null or empty key are not registered. Add throws ArgumentException when
            // the key, compared case-insensitively, is already present.
            if (!string.IsNullOrEmpty(node.Key))
            {
                this.TreeNodeKeys.Add(node.Key, node);
            }

            // With addChildKeys, every descendant is registered through the same recursion.
            if (addChildKeys && node.HasNodes)
            {
                foreach (MonoTreeNode xnode in node.Nodes)
                    this.AddNodeKey(xnode, true);
            }
        }


        internal void RemoveNodeKey(MonoTreeNode node, bool removeChildKeys)
        {
            if (!string.IsNullOrEmpty(node.Key))
                this.TreeNodeKeys.Remove(node.Key);

            // Uses the WithoutVerification accessors and walks by index up to ListCount, recursing
            // into every descendant to unregister its key.
            if (removeChildKeys && node.HasNodesWithoutVerification)
            {
                MonoTreeNodesCollection nodes = node.GetNodesWithoutVerification();

                int numItems = nodes.ListCount;
                for (int i = 0; i < numItems; i++)
                    this.RemoveNodeKey(nodes.GetNodeWithoutVerification(i), true);
            }
        }
        #endregion //Helper

        #region GetNodeByKey

        /// <summary>
        /// Returns the node with the specified key
        /// </summary>
        /// <param name="key"> Unique identifier of the node</param>
        /// <returns></returns>
        public MonoTreeNode GetNodeByKey(string key)
        {
            // Returns null when the table has never been created, because this method does not
            // create it, or when the key is absent. Lookup ignores case.
            return null != this.m_treeNodeKeys ? (MonoTreeNode)this.m_treeNodeKeys[key] : null;
        }

        #endregion //GetNodeByKey
        
        #region InternalSelectItem

        internal bool InternalSelectItem(ISelectableItem item, bool clearExistingSelection, bool select)
        {
            return InternalSelectItem(item, clearExistingSelection, select, true);
        }

        internal bool InternalSelectItem(ISelectableItem item, bool clearExistingSelection, bool select, bool invalidate)
        {
            MonoTreeNode node = item as MonoTreeNode;
            return true;
        }

        internal void ValidateKeyDoesNotExist(string key)
        {


            // There is nothing to check before the first key is registered, and null or empty keys
            // always pass.
            if (this.m_treeNodeKeys != null)
            {
                if (string.IsNullOrEmpty(key))
                    return;

                if (this.m_treeNodeKeys.Contains(key))
                {
                    // The message is the fixed prefix with the offending key appended.
                    throw new ArgumentException("LE_ArgumentException_28" + key);
                }
            }
        }
        #endregion //InternalSelectItem

        #region SetActiveNode
        /// <summary>
        /// Sets a node as the active node which will give it the focus.
        /// </summary>
        /// <param name="node">The node to set as the active node.</param>
        internal bool SetActiveNode(MonoTreeNode node)
        {
            // Defaults bringIntoView to true.
            return this.SetActiveNode(node, true);
        }

        /// <summary>
        /// Sets a node as the active node which will give it the focus.
        /// </summary>
        /// <param name="node">The node to set as the active node.</param>
        /// <param name="bringIntoView">if true the active node will be scrolled into view.</param>
        internal bool SetActiveNode(MonoTreeNode node, bool bringIntoView)
        {
            return this.SetActiveNode(node, bringIntoView, true);
        }

        /// <summary>
        /// Sets a node as the active node which will give it the focus.
        /// </summary>
        /// <param name="node">The node to set as the active node.</param>
        /// <param name="bringIntoView">if true the active node will be scrolled into view.</param>
        /// <param name="adjustHorizontalPosition">if true the horizontal position will be adjusted so as to bring the new active node into view.</param>
        internal bool SetActiveNode(MonoTreeNode node, bool bringIntoView, bool adjustHorizontalPosition)
        {
            try
            {
                // Stored first, so the node stays active even if a later step throws and the
                // method returns false.
                this.m_activeNode = node;

                Gtk.TreeIter xiter;
                // node.Iter addresses the store; its store path is mapped into filter space for
                // selecting and scrolling.
                var path = this.TreeModelFilter.ConvertChildPathToPath(this.TreeStore.GetPath(node.Iter));
                this.TreeModelFilter.GetIter(out xiter, path);

                // When this changes the selection, the view raises Selection.Changed, whose
                // handler fires NodeActivated and assigns m_activeNode again.
                this.TreeView.Selection.SelectIter(xiter);

                // Scrolls using the filter path, with row alignment 0 so the row is placed at the
                // top. The bringIntoView and adjustHorizontalPosition arguments are not consulted
                // here.
                this.TreeView.ScrollToCell(path, this.TreeView.Columns[0], true, 0, 0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion //SetActiveNode

        #region ExpandAll
        /// <summary>
        /// Expands all tree nodes.
        /// </summary>
        public void ExpandAll()
        {
            // Works on the view, so the nodes learn of each expansion through TreeViewRowExpanded.
            this.TreeView.ExpandAll();
        }
        #endregion //ExpandAll

        #region CollapseAll
        /// <summary>
        /// Collapses all tree nodes.
        /// </summary>
        public void CollapseAll()
        {
            this.TreeView.CollapseAll();
        }
        #endregion //CollapseAll

        #region Refresh
        /// <summary>
        /// Refreshes the tree.
        /// </summary>
        public void Refresh()
        {
            // Only schedules a redraw; the cell data functions re-read every visible node when GTK
            // repaints.
            this.TreeView.QueueDraw();
        }
        #endregion //Refresh

        #endregion //Misc

        private void CheckRendererCheckedStateChanged(object sender, MonoCheckBoxRenderer.MonoCheckStateEventArgs e)
        {
            Gtk.TreeIter iter;
            // e.Path is a path string in the filtered view and is converted to a store path before
            // the node is looked up.
            Gtk.TreePath childPath = this.TreeModelFilter.ConvertPathToChildPath(new Gtk.TreePath(e.Path));
            if (this.TreeStore.GetIterFromString(out iter, childPath.ToString()))
            {
                var node = (MonoTreeNode)this.TreeStore.GetValue(iter, 0);
                // Unchecked becomes Checked, Checked becomes Unchecked, and Indeterminate becomes
                // Unchecked, so a click never produces Indeterminate.
                switch (node.CheckedState)
                {
                    case CheckState.Indeterminate:
                        node.CheckedState = CheckState.Unchecked;
                        break;
                    case CheckState.Unchecked:
                        node.CheckedState = CheckState.Checked;
                        break;
                    case CheckState.Checked:
                        node.CheckedState = CheckState.Unchecked;
                        break;
                }
                // AfterCheck follows the change; BeforeCheck is not raised on this path.
                this.FireEvent(TreeEventIds.AfterCheck, new NodeEventArgs(node));   
            }
            // The whole control is redrawn even when the row could not be found.
            this.Bin.QueueDraw();
        }


        // -------------------------------------------------------------------------------------
        private static void CheckDataFunction(Gtk.TreeViewColumn column, Gtk.CellRenderer cell, Gtk.TreeModel model, Gtk.TreeIter iter)
        {
            // model is the filter the view displays, which exposes the store's column 0 unchanged.
            var node = (MonoTreeNode)model.GetValue(iter, 0);
            
            if (null != node)
            {
                ((MonoCheckBoxRenderer)cell).CheckedState = node.CheckedState;
                cell.Sensitive = node.Enabled;
                // The check box appears only for nodes whose style is CheckBox and is greyed out
                // for disabled nodes.
                cell.Visible = node.NodeStyle == NodeStyle.CheckBox;
            }
        }

        /// <summary>
        /// Row visibility in the filter follows node.Visible.
        /// </summary>
        private static bool FilterFunction(Gtk.TreeModel model, Gtk.TreeIter iter)
        {
            try
            {
                var node = ((MonoTreeNode)model.GetValue(iter, 0));
                return node.Visible;
            }
            catch (Exception)
            {
                // A row whose node cannot be read, such as a row still holding null, counts as
                // visible.
                return true;
            }
        }
        
        private static void ImageDataFunction(Gtk.TreeViewColumn column, Gtk.CellRenderer cell, Gtk.TreeModel model, Gtk.TreeIter iter)
        {
            var node = ((MonoTreeNode)model.GetValue(iter, 0));
            if (null != node)
            {
                var imageRenderer = ((Gtk.CellRendererPixbuf)cell);
                // The image cell is hidden only when both the normal and the expanded appearance
                // lack an image.
                if (node.Override.NodeAppearance.Image == null && node.Override.ExpandedNodeAppearance.Image == null)
                {
                    imageRenderer.Visible = false;
                }
                else
                {
                    // Each System.Drawing image is converted to a PNG-based Pixbuf on every draw.
                    // The closed-expander picture reuses the normal image, and the open one uses
                    // the expanded image.
                    imageRenderer.Pixbuf = ImageUtils.ImageToPixbuf(node.Override.NodeAppearance.Image, ImageFormat.Png);
                    imageRenderer.PixbufExpanderClosed = imageRenderer.Pixbuf;
                    imageRenderer.PixbufExpanderOpen = ImageUtils.ImageToPixbuf(node.Override.ExpandedNodeAppearance.Image, ImageFormat.Png);
                    imageRenderer.Visible = true;
                }
                // Disabled nodes draw their image greyed out.
                cell.Sensitive = node.Enabled;
            }
        }

        private static void TextDataFunction(Gtk.TreeViewColumn column, Gtk.CellRenderer cell, Gtk.TreeModel model, Gtk.TreeIter iter)
        {
            var node = ((MonoTreeNode)model.GetValue(iter, 0));
            if (node != null)
            {
                var CellText = ((Gtk.CellRendererText)cell);
                // Text containing "color" anywhere is taken as ready-made Pango markup; any other
                // text is wrapped in a span colored with ForeColor.
                if (!node.Text.Contains("color"))
                {
                    var color = node.ForeColor;
                    // Builds #RRGGBB from the color: R=255, G=0, B=128 gives #FF0080. Alpha is
                    // ignored.
                    var text_color = "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
                    CellText.Markup = "<span color='" + text_color + "'>" + node.Text + "</span>";
                }
                else
                    CellText.Markup = node.Text;
                
                // Disabled nodes draw their text greyed out.
                cell.Sensitive = node.Enabled;
            }
        }
        
        // -------------------------------------------------------------------------------------

        /// <summary>
        /// Nullifies the Gtk.Model
        /// </summary>
        public void BeginBuild()
        {
            // Detaching the model lets many rows be added to the store without the view reacting
            // to each one. EndBuild must follow to show the tree again.
            this.TreeView.Model = null;
        }

        /// <summary>
        /// Recreates the Gtk.Model and applies the current model filter
        /// </summary>
        public void EndBuild()
        {
            // The same filter instance is reattached, and its visibility function stays in place.
            // The nodes built expanded open now that the view has its model again.
            this.TreeView.Model = this.TreeModelFilter;
            // Only root nodes are visited here.
            foreach (MonoTreeNode node in this.Nodes)
                node.ExpandStored();
        }

        private void TreeViewRowActivated(object o, Gtk.RowActivatedArgs args)
        {
            Gtk.TreeIter iter;
            // args.Path is in filter space and is converted before the store is read.
            this.TreeStore.GetIter(out iter, this.TreeModelFilter.ConvertPathToChildPath(args.Path));
            var node = (MonoTreeNode)this.TreeStore.GetValue(iter, 0);
            int x;
            int y;
            this.Bin.GetPointer(out x, out y);
            // Row activation, by double-click or by pressing Enter, is reported as
            // NodeDoubleClick.
            this.FireEvent(TreeEventIds.NodeDoubleClick, new NodeEventArgs(node));
        }

        /// <summary>
        /// ConnectBefore runs this ahead of the default handler. args.Iter belongs to the filter
        /// model, which is why the value is read through TreeModelFilter.
        /// </summary>
        [GLib.ConnectBefore]
        private void TreeViewRowCollapsed(object o, Gtk.RowCollapsedArgs args)
        {
            var node = this.TreeModelFilter.GetValue(args.Iter, 0) as MonoTreeNode;
            if (node != null)
            {
                // The node's own state is brought in line with the view before AfterCollapse is
                // raised.
                node.Collapse();
                this.FireEvent(TreeEventIds.AfterCollapse, new NodeEventArgs(node));
            }
        }

        /// <summary>
        /// Mirrors the collapse handler: the filter iterator gives the node, whose state is updated
        /// before AfterExpand is raised.
        /// </summary>
        [GLib.ConnectBefore]
        private void TreeViewRowExpanded(object o, Gtk.RowExpandedArgs args)
        {
            var node = this.TreeModelFilter.GetValue(args.Iter, 0) as MonoTreeNode;
            if (node != null)
            {
                node.Expand();
                this.FireEvent(TreeEventIds.AfterExpand, new NodeEventArgs(node));
            }
        }

        private void TreeViewSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                Gtk.TreeIter xiter;
                var selection = (Gtk.TreeSelection)sender;
                selection.GetSelected(out xiter);
                // A zero stamp means GetSelected found no row, as after the selection is cleared.
                if (xiter.Stamp != 0)
                {
                    var node = (MonoTreeNode)this.TreeModelFilter.GetValue(xiter, 0);

                    if (null != node)
                    {
                        int x;
                        int y;
                        this.Bin.GetPointer(out x, out y);
                        // NodeActivated is raised before m_activeNode changes, so handlers that
                        // read ActiveNode still see the previous node.
                        this.FireEvent(TreeEventIds.NodeActivated, new NodeEventArgs(node));
                        this.m_activeNode = node;
                    }
                }
            }        
            catch (Exception)
            {
            }
        }

        #endregion //Methods
    }

    #endregion //MonoTree
}
