using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Layout;
using Allabex.Core.MonoControls.Utils;
using Allabex.Core.MonoControls.Menu;
using System.Drawing.Imaging;
using DataObject = Allabex.Core.MonoControls.Shared.DataObject;
using IDataObject = Allabex.Core.MonoControls.Shared.IDataObject;


namespace Allabex.Core.MonoControls {
	[System.ComponentModel.DefaultEvent("Click")]
	[System.ComponentModel.DefaultProperty("Text")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Serializable]
	public class MonoControl : IMonoBindableComponent, IMonoArrangedElement, IComponent, IDisposable {
        private Font m_font;
        private MonoControl m_parent;
        private Rectangle m_bounds;
        private LayoutType m_layoutType;
        private bool m_enabled;
        private bool m_visible;
        private ISite m_site;
        private EventHandlerList m_events;
        private bool m_created;
        private bool m_focusWithin;
        private bool m_handleCreated;
        private readonly MonoPropertyStore m_propertyStore;
        private int m_tabIndex;
        private MonoCreateParams m_createParams;
        private bool m_allowDrop;
        private bool m_allowDrag;
        private MonoCursor m_cursor;
        private short updateCount;
        private MonoControlStyles controlStyle;
        internal MonoBin Bin;
        private string m_text = string.Empty;
        private MonoDragDropEffects m_dragDropEffects = MonoDragDropEffects.Move;
        private Color m_foreColor = SystemColors.ControlText;

        bool IMonoArrangedElement.ParticipatesInLayout
        {
            get
            {
                return false;
            }
        }
        MonoPropertyStore IMonoArrangedElement.Properties
		{
			get
			{
				return Properties;
			}
		}
		MonoArrangedElementCollection IMonoArrangedElement.Children
		{
			get
			{
                MonoControlCollection value = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
                if (null == value)
                    return MonoArrangedElementCollection.Empty;
				return value;
			}
		}
		IMonoArrangedElement IMonoArrangedElement.Container
		{
			get
			{
				return this.ParentInternal;
			}
		}

        internal DataObject dragdropdata = new DataObject();

        /// <summary>
        /// An ordered list of child controls. Index order is insertion order, and BringToFront
        /// relies on this by moving a control to the end. Adding, removing and clearing go through
        /// Add and Remove, so parent assignment and the ControlAdded and ControlRemoved events stay
        /// in step with the list.
        /// </summary>
        public class MonoControlCollection : MonoArrangedElementCollection, IList, ICloneable {
            private readonly MonoControl m_owner;

			public MonoControlCollection(MonoControl owner) {
				m_owner = owner;
			}

			public virtual MonoControl this[int index] {
				get {
					if (index < 0 || index >= Count) {
						throw new ArgumentOutOfRangeException("index", "IndexOutOfRange");
					}
					return (MonoControl)InnerList[index];
				}
			}

            public virtual MonoControl this[string key]
            {
                get
                {
                    if (!string.IsNullOrEmpty(key))
                    {
                        int index = IndexOfKey(key);
                        if (IsValidIndex(index))
                        {
                            return this[index];
                        }
                    }
                    return null;
                }
            }

			public MonoControl Owner {
				get {
					return m_owner;
				}
			}

			/// <summary>
			/// A null value is silently ignored. There is no duplicate check, so adding a control
			/// that is already present appends it a second time. The parent is assigned before
			/// ControlAdded is raised, so handlers see the new Parent.
			/// </summary>
			public virtual void Add(MonoControl value) {
				if (value != null) {
					 InnerList.Add(value);
					value.AssignParent(m_owner);                    
					m_owner.OnControlAdded(new MonoControlEventArgs(value));
				}
			}

			/// <summary>
			/// A null array throws. An empty array returns without freezing notifications. Null
			/// entries inside the array are skipped by Add. ThawChildNotify runs in finally, so a
			/// throwing ControlAdded handler does not leave the bin frozen.
			/// </summary>
			public virtual void AddRange(MonoControl[] controls) {
				if (controls == null) {
					throw new ArgumentNullException("controls");
				}
				if (controls.Length > 0) {
					// Performance: In the worst case the bin will be repainted once per control added. 
					m_owner.Bin.FreezeChildNotify();
					try {
						foreach (MonoControl control in controls) {
							Add(control);
						}
					}
					finally {
						m_owner.Bin.ThawChildNotify();
					}
				}
			}

			/// <summary>
			/// Removing from the end keeps every remaining index valid and avoids shifting the list
			/// on each removal. ControlRemoved is raised once per child, last child first.
			/// </summary>
			public virtual void Clear() {
				// Performance: In the worst case the bin will be repainted once per control removed. 
				m_owner.Bin.FreezeChildNotify();
				try {
					while (Count != 0) {
						RemoveAt(Count - 1);
					}
				}
				finally {
					m_owner.Bin.ThawChildNotify();
				}
			}

			public bool Contains(MonoControl control) {
				return InnerList.Contains(control);
			}

			/// <summary>
			/// The lookup is by Name, case-insensitively. A null or empty key is never found.
			/// </summary>
			public virtual bool ContainsKey(string key) {
				return IsValidIndex(IndexOfKey(key));
			}

            /// <summary>
            /// An empty key throws ArgumentNullException too, not only null. The result is a copy,
            /// so changing it does not affect the collection.
            /// </summary>
            public MonoControl[] Find(string key, bool searchAllChildren)
            {

				if (string.IsNullOrEmpty(key)) {
                    throw new ArgumentNullException("key", "FindKeyMayNotBeEmptyOrNull");
                }
                ArrayList foundControls = FindInternal(key, searchAllChildren, this, new ArrayList());
				MonoControl[] found = new MonoControl[foundControls.Count];

                foundControls.CopyTo(found, 0);
                return found;
			}

			/// <summary>
			/// A null collection or list yields null. Callers pass a non-null list, and the
			/// recursion reuses that same list, so matches accumulate in depth-first order: each
			/// level's direct matches come before matches in its children.
			/// </summary>
			private ArrayList FindInternal(string key, bool searchAllChildren, MonoControlCollection controlsToLookIn, ArrayList foundControls)
			{
				if ((controlsToLookIn == null) || (foundControls == null))
				{
					return null;
				}
				// Any exception ends the search quietly. The caller then gets whatever had been
				// collected up to that point.
				try
				{
					for (int i = 0; i < controlsToLookIn.Count; i++)
					{
						if (controlsToLookIn[i] == null)
						{
							continue;
						}

						// Names compare under the invariant culture ignoring case, so "OkButton"
						// matches "okbutton". Duplicate names are all returned.
						if (string.Equals(controlsToLookIn[i].Name, key, StringComparison.InvariantCultureIgnoreCase))
						{
							foundControls.Add(controlsToLookIn[i]);
						}
					}

					if (!searchAllChildren)
					{
						return foundControls;
					}

					// When searching all children, dive into every child collection
					// regardless of whether the child itself matched.
					for (int j = 0; j < controlsToLookIn.Count; j++)
					{
						if (controlsToLookIn[j] != null && controlsToLookIn[j].Controls != null && controlsToLookIn[j].Controls.Count > 0)
						{
							foundControls = FindInternal(key, searchAllChildren, controlsToLookIn[j].Controls, foundControls);
						}
					}
				}
				catch (Exception)
				{
				}
				return foundControls;
			}

			// Indicates the index of the specified child control in this collection.
			public int GetChildIndex(MonoControl child) {
				return GetChildIndex(child, true);
			}

			// Indicates the index of the specified child control in this collection;
			// returns -1 if the child is not in the collection and throwException is false.
			public virtual int GetChildIndex(MonoControl child, bool throwException) {
				int index = IndexOf(child);
				if (index == -1) {
					if (throwException) {
						throw new ArgumentException("ControlNotChild");
					}
				}
				return index;
			}

			public override IEnumerator GetEnumerator() {
				return new ControlCollectionEnumerator(this);
			}

			public int IndexOf(MonoControl control) {
				return InnerList.IndexOf(control);
			}

			/// <summary>
			/// When several children share a name, the first one in list order wins. The string
			/// indexer and RemoveByKey therefore always act on that first match.
			/// </summary>
			public virtual int IndexOfKey(string key) {
				if (!string.IsNullOrEmpty(key)) // we dont support empty or null keys.
				{
					for (int i = 0; i < Count; i++)
					{
						if (this[i] != null && string.Equals(this[i].Name, key, StringComparison.InvariantCultureIgnoreCase))
						{
							return i;
						}
					}
				}

				// we dont have the item in our list - return -1
				return -1;
			}

			private bool IsValidIndex(int index) {
				return ((index >= 0) && (index < Count));
			}

			public virtual void Remove(MonoControl value) {
				if (value != null) {
					InnerList.Remove(value);
					value.AssignParent(null);
					m_owner.OnControlRemoved(new MonoControlEventArgs(value));
				}
			}

			/// <summary>
			/// An out-of-range index throws ArgumentOutOfRangeException from the indexer before
			/// Remove runs.
			/// </summary>
			public void RemoveAt(int index) {
				Remove(this[index]);
			}

			public virtual void RemoveByKey(string key) {
				int index = IndexOfKey(key);
				if (IsValidIndex(index)) {
					RemoveAt(index);
				}
			}

			public virtual void SetChildIndex(MonoControl child, int newIndex) {
				SetChildIndexInternal(child, newIndex);
			}

			internal virtual void SetChildIndexInternal(MonoControl child, int newIndex) {
				if (child == null) {
					throw new ArgumentNullException("child");
				}

				int currentIndex = GetChildIndex(child);
				if (currentIndex != newIndex) {
					if (newIndex >= Count || newIndex == -1) {
						newIndex = Count - 1;
					}
				}
			}

			/// <summary>
			/// A non-MonoControl value throws. The returned index comes from IndexOf, so if the
			/// control was already present it is the earlier position, not the newly appended one.
			/// </summary>
			int IList.Add(object control) {
				if (!(control is MonoControl)) {
					throw new ArgumentException("ControlBadControl", "control");
				}
				Add((MonoControl)control);
				return IndexOf((MonoControl)control);
			}

			/// <summary>
			/// A value that is not a MonoControl is ignored rather than rejected, unlike IList.Add.
			/// </summary>
			void IList.Remove(object control) {
				if (control is MonoControl) {
					Remove((MonoControl)control);
				}
			}

			/// <summary>
			/// This is a shallow copy. The new collection belongs to the same owner and receives
			/// the same control references directly into InnerList. Children are not reparented and
			/// no ControlAdded events are raised.
			/// </summary>
			object ICloneable.Clone() {
                MonoControlCollection dc = m_owner.CreateControlsInstance();
                dc.InnerList.AddRange(this);
                return dc;
			}
		    
            /// <summary>
            /// The count is captured at creation. Controls added during enumeration are not
            /// visited. If controls are removed, enumeration stops at the new end instead of
            /// throwing.
            /// </summary>
            private class ControlCollectionEnumerator : IEnumerator {

                private readonly MonoControlCollection m_controls;
                private int m_current;
                private readonly int m_originalCount;

                public ControlCollectionEnumerator(MonoControlCollection controls) {
                    m_controls = controls;
                    m_originalCount = controls.Count;
                    m_current = -1;
                }

                public object Current {
                    get {
                        // Are we at BOF or EOF?
                        if (m_current == -1) {
                            return null;
                        }

                        return m_controls[m_current];
                    }
                }

                public bool MoveNext() {
                    // The stop point is the smaller of the current and original counts. With 5
                    // children and 2 removed mid-loop, at most 3 items are yielded.
                    if (m_current < m_controls.Count - 1 && m_current < m_originalCount - 1) {
                        m_current++;
                        return true;
                    }
                    // Either the client controls list has changed since we were instantiated,
                    // or we're at the end of the list already.
                    return false;
                }

                public void Reset() {
                    m_current = -1;
                }
            }

	    }

		[System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
        public event EventHandler Disposed {
            add {
				Events.AddHandler(EventDisposed, value);
			}
			remove {
				Events.RemoveHandler(EventDisposed, value);
			}
		}

		/// <summary>
		/// The bin wraps exactly one Gtk.EventBox. Everything visible or interactive lives inside
		/// that box, because the box owns the GdkWindow that receives input and expose events. Most
		/// members below hide the Gtk.Bin versions and redirect them to the box.
		/// </summary>
		internal class MonoBin : Gtk.Bin {

            private readonly MonoControl m_owner;
            private readonly Gtk.EventBox m_eventBox;

		    internal Gtk.EventBox EventBox
		    {
		        get
		        {
		            return m_eventBox;
		        }
		    }
			
			public MonoControl Owner {
				get {
					return m_owner;
				}
			}

			/// <summary>
			/// The owner's BackColorChanged is hooked before the event box exists. Nothing can
			/// raise it until the constructor returns, because the owner is still inside its own
			/// constructor.
			/// </summary>
			public MonoBin(MonoControl owner) : base() {
				m_owner = owner;
				m_owner.BackColorChanged += ControlBackColorChanged;
                Gtk.EventBox eventBox = new Gtk.EventBox();
                eventBox.NoShowAll = false;
                eventBox.Visible = true;
                eventBox.BorderWidth = 0;
                m_eventBox = eventBox;
                m_eventBox.ExposeEvent += EventBoxExposeEvent;
                
                global::Stetic.Gui.Initialize (this);
                global::Stetic.BinContainer.Attach (this);
                // base.Add is used on purpose. The hiding Add below forwards into the event box,
                // so calling it here would try to put the event box inside itself. This is the
                // only widget added directly to the bin.
                base.Add(m_eventBox);
			}

            #region Public Controls

            public event EventHandler SensitiveChanged;

            /// <summary>
            /// These "new" events and properties re-route to the event box. A handler attached
            /// through a MonoBin reference gets the box's signals. A handler attached through a
            /// plain Gtk.Widget reference binds to the bin itself and gets a different set of
            /// events.
            /// </summary>
            public new event EventHandler Realized {
                add {
                    m_eventBox.Realized += value;
                }
                remove {
                    m_eventBox.Realized -= value;
                }
            }

            /// <summary>
            /// SensitiveChanged fires on every assignment, even when the value is unchanged. It
            /// fires only when the setter is reached through a MonoBin-typed reference, because
            /// "new" hides rather than overrides.
            /// </summary>
            public new bool Sensitive {
                set {
                    base.Sensitive = value;
                    EventHandler handler = SensitiveChanged;
                    if (handler != null) {
                        handler(this, new EventArgs());
                    }
                }
                get {
                    return base.Sensitive;
                }
            }

            /// <summary>
            /// With VisibleWindow false the event box paints no background of its own, so whatever
            /// is behind it shows through. MonoControl.BackColor toggles this for
            /// Color.Transparent.
            /// </summary>
            internal bool VisibleWindow {
                get {
                    return m_eventBox.VisibleWindow;
                }
                set {
                    m_eventBox.VisibleWindow = value;
                }
            }

            public new event Gtk.KeyPressEventHandler KeyPressEvent
            {
                add
                {
                    m_eventBox.KeyPressEvent += value;
                }
                remove
                {
                    m_eventBox.KeyPressEvent -= value;
                }
            }

            public new event Gtk.KeyReleaseEventHandler KeyReleaseEvent
            {
                add
                {
                    m_eventBox.KeyReleaseEvent += value;
                }
                remove
                {
                    m_eventBox.KeyReleaseEvent -= value;
                }
            }

            public new event Gtk.ButtonPressEventHandler ButtonPressEvent {
                add {
                    m_eventBox.ButtonPressEvent += value;
                }
                remove {
                    m_eventBox.ButtonPressEvent -= value;
                }
            }

            public new event Gtk.ButtonReleaseEventHandler ButtonReleaseEvent {
                add {
                    m_eventBox.ButtonReleaseEvent += value;
                }
                remove {
                    m_eventBox.ButtonReleaseEvent -= value;
                }
            }

            public new event Gtk.EnterNotifyEventHandler EnterNotifyEvent {
                add {
                    m_eventBox.EnterNotifyEvent += value;
                }
                remove {
                    m_eventBox.EnterNotifyEvent -= value;
                }
            }

            public new event Gtk.LeaveNotifyEventHandler LeaveNotifyEvent {
                add {
                    m_eventBox.LeaveNotifyEvent += value;
                }
                remove {
                    m_eventBox.LeaveNotifyEvent -= value;
                }
            }

            public new event Gtk.SizeAllocatedHandler SizeAllocated {
                add {
                    m_eventBox.SizeAllocated += value;
                }
                remove {
                    m_eventBox.SizeAllocated -= value;
                }
            }

            public new event Gtk.SizeRequestedHandler SizeRequested {
                add {
                    m_eventBox.SizeRequested += value;
                }
                remove {
                    m_eventBox.SizeRequested -= value;
                }
            }

            public new event Gtk.DragBeginHandler DragBegin {
                add {
                    m_eventBox.DragBegin += value;
                }
                remove {
                    m_eventBox.DragBegin -= value;
                }
            }

            public new event Gtk.DragEndHandler DragEnd {
                add {
                    m_eventBox.DragEnd += value;
                }
                remove {
                    m_eventBox.DragEnd -= value;
                }
            }

            public new event Gtk.DragDataGetHandler DragDataGet {
                add {
                    m_eventBox.DragDataGet += value;
                }
                remove {
                    m_eventBox.DragDataGet -= value;
                }
            }

            public new event Gtk.DragDataReceivedHandler DragDataReceived {
                add {
                    m_eventBox.DragDataReceived += value;
                }
                remove {
                    m_eventBox.DragDataReceived -= value;
                }
            }

            public new event Gtk.DragLeaveHandler DragLeave {
                add {
                    m_eventBox.DragLeave += value;
                }
                remove {
                    m_eventBox.DragLeave -= value;
                }
            }

            public new event Gtk.DragMotionHandler DragMotion {
                add {
                    m_eventBox.DragMotion += value;
                }
                remove {
                    m_eventBox.DragMotion -= value;
                }
            }

            public new event Gtk.DragDropHandler DragDrop {
                add {
                    m_eventBox.DragDrop += value;
                }
                remove {
                    m_eventBox.DragDrop -= value;
                }
            }

            public new event Gtk.DragFailedHandler DragFailed {
                add {
                    m_eventBox.DragFailed += value;
                }
                remove {
                    m_eventBox.DragFailed -= value;
                }
            }

            public new event Gtk.DragDataDeleteHandler DragDataDelete {
                add {
                    m_eventBox.DragDataDelete += value;
                }
                remove {
                    m_eventBox.DragDataDelete -= value;
                }
            }

            public new event Gtk.AddedHandler Added
            {
                add
                {
                    m_eventBox.Added += value;
                }
                remove
                {
                    m_eventBox.Added -= value;
                }
            }

            public new Gdk.Rectangle Allocation {
                get {
                    return m_eventBox.Allocation;
                }
            }

            public new Gtk.Requisition Requisition {
                get {
                    return m_eventBox.Requisition;
                }
            }
            #endregion

            /// <summary>
            /// Only R, G and B reach GTK and the alpha channel is dropped. Transparency is handled
            /// separately through VisibleWindow, not through this colour. The sender must be the
            /// MonoControl that raised BackColorChanged; an unset (empty) colour is the nearest
            /// parent's, and with none GTK's own background stays.
            /// </summary>
            private void ControlBackColorChanged(object sender, EventArgs e) {
			    Color color = ((MonoControl) sender).BackColor;
			    for (MonoControl parent = ((MonoControl) sender).Parent; color.IsEmpty && parent != null; parent = parent.Parent)
			        color = parent.BackColor;
			    if (color.IsEmpty)
			        return;
			    m_eventBox.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(color.R, color.G, color.B));
			}

		    private void EventBoxExposeEvent(object o, Gtk.ExposeEventArgs args)
		    {
                OnBinPaint(args.Event);
		    }

            /// <summary>
            /// The event box holds a single child. A second Add throws until the first child is
            /// removed through Remove.
            /// </summary>
            public new void Add(Gtk.Widget widget)
            {
                if (m_eventBox.Child != null)
                    throw new Exception("Метод Add не может быть использован более одного раза.");
                
                m_eventBox.Add(widget);
		    }


			public new void Remove(Gtk.Widget widget)
		    {
                m_eventBox.Remove(widget);
		    }


            public override Gtk.Container.ContainerChild this[Gtk.Widget w] {
                get {
                    return m_eventBox[w];
                }
            }

		    public event EventHandler<PaintEventArgs> BinPaint;

            public event EventHandler<MonoMouseEventArgs> BinMotion;
            
            private Gdk.Pixbuf m_backgroundPixbuf;
		    private Image m_backgroundImage;

		    /// <summary>
		    /// The pixbuf copy is rebuilt only when a different Image reference is assigned.
		    /// Drawing into the same Image instance and reassigning it does not refresh the cached
		    /// pixbuf.
		    /// </summary>
		    public Image BackgroundImage
		    {
		        get
		        {
		            return m_backgroundImage;
		        }
		        set
		        {
		            if (m_backgroundImage != value)
		            {
		                m_backgroundImage = value;
                        m_backgroundPixbuf = ImageUtils.ImageToPixbuf(value, ImageFormat.Png);
		            }
		        }
		    }

		    /// <summary>
		    /// A fresh System.Drawing.Graphics is made over the exposed window for each expose
		    /// event and disposed once all handlers return. Handlers must not keep it. The clip
		    /// rectangle passed on is the exposed area, not the whole control.
		    /// </summary>
		    private void OnBinPaint(Gdk.EventExpose evnt)
		    {
		        if (BinPaint != null)
		        {
			        using (System.Drawing.Graphics dc = Gtk.DotNet.Graphics.FromDrawable(evnt.Window))
			        {
			            BinPaint(this,
			                     new PaintEventArgs(dc,
			                                        new Rectangle(evnt.Area.X,
			                                                      evnt.Area.Y,
			                                                      evnt.Area.Width,
			                                                      evnt.Area.Height)));
		            }
				}
		    }

	        private void OnBinMotion(Gdk.EventMotion evnt) {
	            if (BinMotion != null)
	                BinMotion(this, new MonoMouseEventArgs(MonoMouseButtons.None, 0, (int)evnt.X, (int)evnt.Y, 0));
	        }

            /// <summary>
            /// GdkWindow is null before realization (e.g. a hidden child), so then only the draw is
            /// queued. The explicit InvalidateRect covers the allocation in addition to the queued draw.
            /// </summary>
            internal void Refresh() {
                m_eventBox.QueueDraw();
                m_eventBox.GdkWindow?.InvalidateRect(m_eventBox.Allocation, true);
            }
	    }

		internal enum LayoutType {
			Anchor,
			Dock
		}
        /// <summary>
        /// Each object is an identity key into the EventHandlerList. Only reference identity
        /// matters, so two keys must never be the same instance.
        /// </summary>
        private static readonly Object ControlAddedEvent = new Object();
        private static readonly Object ControlRemovedEvent = new Object();
        private static readonly Object MouseEnterEvent = new Object();
        private static readonly Object MouseLeaveEvent = new Object();
        private static readonly Object MouseDownEvent = new Object();
        private static readonly Object MouseUpEvent = new Object();
        private static readonly Object MouseClickEvent = new Object();
        private static readonly Object MouseDoubleClickEvent = new Object();
        private static readonly Object KeyPressEvent = new Object();
        private static readonly Object KeyDownEvent = new Object();
        private static readonly Object KeyUpEvent = new Object();
        private static readonly Object EventClick = new Object();
        private static readonly Object EventDoubleClick = new Object();
        private static readonly Object EventMouseMove = new Object();
        private static readonly Object EventMouseHover = new Object();
        private static readonly Object EventPreviewKeyDown = new Object();
        private static readonly Object EventBindingContext = new Object();
        private static readonly Object EventValidating = new Object();
        private static readonly Object EventValidated = new Object();
        private static readonly Object EventDisposed = new Object();
        private static readonly Object EventLayout = new Object();
        private static readonly Object EventVisible = new Object();
        private static readonly Object EventTabIndex = new Object();
        private static readonly Object EventPaint = new Object();
        private static readonly Object EventGotFocus = new Object();
        private static readonly Object EventLostFocus = new Object();
        private static readonly Object EventEnter = new Object();
        private static readonly Object EventLeave = new Object();
        private static readonly Object EventEnabled = new Object();
        private static readonly Object EventSize = new Object();
        private static readonly Object EventResize = new Object();
        private static readonly Object EventAutoSizeChanged = new Object();
        private static readonly Object EventPaddingChanged = new Object();
        private static readonly Object EventMarginChanged = new Object();
        private static readonly Object EventText = new Object();
        private static readonly Object EventBackgroundImage = new Object();
        private static readonly Object EventBackgroundImageLayout = new Object();
        private static readonly Object EventTabStop = new Object();
        private static readonly Object EventImeModeChanged = new Object();
        private static readonly Object EventRightToLeft = new Object();
        private static readonly Object EventFont = new Object();
        private static readonly Object EventParent = new Object();
        private static readonly Object EventHandleDestroyed = new Object();
        private static readonly Object EventHandleCreated = new Object();
        private static readonly Object EventDragDrop = new Object();
        private static readonly Object EventDragEnter = new Object();
        private static readonly Object EventDragLeave = new Object();
        private static readonly Object EventDragOver = new Object();
        private static readonly Object EventBackColor = new Object();
        private static readonly Object EventContextMenuStrip = new Object();

        /// <summary>
        /// Keys are allocated once, when the type initializes. Each property needs its own key;
        /// reusing one would make two properties overwrite each other in the store.
        /// </summary>
        private static readonly int PropBackColor = MonoPropertyStore.CreateKey();
        private static readonly int PropName = MonoPropertyStore.CreateKey();
        private static readonly int PropBackgroundImageLayout = MonoPropertyStore.CreateKey();
        private static readonly int PropBindingManager = MonoPropertyStore.CreateKey();
        private static readonly int PropBindings = MonoPropertyStore.CreateKey();
        private static readonly int PropControlsCollection = MonoPropertyStore.CreateKey();
        private static readonly int PropRightToLeft = MonoPropertyStore.CreateKey();
        private static readonly int PropUserData = MonoPropertyStore.CreateKey();
        private static readonly int PropRegion = MonoPropertyStore.CreateKey();
        private static readonly int PropContextMenuStrip = MonoPropertyStore.CreateKey();

        /// <summary>
        /// Dock and Anchor are mutually exclusive. Setting either one resets the other and records
        /// which layout mode the parent should apply.
        /// </summary>
        public virtual MonoDockStyle Dock {
            get {
				return DockStyle;
            }
            set {
				// Any non-None value switches the layout type to Dock, even when the dock style is
				// unchanged.
				if (value != MonoDockStyle.None) {
					m_layoutType = LayoutType.Dock;
				}

                if (DockStyle != value) {
					if (!Enum.IsDefined(typeof(MonoDockStyle), value)) {
						throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoDockStyle));
					}

					DockStyle = value;
					// Anchor falls back to Left|Top whenever docking changes, so returning to None
					// leaves the control anchored like a fresh one.
					AnchorStyle = MonoAnchorStyles.Left | MonoAnchorStyles.Top;

					if (DockStyle == MonoDockStyle.None) {
                        m_layoutType = LayoutType.Anchor;
                    }

                    // Only a MonoContainerControl parent is asked to relayout immediately. Other
                    // parents pick up the change on their next layout pass.
                    if (m_parent != null) {
						if (m_parent is MonoContainerControl) {
							MonoContainerControl lib = (MonoContainerControl)m_parent;
							lib.PerformLayout(this, LayoutType.Dock);
						}
					}
				}
			}
		}

		/// <summary>
		/// Every assignment switches the layout type to Anchor, even with an unchanged value. Only
		/// an actual change clears docking and triggers a relayout.
		/// </summary>
		public virtual MonoAnchorStyles Anchor {
			get {
				return AnchorStyle;
			}
            set {
				m_layoutType = LayoutType.Anchor;

                if (AnchorStyle != value) {
					AnchorStyle = value;
					DockStyle = MonoDockStyle.None;

					if (m_parent != null) {
						if (m_parent is MonoContainerControl) {
							MonoContainerControl lib = (MonoContainerControl)m_parent;
							lib.PerformLayout(this, LayoutType.Anchor);
						}
					}
				}
			}
        }

		public object Tag {
			get {
                return Properties.GetObject(PropUserData);
			}
			set {
                Properties.SetObject(PropUserData, value);
			}
        }
        #region MouseEvents
        /// <summary>
        ///  Occurs when a key is pressed down while the control has focus. 
        /// </summary>	
        public event MonoKeyEventHandler KeyDown {
            add {
                Events.AddHandler(KeyDownEvent, value);
            }
            remove {
                Events.RemoveHandler(KeyDownEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when a key is pressed while the control has focus.
        /// </summary> 
        public event MonoKeyPressEventHandler KeyPress {
            add {
                Events.AddHandler(KeyPressEvent, value);
            }
            remove {
                Events.RemoveHandler(KeyPressEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when a key is released while the control has focus.
        /// </summary>	
        public event MonoKeyEventHandler KeyUp {
            add {
                Events.AddHandler(KeyUpEvent, value);
            }
            remove {
                Events.RemoveHandler(KeyUpEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when a mouse button is pressed over the control.
        /// </summary>	
        public event MonoMouseEventHandler MouseDown {
            add {
                Events.AddHandler(MouseDownEvent, value);
            }
            remove {
                Events.RemoveHandler(MouseDownEvent, value);
            }

        }

        /// <summary>
        ///  Occurs when a mouse button is released over the control.
        /// </summary>
        public event MonoMouseEventHandler MouseUp {
            add {
                Events.AddHandler(MouseUpEvent, value);
            }
            remove {
                Events.RemoveHandler(MouseUpEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when the mouse pointer
        ///  is moved over the control.
        /// </summary>	
        public event MonoMouseEventHandler MouseMove {
            add {
                Events.AddHandler(EventMouseMove, value);
            }
            remove {
                Events.RemoveHandler(EventMouseMove, value);
            }
        }

        /// <summary>
        ///  Raised when the user hovers the mouse over the control.
        /// </summary>
        public event EventHandler MouseHover {
            add {
                Events.AddHandler(EventMouseHover, value);
            }
            remove {
                Events.RemoveHandler(EventMouseHover, value);
            }
        }

        /// <summary>
        ///  Occurs when the mouse pointer has left
        ///  the control.
        /// </summary>	
        public event EventHandler MouseLeave {
            add {
                Events.AddHandler(MouseLeaveEvent, value);
            }
            remove {
                Events.RemoveHandler(MouseLeaveEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when the mouse pointer enters the control.
        /// </summary>	
        public event EventHandler MouseEnter {
            add {
                Events.AddHandler(MouseEnterEvent, value);
            }
            remove {
                Events.RemoveHandler(MouseEnterEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when the control is clicked.
        /// </summary>
        public event EventHandler Click {
            add {
                Events.AddHandler(EventClick, value);
            }
            remove {
                Events.RemoveHandler(EventClick, value);
            }
        }

        /// <summary>
        ///  Occurs when the control is clicked by the mouse.
        /// </summary>
        public event MonoMouseEventHandler MouseClick {
            add {
                Events.AddHandler(MouseClickEvent, value);
            }
            remove {
                Events.RemoveHandler(MouseClickEvent, value);
            }
        }

        /// <summary>
        ///  Occurs when the control is double clicked.
        /// </summary>	
        public event EventHandler DoubleClick {
            add {
                Events.AddHandler(EventDoubleClick, value);
            }
            remove {
                Events.RemoveHandler(EventDoubleClick, value);
            }
        }

        /// <summary>
        ///  Occurs when the control is double
        ///  clicked by the mouse.
        /// </summary>
        public event MonoMouseEventHandler MouseDoubleClick {
            add {
                Events.AddHandler(MouseDoubleClickEvent, value);
            }
            remove {
                Events.RemoveHandler(MouseDoubleClickEvent, value);
            }
	    }

	    #endregion

        #region Container Events
		/// <summary>
		///    Occurs when a new control is added to the controls collection.
		/// </summary>
		public event ControlEventHandler ControlAdded {
			add {
				Events.AddHandler(ControlAddedEvent, value);
			}
			remove {
				Events.RemoveHandler(ControlAddedEvent, value);
			}
		}

		/// <summary>
		///    Occurs when a control is removed from the controls collection.
		/// </summary>
		public event ControlEventHandler ControlRemoved {
			add {
				Events.AddHandler(ControlRemovedEvent, value);
			}
            remove {
				Events.RemoveHandler(ControlRemovedEvent, value);
			}
		}
        #endregion

        #region CommonEvents

        /// <summary>
        ///  Occurs when the control receives focus.
        /// </summary>	
        public event EventHandler GotFocus {
            add {
                Events.AddHandler(EventGotFocus, value);
            }
            remove {
                Events.RemoveHandler(EventGotFocus, value);
            }
        }

        /// <summary>
        ///  Occurs when the control loses focus.
        /// </summary>	      
        public event EventHandler LostFocus {
            add {
                Events.AddHandler(EventLostFocus, value);
            }
            remove {
                Events.RemoveHandler(EventLostFocus, value);
            }
        }

        /// <summary>
        ///  Occurs when the input focus enters the control.
        /// </summary>
        public event EventHandler Enter {
            add {
                Events.AddHandler(EventEnter, value);
            }
            remove {
                Events.RemoveHandler(EventEnter, value);
            }
        }

        /// <summary>
        ///  Occurs when the input focus leaves the control.
        /// </summary>
        public event EventHandler Leave {
            add {
                Events.AddHandler(EventLeave, value);
            }
            remove {
                Events.RemoveHandler(EventLeave, value);
            }
        }


        /// <summary>
        ///  Occurs when the Size property has changed value.
        /// </summary>	
        public event EventHandler SizeChanged {
            add {
                Events.AddHandler(EventSize, value);
            }
            remove {
                Events.RemoveHandler(EventSize, value);
            }
        }

        /// <summary>
        /// Occurs when the value of the AutoSize property changes.
        /// </summary>
        public event EventHandler AutoSizeChanged {
            add {
                Events.AddHandler(EventAutoSizeChanged, value);
            }
            remove {
                Events.RemoveHandler(EventAutoSizeChanged, value);
            }
        }


        /// <summary>
        ///  Occurs when the control is resized.
        /// </summary>	
        public event EventHandler Resize {
            add {
                Events.AddHandler(EventResize, value);
            }
            remove {
                Events.RemoveHandler(EventResize, value);
            }
        }

        /// <summary>
        ///  Occurs when the control lays out its child controls.
        /// </summary>	
        public event LayoutEventHandler Layout {
            add {
                Events.AddHandler(EventLayout, value);
            }
            remove {
                Events.RemoveHandler(EventLayout, value);
            }
        }

        /// <summary> 
        ///  Occurs when the control is redrawn.
        /// </summary>	
        public event PaintEventHandler Paint {
            add {
                Events.AddHandler(EventPaint, value);
            }
            remove {
                Events.RemoveHandler(EventPaint, value);
            }
        }

		#endregion

		#region Binding Controls

        /// <summary>
        ///    Occurs when the control's BindingContext has changed.
        /// </summary>
        public event EventHandler BindingContextChanged {
            add {
                Events.AddHandler(EventBindingContext, value);
            }
            remove {
                Events.RemoveHandler(EventBindingContext, value);
            }
        }


		/// <summary>
		///     Occurs when the control is validating.
		/// </summary>
		public event CancelEventHandler Validating {
			add {
				Events.AddHandler(EventValidating, value);
			}
			remove {
				Events.RemoveHandler(EventValidating, value);
			}
		}

        /// <summary>
        ///     Occurs after the control is successfully validated.
        /// </summary>
        public event EventHandler Validated {
            add {
                Events.AddHandler(EventValidated, value);
            }
            remove {
                Events.RemoveHandler(EventValidated, value);
            }
        }
		#endregion

		#region Drag and Drop Controls

        /// <summary>
        ///  Occurs when a drag-and-drop operation is completed.
        /// </summary>	
        public event MonoDragEventHandler DragDrop {
            add {
                Events.AddHandler(EventDragDrop, value);
            }
            remove {
                Events.RemoveHandler(EventDragDrop, value);
            }
        }

        /// <summary>
        ///  Occurs when an object is dragged into the control's bounds.
        /// </summary>
        public event MonoDragEventHandler DragEnter {
            add {
                Events.AddHandler(EventDragEnter, value);
            }
            remove {
                Events.RemoveHandler(EventDragEnter, value);
            }
        }

        /// <summary>
        ///  Occurs when an object is dragged out of the control's bounds.
        /// </summary>
        public event EventHandler DragLeave {
            add {
                Events.AddHandler(EventDragLeave, value);
            }
            remove {
                Events.RemoveHandler(EventDragLeave, value);
            }
        }

        /// <summary>
        ///  Occurs when an object is dragged over the control's bounds.
        /// </summary>
        public event MonoDragEventHandler DragOver {
            add {
                Events.AddHandler(EventDragOver, value);
            }
            remove {
                Events.RemoveHandler(EventDragOver, value);
            }
        }
		#endregion

		#region Creation and Destruction Controls

        /// <summary>
        ///  Occurs when the control's handle has been created.
        /// </summary>	
        public event EventHandler HandleCreated {
            add {
                Events.AddHandler(EventHandleCreated, value);
            }
            remove {
                Events.RemoveHandler(EventHandleCreated, value);
            }
        }


        /// <summary>
        ///  Occurs when the control's handle is destroyed.
        /// </summary>
        public event EventHandler HandleDestroyed {
            add {
                Events.AddHandler(EventHandleDestroyed, value);
            }
            remove {
                Events.RemoveHandler(EventHandleDestroyed, value);
            }
        }
		#endregion

		#region Control Behaviour

        /// <summary>
        ///  Occurs when the value of the Parent property changes.
        /// </summary>	
        public event EventHandler ParentChanged {
            add {
                Events.AddHandler(EventParent, value);
            }
            remove {
                Events.RemoveHandler(EventParent, value);
            }
        }

        /// <summary>
        ///  Occurs when the Font property changes.
        /// </summary>	
        public event EventHandler FontChanged {
            add {
                Events.AddHandler(EventFont, value);
            }
            remove {
                Events.RemoveHandler(EventFont, value);
            }
        }

        /// <summary>
        ///  Occurs when the value of the RightToLeft property changes.
        /// </summary>	
        public event EventHandler RightToLeftChanged {
            add {
                Events.AddHandler(EventRightToLeft, value);
            }
            remove {
                Events.RemoveHandler(EventRightToLeft, value);
            }
        }

        /// <summary>
        ///  Occurs when the value of the ImeMode property changes.
        /// </summary>	
        public event EventHandler ImeModeChanged {
            add {
                Events.AddHandler(EventImeModeChanged, value);
            }
            remove {
                Events.RemoveHandler(EventImeModeChanged, value);
            }
        }
		
        /// <summary>
        /// Occurs when the value of the TabStop property changes.
        /// </summary>	
        public event EventHandler TabStopChanged {
            add {
                Events.AddHandler(EventTabStop, value);
            }
            remove {
                Events.RemoveHandler(EventTabStop, value);
            }
        }

        /// <summary>
        ///  Occurs when the BackgroundImage property changes.
        /// </summary>	
        public event EventHandler BackgroundImageChanged {
            add {
                Events.AddHandler(EventBackgroundImage, value);
            }
            remove {
                Events.RemoveHandler(EventBackgroundImage, value);
            }
        }

        /// <summary>
        ///  Occurs when the BackgroundImageLayout property changes.
        /// </summary>	
        public event EventHandler BackgroundImageLayoutChanged {
            add {
                Events.AddHandler(EventBackgroundImageLayout, value);
            }
            remove {
                Events.RemoveHandler(EventBackgroundImageLayout, value);
            }
        }

        /// <summary>
        ///  Occurs when the Text property value changes.
        /// </summary>	
        public event EventHandler TextChanged {
			add {
                Events.AddHandler(EventText, value);
            }
            remove {
                Events.RemoveHandler(EventText, value);
            }
        }

        /// <summary>
        ///  Occurs when the Padding changes.
        /// </summary>	
        public event EventHandler PaddingChanged {
            add {
                Events.AddHandler(EventPaddingChanged, value);
            }
            remove {
                Events.RemoveHandler(EventPaddingChanged, value);
            }
        }

        /// <summary>
        ///  Occurs when the Margin changes.
        /// </summary>	
        public event EventHandler MarginChanged {
            add {
                Events.AddHandler(EventMarginChanged, value);
            }
            remove {
                Events.RemoveHandler(EventMarginChanged, value);
            }
        }

        /// <summary>
        ///  Occurs when the Visible property value has changed.
        /// </summary>	
        public event EventHandler VisibleChanged {
			add {
				Events.AddHandler(EventVisible, value);
			}
			remove {
				Events.RemoveHandler(EventVisible, value);
			}
		}

        /// <summary>
        ///  Occurs when the BackColor property value has changed.
        /// </summary>	
        public event EventHandler BackColorChanged {
            add {
                Events.AddHandler(EventBackColor, value);
            }
            remove {
                Events.RemoveHandler(EventBackColor, value);
            }
        }

		/// <summary>
		///  Occurs when the Enabled property value has changed.
		/// </summary>	
		public event EventHandler EnabledChanged {
			add {
				Events.AddHandler(EventEnabled, value);
			}
			remove {
				Events.RemoveHandler(EventEnabled, value);
			}
		}

		/// <summary>
		/// Occurs when the value of the TabIndex property changes.
		/// </summary>	
		public event EventHandler TabIndexChanged {
			add {
				Events.AddHandler(EventTabIndex, value);
			}
			remove {
				Events.RemoveHandler(EventTabIndex, value);
			}
		}
		#endregion

        /// <summary>
        ///  Occurs before a key is pressed. 
        /// </summary>
        public event MonoPreviewKeyDownEventHandler PreviewKeyDown {
            add {
                Events.AddHandler(EventPreviewKeyDown, value);
            }
            remove {
                Events.RemoveHandler(EventPreviewKeyDown, value);
            }
        }

        #region Source Code

        /// <summary>
        /// The bin is created first because the handler hookups below and the SetBounds call at the
        /// end all go through Bin.
        /// </summary>
        public MonoControl() {
	        Bin = new MonoBin(this);
            Bin.SensitiveChanged += Bin_SensitiveChanged;
            Bin.DragBegin += BinDragBegin;
            Bin.DragDataGet += BinDragDataGet;
            Bin.DragEnd += BinDragEnd;
            Bin.DragMotion += BinDragMotion;
            Bin.DragDrop += BinDragDrop;

            Bin.SizeAllocated += BinSizeAllocated;
		    Bin.BinPaint += BinBinPaint;
            Bin.BinMotion += BinBinMotion;
            
		    Bin.FocusInEvent += BinFocusInEvent;
            Bin.FocusOutEvent += BinFocusOutEvent;
            Bin.FocusChildSet += BinFocusChildSet;
	        Bin.AddNotification("parent", BinParentChanged);
            Bin.ButtonPressEvent += BinButtonPressEvent;
            Bin.ButtonReleaseEvent += BinButtonReleaseEvent;
            Bin.KeyPressEvent += BinKeyPressEvent; 
            Bin.KeyReleaseEvent += BinKeyReleaseEvent; 
            Bin.EnterNotifyEvent += BinEnterNotifyEvent; 
            Bin.LeaveNotifyEvent += BinLeaveNotifyEvent; 
            Bin.Realized += BinRealized;
		    m_propertyStore = new MonoPropertyStore();
			m_visible = true;
			m_enabled = true; // as its box, which GTK makes sensitive
			m_layoutType = LayoutType.Anchor;
			AnchorStyle = MonoAnchorStyles.Left | MonoAnchorStyles.Top;
            // DefaultSize is virtual and is called from this base constructor. A derived override
            // runs before the derived constructor body, so it must not depend on fields that body
            // sets.
            m_bounds.Size = DefaultSize;
            // Passing All pushes the initial size to GTK as a size request. With the default
            // Size.Empty that is 0×0.
            SetBounds(m_bounds.X, m_bounds.Y, m_bounds.Width, m_bounds.Height, MonoBoundsSpecified.All);
	        // This is hooked last so it holds a handler before any user code can subscribe.
	        // Dispose(true) raises Disposed.
	        Disposed += MonoControl_Disposed;
		}

	    /// <summary>
	    /// Clears the text after disposal. This assigns the field directly, so TextChanged is not
	    /// raised.
	    /// </summary>
	    void MonoControl_Disposed(object sender, EventArgs e)
        {
            m_text = string.Empty;
        }
 
		/// <summary>
        ///  Gets or sets the name of the control.
        /// </summary>
        public string Name {
            get {
				string name = (string)Properties.GetObject(PropName);
				
				// If we don't have a name, derive it from the control's site.
				//
                if (string.IsNullOrEmpty(name)) {
					if (Site != null) {
						name = Site.Name;
					}

					if (name == null) {
						name = ""; // We always want a non-null name.
					}
				}
				return name;
            }
            set {
                // An empty string is stored as null, so it behaves the same as never having set a
                // name.
                Properties.SetObject(PropName, (!string.IsNullOrEmpty(value) ? value : null));
            }
        }

		/// <summary>
		///  Gets or sets the tab order of the control within its container.
		/// </summary>
		public int TabIndex {
			get {
				return m_tabIndex;
			}
            set {
                if (m_tabIndex != value) {
                    m_tabIndex = value;
                    OnTabIndexChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the user can give the focus to this control
        /// using the TAB key. Always true; setting it only raises TabStopChanged.
        /// </summary>
        public bool TabStop {
			get {
                return true;
			}
			set {
				OnTabStopChanged(EventArgs.Empty);
			}
		}
        
        public virtual MonoLayoutEngine LayoutEngine {
            get {
                return MonoDefaultLayout.Instance;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control should resize to fit its
        /// contents.
        /// </summary>
        public virtual bool AutoSize {
            get {
                return MonoCommonProperties.GetAutoSize(this);
            }
            // The layout engine is initialised only when turning AutoSize on under the default
            // engine. The parent relayouts in either direction.
            set {
                if (value != AutoSize) {
                    MonoCommonProperties.SetAutoSize(this, value);
                    if (ParentInternal != null) {
                        if (value && ParentInternal.LayoutEngine == MonoDefaultLayout.Instance) {
                            ParentInternal.LayoutEngine.InitLayout(this, MonoBoundsSpecified.Size);
                        }
                        MonoLayoutTransaction.DoLayout(ParentInternal, this, MonoPropertyNames.AutoSize);
                    }
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        ///  Indicates whether the control is focused.
        /// </summary>
        public virtual bool Focused {
            get {
                // Both GTK flags must be set. A widget can be the focus child of its window while
                // that window is not focused, and that case reports false.
                return Bin.HasFocus && Bin.IsFocus;
            }
            set {
                Bin.HasFocus = value;
                Bin.IsFocus = value;
            }
        }


        /// <summary>
        ///  Gets or sets the text associated with the control.
        /// </summary>
        [Bindable(true)]
        public virtual string Text {
            get {
                return m_text;
            }
            set {
                // Null is normalised to string.Empty, so the getter never returns null.
                // TextChanged fires only on a real change.
                if (value == null) {
                    value = string.Empty;
                }

                if (m_text != value) {
                    m_text = value;
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///  The Font for the control's text.
        ///
        ///  When the font property is being queried, we return the font set on this
        ///  control, otherwise the parent's font, otherwise the default font.
        /// </summary>
        public virtual Font Font {
		    // The font resolves in order: own font, then the nearest ancestor's resolved font,
		    // then DefaultFont. For example, a child with no font inside a parent set to Arial 10
		    // reports Arial 10.
		    get {
                if (m_font != null) {
                    return m_font;
                }

                if (m_parent != null) {
                    Font parentFont = m_parent.Font;
                    if (parentFont != null) {
                        return parentFont;
                    }
                }

                return DefaultFont;
            }
            set {
                // With no own font, even assigning null raises FontChanged. ResetFont depends on
                // this to notify.
                if (m_font == null || m_font != value) {
                    m_font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }

        }

        /// <summary>
        ///  Gets or sets the cursor shown over the control and its child widgets.
        /// </summary>	
        public virtual MonoCursor Cursor {
            get {
                return m_cursor;
            }
            // The cursor is applied to the bin's window and to each direct child that has its own
            // GdkWindow. Unrealized children are skipped and keep whatever they had.
            set {
                m_cursor = value;
                Gdk.Cursor gdkCursor = m_cursor != null ? m_cursor.GdkCursor : null;
                if (Bin.GdkWindow != null) {
                    Bin.GdkWindow.Cursor = null;
                    Bin.GdkWindow.Cursor = gdkCursor;
                }
                foreach (Gtk.Widget child in Bin.Children) {
                    if (child.GdkWindow != null) {
                        child.GdkWindow.Cursor = null;
                        child.GdkWindow.Cursor = gdkCursor;
                    }
                }
            }
        }

        public virtual Color BackColor
        {
            get
            {
                return m_backColor; 
            }
            set
            {
                // Color.Transparent alone hides the event box's own window. Any other colour,
                // including a partly transparent one, gives it a painted window.
                if (m_backColor != value)
                {
                    m_backColor = value;
                    if (value != Color.Transparent)
                    {
                        Bin.VisibleWindow = true;
                    }
                    else Bin.VisibleWindow = false;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }
        private Color m_backColor;

        public virtual Color ForeColor {
            get {
                return m_foreColor;
            }
            set {
                m_foreColor = value;
            }
        }

		public static Color DefaultBackColor {
			get {
				return SystemColors.Control;
			}
		}

        /// <summary>
        ///  Gets the default font for this control.
        /// </summary>
        protected virtual Font DefaultFont {
            get {
                // A new Font instance is built on every call.
                return new Font("Sans", 8.25f);
            }
        }

		public static Color DefaultForeColor {
			get {
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		///  Gets the default external spacing of the control.
		/// </summary>
        protected virtual MonoPadding DefaultMargin {
            get {
                return MonoCommonProperties.DefaultMargin;
            }
        }

		protected virtual Size DefaultMaximumSize {
            get {
                return MonoCommonProperties.DefaultMaximumSize;
            }
        }

		protected virtual Size DefaultMinimumSize {
            get {
                return MonoCommonProperties.DefaultMinimumSize;
            }
        }

        /// <summary>
        /// Gets the internal spacing, in pixels, around and between the items in the
        /// control.
        /// </summary>
		protected virtual MonoPadding DefaultPadding { 
			get {
				return MonoPadding.Empty;
			}
		}

        /// <summary>
        ///  Get the default value for RightToLeft, used when the control has no parent.
        /// </summary>
        private static MonoRightToLeft DefaultRightToLeft {
            get {
                return MonoRightToLeft.No;
            }
        }

        /// <summary>
        /// Gets the initial size of the control.
        /// </summary>
		protected virtual Size DefaultSize {
			get {
				return Size.Empty;
			}
		}

        /// <summary>
        ///    The disabled color of this Control. The disabled color is
        ///    inherited from the Control's ancestors if the Control's color is
        ///    not specified.
        /// </summary>
        internal Color DisabledColor {
            // This walks up the parents while the colour is fully transparent. Example: own colour
            // Transparent, parent Transparent, grandparent White gives White. If the root is also
            // transparent, SystemColors.Control is used.
            get {
                Color c = BackColor;

                MonoControl p = ParentInternal;
                while (c.A == 0 && p != null) {
                    c = p.BackColor;
                    p = p.ParentInternal;
                }

                if (c.A == 0) {
                    c = SystemColors.Control;
                }

                return c;
            }
        }

        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        public virtual Image BackgroundImage {
            get {
                return Bin.BackgroundImage;
            }
            set {
                if (Bin.BackgroundImage != value) {
                    // The image is set on the bin before the event is raised, so handlers already
                    // see the new value.
                    Bin.BackgroundImage = value;
                    OnBackgroundImageChanged(EventArgs.Empty);
                    Bin.QueueDraw();
                }
            }
        }

        /// <summary>
        ///  Indicates the layout of the backgroundImage of the Control
        /// </summary>
		public virtual MonoImageLayout BackgroundImageLayout {
			get {
				// Tile is reported until a layout is explicitly stored.
				if (!Properties.ContainsObject(PropBackgroundImageLayout)){
					return MonoImageLayout.Tile;
				}
				return (MonoImageLayout)Properties.GetObject(PropBackgroundImageLayout);
			}
			set {
				if (BackgroundImageLayout != value) {
					if (!MonoClientUtils.IsEnumValid(value, (int)value, (int)MonoImageLayout.None, (int)MonoImageLayout.Zoom))  {
						throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoImageLayout));
					}
					if (((value == MonoImageLayout.Center) || (value == MonoImageLayout.Zoom) || (value == MonoImageLayout.Stretch)) 
                        && MonoControlPaint.IsImageTransparent(BackgroundImage)) {
				    }
					Properties.SetObject(PropBackgroundImageLayout, value);
					OnBackgroundImageLayoutChanged(EventArgs.Empty);
				}
			}
        }
        
        /// <summary>
        ///  Indicates whether the control is in rightToLeft mode
        /// </summary>
		public virtual MonoRightToLeft RightToLeft {
			// An absent value and Inherit both resolve through the parent chain. A root control
			// with neither reports No, so the getter never returns Inherit.
			get {
				bool found;
				int rtl = Properties.GetInteger(PropRightToLeft, out found);

				// An inherited value mirrors the parent; without a parent the default is used.
				if (!found || (rtl == (int)MonoRightToLeft.Inherit)) {
					MonoControl p = ParentInternal;
					if (p != null)
						rtl = (int)p.RightToLeft;
					else {
						rtl = (int)DefaultRightToLeft;
					}
				}
				return (MonoRightToLeft)rtl;
			}
			set {
				if (!MonoClientUtils.IsEnumValid(value, (int)value, (int)MonoRightToLeft.No, (int)MonoRightToLeft.Inherit)) {
					throw new InvalidEnumArgumentException("RightToLeft", (int)value, typeof(MonoRightToLeft));
				}
				MonoRightToLeft originalValue = RightToLeft;
				
				// only set the value if the value is not Inherited, else delete
				// the property and inherit from your parent control
				if (Properties.ContainsInteger(PropRightToLeft) || (value != MonoRightToLeft.Inherit)) {
                    Properties.SetInteger(PropRightToLeft, (int)value);
				}
				if (originalValue != RightToLeft) {
					// The event fires only when the effective value changes. For example,
					// switching from Inherit to an explicit value equal to the parent's raises
					// nothing.
					using(new MonoLayoutTransaction(this, this, MonoPropertyNames.RightToLeft)) {
						OnRightToLeftChanged(EventArgs.Empty);
					}
				}				
			}
        }

	    public bool IsDisposed { get; set; }

	    public bool Disposing { get; set; }

	    /// <summary>
		/// Gets or sets the internal spacing, in pixels, between the control's
		/// edges and its contents.
		/// </summary>
        public MonoPadding Padding {
			get {
				return MonoCommonProperties.GetPadding(this, DefaultPadding);
			}
			// The padding is stored before either notification. The event is raised inside a
			// transaction on the parent, then this control lays out its own children.
			set {
				if (value != Padding) {
					MonoCommonProperties.SetPadding(this, value);
					using(new MonoLayoutTransaction(ParentInternal, this, MonoPropertyNames.Padding)) {
						OnPaddingChanged(EventArgs.Empty);
					}
					MonoLayoutTransaction.DoLayout(this, this, MonoPropertyNames.Padding);
				}
			}
		}

		/// <summary>
		/// Gets or sets the external spacing, in pixels, between the control and it's 
		/// surrounding controls.
		/// </summary>
        public MonoPadding Margin {
			get {
                return MonoCommonProperties.GetMargin(this);
			}
			set {
                // The value is clamped before the equality check, so assigning a value that clamps
                // to the current margin raises nothing.
                value = MonoLayoutUtils.ClampNegativePaddingToZero(value);
                if (value != Margin) {
                    MonoCommonProperties.SetMargin(this, value);
                    OnMarginChanged(EventArgs.Empty);
                }
			}
		}


		/// <summary>
		/// Gets or sets the maximum size the control can be resized to.
		/// </summary>
        public virtual Size MaximumSize { 
			get {
                return MonoCommonProperties.GetMaximumSize(this, DefaultMaximumSize);
			}
			set {
                // Assigning Size.Empty clears the stored maximum, and the getter then falls back
                // to DefaultMaximumSize.
                if (value == Size.Empty) {
                    MonoCommonProperties.ClearMaximumSize(this);
                } else if (value != MaximumSize) {
                    MonoCommonProperties.SetMaximumSize(this, value);
                }
			}
		}
		/// <summary>
		/// Gets or sets the minimum size the control can be resized to.
		/// </summary>
        public virtual Size MinimumSize {
			get {
				return MonoCommonProperties.GetMinimumSize(this, DefaultMinimumSize);
			}
			set {
				if (value != MinimumSize) {
					MonoCommonProperties.SetMinimumSize(this, value);
				}
			}
		}

        /// <summary>
        /// Indicates the control's parent control.
        /// </summary>
        public MonoControl Parent {
            get {
                return m_parent;
            }
            set {
                // The parent field itself is set by the collection's Add and Remove through
                // AssignParent, not by this setter.
                if (this == value) {
                    throw new ArgumentException("A circular control reference has been made. A control cannot be owned or parented to itself.");
                }
                if (this.m_parent != value) {

                    // Remove has already cleared m_parent through AssignParent. This line repeats
                    // the null for the case where the control was not found in the list.
                    if (value == null) {
                        this.m_parent.Controls.Remove(this);
                        this.m_parent = null;
                    } else {
                        value.Controls.Add(this);
                    }
                }
            }

        }

 	    /// <summary>
 	    /// This has the same collection-driven semantics as Parent but skips the self-parenting
 	    /// check.
 	    /// </summary>
 	    internal virtual MonoControl ParentInternal {
            get {
                return m_parent;
            }
            set {
                if (this.m_parent != value) {
                    if (value != null) {
                        value.Controls.Add(this);
                    } else {
                        this.m_parent.Controls.Remove(this);
                    }
                }
            }
        }

        protected virtual bool DoubleBuffered
        {
            get
            {
                return Bin.IsDoubleBuffered;
            }
            set
            {
                // Turning this on sets two style flags, and turning it off clears only
                // OptimizedDoubleBuffer. The getter reads GTK's double-buffer state, not these
                // flags.
                if (value != DoubleBuffered)
                {
                    if (value)
                    {
                        SetStyle(MonoControlStyles.AllPaintingInWmPaint | MonoControlStyles.OptimizedDoubleBuffer, value);
                    }
                    else SetStyle(MonoControlStyles.OptimizedDoubleBuffer, value);
                }
            }
        }
		
		/// <summary>
		/// Gets or Sets the Shortcut menu associated with the control.
		/// <seealso cref="MonoContextMenuStrip"/>
		/// </summary>
		public virtual MonoContextMenuStrip ContextMenuStrip {
			get {
				return (MonoContextMenuStrip) Properties.GetObject(PropContextMenuStrip);
			}
			set {
				MonoContextMenuStrip oldValue = Properties.GetObject(PropContextMenuStrip) as MonoContextMenuStrip;
				if (oldValue != value) {
					Properties.SetObject(PropContextMenuStrip, value);
					OnContextMenuStripChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Indicates the collection of child controls for this control.
        /// </summary>
        public MonoControlCollection Controls {
            // The collection is created on first access. Code that only needs to test for children
            // should use HasChildren or read the store directly so it does not allocate.
            get {
                MonoControlCollection controlCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
                if (controlCollection == null) {
	                controlCollection = CreateControlsInstance();
                    Properties.SetObject(PropControlsCollection, controlCollection);
                }
                return controlCollection;
            }
        }

        /// <summary>
	    ///  HasChildren is used to determine if a control has children without
	    ///  allocating the controls collection.
	    /// </summary>
        public bool HasChildren {
		    get {
			    MonoControlCollection controlCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
			    return controlCollection != null && controlCollection.Count > 0;
		    }
	    }
	    #region Positioning

		/// <summary>
		///  Gets or sets the bounds of the control.
		/// </summary>
		public Rectangle Bounds {
			get {
				return this.m_bounds;
			}
			set {
				SetBounds(value.Left, value.Top, value.Width, value.Height, MonoBoundsSpecified.All);
			}
		}

        /// <summary>
        ///    Gets or sets the coordinates of the upper-left corner of the control relative to the upper-left corner of its container.
        /// </summary>
        public Point Location {
            get {
                return m_bounds.Location;
            }
            set {
                SetBounds(value.X, value.Y, m_bounds.Width, m_bounds.Height, MonoBoundsSpecified.Location);
            }
        }

        /// <summary>
        ///  The screen position of a point given relative to the control's top-left corner; before
        ///  the control is shown the point is taken as is.
        /// </summary>
        public Point PointToScreen(Point p) {
            Gdk.Rectangle rect = GtkUtils.GetRectInScreen(Bin.EventBox);
            return new Point(rect.X + p.X, rect.Y + p.Y);
        }

        /// <summary>
        ///  The left edge of our client area relative to our parent control.
        /// </summary>
        public int Left {
            get {
                return this.m_bounds.Left;
            }
            set {
                SetBounds(value, this.m_bounds.Y, this.m_bounds.Width, this.m_bounds.Height, MonoBoundsSpecified.X);
            }
        }

        /// <summary>
        ///  Retrieves the distance, in pixels, between the right edge of the control and
        /// the left edge of its container's client area.
        /// </summary>
        public int Right {
            get {
                return this.m_bounds.Right;
            }
        }

        /// <summary>
        ///  Retrieves the distance, in pixels, between the bottom edge of the control and
        /// the top edge of its container's client area.
        /// </summary>
        public int Bottom {
            get {
                return this.m_bounds.Bottom;
            }
        }

        /// <summary>
        ///  The top edge of our client area relative to our parent control.
        /// </summary>
        public int Top {
            get {
                return this.m_bounds.Top;
            }
            set {
                SetBounds(this.m_bounds.X, value, this.m_bounds.Width, this.m_bounds.Height, MonoBoundsSpecified.Y);
            }
        }

        /// <summary>
        ///  The width of our client area.
        /// </summary>
        public int Width {
            get {
                return this.m_bounds.Width;
            }
            set {
                SetBounds(this.m_bounds.X, this.m_bounds.Y, value, this.m_bounds.Height, MonoBoundsSpecified.Width);
            }
        }

        /// <summary>
        ///  The height of our client area.
        /// </summary>
        public int Height {
            get {
                return this.m_bounds.Height;
            }
            set {
                SetBounds(this.m_bounds.X, this.m_bounds.Y, this.m_bounds.Width, value, MonoBoundsSpecified.Height);
            }
        }

        /// <summary>
        ///    Gets or sets the height and width of the control.
        /// </summary>
        public Size Size {
            get {
                return new Size(this.Width, this.Height);
            }
            set {
                // An equal size returns early, so no size request is sent and SizeChanged is not
                // raised.
                if (Size == value) return;
                SetBounds(m_bounds.X, m_bounds.Y, value.Width, value.Height, MonoBoundsSpecified.Size);
            }
        }

        /// <summary>
        ///  Gets or sets the region associated with the control.
        /// </summary>
	    public Region Region
		    {
		    get
		        {
		        return (Region)Properties.GetObject(PropRegion);
		        }
		    set
		        {
		        Region oldRegion = Region;
				if (oldRegion != value) {
				     Properties.SetObject(PropRegion, value);
				}
		    }
	    }

        /// <summary>
        ///  Retrieves the client area of the control.
        /// </summary>
        public Rectangle ClientRectangle {
            get {
                return new Rectangle(0, 0, Width, Height);
            }
        }

        /// <summary>
        ///  Retrieves the size requested by the underlying widget, or the current
        ///  size when the widget has not requested one.
        /// </summary>
		public Size PreferredSize {
			get {
			    // A 0×0 or 1×1 requisition is treated as no request, and the current Size is
			    // returned instead. A requisition such as 0×20 is returned unchanged.
			    if (Bin.Requisition.Width == 0)
			        if (Bin.Requisition.Height == 0)
			            return Size;
                if (Bin.Requisition.Width == 1)
                    if (Bin.Requisition.Height == 1)
                        return Size;
				return new Size(Bin.Requisition.Width, Bin.Requisition.Height);
			}
		}
	    #endregion

        /// <summary>
        ///  Indicates wether this control is capable of acting as a parent
        ///  to other controls - used in tab order navigation.
        /// </summary>
        internal virtual bool IsContainerControl {
            get {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the control contains focus.
        /// </summary>
        public bool ContainsFocus {
            get {
                return false;
            }
        }

        internal bool RenderTransparent {
            get {
                // Any alpha below 255 counts, so a colour with alpha 254 is transparent here even
                // though BackColor still gives it a visible window.
                return (BackColor.A < 255);
            }
        }
		
        internal LayoutType ControlLayoutType {
            get {
                return m_layoutType;
            }
        }

        internal MonoDockStyle DockStyle;
        internal MonoAnchorStyles AnchorStyle;

        /// <summary>
		/// Gets or sets a value indicating whether the control is enabled or disabled.
		/// </summary>
		/// <value><c>true</c> if the control is enabled; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public virtual bool Enabled {
			get {
				return m_enabled;
			}
			set {
				m_enabled = value;
			    Bin.Sensitive = value;
				OnEnabledChanged(new EventArgs());
			}
		}

	    /// <summary>
	    ///     Indicates whether or not the control is visible.
	    /// </summary>
	    public bool Visible {
		    get {
			    return GetVisibleCore();
		    }
		    set {
			    SetVisibleCore(value);
		    }
	    }

	    /// <summary>
        ///  Indicates the IMEMode of the Control.
        /// </summary>
         public MonoImeMode ImeMode {
            get {
                return MonoImeMode.Inherit;
            }
            set {
                OnImeModeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Whether or not this control should accept drops.
        /// </summary>
        public virtual bool AllowDrop {
            get {
                return m_allowDrop;
            }
            // The drop target is the event box, accepting only "text/plain" from within this
            // application and only as a move. Setting false removes all destination handling.
            set {
                m_allowDrop = value;

                if (m_allowDrop)
                {
                    Gtk.Drag.DestSet(Bin.Child, Gtk.DestDefaults.All, new Gtk.TargetEntry[]{new Gtk.TargetEntry("text/plain", Gtk.TargetFlags.App, 1)}, Gdk.DragAction.Move);
                }
                else
                {
                    Gtk.Drag.DestUnset(Bin.Child);
                }
            }
        }

        public virtual bool AllowDrag
        {
            get
            {
                return m_allowDrag;
            }
            set
            {
                // Drag-source registration uses DragDropEffects as it is at this moment. Changing
                // DragDropEffects later has no effect until AllowDrag is turned off and on again.
                if (m_allowDrag != value)
                {
                    m_allowDrag = value;
                    if (value)
                    {
                        DoDragDrop(Bin.Child, DragDropEffects);
                    }
                    else
                    {
                        Gtk.Drag.SourceUnset(Bin.Child);
                    }
                }
            }
        }

        public MonoDragDropEffects DragDropEffects
        {
            get
            {
                return m_dragDropEffects;
            }
            set
            {
                m_dragDropEffects = value;
            }
        }

        /// <summary>
        /// Gets the EventHandlerList associated with this control. This is a list of
        /// EventHandlers to be invoked when certain events occur on this control.
        /// </summary>
        protected EventHandlerList Events {
            get {
                // The list is created on first use, so controls with no subscribers never allocate
                // one.
                if (m_events == null) {
                    m_events = new EventHandlerList();
                }
                return m_events;
            }
        }

 
	    /// <summary>
	    /// Gets or sets Site of the Control.
	    /// </summary>
        public ISite Site {
            get {
                return m_site;
            }
            set {
                m_site = value;
            }
        }

        /// <summary>
		///  Indicates the mouse buttons that are currently pressed.
		/// </summary>
		public static MonoMouseButtons MouseButtons {
			get {
				MonoMouseButtons mb = MonoMouseButtons.None;
				return mb;
			}
		}

		/// <summary>
		///     Retrieves the current binding context for this control, falling back
		///     to the parent's binding context when none is set.
		/// </summary>
		public virtual MonoBindingContext BindingContext {
			get {
				return BindingContextInternal;
			}
			set {
				BindingContextInternal = value;
			}
		}

        /// <summary>
        /// A locally stored context wins. Otherwise the parent's public BindingContext is used, so
        /// overrides in ancestors are honoured. Null means no ancestor has one.
        /// </summary>
        internal MonoBindingContext BindingContextInternal {
			get {
                MonoBindingContext bindingManager = (MonoBindingContext)Properties.GetObject(PropBindingManager);
                if (bindingManager != null) {
                    return bindingManager;
                } else {
                    MonoControl parent = ParentInternal;
                    if (parent != null) {
                        return parent.BindingContext;
                    }

                }
				return null;
			}
			set {
                MonoBindingContext bindingManager = (MonoBindingContext)Properties.GetObject(PropBindingManager);
                MonoBindingContext newBindingManager = value;
                // BindingContextChanged fires only when the stored reference changes. Setting null
                // on a control that stores nothing raises nothing, even though the inherited value
                // may differ.
                if (bindingManager != newBindingManager) {
                    Properties.SetObject(PropBindingManager, newBindingManager);
                    OnBindingContextChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// The bindings collection is created on first access and then kept in the property store.
        /// </summary>
        public MonoControlBindingsCollection DataBindings {
            get {
                MonoControlBindingsCollection bindings = (MonoControlBindingsCollection)Properties.GetObject(PropBindings);
                if (bindings == null) {
                    bindings = new MonoControlBindingsCollection(this);
                    Properties.SetObject(PropBindings, bindings);
                }
                    return bindings;
                }
            }

        internal MonoPropertyStore Properties {
            get {
                return m_propertyStore;
            }
        }

        /// <summary>
        /// Indicates whether the underlying widget has a native handle.
        /// </summary>
        public bool IsHandleCreated {
            get {
                return Bin.Handle != IntPtr.Zero;
            }
        }

        public virtual Rectangle DisplayRectangle {
            get {
                return new Rectangle(0, 0, Width, Height);
            }
        }

        protected virtual MonoCreateParams CreateParams {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get {
                // One instance is reused and its style fields are zeroed on every read, so changes
                // made to a previously returned object do not persist.
                if (m_createParams == null) {
                    m_createParams = new MonoCreateParams();
                }
                MonoCreateParams cp = m_createParams;
                cp.Style = 0;
                cp.ExStyle = 0;
                cp.ClassStyle = 0;
                return cp;
            }
        }

        /// <summary>
        /// Before the bin is realized there is no GdkWindow. In that case a separate toplevel
        /// window is created and realized only to obtain a drawable for the Graphics.
        /// </summary>
        public System.Drawing.Graphics CreateGraphics() {
            if (Bin.GdkWindow != null)
                return Gtk.DotNet.Graphics.FromDrawable(Bin.GdkWindow, true);
            else {
                var w = new Gtk.Window("empty");
                w.Realize();
                return Gtk.DotNet.Graphics.FromDrawable(w.GdkWindow, true);
            }
        }

		private void Bin_SensitiveChanged(object sender, EventArgs e) {
			MonoBin b = sender as MonoBin;
			if (b != null) {
				OnEnabledChanged(new EventArgs());
		        m_enabled = b.Sensitive;
			}
		}

        protected void UpdateZOrder() {
            if (m_parent != null) {
                m_parent.UpdateChildZOrder(this);
            }
        }

        private void UpdateChildZOrder(MonoControl ctl) {
        }

        /// <summary>
        /// Bring this control to the front of the z-order.
        /// </summary>
        public void BringToFront() {
            if (Parent != null) {
                MonoControl parent = this.Parent;
                // Removing and re-adding moves the control to the end of the list. This raises
                // ControlRemoved, then ControlAdded, and ParentChanged twice.
                parent.Controls.Remove(this);
                parent.Controls.Add(this);
            }
        }

        /// <summary>
        /// Retrieves whether or not the style is set to the specified value.
        /// </summary>
        protected bool GetStyle(MonoControlStyles flag) {
            // Every bit in the flag must be set. With A|B requested and only A set, the result is
            // false.
            return (controlStyle & flag) == flag;
        }

        /// <summary>
        /// Sets the specified style to the specified value.
        /// </summary>
        protected void SetStyle(MonoControlStyles flag, bool value) {
            controlStyle = value ? (controlStyle | flag) : (controlStyle & ~flag);
        }

        /// <summary>
		///  Makes the control visible.
		/// </summary>
		public void Show() {
			Visible = true;
		}


		/// <summary>
		///  Check to see if there is an access key in the string.
		/// </summary>
		public static bool IsMnemonic(char charCode, string text) {
			// A literal '&' never counts, because it is the marker character itself.
			if (charCode == '&') { // special case for accelerators
				return false;
			}
			
			if (text != null) {
				int index = -1;
				// The search looks at the character after each '&' and compares it ignoring case
				// in the current culture. For example, "&File" with 'f' returns true.
				char c = char.ToUpper(charCode, CultureInfo.CurrentCulture);
				do {
					if(index + 1 >= text.Length)
						return false;
					else
						index = text.IndexOf('&', index + 1) + 1;

					// An '&' at the very end of the text has no following character, so the result
					// is false.
					if(index <= 0 || index >= text.Length)
						return false;
				} while(char.ToUpper(text[index], CultureInfo.CurrentCulture) != c &&
					char.ToLower(text[index], CultureInfo.CurrentCulture) != char.ToLower(c, CultureInfo.CurrentCulture));
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// This is the layout engine's entry point. It funnels into the same OnLayout path as the
		/// public overloads.
		/// </summary>
		void IMonoArrangedElement.PerformLayout(IMonoArrangedElement affectedElement, string affectedProperty) {
				MonoLayoutEventArgs levent = new MonoLayoutEventArgs((IComponent)affectedElement, affectedProperty);
				PerformLayout(levent);
		}

		/// <summary>
		/// Forces the control to invoke any pending layout requests and update.
		/// </summary>
		public void PerformLayout() {
			PerformLayout(null, null);
		}
		/// <summary>
		/// Forces the control to invoke any pending layout requests and update.
		/// </summary>
		public void PerformLayout(MonoControl affectedControl, string affectedProperty) {
			PerformLayout(new MonoLayoutEventArgs(affectedControl, affectedProperty));
		}

 		public void SuspendLayout() {
		}

		public void ResumeLayout(bool performLayout) {
		}


		public void ResumeLayout() {
		}

        internal void PerformLayout(MonoLayoutEventArgs args) {
			OnLayout(args);
        }

        /// <summary>
        /// Layout engines arrive here rather than at the public SetBounds. The change goes through
        /// SetBoundsCore only, so a derived class must override it for layout to move the control.
        /// </summary>
        void IMonoArrangedElement.SetBounds(Rectangle bounds, MonoBoundsSpecified specified) {
            ISite site = Site;
            IComponentChangeService changeService = null;
            PropertyDescriptor sizeProperty = null;
            PropertyDescriptor locationProperty = null;
            bool sizeChanged = false;
            bool locationChanged = false;

            // The designer change service is notified only in design mode, so undo and
            // serialization see the size change.
            if (site != null && site.DesignMode) {
                changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                if (changeService != null) {
                    sizeProperty = TypeDescriptor.GetProperties(this)[MonoPropertyNames.Size];
                    locationProperty = TypeDescriptor.GetProperties(this)[MonoPropertyNames.Location];
                    try {
                        if (sizeProperty != null && !sizeProperty.IsReadOnly && (bounds.Width != Width || bounds.Height != Height)) {
                            // Nested sites get OnComponentChanged but not OnComponentChanging.
                            if (!(site is INestedSite)) {
                                changeService.OnComponentChanging(this, sizeProperty);
                            }
                            sizeChanged = true;
                        }
                    }
                    catch (InvalidOperationException) {
                    }
                }
            }

            SetBoundsCore(bounds.X, bounds.Y, bounds.Width, bounds.Height, specified);

            if (site != null && changeService != null) {
                try {
                    if (sizeChanged) {
                        changeService.OnComponentChanged(this, sizeProperty, null, null);
                    }
                    if (locationChanged) {
                        changeService.OnComponentChanged(this, locationProperty, null, null);
                    }
                }
                catch (InvalidOperationException) {
                }
            }
        }

        public void SetBounds(int x, int y, int width, int height, MonoBoundsSpecified specified) {
            // Components not named in specified keep their current values. For example, Location
            // passes only Location, so width and height stay as they are even if other numbers are
            // passed.
            if ((specified & MonoBoundsSpecified.X) == MonoBoundsSpecified.None) {
                x = this.Left;
            }
            if ((specified & MonoBoundsSpecified.Y) == MonoBoundsSpecified.None) {
                y = this.Top;
            }
            if ((specified & MonoBoundsSpecified.Width) == MonoBoundsSpecified.None) {
                width = this.Width;
            }
            if ((specified & MonoBoundsSpecified.Height) == MonoBoundsSpecified.None) {
                height = this.Height;
            }

            SetBoundsInternal(x, y, width, height, specified);
        }

        /// <summary>
	    ///  Called by SetBounds to actually change the bounds of the control.
	    /// </summary>
	    private void SetBoundsInternal(int x, int y, int width, int height, MonoBoundsSpecified specified) {
            m_bounds.X = x;
            m_bounds.Y = y;
		    // This must be computed before the fields are overwritten, otherwise it would always
		    // be false.
		    bool sizeChanged = (m_bounds.Width != width || m_bounds.Height != height);
		    m_bounds.Width = width;
		    m_bounds.Height = height;


            // Negative sizes are clamped to 0 only for the GTK request. m_bounds keeps the values
            // as given.
            Bin.SetSizeRequest(width < 0 ? 0 : width, height < 0 ? 0 : height);
		  // Position reaches GTK only when the bin sits directly in a Gtk.Fixed. Under any other
		  // container X and Y are recorded but not applied.
		  if (Bin.Parent != null && Bin.Parent is Gtk.Fixed)
		    {
                Gtk.Fixed fixedParent = (Gtk.Fixed)Bin.Parent;

                Gtk.Fixed.FixedChild fixedChild = (Gtk.Fixed.FixedChild)fixedParent[Bin];

                fixedChild.X = x;
                fixedChild.Y = y;
            }
		    // Only size changes raise SizeChanged, Resize and the layout that follows. A pure move
		    // raises nothing.
		    if (sizeChanged) OnSizeChanged(EventArgs.Empty);
	    }

        /// <summary>
        /// When overridden in a derived class, performs the actual change of a control's bounds.
        /// </summary>
        protected virtual void SetBoundsCore(int x, int y, int width, int height, MonoBoundsSpecified specified)
        {
        }
        /// <summary>
		///  Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		public virtual Size GetPreferredSize(Size proposedSize) {
		    return new Size(Bin.Allocation.Width, Bin.Allocation.Height);
		}



	    /// <summary>
	    /// The widget is tagged with its owning control under "MonoControl" so code holding only
	    /// the widget can find the control. Remove deletes the tag.
	    /// </summary>
	    internal void Add(Gtk.Widget widget) {
            Bin.Add(widget);
            widget.Data.Add("MonoControl", this);
	    }

        internal void Remove(Gtk.Widget widget) {
            Bin.Remove(widget);
            widget.Data.Remove("MonoControl");
	    }

        protected virtual MonoControlCollection CreateControlsInstance() {
	        return new MonoControlCollection(this);
	    }

        /// <summary>
        /// Sets the mode to use to automatically size the control.
        /// <para>Derived classes should call this method in their constructors if they have 
        /// specific sizing modes.</para>
        /// </summary>
        /// <param name="mode">The autosizing mode.</param>
        protected void SetAutoSizeMode(MonoAutoSizeMode mode) {
            MonoCommonProperties.SetAutoSizeMode(this, mode);
        }

        /// <summary>
        /// Returns the current size of the control.
        /// </summary>
        protected virtual Size SizeFromClientSize(Size clientSize) {
            return this.Size;
        }

        internal Size SizeFromClientSize(int width, int height) {
          return this.Size;
        }

        /// <summary>
        /// Retrieves the value of AutoSizeMode property.
        /// </summary>
        protected MonoAutoSizeMode GetAutoSizeMode() {
            return MonoCommonProperties.GetAutoSizeMode(this);
        }

        /// <summary>
        /// Non-IDataObject data is wrapped in a fresh DataObject. The stored entry is keyed by the
        /// hash code of the bin, the drag source, in the shared MonoBufferData.
        /// </summary>
        public virtual MonoDragDropEffects DoDragDrop(object data, MonoDragDropEffects allowedEffects) {
            if (data is IDataObject) {
                dragdropdata = new DataObject((IDataObject)data);
            } else {
                dragdropdata = new DataObject();
                dragdropdata.SetData(data);
            }
            MonoBufferData.Put(Bin.GetHashCode(), dragdropdata);
            DoDragDrop((Gtk.Widget)Bin, allowedEffects);
            return allowedEffects;
        }

        internal void DoDragDrop(Gtk.Widget data, MonoDragDropEffects allowedEffects) {
            // Effects are cast to Gdk.DragAction by numeric value, so each MonoDragDropEffects
            // flag must share its bit with the matching GDK action.
            Gtk.Drag.SourceSet(data, Gdk.ModifierType.Button1Mask, new Gtk.TargetEntry[] {
                new Gtk.TargetEntry("STRING", Gtk.TargetFlags.Widget, 0),
                new Gtk.TargetEntry("text/plain", Gtk.TargetFlags.Widget, 0),
                new Gtk.TargetEntry("application/x-rootwindow-drop", Gtk.TargetFlags.Widget, 1)
            }, (Gdk.DragAction)allowedEffects);
        }

        private void BinDragBegin(object o, Gtk.DragBeginArgs args)
        {
        }

        protected virtual void BinDragDataGet(object o, Gtk.DragDataGetArgs args)
        {
        }

        private void BinDragEnd(object o, Gtk.DragEndArgs args)
        {
        }

        /// <summary>
        /// This runs on every motion over the target. The buffer entry is read but not removed, so
        /// it stays available for the drop.
        /// </summary>
        private void BinDragMotion(object o, Gtk.DragMotionArgs args)
        {
            int hashCode = Gtk.Drag.GetSourceWidget(args.Context).GetHashCode();

            DataObject data = MonoBufferData.GetByHashCode(hashCode);
            var e = new MonoDragEventArgs(data, 0, args.X, args.Y, m_dragDropEffects, m_dragDropEffects) {DragDropArgs = null};
            OnDragOver(e);
        }

        private void BinDragDrop(object o, Gtk.DragDropArgs args) {
            System.Console.WriteLine("++++++++++++++++");
            System.Console.WriteLine("++++++++++++++++");
            System.Console.WriteLine("BinDragDrop");
            System.Console.WriteLine("++++++++++++++++");
            System.Console.WriteLine("++++++++++++++++");

            int hashCode = Gtk.Drag.GetSourceWidget(args.Context).GetHashCode();   
            
            DataObject data = MonoBufferData.GetByHashCode(hashCode);

            var e = new MonoDragEventArgs(data, 0, MonoCursor.Position.X, MonoCursor.Position.Y, m_dragDropEffects, m_dragDropEffects) {DragDropArgs = args};
            // The entry is removed before the DragDrop handlers run, so the data can be read once
            // per drop only, through the event args.
            MonoBufferData.RemoveByHashCode(hashCode);
            OnDragDrop(e);
        }

        private void BinLeaveNotifyEvent(object o, Gtk.LeaveNotifyEventArgs args) {
            OnMouseLeave(new EventArgs());
        }

        private void BinEnterNotifyEvent(object o, Gtk.EnterNotifyEventArgs args) {
            OnMouseEnter(new EventArgs());
        }

        /// <summary>
        /// Forces the creation of the control, including all child controls.
        /// </summary>
        public void CreateControl() {
            CreateControl(false);

            // This runs after all children are created. BindingContextChanged is raised once, on
            // first creation, and only when the context is inherited rather than set locally.
            if (Properties.GetObject(PropBindingManager) == null) {
                if (!m_created) {
                    // Raise the binding context change only once.
                    m_created = true;
                    OnBindingContextChanged(EventArgs.Empty);
				}
            }
        }

        /// <summary>
		///  Hides the control.
		/// </summary>
		public void Hide() {
			Visible = false;
		}

        /// <summary>
        /// Selects the ActiveControl in ContainerControl.
        /// </summary>
        public void Select() {
            Select(false, false);
        }

        /// <summary>
        /// Makes this control the active control of its container control.
        /// </summary>
        protected virtual void Select(bool directed, bool forward) {
            // This is a no-op when no focus-managing container exists up the chain.
            IMonoContainerControl c = GetContainerControlInternal();

            if (c != null) {
                c.ActiveControl = this;
            }
        }

        /// <summary>
        /// Retrieves the container control that this control resides in, or null if the
        /// control is not hosted in one.
        /// </summary>
        internal IMonoContainerControl GetContainerControlInternal() {

			MonoControl control = this;
			
			// If this control is a container control, start from our parent.
			//
            if (IsContainerControl == true) {
				control = control.ParentInternal;
			}
            
            // Loop while control is not a focus managing container control
			//
            while (control != null) {
                if (IsFocusManagingContainerControl(control)) {
                    break;
                }
                control = control.ParentInternal;
            }

            return (IMonoContainerControl)control;
        }

        private static bool IsFocusManagingContainerControl(MonoControl ctl) {
            // Both the ContainerControl style flag and the interface are required. A control
            // implementing the interface without the style is passed over.
            return (ctl.controlStyle & MonoControlStyles.ContainerControl) == MonoControlStyles.ContainerControl && ctl is IMonoContainerControl;
        }

        internal void CreateControl(bool fIgnoreVisible) {
            MonoControlCollection controlsCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
            if (controlsCollection != null) {
                // Copy the controls to an array before enumerating in case this list is modified
                // during CreateControl
                MonoControl[] controlsSnapshot = new MonoControl[controlsCollection.Count];
                controlsCollection.CopyTo(controlsSnapshot, 0);
                foreach (MonoControl ctl in controlsSnapshot) {
                    ctl.CreateControl(fIgnoreVisible);
                }
            }
            // Children are created before their parent, so OnCreateControl in a parent can rely on
            // its children being created; as in WinForms, HandleCreated comes (once) before it.
            if (!m_handleCreated) {
                m_handleCreated = true;
                OnHandleCreated(EventArgs.Empty);
            }
            OnCreateControl();
        }

        internal void BeginUpdateInternal() {
            // Calls made before a handle exists are not counted, so the matching EndUpdateInternal
            // then returns false.
            if (!IsHandleCreated) {
                return;
            }

            updateCount++;
        }
        
        internal bool EndUpdateInternal() {
            return EndUpdateInternal(true);
        }

        /// <summary>
        /// Only the call that brings the count back to zero repaints. After two begins, the first
        /// end returns true without drawing and the second triggers Invalidate.
        /// </summary>
        internal bool EndUpdateInternal(bool invalidate) {
            if (updateCount > 0) {
                updateCount--;
                if (updateCount == 0) {
                    if (invalidate) {
                        Invalidate();
                    }
                }
                return true;
            }
            return false;
        }
        
        internal bool IsUpdating() {
            return (updateCount > 0);
        }

		/// <summary>
		/// Resets the font to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]	
		public virtual void ResetFont() {
			// Clearing the own font makes the getter fall back to the parent or DefaultFont.
			Font = null;
		}

        protected internal ContentAlignment RtlTranslateContent(ContentAlignment align) {
            // Only Left and Right variants are swapped, and only when RightToLeft resolves to Yes.
            // For example, TopLeft becomes TopRight, while every Center alignment is returned
            // unchanged.
            if (RightToLeft != MonoRightToLeft.Yes) {
                return align;
            }
            if ((align & MonoFormsUtils.AnyTopAlign) != 0) {
                switch (align) {
                    case ContentAlignment.TopLeft:
                        return ContentAlignment.TopRight;
                    case ContentAlignment.TopRight:
                        return ContentAlignment.TopLeft;
                }
            }
            if ((align & MonoFormsUtils.AnyMiddleAlign) != 0) {
                switch (align) {
                    case ContentAlignment.MiddleLeft:
                        return ContentAlignment.MiddleRight;
                    case ContentAlignment.MiddleRight:
                        return ContentAlignment.MiddleLeft;
                }
            }
            if ((align & MonoFormsUtils.AnyBottomAlign) != 0) {
                switch (align) {
                    case ContentAlignment.BottomLeft:
                        return ContentAlignment.BottomRight;
                    case ContentAlignment.BottomRight:
                        return ContentAlignment.BottomLeft;
                }
            }
            return align;
        }

        internal void PaintBackground(PaintEventArgs e, Rectangle rectangle) {
            PaintBackground(e, rectangle, BackColor, Point.Empty);
        }

        internal void PaintBackground(PaintEventArgs e, Rectangle rectangle, Color backColor) {
            PaintBackground(e, rectangle, backColor, Point.Empty);
        }

        internal void PaintBackground(PaintEventArgs e, Rectangle rectangle, Color backColor, Point scrollOffset) {
            PaintBackColor(e, rectangle, backColor);
        }

        private static void PaintBackColor(PaintEventArgs e, Rectangle rectangle, Color backColor) {
            Color color = backColor;
            bool painted = false;
            // Opaque colours are mapped to the nearest colour the device can show. Partly
            // transparent colours are drawn as given. Fully transparent colours draw nothing.
            if (color.A == 255) {
                color = e.Graphics.GetNearestColor(color);
                using (Brush brush = new SolidBrush(color)) {
                    e.Graphics.FillRectangle(brush, rectangle);
                }
                painted = true;
            }
            if (!painted && color.A > 0) {
                using (Brush brush = new SolidBrush(color)) {
                    e.Graphics.FillRectangle(brush, rectangle);
                }
            }
        }

        internal void PaintTransparentBackground(PaintEventArgs e, Rectangle rectangle) {
            PaintTransparentBackground(e, rectangle, null);
        }

        internal void PaintTransparentBackground(PaintEventArgs e, Rectangle rectangle, Region transparentRegion) {
            System.Drawing.Graphics g = e.Graphics;
            MonoControl parent = ParentInternal;
            if (parent != null) {
                Rectangle parentClipRect = new Rectangle(-Left, -Top, parent.Width, parent.Height);
                Rectangle shift = new Rectangle(rectangle.Left + Left, rectangle.Top + Top, rectangle.Width, rectangle.Height);
                e.Graphics.TranslateTransform(-Left, -Top);
                using (PaintEventArgs np = new PaintEventArgs(e.Graphics.GetHdc(), shift)) {
                    if (transparentRegion != null) {
                        np.Graphics.Clip = transparentRegion;
                        np.Graphics.TranslateClip(-parentClipRect.X, -parentClipRect.Y);
                    }
                    try {
                        Bin.QueueDraw();
                    }
                    finally {
                        if (transparentRegion != null) {
                            np.Graphics.TranslateClip(parentClipRect.X, parentClipRect.Y);
                        }
                    }
                }
            }
            else {
                g.FillRectangle(SystemBrushes.Control, rectangle);
            }
        }

        /// <summary>
        /// Dispose(true) removes the control from its site's container first and raises Disposed
        /// afterwards, so Disposed handlers see the control already detached.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                lock (this) {
                    if (m_site != null && m_site.Container != null) {
                        m_site.Container.Remove(this);
                    }
                    if (m_events != null) {
                        EventHandler handler = (EventHandler)m_events[EventDisposed];
                        if (handler != null) handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void ResetBindings() {
            MonoControlBindingsCollection bindings = (MonoControlBindingsCollection)Properties.GetObject(PropBindings);
            if (bindings != null) {
                bindings.Clear();
            }
        }

        private void UpdateBindings() {
            for (int i = 0; i < DataBindings.Count; i++) {
                MonoBindingContext.UpdateBinding(BindingContext, DataBindings[i]);
            }
        }

        /// <summary>
        /// The parent is stored before ParentChanged is raised. A created control that inherits its
        /// binding context is told it may have changed, since the new parent can supply a different
        /// one.
        /// </summary>
        internal virtual void AssignParent(MonoControl owner) {
            m_parent = owner;
            OnParentChanged(EventArgs.Empty);
            if (Properties.GetObject(PropBindingManager) == null && m_created) {
                OnBindingContextChanged(EventArgs.Empty);
            }
        }

        private void NotifyValidated() {
            OnValidated(EventArgs.Empty);
        }

        /// <summary>
        /// The return value is true when a handler cancelled validation.
        /// </summary>
        private bool NotifyValidating() {
            CancelEventArgs ev = new CancelEventArgs();
            OnValidating(ev);
            return ev.Cancel;
        }

        internal void NotifyEnter() {
            OnEnter(EventArgs.Empty);
        }

        internal void NotifyLeave() {
            OnLeave(EventArgs.Empty);
        }

        /// <summary>
        /// Focus moving into the control's widgets raises Enter; focus moving out of them raises Leave,
        /// then Validating and, unless cancelled, Validated (which writes OnValidation bindings back).
        /// GTK clears and sets the focus child of every ancestor on each move, so leaving is checked
        /// once the move is over.
        /// </summary>
        private void BinFocusChildSet(object o, Gtk.FocusChildSetArgs args) {
            if (args.Widget != null) {
                if (!m_focusWithin) {
                    m_focusWithin = true;
                    NotifyEnter();
                }
            } else if (m_focusWithin) {
                GLib.Idle.Add(() => {
                    if (m_focusWithin && Bin.FocusChild == null) {
                        m_focusWithin = false;
                        NotifyLeave();
                        if (!NotifyValidating())
                            NotifyValidated();
                    }
                    return false;
                });
            }
        }

		/// <summary>
		/// Actually goes and fires the Control.ControlAdded event.  Inheriting controls
		/// should use this to know when a control is added to the control collection.
		/// </summary>
		protected virtual void OnControlAdded(MonoControlEventArgs e) {
            ControlEventHandler handler = (ControlEventHandler)Events[ControlAddedEvent];
            if (handler != null) handler(this, e);
		}

        /// <summary>
        ///  Actually goes and fires the ControlRemoved event.  Inheriting controls
        ///  should use this to know when a control is removed
        ///  from the control collection.
        /// </summary>
        protected virtual void OnControlRemoved(MonoControlEventArgs e) {
            ControlEventHandler handler = (ControlEventHandler) Events[ControlRemovedEvent];
            if (handler != null) handler(this, e);
		}

		/// <summary>
		///  Actually goes and fires the MouseDown event.  Inheriting controls
		///  should use this to know when the event is fired -
		///  this is preferable to adding an event handler on yourself for this event.
		/// </summary>
		protected virtual void OnMouseDown(MonoMouseEventArgs e) {
			MonoMouseEventHandler handler = (MonoMouseEventHandler)Events[MouseDownEvent];
			if (handler != null) handler(this,e);
		}
		
		/// <summary>
		///  Actually goes and fires the MouseUp event.  Inheriting controls
		///  should use this to know when the event is fired - this is
		///  preferable to adding an event handler on yourself for this event.
		/// </summary>
		protected virtual void OnMouseUp(MonoMouseEventArgs e) {
			MonoMouseEventHandler handler = (MonoMouseEventHandler)Events[MouseUpEvent];
			if (handler != null) handler(this,e);
		}

		/// <summary>
		///  Actually goes and fires the MouseMove event.  Inheriting controls
		///  should use this to know when the event is fired - this is preferable
		///  to adding an event handler on yourself for this event.
		/// </summary>
		protected virtual void OnMouseMove(MonoMouseEventArgs e) {
			MonoMouseEventHandler handler = (MonoMouseEventHandler)Events[EventMouseMove];
			if (handler != null)
                handler(this, e);
		}
		
		/// <summary>
		///  Actually goes and fires the MouseHover event.  Inheriting controls
		///  should use this to know when the event is fired -
		///  this is preferable to adding an event handler on yourself for this event.
		/// </summary>
		protected virtual void OnMouseHover(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventMouseHover];
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		///  Actually goes and fires the Click event.  Inheriting controls
		///  should remember to call base.OnClick(e) to ensure the event is
		///  still fired to external listeners.
		/// </summary>
		protected virtual void OnClick(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventClick];
			if (handler != null) handler(this,e);
		}

		/// <summary>
		///  Actually goes and fires the MouseClick event.  Inheriting controls
		///  should remember to call base.OnMouseClick(e) to ensure the event is
		///  still fired to external listeners.
		/// </summary>
		protected virtual void OnMouseClick(MonoMouseEventArgs e) {
			MonoMouseEventHandler handler = (MonoMouseEventHandler)Events[MouseClickEvent];
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		///  Actually goes and fires the DoubleClick event.  Inheriting controls
		///  should remember to call base.OnDoubleClick(e) to ensure the event is
		///  still fired to external listeners.
		/// </summary>
		protected virtual void OnDoubleClick(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventDoubleClick];
			if (handler != null) handler(this,e);
		}

		/// <summary>
		///  Actually goes and fires the MouseDoubleClick event.  Inheriting controls
		///  should remember to call base.OnMouseDoubleClick(e) to ensure the event is
		///  still fired to external listeners.
		/// </summary>
		protected virtual void OnMouseDoubleClick(MonoMouseEventArgs e) {
			MonoMouseEventHandler handler = (MonoMouseEventHandler)Events[MouseDoubleClickEvent];
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		/// Occurs when the mouse pointer has left the control.        
		/// </summary>
		protected virtual void OnMouseLeave(EventArgs e) {
			EventHandler handler = (EventHandler)Events[MouseLeaveEvent];
			if (handler != null) handler(this,e);
		}
		
		/// <summary>
		/// Occurs when the mouse pointer enters the control.        
		/// </summary>
		protected virtual void OnMouseEnter(EventArgs e) {
			EventHandler handler = (EventHandler)Events[MouseEnterEvent];
			if (handler != null) handler(this,e);
		}

		/// <summary>
		/// Actually goes and fires the ContextMenuStripChanged event.
		/// </summary>
		protected virtual void OnContextMenuStripChanged(EventArgs e) {
			EventHandler handler = Events[EventContextMenuStrip] as EventHandler;
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		/// Actually goes and fires the Validating event. This event is cancellable.
		/// Inheriting controls should remember to call the base class OnValidating
		/// method to ensure internal events are fired correctly.
		/// </summary>
		protected virtual void OnValidating(CancelEventArgs e) {
			CancelEventHandler handler = (CancelEventHandler)Events[EventValidating];
			if (handler != null) handler(this,e);
		}
		
		/// <summary>
		/// Actually goes and fires the Validated event. Inheriting controls
		/// should remember to call the base class OnValidated method to ensure
		/// the internal events are fired correctly.
		/// </summary>
		protected virtual void OnValidated(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventValidated];
			if (handler != null) handler(this,e);
		}

		
		#region DragDrop implementations
		/// <summary>
		/// Actually goes and fires the DragDrop event.
		/// </summary>
		protected virtual void OnDragDrop(MonoDragEventArgs drgevent) {
			MonoDragEventHandler handler = (MonoDragEventHandler)Events[EventDragDrop];
			if (handler != null) handler(this, drgevent);
		}
		
		/// <summary>
		/// Actually goes and fires the DragEnter event.
		/// </summary>
		protected virtual void OnDragEnter(MonoDragEventArgs drgevent) {
			MonoDragEventHandler handler = (MonoDragEventHandler)Events[EventDragEnter];
			if (handler != null) handler(this, drgevent);
		}
		
		/// <summary>
		/// Actually goes and fires the DragLeave event.
		/// </summary>
		protected virtual void OnDragLeave(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventDragLeave];
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		/// Actually goes and fires the DragOver event.
		/// </summary>
		protected virtual void OnDragOver(MonoDragEventArgs drgevent) {
			MonoDragEventHandler handler = (MonoDragEventHandler)Events[EventDragOver];
			if (handler != null) handler(this, drgevent);
		}
		#endregion

		/// <summary>
		///  Actually goes and fires the HandleDestroyed event.
		/// </summary>
		protected virtual void OnHandleDestroyed(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventHandleDestroyed];
			if (handler != null) handler(this,e);
		}

		/// <summary>
		///  Actually goes and fires the HandleCreated event.
		/// </summary>
		protected virtual void OnHandleCreated(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventHandleCreated];
			if (handler != null) handler(this,e);
		}

		/// <summary>
		///  The Font property has changed value. This method is called
		///  whenever the Font property is changed; it raises the appropriate
		///  event and propagates the event to child controls.
		/// </summary>
		protected virtual void OnFontChanged(EventArgs e) {
			// OnParentFontChanged calls this again on every child, whether or not the child has
			// its own font. The whole subtree is repainted and raises FontChanged.
			Invalidate();
			EventHandler eh = Events[EventFont] as EventHandler;
			if (eh != null) eh(this, e);
            
            MonoControlCollection controlsCollection = (MonoControlCollection) Properties.GetObject(PropControlsCollection);
            // Children are notified inside one transaction, then a single layout runs for the font
            // change.
            using(new MonoLayoutTransaction(this, this, MonoPropertyNames.Font, false)) {
    			if (controlsCollection != null) {
    				for (int i = 0; i < controlsCollection.Count; i++) {
    					controlsCollection[i].OnParentFontChanged(e);
    				}
    			}
            }
            MonoLayoutTransaction.DoLayout(this, this, MonoPropertyNames.Font);
		}

		/// <summary>
		///  Called when the parent's font has changed.
		/// </summary>
		protected virtual void OnParentFontChanged(EventArgs e) {
			OnFontChanged(e);
		}

		/// <summary>
		///  The ImeMode property has changed value. This method is called
		///  whenever the ImeMode property is changed; it raises the
		///  appropriate event.
		/// </summary>
        protected virtual void OnImeModeChanged(EventArgs e) {
            EventHandler eventHandler = (EventHandler)Events[EventImeModeChanged];
            if (eventHandler != null) {
                eventHandler(this, e);
            }
        }

		/// <summary>
		///     Raises the TabStopChanged event.
		/// </summary>
		protected virtual void OnTabStopChanged(EventArgs e) {
			EventHandler eh = Events[EventTabStop] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// The BackgroundImage property has changed value.
		/// </summary>
		protected virtual void OnBackgroundImageChanged(EventArgs e) {
			Invalidate();

			EventHandler eh = Events[EventBackgroundImage] as EventHandler;
			if (eh != null) eh(this, e);

            // Every child is notified whether or not it shows the parent's image, and each child
            // passes it further down.
            MonoControlCollection controlsCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
			if (controlsCollection != null) {
				for (int i = 0; i < controlsCollection.Count; i++) {
					controlsCollection[i].OnParentBackgroundImageChanged(e);
				}
			}
		}

		protected virtual void OnBackgroundImageLayoutChanged(EventArgs e) 
		{
			Invalidate();
			EventHandler eh = Events[EventBackgroundImageLayout] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// The BackColor property has changed value. This method is called whenever
		/// the BackColor property is changed; it raises the appropriate event and
		/// propagates the event to child controls.
		/// </summary>
		protected virtual void OnBackColorChanged(EventArgs e) {
			Invalidate();
			EventHandler eh = Events[EventBackColor] as EventHandler;
			if (eh != null) eh(this, e);

            MonoControlCollection controlsCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
			if (controlsCollection != null) {
				for (int i = 0; i < controlsCollection.Count; i++) {
					controlsCollection[i].OnParentBackColorChanged(e);
				}
			}
		}

		/// <summary>
		///  Called when the parent's backcolor has changed & this control is
		///  using it.
		/// </summary>
		protected virtual void OnParentBackColorChanged(EventArgs e) {
            if (Properties.GetColor(PropBackColor).IsEmpty == true) {
                OnBackColorChanged(e);
			}
		}
		
		/// <summary>
		///  Called when the parent's background image has changed.
		/// </summary>
		protected virtual void OnParentBackgroundImageChanged(EventArgs e) {
			OnBackgroundImageChanged(e);
		}
		
		/// <summary>
		///  The Text property has changed. This method is called whenever the
		///  Text property is changed; it raises the appropriate event.
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e) {
			EventHandler eh = Events[EventText] as EventHandler;
			if (eh != null) eh(this, e);
		}

        /// <summary>
        /// The Padding property has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingChanged(EventArgs e) {
            EventHandler eh = (EventHandler)Events[EventPaddingChanged];
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// The Margin property has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMarginChanged(EventArgs e) {
            EventHandler eh = (EventHandler)Events[EventMarginChanged];
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// The AutoSize property has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAutoSizeChanged(EventArgs e) {
            EventHandler eh = Events[EventAutoSizeChanged] as EventHandler;
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// The Size property has changed. This method is called whenever the Size
        /// property is changed; it raises the appropriate event.
        /// </summary>
        protected virtual void OnSizeChanged(EventArgs e) {
            // The order is Resize, then SizeChanged, then a repaint. OnResize lays out children
            // before raising Resize, so handlers see the new arrangement.
            OnResize(EventArgs.Empty);

            EventHandler eh = Events[EventSize] as EventHandler;
            if (eh != null) eh(this, e);

			Invalidate();
        }

        /// <summary>
        /// Actually goes and fires the Layout event and lays out the child controls.
        /// </summary>
        protected virtual void OnLayout(MonoLayoutEventArgs levent) {
            // User Layout handlers run before the engine, so they see the old child bounds.
            LayoutEventHandler handler = (LayoutEventHandler)Events[EventLayout];
            if (handler != null) handler(this, levent);
			LayoutEngine.Layout(this, levent);
        }

        /// <summary>
        /// Actually goes and fires the Resize event.  Inheriting
        /// controls should remember to call base.OnResize(e); to ensure the event is
        /// still fired to external listeners.
        /// </summary>
        protected virtual void OnResize(EventArgs e) {
            MonoLayoutTransaction.DoLayout(this, this, MonoPropertyNames.Bounds);
            
            EventHandler eh = Events[EventResize] as EventHandler;
            if (eh != null) eh(this, e);
        }
        
        /// <summary>
		///  Actually goes and fires the Enter event.  Inheriting controls
		///  should remember to call base.OnEnter(e); to ensure the event is
		///  still fired to external listeners.
		/// </summary>
		protected virtual void OnEnter(EventArgs e) {
            EventHandler handler = (EventHandler) Events[EventEnter];
            if (handler != null) handler(this, e);
        }

		/// <summary>
		///  Actually goes and fires the Leave event.  Inheriting controls
		///  should remember to call base.OnLeave(e); to ensure the event is
		///  still fired to external listeners.
		/// </summary>
		protected virtual void OnLeave(EventArgs e) {
            EventHandler handler = (EventHandler) Events[EventLeave];
            if (handler != null) handler(this, e);
        }

		/// <summary>
		///  Actually goes and fires the Paint event.  Inheriting controls should
		///  use this to know when the event is fired - this is preferable to
		///  adding an event handler on yourself for this event.
		/// </summary>
		protected virtual void OnPaint(PaintEventArgs e) {
			PaintEventHandler pe = (PaintEventHandler)Events[EventPaint];
			if (pe != null) pe(this, e);
		}

		/// <summary>
		///  The TabIndex property has changed. This method is called whenever the
		///  TabIndex property is changed; it raises the appropriate events.
		/// </summary>
		protected virtual void OnTabIndexChanged(EventArgs e) {
			EventHandler eh = Events[EventTabIndex] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Inheriting controls should use this to know when the event is fired.
		/// </summary>
        protected virtual void OnPreviewKeyDown(MonoPreviewKeyDownEventArgs e) {
            MonoPreviewKeyDownEventHandler handler = (MonoPreviewKeyDownEventHandler)Events[EventPreviewKeyDown];
            if (handler != null) handler(this,e);
        }
        
		/// <summary>
		///  Called when the control's parent has changed.
		/// </summary>
		protected virtual void OnParentChanged(EventArgs e) {
			EventHandler eh = Events[EventParent] as EventHandler;
			if (eh != null) eh(this, e);
		}
		
		/// <summary>
		/// Actually goes and fires the VisibleChanged event. Inheriting controls
		/// should use this to know when the control's visible property has changed.
		/// </summary>
		protected virtual void OnVisibleChanged(EventArgs e) {
			// A control created without ever being shown is created the first time it becomes
			// visible while it has a parent.
			bool visible = Visible;

                if (m_parent != null) {
                    if (visible && !m_created) {
                        CreateControl();
                   }
                }
            

			EventHandler eh = Events[EventVisible] as EventHandler;
			if (eh != null) eh(this, e);

            MonoControlCollection controlsCollection = (MonoControlCollection) Properties.GetObject(PropControlsCollection);
			if (controlsCollection != null) {
				for (int i = 0; i < controlsCollection.Count; i++) {
					// Only children that are themselves visible hear about the parent's change.
					if (controlsCollection[i].Visible == true) {
						controlsCollection[i].OnParentVisibleChanged(e);
					}
					// On hiding, every child, visible or not, is told the parent became invisible.
					if (!visible) controlsCollection[i].OnParentBecameInvisible();
				}
			}
		}

		/// <summary>
		/// The RightToLeft property has changed.
		/// </summary>
		protected virtual void OnRightToLeftChanged(EventArgs e) {
			EventHandler eh = Events[EventRightToLeft] as EventHandler;
			if (eh != null) eh(this, e);			

            MonoControlCollection controlsCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
			if (controlsCollection != null) {
				for (int i = 0; i < controlsCollection.Count; i++) {
					controlsCollection[i].OnParentRightToLeftChanged(e);
				}
			}
		}
		
		/// <summary>
		/// Called when the parent's RightToLeft value has changed and the control
		/// inherits its mirroring from the parent.
		/// </summary>
		protected virtual void OnParentRightToLeftChanged(EventArgs e) {
            // Children with an explicit value ignore the parent's change. Children with no value
            // or Inherit re-raise and pass it down.
            if (Properties.ContainsInteger(PropRightToLeft) == false
				|| Properties.GetInteger(PropRightToLeft) == (int)MonoRightToLeft.Inherit) {
                OnRightToLeftChanged(e);
            }
		}

		/// <summary>
		///  The Enabled property has changed. This method is called whenever the
		///  Enabled property changes, and raises the appropriate event.
		/// </summary>
		protected virtual void OnEnabledChanged(EventArgs e) {
			EventHandler eh = Events[EventEnabled] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Called when the parent's visible property has changed, and the control's
		/// visible property is set to true.
		/// </summary>
		protected virtual void OnParentVisibleChanged(EventArgs e) {
		}

		/// <summary>
		///  Called when the control has lost focus.
		/// </summary>
        protected virtual void OnLostFocus(EventArgs e) {
            EventHandler handler = (EventHandler)Events[EventLostFocus];
            if (handler != null) handler(this, e);
        }

		/// <summary>
		///  Actually goes and fires the GotFocus event.  Inheriting controls
		///  should remember to call base.OnGotFocus(e); to ensure the event is
		///  still fired to external listeners.
		/// </summary>
        protected virtual void OnGotFocus(EventArgs e) {
            if (m_parent != null) {
                m_parent.ChildGotFocus(this);
            }

            EventHandler handler = (EventHandler)Events[EventGotFocus];
            if (handler != null) handler(this, e);
        }

		/// <summary>
		///  Called when the control is no longer visible because its parent's
		///  visibility changed.
		/// </summary>
        internal virtual void OnParentBecameInvisible() {
		}

		/// <summary>
		/// The BindingContext property has changed. This method updates the data
		/// bindings, raises the appropriate event and propagates it to child controls.
		/// </summary>
        protected virtual void OnBindingContextChanged(EventArgs e) {
            // Bindings are refreshed before the event fires, so handlers see values from the new
            // context.
            if (Properties.GetObject(PropBindings) != null) {
                UpdateBindings();
			}
				
			EventHandler eh = Events[EventBindingContext] as EventHandler;
			if (eh != null) eh(this, e);

            MonoControlCollection controlsCollection = (MonoControlCollection)Properties.GetObject(PropControlsCollection);
			if (controlsCollection != null) {
				for (int i = 0; i < controlsCollection.Count; i++) {
					controlsCollection[i].OnParentBindingContextChanged(e);
				}
            }
        }
		
		protected virtual void OnCreateControl() {
		}

		protected virtual void OnParentBindingContextChanged(EventArgs e) {
            // Children with their own binding context are left alone. This also stops propagation
            // into their subtree.
            if (Properties.GetObject(PropBindingManager) == null) {
                OnBindingContextChanged(e);
            }
		}
		
		

		private void BinSizeAllocated(object sender, Gtk.SizeAllocatedArgs args)
		{
            // GTK's allocation drives AutoSize. Growing the control here issues a new size
            // request, which can lead to another allocation.
            Autosize();
		}


		private void BinBinMotion(object sender, MonoMouseEventArgs e) {
            OnMouseMove(e);
        }

		private void BinBinPaint(object sender, PaintEventArgs e) {
			OnPaint(e);
		}

		private void BinRealized(object sender, System.EventArgs e)
		{
			// Realization is treated as creation. CreateControl recurses into all children.
			CreateControl();
		}

		/// <summary>
		/// ConnectBefore makes these handlers run ahead of GTK's default handlers, so setting
		/// RetVal can stop the default handling.
		/// </summary>
		[GLib.ConnectBefore]
		private void BinFocusOutEvent(object o, Gtk.FocusOutEventArgs args)
		{
            OnLostFocus(args);
		}

        [GLib.ConnectBefore]
        private void BinFocusInEvent(object o, Gtk.FocusInEventArgs args)
        {
            OnGotFocus(args);
        }

        [GLib.ConnectBefore]
        private void BinKeyReleaseEvent(object o, Gtk.KeyReleaseEventArgs args)
        {
            OnKeyUp(new MonoKeyEventArgs(MonoKeys.None, args.Event.State));
        }

		[GLib.ConnectBefore]
		private void BinKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
        {
            // The key value is the key's virtual-key code; KeyPress receives the typed character.
            MonoKeys key = MonoKeysConverter.FromGdk(args.Event);
            var keyArgs = new MonoKeyEventArgs(key, args.Event.State);
            var preview = new MonoPreviewKeyDownEventArgs(key);
            OnPreviewKeyDown(preview);
            // A key that is not an input key is swallowed. RetVal true stops GTK's handling and
            // neither KeyDown nor KeyPress is raised.
            if (!preview.IsInputKey)
                args.RetVal = true;
            else {
                OnKeyDown(keyArgs);
                OnKeyPress(new MonoKeyPressEventArgs((char)Gdk.Keyval.ToUnicode(args.Event.KeyValue)));
            }
        }

        // An entry of the control takes keys such as Enter, so they never reach the box: its keys raise the
        // control's key events here (a key the entry leaves goes on to the box, which raises none for it).
        [GLib.ConnectBefore]
        internal void EntryKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
        {
            MonoKeys key = MonoKeysConverter.FromGdk(args.Event);
            OnPreviewKeyDown(new MonoPreviewKeyDownEventArgs(key));
            OnKeyDown(new MonoKeyEventArgs(key, args.Event.State));
            // KeyPress gets the typed character; GDK gives none (0) for Enter, which types '\r'.
            OnKeyPress(new MonoKeyPressEventArgs(key == MonoKeys.Return ? '\r' : (char)Gdk.Keyval.ToUnicode(args.Event.KeyValue)));
        }

        private void BinButtonPressEvent(object o, Gtk.ButtonPressEventArgs args)
        {
            MonoMouseButtons button= MonoMouseButtons.None;
            
            // GTK buttons 1, 2 and 3 map to left, middle and right. Any other button arrives as
            // None.
            switch (args.Event.Button)
            {
                case 1:
                    button= MonoMouseButtons.Left;
                    break;
                case 2:
                    button=MonoMouseButtons.Middle;
                    break;
                case 3:
                    button = MonoMouseButtons.Right;
                    break;
            }

            // Convert.ToInt32 rounds halves to even, so x 2.5 becomes 2 and 3.5 becomes 4. The
            // click count is always reported as 1.
            MonoMouseEventArgs monoArgs = new MonoMouseEventArgs(button, 1, Convert.ToInt32(args.Event.X), Convert.ToInt32(args.Event.Y), 0);
            // GDK delivers a ButtonPress for each click before the TwoButtonPress. A double click
            // therefore raises Click twice and then DoubleClick. Triple presses raise nothing
            // here.
            switch (args.Event.Type)
            {
                case Gdk.EventType.ButtonPress: 
                    OnMouseDown(monoArgs);
                    OnMouseClick(monoArgs);
                    OnClick(EventArgs.Empty);
                    break;

                case Gdk.EventType.TwoButtonPress:
                    OnMouseDoubleClick(monoArgs);
                    OnDoubleClick(EventArgs.Empty);    
                    break;
            }

            // The event is always reported as handled, so it does not propagate to parent widgets.
            args.RetVal = true;
        }

        private void BinButtonReleaseEvent(object o, Gtk.ButtonReleaseEventArgs args)
        {
        	MonoMouseButtons button= MonoMouseButtons.None;
            
            switch (args.Event.Button)
            {
                case 1:
                    button= MonoMouseButtons.Left;
                    break;
                case 2:
                    button=MonoMouseButtons.Middle;
                    break;
                case 3:
                    button = MonoMouseButtons.Right;
                    break;
            }

            MonoMouseEventArgs monoArgs = new MonoMouseEventArgs(button, 1, Convert.ToInt32(args.Event.X), Convert.ToInt32(args.Event.Y), 0);

            // A release raises only MouseUp. Click events come from the press.
            OnMouseUp(monoArgs);

            args.RetVal = true;
        }

	    private void BinParentChanged(object sender, GLib.NotifyArgs args) {
		}

        /// <summary>
        ///  Queues a redraw of the control and of the controls on its form.
        /// </summary>
        public void Invalidate() {
            // The redraw is marshalled onto the GTK main loop, so this can be called from another
            // thread. Only the form's direct children are redrawn in addition to this control.
            Gtk.Application.Invoke(delegate {
            Bin.QueueDraw();
            var form = FindForm();
            if (form == null) return;
            foreach (MonoControl c in form.Controls)
            {
                c.Bin.QueueDraw();
            }
            });
        }

        /// <summary>
        ///  Shows or hides the underlying widget.
        /// </summary>
        protected virtual void SetVisibleCore(bool value) {
            // NoShowAll must be cleared before ShowAll, or ShowAll would skip the bin. Setting it
            // again on hide keeps a later ShowAll on an ancestor from revealing the control.
            m_visible = value;
            if (m_visible) {
                Bin.NoShowAll = false;
                Bin.Visible = true;
                Bin.ShowAll();
            } else {
                Bin.NoShowAll = true;
                Bin.Visible = false;
            }
            OnVisibleChanged(EventArgs.Empty);
        }

	    #region Message Sends

        public virtual void Refresh() {
            Invalidate();
        }

        public void Update() {
            Invalidate();
        }

        #region Message Handling
        public System.Drawing.Bitmap MakeScreenShot()
        {
            // This copies a region the size of the allocation, starting at the origin of the
            // parent window. The control's own offset within that window is not applied.
            Gdk.Pixbuf screenshot = Gdk.Pixbuf.FromDrawable(Bin.ParentWindow, Bin.Colormap, 0, 0, 0, 0, Bin.Allocation.Width, Bin.Allocation.Height);            
            return new System.Drawing.Bitmap(ImageUtils.PixbufToImage(screenshot, ImageFormat.Bmp));
        }

        public System.Drawing.Bitmap MakeFogedScreenShot()
        {
            // This returns null when there is no parent window or it is not viewable, since there
            // is nothing to read from.
            if (Bin.ParentWindow!=null && Bin.ParentWindow.IsViewable)
            {
                var screenshot = Gdk.Pixbuf.FromDrawable(Bin.ParentWindow, Bin.Colormap, 0, 0, 0, 0, Bin.Allocation.Width, Bin.Allocation.Height);

                var screenshotfoged = new Gdk.Pixbuf(Gdk.Colorspace.Rgb, true, 8, screenshot.Width, screenshot.Height);
                // With scale 1,1 and offset 0,0 the copy is unscaled. The overall alpha is 100 on
                // the 0–255 scale.
                screenshot.Composite(screenshotfoged, 0 , 0, screenshot.Width, screenshot.Height, 0, 0, 1, 1, Gdk.InterpType.Hyper, 100);

                return new System.Drawing.Bitmap(ImageUtils.PixbufToImage(screenshotfoged, ImageFormat.Png));
            }
            else return null;
        }

        public MonoForm FindForm()
        {
            return FindFormInternal();
        }

        internal MonoForm FindFormInternal()
        {
                MonoControl pa = this;
            // This includes the control itself, so a MonoForm finds itself. It returns null when
            // no ancestor is a form.
            while (pa != null && ((pa is MonoForm)==false))
            {
                
                pa = pa.ParentInternal;
            }
            return ((MonoForm) pa);
        }

        public IMonoContainerControl GetContainerControl()
        {
            MonoControl pa = this;
            // Unlike GetContainerControlInternal, this starts at the control itself and needs only
            // IsContainerControl, not the focus-managing style.
            while (pa != null && pa.IsContainerControl == false)
            {
                pa = pa.ParentInternal;
            }
            return ((IMonoContainerControl)pa);
        }

		protected virtual bool GetVisibleCore() {
			return m_visible;
		}

		private void ChildGotFocus(MonoControl child) {
			if (m_parent != null) {
				m_parent.ChildGotFocus(child);
			}
		}

		/// <summary>
		///  Copies the visible content of the control into the given bitmap.
		/// </summary>
		public void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds){
			if (bitmap == null){
				throw new ArgumentNullException("bitmap");
			}

			// A zero or negative size, or a negative origin, throws.
			if (targetBounds.Width <= 0 || targetBounds.Height <= 0 || targetBounds.X < 0 || targetBounds.Y < 0){
				throw new ArgumentException("targetBounds");
			}
            
            // The copied area is the smaller of control and target in each direction. For example,
            // a 200×100 control into a 150×150 target copies 150×100.
            int width = Math.Min(Width, targetBounds.Width);
            int height = Math.Min(Height, targetBounds.Height);

            Gdk.Window wnd = Bin.ParentWindow;

            if (wnd != null)
            {
                // Pixels are read from targetBounds.X and Y in the parent window and always drawn
                // at 0,0 of the bitmap. Nothing is drawn when there is no parent window.
                Gdk.Pixbuf pixbuf = Gdk.Pixbuf.FromDrawable(wnd, wnd.Colormap, targetBounds.X, targetBounds.Y, 0, 0, width, height);
                Image image = ImageUtils.PixbufToImage(pixbuf, System.Drawing.Imaging.ImageFormat.Bmp);
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap)){
                    graphics.DrawImage(image, 0, 0);
                }
            }
		}
        #endregion

	    #endregion

        /// <summary>
		///     Returns whether this control contains the given control.
		/// </summary>
		public bool Contains(MonoControl ctl) {
			// Only strict descendants count. A control does not contain itself, and null returns
			// false.
			while (ctl != null) {
				ctl = ctl.ParentInternal;
				if (ctl == null) return false;
				if (ctl == this) return true;
			}

			return false;
		}
        
        /// <summary>
        ///  Executes the given delegate synchronously.
        /// </summary>
		public object Invoke(Delegate method) {
            object[] args=null;
            // A plain EventHandler is given (this, EventArgs.Empty). Any other delegate type is
            // called with no arguments.
            if (method is EventHandler)
                args = new object[] {this, EventArgs.Empty};
			return Invoke(method, args);
		}

        /// <summary>
        ///  Executes the given delegate synchronously with the given arguments.
        /// </summary>
        public object Invoke(Delegate method, params object[] args) {
            // DynamicInvoke runs on the calling thread, and any exception from the target arrives
            // wrapped in a TargetInvocationException.
            return method.DynamicInvoke(args);
		}

        private void Autosize()
        {
            // AutoSize only grows the control toward its requisition and never shrinks it. For
            // example, width 50 with a requisition of 80 becomes 80, while width 100 stays 100.
            if (AutoSize)
            {
                if (Width < Bin.Requisition.Width)
                {
                    Width = Bin.Requisition.Width;
                }

                if (Height < Bin.Requisition.Height)
                {
                    Height = Bin.Requisition.Height;
                }
            }
        }

		/// <summary>
		/// Moves the focus from ctl to the next (or previous) widget of this control that takes it, in GTK's own
		/// focus chain, past ctl's own widgets; at the end it starts again from the first when wrap is set.
		/// </summary>
		public bool SelectNextControl(MonoControl ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) 
		{
            Gtk.Window window = Bin.Toplevel as Gtk.Window;
            if (window == null)
                return false;
            Gtk.DirectionType direction = forward ? Gtk.DirectionType.TabForward : Gtk.DirectionType.TabBackward;
            Gtk.Widget start = window.Focus, first = null;
            while (true)
            {
                if (!Bin.ChildFocus(direction))
                {
                    if (!wrap)
                        return false;
                    // Off the end: the focus children up to this control are cleared (as GTK's window does) to start again.
                    for (Gtk.Widget w = window.Focus == null || !window.Focus.IsAncestor(Bin) ? null : window.Focus.Parent; w != null && w != Bin.Parent; w = w.Parent)
                        ((Gtk.Container)w).FocusChild = null;
                    if (!Bin.ChildFocus(direction))
                        return false;
                }
                Gtk.Widget focus = window.Focus;
                if (ctl == null || focus == null || !focus.IsAncestor(ctl.Bin))
                    return true;
                // Round to where it began: nothing but ctl takes the focus here.
                if (focus == start || focus == first)
                    return false;
                first = first ?? focus;
            }
		}

        /// <summary>
        /// Activates the control.
        /// </summary>
        public bool Focus() {
            return true;
        }

		/// <summary>
		/// Actually goes and fires the KeyDown event.  Inheriting controls should
		/// remember to call base.OnKeyDown(e); to ensure the event is
		/// still fired to external listeners.
		/// </summary>
		protected virtual void OnKeyDown(MonoKeyEventArgs e) {
			MonoKeyEventHandler handler = (MonoKeyEventHandler)Events[KeyDownEvent];
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		/// Actually goes and fires the KeyPress event.  Inheriting controls should
		/// remember to call base.OnKeyPress(e); to ensure the event is
		/// still fired to external listeners.
		/// </summary>
		protected virtual void OnKeyPress(MonoKeyPressEventArgs e) {
			MonoKeyPressEventHandler handler = (MonoKeyPressEventHandler)Events[KeyPressEvent];
			if (handler != null) handler(this, e);
		}
		
		/// <summary>
		/// Actually goes and fires the KeyUp event.  Inheriting
		/// controls should remember to call base.OnKeyUp(e); to ensure the event is
		/// still fired to external listeners.
		/// </summary>
		protected virtual void OnKeyUp(MonoKeyEventArgs e) {
			MonoKeyEventHandler handler = (MonoKeyEventHandler)Events[KeyUpEvent];
			if (handler != null) handler(this, e);
		}
		#endregion
	}

}
