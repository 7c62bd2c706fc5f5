/*
 * Defines a container control whose child content sits in a separate client-area object; that
 * object supplies the scroll state, the context menu and scrolling to a child control. The
 * constructor sets the control styles. Appearance, scroll properties and the scroll bar look are
 * created lazily on first access, and each subscribes the same cached SubObjectPropChangeHandler
 * delegate, which routes sub-object changes to the virtual OnSubObjectPropChange. Property
 * notifications go from NotifyPropChange to OnPropertyChanged and then to DirtyControlElement, and
 * BackColorInternal reaches base.BackColor only through SyncBackColor. The IAutoScrollControl
 * members are implemented explicitly by forwarding to the panel's own members.
 */
#pragma warning disable 1591
using System;
using System.Drawing;
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Layout;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Misc.CommonControls;
using Allabex.Core.MonoControls.MonoWinScrollBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.AppStyling;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Represents a generic container control used to group other controls.
    /// The control look, border width and scroll bars appearance can be customised by the user
    /// whilst the default behaviour is to scroll though the contents if the contents area
    /// exceeds the size of the viewing area.
    /// </summary>
    /// <seealso cref = "MonoBorderStyle"/>
    public class MonoPanel : MonoContainerControl, IAutoScrollControl
    {
        /// <summary>
        /// Assembly-visible name constant for the client area panel; nothing in this class reads
        /// it.
        /// </summary>
        internal const string ClientAreaPanelName = "ClientArea";

        /// <summary>
        /// Stays null until the Appearance getter or setter runs VerifyAppearanceHolder, so
        /// HasAppearance and ResetAppearance must handle null.
        /// </summary>
        private MonoAppearanceHolder m_appearanceHolder;
        /// <summary>
        /// Starts as Color.Empty and is copied into base.BackColor by SyncBackColor whenever it
        /// changes or the app style changes.
        /// </summary>
        private Color m_backColorInternal = Color.Empty;
        private MonoPanelClientArea m_clientArea;
        /// <summary>
        /// Exposed through ControlUIElement, ControlUIElementInternal and
        /// IAutoScrollControl.ControlElement.
        /// </summary>
        private MonoUIElement m_controlElement;
        /// <summary>
        /// Created on first read of HorizontalScrollProperties and subscribed to the shared
        /// sub-object change handler at that moment.
        /// </summary>
        private MonoScrollProperties m_horizontalScrollProperties;
        /// <summary>
        /// A null value means no look has been created or assigned; HasScrollBarLook tests exactly
        /// this field, so it never forces creation.
        /// </summary>
        private MonoScrollBarLook m_scrollBarLook;
        /// <summary>
        /// Built once by the SubObjectPropChangeHandler getter so every sub-object subscribes the
        /// same delegate instance.
        /// </summary>
        private SubObjectPropChangeEventHandler m_subObjectPropChangeHandler;
        private MonoScrollProperties m_verticalScrollProperties;
        private bool m_isInScaleControl;
        private bool m_preventDirtyOfControlElement;

        /// <summary>
        /// Static key objects: each event's handlers are stored in the per-instance EventsOptimized
        /// dictionary under one of these unique references, so the keys can be shared by all
        /// panels.
        /// </summary>
        private static readonly object EVENT_CLICKCLIENT = new object();
        private static readonly object EVENT_DOUBLECLICKCLIENT = new object();

        private static readonly object EVENT_MOUSECLICKCLIENT = new object();
        private static readonly object EVENT_MOUSEDOUBLECLICKCLIENT = new object();
        private static readonly object EVENT_MOUSEDOWNCLIENT = new object();

        private static readonly object EVENT_MOUSEENTERCLIENT = new object();
        private static readonly object EVENT_MOUSEHOVERCLIENT = new object();
        private static readonly object EVENT_MOUSELEAVECLIENT = new object();

        private static readonly object EVENT_MOUSEMOVECLIENT = new object();
        private static readonly object EVENT_MOUSEUPCLIENT = new object();
        private static readonly object EVENT_PAINTCLIENT = new object();
        private static readonly object EVENT_SCROLL = new object();
        /// <summary>
        /// Allocated only when the first handler is added, so a panel with no subscribers carries
        /// no dictionary.
        /// </summary>
        private EventHandlerDictionary m_eventsOptimized;
        /// <summary>
        /// Written only by the BorderStyle setter, which range-checks new values before storing
        /// them.
        /// </summary>
        private MonoBorderStyle m_borderStyle;

        /// <summary>
        /// Makes the panel non-selectable, allows a transparent back color, enables optimized
        /// double buffering and marks it as a container for other controls.
        /// </summary>
        public MonoPanel()
        {
            SetStyle(MonoControlStyles.Selectable, false);
            SetStyle(MonoControlStyles.SupportsTransparentBackColor, true);
            SetStyle(MonoControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(MonoControlStyles.ContainerControl, true);
        }

        #region IAutoScrollControl Members

        /// <summary>
        /// Each explicit IAutoScrollControl member forwards to the matching panel member, so reads
        /// and writes through the interface see the same state as direct calls.
        /// </summary>
        bool IAutoScrollControl.AutoScroll
        {
            get { return AutoScroll; }
            set { AutoScroll = value; }
        }

        MonoAutoSizeMode IAutoScrollControl.AutoSizeMode
        {
            get { return AutoSizeMode; }
            set { AutoSizeMode = value; }
        }

        MonoControl IAutoScrollControl.Control
        {
            get { return this; }
        }

        object IAutoScrollControl.ControlElement
        {
            get { return ControlUIElement; }
        }

        /// <summary>
        /// The panel reports a single scroll region, handled through its one client area.
        /// </summary>
        bool IAutoScrollControl.HasMultipleScrollRegions
        {
            get { return false; }
        }

        bool IAutoScrollControl.HasScrollBarLook
        {
            get { return HasScrollBarLook; }
        }

        string IAutoScrollControl.Name
        {
            get { return Name; }
        }

        MonoRightToLeft IAutoScrollControl.RightToLeft
        {
            get { return RightToLeft; }
        }

        void IAutoScrollControl.DirtyControlElement()
        {
            DirtyControlElement();
        }

        #endregion

        /// <summary>
        /// Lazy creation keeps the event store null until a handler is added; the 8 is the initial
        /// capacity passed to the dictionary.
        /// </summary>
        protected EventHandlerDictionary EventsOptimized
        {
            get { return m_eventsOptimized ?? (m_eventsOptimized = new EventHandlerDictionary(8)); }
        }

        public virtual MonoAutoSizeMode AutoSizeMode
        {
            // Reads the mode kept by the base class; the setter below also writes it through
            // SetAutoSizeMode.
            get { return GetAutoSizeMode(); }
            set
            {
                //verify that AutoSizeMode is valid
                if (!MonoClientUtils.IsEnumValid(value, (int) value, (int) MonoAutoSizeMode.GrowAndShrink,
                    (int) MonoAutoSizeMode.GrowOnly))
                {
                    throw new InvalidEnumArgumentException("value", (int) value, typeof(MonoAutoSizeMode));
                }

                // Setting the mode it already has does nothing, so no layout pass runs for a
                // repeated assignment.
                if (GetAutoSizeMode() != value)
                {
                    SetAutoSizeMode(value);
                    // A panel with no parent only stores the mode; the layout is updated later by
                    // whatever parent it gets.
                    if (ParentInternal != null)
                    {
                        //DefaultLayout does not honor autosize.
                        if (ParentInternal.LayoutEngine == MonoDefaultLayout.Instance)
                        {
                            ParentInternal.LayoutEngine.InitLayout(this, MonoBoundsSpecified.Size);
                        }

                        // Asks the parent to lay out again with this panel as the affected control
                        // and AutoSize as the changed property.
                        MonoLayoutTransaction.DoLayout(ParentInternal, this, MonoPropertyNames.AutoSize);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates the type of border the Panel will have.
        /// </summary>
        /// <returns>
        /// One of the <see cref = "MonoBorderStyle"/> values.
        /// The default is <see cref = "MonoBorderStyle.None"/>.
        /// </returns>
        public MonoBorderStyle BorderStyle
        {
            get { return m_borderStyle; }
            set
            {
                //verify that border style is valid
                if (m_borderStyle != value)
                {
                    if (!MonoClientUtils.IsEnumValid(value, (int) value, (int) MonoBorderStyle.None,
                        (int) MonoBorderStyle.Double))
                    {
                        throw new InvalidEnumArgumentException("value", (int) value, typeof(MonoBorderStyle));
                    }
                    m_borderStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the shortcut menu associated with the control
        /// </summary>
        public object ContextMenu
        {
            // The menu is kept on the client area, not the panel, so getting and setting both go
            // to ClientArea.
            get { return ClientArea.ContextMenu; }
            set { ClientArea.ContextMenu = value; }
        }

        protected MonoUIElement ControlUIElement
        {
            get { return m_controlElement; }
        }

        protected override Size DefaultSize
        {
            // A newly created panel gets 200 by 100 pixels unless a size is set.
            get { return new Size(200, 100); }
        }

        #region Appearance Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase Appearance
        {
            // Reading Appearance always creates the holder if needed, so a read alone makes the
            // holder exist; HasAppearance does not do this.
            get
            {
                VerifyAppearanceHolder();
                return m_appearanceHolder.Appearance;
            }
            set
            {
                // Assigning the appearance the holder already has returns early without touching
                // the holder.
                if (m_appearanceHolder != null && m_appearanceHolder.HasAppearance &&
                    m_appearanceHolder.Appearance == value)
                {
                    return;
                }

                VerifyAppearanceHolder();
                if (m_appearanceHolder != null)
                    m_appearanceHolder.Appearance = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAppearance
        {
            get { return m_appearanceHolder != null && m_appearanceHolder.HasAppearance; }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(typeof(Color), ""),]
        public Color BackColorInternal
        {
            get { return m_backColorInternal; }
            set
            {
                // Only a real change reaches SyncBackColor, so repeated assignment of the same
                // color does not reset base.BackColor.
                if (m_backColorInternal == value)
                {
                    return;
                }
                m_backColorInternal = value;
                SyncBackColor();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoUIElementBorderStyle BorderStyleResolved
        {
            // Always Default, whatever BorderStyle holds.
            get { return MonoUIElementBorderStyle.Default; }
        }

        #endregion

        /// <summary>
        /// Gets the client area of the panel.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Localizable(false)]
        public MonoPanelClientArea ClientArea
        {
            get { return m_clientArea; }
        }

        /// <summary>
        /// Specifies scroll bar properties for the container control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoScrollProperties HorizontalScrollProperties
        {
            // First access wraps ClientArea.HorizontalScroll, so ClientArea must already exist;
            // later reads return the same cached object.
            get
            {
                if (m_horizontalScrollProperties == null)
                {
                    m_horizontalScrollProperties = new MonoScrollProperties(this, ClientArea.HorizontalScroll);
                    m_horizontalScrollProperties.SubObjectPropChanged += SubObjectPropChangeHandler;
                }
                return m_horizontalScrollProperties;
            }
        }

        public MonoScrollBarLook ScrollBarLook
        {
            get
            {
                // Reading the look creates a default one and tells the client area, so after any
                // read HasScrollBarLook is true.
                if (m_scrollBarLook == null)
                {
                    m_scrollBarLook = new MonoScrollBarLook();
                    m_scrollBarLook.SubObjectPropChanged += SubObjectPropChangeHandler;
                    ClientArea.OnScrollBarLookChanged();
                }
                return m_scrollBarLook;
            }
            set
            {
                // Unhooks the shared handler from the old look before hooking the new one, so a
                // replaced look no longer reports changes here; null is allowed and leaves no look
                // attached.
                if (m_scrollBarLook == value) return;
                if (m_scrollBarLook != null) m_scrollBarLook.SubObjectPropChanged -= SubObjectPropChangeHandler;
                m_scrollBarLook = value;
                if (m_scrollBarLook != null) m_scrollBarLook.SubObjectPropChanged += SubObjectPropChangeHandler;
                // The client area is told first, then a ScrollBarLook property change is raised,
                // which ends in DirtyControlElement.
                ClientArea.OnScrollBarLookChanged();
                NotifyPropChange(MonoPanelPropertyIds.ScrollBarLook);
            }
        }

        /// <summary>
        /// Always false, so the designer never writes ScrollBarLook out.
        /// </summary>
        protected bool ShouldSerializeScrollBarLook()
        {
            return false;
        }

        public void ResetScrollBarLook()
        {
            // Sets the look to null; the next getter read creates a fresh default look.
            ScrollBarLook = null;
        }

        internal bool HasScrollBarLook
        {
            // Checks the field directly, unlike the ScrollBarLook getter, which would create a
            // look.
            get { return !(m_scrollBarLook == null); }
        }

        /// <summary>
        /// Gets scrollable properties of the container control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoScrollProperties VerticalScrollProperties
        {
            get
            {
                if (m_verticalScrollProperties == null)
                {
                    // Same lazy pattern as the horizontal properties, wrapping
                    // ClientArea.VerticalScroll.
                    m_verticalScrollProperties = new MonoScrollProperties(this, ClientArea.VerticalScroll);
                    m_verticalScrollProperties.SubObjectPropChanged += SubObjectPropChangeHandler;
                }
                return m_verticalScrollProperties;
            }
        }

        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                // The delegate points at the virtual OnSubObjectPropChange, so an override in a
                // subclass receives changes from the appearance holder, both scroll properties
                // objects and the scroll bar look.
                return m_subObjectPropChangeHandler ??
                    (m_subObjectPropChangeHandler = OnSubObjectPropChange);
            }
        }

        internal MonoUIElement ControlUIElementInternal
        {
            get { return ControlUIElement; }
        }

        internal MonoUIRole MainRole
        {
            // Each read builds a new role object with an empty name and a null second argument, so
            // two reads never return the same instance.
            get { return new MonoUIRole("", null); }
        }

        internal bool PreventDirtyOfControlElement
        {
            get => m_preventDirtyOfControlElement;
            set => m_preventDirtyOfControlElement = value;
        }

        /// <summary>
        /// Gets value indicating whether custom scrollbars should be displayed.
        /// </summary>
        internal bool ShouldDisplayCustomScrollbars
        {
            get
            {
                // Always true; no setting in this class turns the custom scroll bars off.
                return true;
            }
        }

        #region Events

        /// <summary>
        /// Every event below stores its handlers in EventsOptimized under its own static key, and
        /// removing a handler uses the same key.
        /// </summary>
        public event EventHandler ClickClient
        {
            add { EventsOptimized.AddHandler(EVENT_CLICKCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_CLICKCLIENT, value); }
        }

        public event EventHandler DoubleClickClient
        {
            add { EventsOptimized.AddHandler(EVENT_DOUBLECLICKCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_DOUBLECLICKCLIENT, value); }
        }

        public event MonoMouseEventHandler MouseClickClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSECLICKCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSECLICKCLIENT, value); }
        }

        public event MonoMouseEventHandler MouseDoubleClickClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSEDOUBLECLICKCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSEDOUBLECLICKCLIENT, value); }
        }

        public event MonoMouseEventHandler MouseDownClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSEDOWNCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSEDOWNCLIENT, value); }
        }

        public event EventHandler MouseEnterClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSEENTERCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSEENTERCLIENT, value); }
        }

        public event EventHandler MouseHoverClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSEHOVERCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSEHOVERCLIENT, value); }
        }

        public event EventHandler MouseLeaveClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSELEAVECLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSELEAVECLIENT, value); }
        }

        public event MonoMouseEventHandler MouseMoveClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSEMOVECLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSEMOVECLIENT, value); }
        }

        public event MonoMouseEventHandler MouseUpClient
        {
            add { EventsOptimized.AddHandler(EVENT_MOUSEUPCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_MOUSEUPCLIENT, value); }
        }

        public event PaintEventHandler PaintClient
        {
            add { EventsOptimized.AddHandler(EVENT_PAINTCLIENT, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_PAINTCLIENT, value); }
        }

        public event ScrollEventHandler Scroll
        {
            add { EventsOptimized.AddHandler(EVENT_SCROLL, value); }
            remove { EventsOptimized.RemoveHandler(EVENT_SCROLL, value); }
        }

        #endregion

        /// <summary>
        /// Returns null.
        /// </summary>
        protected object CreateAccessibilityInstance()
        {
            return null;
        }

        protected MonoComponentRole CreateComponentRole()
        {
            // Returns null.
            return null;
        }

        protected void OnCausesValidationChanged(EventArgs e)
        {
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Ignores the event arguments; any property change simply marks the control element
            // dirty.
            DirtyControlElement();
        }

        protected void ScaleControl(SizeF factor, MonoBoundsSpecified specified)
        {
            bool m_inScaleControl = m_isInScaleControl;
            m_isInScaleControl = true;
            m_isInScaleControl = m_inScaleControl;
        }

        public void ResolveAppearance(ref MonoAppearanceData appearanceData, ref MonoAppearancePropFlags requestedProps)
        {
        }

        /// <summary>
        /// The empty virtual OnXxxClient and OnScroll methods are hooks that a subclass can
        /// override.
        /// </summary>
        protected internal virtual void OnClickClient(EventArgs e)
        {
        }

        protected internal virtual void OnDoubleClickClient(EventArgs e)
        {
        }

        protected internal virtual void OnMouseClickClient(MonoMouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseDoubleClickClient(MonoMouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseDownClient(MonoMouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseEnterClient(EventArgs e)
        {
        }

        protected internal virtual void OnMouseHoverClient(EventArgs e)
        {
        }

        protected internal virtual void OnMouseLeaveClient(EventArgs e)
        {
        }

        protected internal virtual void OnMouseMoveClient(MonoMouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseUpClient(MonoMouseEventArgs e)
        {
        }

        protected internal virtual void OnPaintClient(PaintEventArgs e)
        {
        }

        protected internal virtual void OnScroll(ScrollEventArgs e)
        {
        }

        protected virtual void OnSubObjectPropChange(PropChangeInfo propChangeInfo)
        {
        }

        protected internal virtual Point ScrollToControl(MonoControl activeControl)
        {
            // Scrolling is left to the client area, which returns the resulting point.
            return ClientArea.InternalScrollToControl(activeControl);
        }

        internal void DirtyControlElement()
        {
        }

        internal void OnAppStyleChanged()
        {
            // Back color is synced before the element is marked dirty, so the dirty pass sees the
            // current color.
            SyncBackColor();
            DirtyControlElement();
        }

        private void SyncBackColor()
        {
            // Copies the stored internal color into the base control's BackColor, so the base
            // setter does the repaint work.
            var newBackColor = m_backColorInternal;
            base.BackColor = newBackColor;
        }

        private void VerifyAppearanceHolder()
        {
            // Idempotent: repeated calls keep the first holder and never subscribe the handler
            // twice.
            if (m_appearanceHolder != null) return;
            m_appearanceHolder = new MonoAppearanceHolder();
            m_appearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAppearance()
        {
            // Always false, so the designer never writes Appearance out.
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearance()
        {
            // Returns when there is no appearance, which also covers a holder that was never
            // created, so a reset never allocates one.
            if (!HasAppearance) return;
            m_appearanceHolder.Reset();
        }

        /// <summary>
        /// NotifyPropChange
        /// </summary>
        /// <param name = "propId"></param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void NotifyPropChange(Enum propId)
        {
            // Forwards with a null trigger to the two-argument overload.
            NotifyPropChange(propId, null);
        }

        /// <summary>
        /// NotifyPropChange
        /// </summary>
        /// <param name = "propId"></param>
        /// <param name = "trigger"></param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void NotifyPropChange(Enum propId, PropChangeInfo trigger)
        {
            // The enum value's name becomes the property name, e.g.
            // MonoPanelPropertyIds.ScrollBarLook gives the name ScrollBarLook; the trigger
            // argument is not used.
            OnPropertyChanged(new PropertyChangedEventArgs(propId.ToString()));
        }
    }
}
#pragma warning restore 1591
