/*
 * Defines the base event box for toolbar tools: a horizontal box holding a hidden caption label,
 * with subclass controls appended through AddWidget. Pointer events drive the visual state:
 * Prelight on enter, Normal on leave, and Active while pressed. A press also raises ToolClick, key
 * presses raise ToolKeyDown, and entry subclasses route typed characters through
 * EntryKeyPressEvent to ToolKeyPress. Every event goes to the owning tool's ToolbarsManager, so
 * the owner must belong to one before these events arrive.
 */
using System.Drawing;
using Pango;
using Gdk;
using Size = System.Drawing.Size;

namespace Allabex.Core.MonoControls.ToolBar
{
    public abstract class ToolWidget : Gtk.EventBox
    {
        #region Member variables

        private Gtk.HBox m_container;
        private readonly Gtk.Label m_label;
        /// <summary>
        /// Set while the pointer is outside, so a release after leaving keeps Normal instead of
        /// restoring the pre-press state.
        /// </summary>
        private bool m_leaved;
        private Pixbuf pixbuf = null;
        /// <summary>
        /// Default 20x20; only the Size setter applies it as a size request.
        /// </summary>
        private Size size = new Size(20, 20);
        private readonly ToolBase m_ownerTool;
        /// <summary>
        /// State saved on button press and put back on release.
        /// </summary>
        private Gtk.StateType m_preState = Gtk.StateType.Normal;

        #endregion Member variables

        #region Properties

        #region Pixbuf
        public Pixbuf Pixbuf
        {
            get { return pixbuf; }
            set { pixbuf = value; }
        }
        #endregion Pixbuf

        #region Label

        public Gtk.Label Label
        {
            get { return m_label; }
        }
        #endregion Label

        #region Owner

        public ToolBase Owner
        {
            get
            {
                return m_ownerTool;
            }
        }

        #endregion Owner

        #region Toolbar

        internal Toolbar Toolbar
        {
            get
            {
                // Yields the Toolbar only when the owner's parent collection belongs to a toolbar;
                // any other collection, or none, gives null.
                ToolsCollectionBase toolsCollection = this.Owner.ParentCollection;
                if ( toolsCollection != null )
                {
                    if ( toolsCollection.OwnerIsToolbar )
                    {
                        return (Toolbar)toolsCollection.Owner;
                    }
                }
                return null;
            }
        }

        #endregion Toolbar

        #region Size
        public Size Size
        {
            get { return size; }
            set
            {
                size = value;
                this.SetSizeRequest(size.Width, size.Height);
                // Both boxes receive the request so the inner layout matches the outer size.
                if (m_container != null) m_container.SetSizeRequest(size.Width, size.Height);
            }
        }
        #endregion Size

        #endregion Properties

        #region Constructor

        protected ToolWidget(ToolBase ownerTool)
        {
            m_container = new Gtk.HBox()
            {
                Name = "m_container"
            };

            // NoShowAll keeps the label hidden when ShowAll runs on this widget or a parent, until
            // it is shown explicitly.
            m_label = new Gtk.Label()
            {
                NoShowAll = true
            };

            // Pango sizes are in Pango units, so 10 times PangoScale gives a 10-point font.
            m_label.ModifyFont(new FontDescription()
            {
                Family = "Arial",
                Size = 10 * (int)global::Pango.Scale.PangoScale,
                Weight = global::Pango.Weight.Normal
            });

            // Packed first without expand or fill, so widgets added later sit to its right and
            // take any extra width.
            m_container.PackStart(m_label, false, false, 0);
            this.Add(m_container);
            m_ownerTool = ownerTool;
            this.KeyPressEvent += ToolWidget_KeyPressEvent;
        }
        #endregion Constructor

        #region Methods
        protected void AddWidget(Gtk.Widget widget, bool expanded, bool fill, uint padding)
        {
            m_container.PackStart(widget, expanded, fill, padding);
        }
        #endregion

        #region EventHandlers

        #region KeyPressEvent
        private void ToolWidget_KeyPressEvent(object o, Gtk.KeyPressEventArgs args)
        {
            // Raises ToolKeyDown with the converted key; RetVal stays unset, so GTK keeps handling
            // the key.
            MonoKeys key = MonoKeysConverter.FromGdk(args.Event);
            this.Owner.ToolbarsManager.FireEvent(ToolbarEventIds.ToolKeyDown, new ToolKeyEventArgs(this.Owner, key));
        }
        #endregion KeyPressEvent

        #region EntryKeyPressEvent
        /// <summary>
        /// A key typed in the tool's entry raises the tool's ToolKeyPress, as the manager's
        /// OnEditor_KeyPress does for its editors; a handled key is swallowed.
        /// </summary>
        [GLib.ConnectBefore]
        protected void EntryKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
        {
            ToolKeyPressEventArgs e = new ToolKeyPressEventArgs(this.Owner, MonoKeysConverter.KeyChar(args.Event));
            this.Owner.ToolbarsManager.FireEvent(ToolbarEventIds.ToolKeyPress, e);
            if (e.Handled)
                args.RetVal = true;
        }
        #endregion EntryKeyPressEvent

        #region Enter

        protected override bool OnEnterNotifyEvent(Gdk.EventCrossing evnt)
        {
            m_leaved = false;
            this.State = Gtk.StateType.Prelight;

            return base.OnEnterNotifyEvent(evnt);
        }
        #endregion Enter

        #region Leave
        protected override bool OnLeaveNotifyEvent(Gdk.EventCrossing evnt)
        {
            m_leaved = true;

            this.State = Gtk.StateType.Normal;

            return base.OnLeaveNotifyEvent(evnt);
        }
        #endregion Leave

        #region ButtonPress
        protected override bool OnButtonPressEvent(Gdk.EventButton evnt)
        {
            // Usually Prelight, since the pointer is inside; kept so the release handler can
            // restore it.
            m_preState = this.State;
            this.State = Gtk.StateType.Active;

            // PopupMenuTool owners do not raise ToolClick from this handler.
            if (!(this.Owner is PopupMenuTool))
            {
                this.Owner.ToolbarsManager.FireEvent(ToolbarEventIds.ToolClick, new ToolClickEventArgs(this.Owner));
            }

            return base.OnButtonPressEvent(evnt);
        }
        #endregion ButtonPress

        #region ButtonRelease
        protected override bool OnButtonReleaseEvent(Gdk.EventButton evnt)
        {
            // After a leave, the leave handler has already set Normal, so the saved state is not
            // restored.
            if (!m_leaved) this.State = m_preState;
            return base.OnButtonReleaseEvent(evnt);
        }
        #endregion ButtonRelease

        #region MotionNotifyEvent
        protected override bool OnMotionNotifyEvent(Gdk.EventMotion evnt)
        {
            // Queues a redraw on every pointer movement over the widget.
            this.QueueDraw();
            return base.OnMotionNotifyEvent(evnt);
        }
        #endregion MotionNotifyEvent

        #endregion EventHandlers
    }
}
