/*
 * Builds a Windows Forms style container on GTK, nesting a Fixed layout inside an EventBox inside
 * a ScrolledWindow whose scrollbars are turned off. Each child control's Bin widget is put into
 * the Fixed at the child's bounds when the child is added and taken out when it is removed, and
 * the GTK focus chain is rebuilt from TabIndex after each change. Every size allocation of the
 * scrolled window runs Reallocate, which moves and sizes visible children by anchor or dock,
 * measured against the previous size kept in m_preAllocation. Button, motion and expose signals
 * from the event box are turned into mouse and paint events. When an MdiClient and a dock frame
 * share the container, the MdiClient's Bin is handed to the frame as dock item content, in
 * whichever order the two are added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Gdk;
using Gtk;
using Gtk.DotNet;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.Dock.Widgets;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.Utils;
using Application = Gtk.Application;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Widget tree, outermost first: ScrolledWindow, EventBox, Fixed; the background image and
    /// every child Bin sit directly in the Fixed.
    /// </summary>
    [Serializable]
    public class MonoContainerControl : MonoControl, IMonoContainerControl
    {
        /// <summary>
        /// Key under which MouseMove handlers are stored in the Events list; a fresh object
        /// instance gives a key no other event can share.
        /// </summary>
        private static readonly object EventContainerMouseMove = new object();

        /// <summary>
        /// Gives the Fixed its own window, so button, motion and expose events reach this class and
        /// the background colour can be painted.
        /// </summary>
        internal readonly EventBox m_eventBox;
        private readonly Fixed m_container;
        private readonly ScrolledWindow m_scrolledWindow;
        private readonly Gtk.Image m_backgroundImage;
        /// <summary>
        /// Size passed to the previous Reallocate(Gdk.Rectangle) call; it stays 0x0 until the first
        /// allocation, and while it is 0x0 anchored children are left where they are.
        /// </summary>
        private Size m_preAllocation;
        private bool m_autoScroll;
        private AutoScaleMode m_autoScaleMode;
        private SizeF m_autoScaleDimensions;
        private Size m_autoScrollMargin;
        private Size m_autoScrollMinSize;
        private Point m_autoScrollPosition;
        /// <summary>
        /// Written by the ActiveControl setter and by ActivateControl.
        /// </summary>
        private MonoControl m_activeControl;

        public MonoContainerControl()
        {
            m_container = new Fixed();
            m_container.SizeAllocated += m_container_SizeAllocated;

            m_backgroundImage = new Gtk.Image();
            m_container.Add(m_backgroundImage);

            m_eventBox = new EventBox
            {
                m_container
            };
            m_eventBox.ButtonPressEvent += ButtonPressEvent;
            m_eventBox.ButtonReleaseEvent += ButtonReleaseEvent;
            m_eventBox.ExposeEvent += EventBoxExposeEvent;
            // GTK delivers MotionNotifyEvent only for event types in the widget's mask, so motion
            // must be added before the handler can fire.
            m_eventBox.AddEvents((int) Gdk.EventMask.PointerMotionMask);
            m_eventBox.MotionNotifyEvent += m_eventBox_MotionNotifyEvent;

            // With both policies set to Never no scrollbars ever appear; the window is still used
            // as the source of size allocations.
            m_scrolledWindow = new ScrolledWindow
            {
                HscrollbarPolicy = PolicyType.Never,
                VscrollbarPolicy = PolicyType.Never
            };
            // Every new allocation of the scrolled window drives the child layout in Reallocate.
            m_scrolledWindow.SizeAllocated += ScrolledWindowSizeAllocated;
            m_scrolledWindow.Add(m_eventBox);
            m_scrolledWindow.ShowAll();

            // Alpha 0 with RGB 240 is not equal to Color.Transparent, so the setter takes the
            // opaque branch and paints RGB 240,240,240.
            BackColor = Color.FromArgb(0, 240, 240, 240);
            Add(m_scrolledWindow);
        }

        /// <summary>
        /// Handlers go into the shared Events list under EventContainerMouseMove and are invoked by
        /// OnMouseMove.
        /// </summary>
        public event MonoMouseEventHandler MouseMove
        {
            add { Events.AddHandler(EventContainerMouseMove, value); }
            remove { Events.RemoveHandler(EventContainerMouseMove, value); }
        }

        public override Image BackgroundImage
        {
            get => base.BackgroundImage;

            set
            {
                // A null value keeps the current image, and assigning the same instance again
                // skips the conversion.
                if (value == null || BackgroundImage == value) return;
                base.BackgroundImage = value;
                // The System.Drawing image is encoded as PNG and decoded into a GDK Pixbuf for the
                // Gtk.Image in the Fixed.
                m_backgroundImage.Pixbuf = ImageUtils.ImageToPixbuf(value, ImageFormat.Png);
            }
        }

        public virtual bool AutoScroll { get => m_autoScroll; set => m_autoScroll = value; }

        public AutoScaleMode AutoScaleMode { get => m_autoScaleMode; set => m_autoScaleMode = value; }

        public SizeF AutoScaleDimensions { get => m_autoScaleDimensions; set => m_autoScaleDimensions = value; }

        public Size AutoScrollMargin { get => m_autoScrollMargin; set => m_autoScrollMargin = value; }

        public Size AutoScrollMinSize { get => m_autoScrollMinSize; set => m_autoScrollMinSize = value; }

        public Point AutoScrollPosition { get => m_autoScrollPosition; set => m_autoScrollPosition = value; }

        public override Color BackColor
        {
            get => base.BackColor;

            set
            {
                base.BackColor = value;

                // Any colour other than Color.Transparent gives the event box a window filled with
                // its red, green and blue values; alpha is dropped because Gdk.Color takes only
                // RGB. Transparent removes the window, so the parent shows through.
                if (value != Color.Transparent)
                {
                    m_eventBox.VisibleWindow = true;
                    // The insensitive state gets the same colour so a disabled container keeps its
                    // background.
                    m_eventBox.ModifyBg(StateType.Insensitive, new Gdk.Color(BackColor.R, BackColor.G, BackColor.B));
                    m_eventBox.ModifyBg(StateType.Normal, new Gdk.Color(BackColor.R, BackColor.G, BackColor.B));
                }
                else
                {
                    m_eventBox.VisibleWindow = false;
                }
            }
        }

        public MonoControl ActiveControl
        {
            get { return m_activeControl; }
            set
            {
                // Null is ignored. A value is stored when it differs from the current control or
                // when the current one has lost focus; the || short-circuits, so a null
                // m_activeControl is never dereferenced.
                if (value != null && (m_activeControl != value || !m_activeControl.Focused))
                {
                    m_activeControl = value;
                }
            }
        }

        internal override bool IsContainerControl => true;


        public override MonoBindingContext BindingContext
        {
            get
            {
                // The context is created lazily on the first get and stored through the setter, so
                // later gets return the same instance.
                MonoBindingContext context = base.BindingContext;
                if (context == null)
                {
                    context = new MonoBindingContext();
                    BindingContext = context;
                }
                return context;
            }
            set { base.BindingContext = value; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Each change of Enabled resets BackColor to the default grey, replacing any colour
            // set before.
            BackColor = Color.FromArgb(0, 240, 240, 240);
        }

        private void m_eventBox_MotionNotifyEvent(object o, MotionNotifyEventArgs args)
        {
            // Modifier state at the time of motion; its button bits give the held button.
            var state = args.Event.State;
            var button = MonoMouseButtons.None;

            // Only the button bits of the state are compared, so two buttons together give
            // MouseButtons.None.
            switch (state & (Gdk.ModifierType.Button1Mask | Gdk.ModifierType.Button2Mask | Gdk.ModifierType.Button3Mask))
            {
                case Gdk.ModifierType.Button1Mask:
                    button = MonoMouseButtons.Left;
                    break;
                case Gdk.ModifierType.Button2Mask:
                    button = MonoMouseButtons.Middle;
                    break;
                case Gdk.ModifierType.Button3Mask:
                    button = MonoMouseButtons.Right;
                    break;
            }
            // Pointer coordinates are doubles relative to the event box window and are truncated
            // to int.
            OnMouseMove(new MonoMouseEventArgs(button, 1,
                (int) args.Event.X, (int) args.Event.Y, 1));
        }

        protected virtual void OnMouseMove(MonoMouseEventArgs e)
        {
            // The lookup gives null when nobody subscribed, hence the check before the call.
            var eh = (MonoMouseEventHandler) Events[EventContainerMouseMove];
            if (eh != null)
            {
                eh(this, e);
            }
        }

        private void m_container_SizeAllocated(object o, SizeAllocatedArgs args)
        {
            // The background image is given the Fixed's whole allocation, so it covers the
            // container area.
            m_backgroundImage.SizeAllocate(args.Allocation);
        }

        private void EventBoxExposeEvent(object o, ExposeEventArgs args)
        {
            OnBinPaint(args.Event);
        }

        private void OnBinPaint(EventExpose evnt)
        {
            // A System.Drawing Graphics is wrapped around the exposed GDK window and disposed
            // after OnPaint returns; the clip rectangle is the exposed area.
            using (var g = Gtk.DotNet.Graphics.FromDrawable(evnt.Window))
            {
                OnPaint(new PaintEventArgs(g,
                                           new Rectangle(evnt.Area.X, evnt.Area.Y, evnt.Area.Width, evnt.Area.Height)));
            }
        }

        /// <summary>
        /// Unlike the ActiveControl setter, this stores any value, null included, without checks,
        /// and always reports success.
        /// </summary>
        public bool ActivateControl(MonoControl active)
        {
            m_activeControl = active;
            return true;
        }

        private void ButtonReleaseEvent(object o, ButtonReleaseEventArgs args)
        {
            // Each handler receives its own args object converted from the same GTK event; a click
            // is raised after every release, following MouseUp.
            OnMouseUp(MouseUtils.ToMonoMouseEventArgs(args));
            OnMouseClick(MouseUtils.ToMonoMouseEventArgs(args));

            // Returning true marks the event handled, so GTK does not pass it on to parent
            // widgets.
            args.RetVal = true;
        }

        private void ButtonPressEvent(object o, ButtonPressEventArgs args)
        {
            OnMouseDown(MouseUtils.ToMonoMouseEventArgs(args));

            args.RetVal = true;
        }

        /// <summary>
        /// ConnectBefore makes this run before GTK's default handling of the allocation, so child
        /// bounds are updated first.
        /// </summary>
        [GLib.ConnectBefore]
        private void ScrolledWindowSizeAllocated(object sender, SizeAllocatedArgs args)
        {
            Reallocate(args.Allocation);
        }

        /// <summary>
        /// Re-lays out children inside the stored previous size. Both differences stay 0, so
        /// anchored children are neither moved nor resized; only docked and fill children are
        /// placed. Unlike the overload below, it then recurses into every child container.
        /// </summary>
        public void Reallocate()
        {
            var heightDifference = 0;
            var widthDifference = 0;
            // loc is the area still free. Docked children take slices from its edges in Controls
            // order, so an earlier child claims its edge first.
            var loc = new Rectangle(0, 0, m_preAllocation.Width, m_preAllocation.Height);
            List<MonoControl> fillers = new List<MonoControl>();

            foreach (MonoControl control in Controls)
            {
                if (!control.Visible) continue;

                switch (control.ControlLayoutType)
                {
                    case LayoutType.Anchor:
                        // Anchor adjustments wait until an allocation has been recorded.
                        if (m_preAllocation != new Size(0, 0))
                        {
                            if ((control.Anchor & MonoAnchorStyles.Right) == MonoAnchorStyles.Right
                                && (control.Anchor & MonoAnchorStyles.Left) == MonoAnchorStyles.Left)
                            {
                                control.Width += widthDifference;
                            }

                            if ((control.Anchor & MonoAnchorStyles.Top) == MonoAnchorStyles.Top
                                && (control.Anchor & MonoAnchorStyles.Bottom) == MonoAnchorStyles.Bottom)
                            {
                                control.Height += heightDifference;
                            }

                            if ((control.Anchor & MonoAnchorStyles.Right) == MonoAnchorStyles.Right
                                && (control.Anchor & MonoAnchorStyles.Left) != MonoAnchorStyles.Left)
                            {
                                control.Left += widthDifference;
                            }

                            if ((control.Anchor & MonoAnchorStyles.Bottom) == MonoAnchorStyles.Bottom
                                && (control.Anchor & MonoAnchorStyles.Top) != MonoAnchorStyles.Top)
                            {
                                control.Top += heightDifference;
                            }
                        }
                        break;
                    case LayoutType.Dock:
                        switch (control.Dock)
                        {
                            case MonoDockStyle.Top:
                                // Example with a 400x300 area: a Top child 30 high goes to 0,0 at
                                // width 400, leaving loc at y 30, height 270.
                                control.Top = loc.Y;
                                control.Left = loc.X;
                                int width = loc.Width;
                                control.Width = width < 0 ? 0 : width;
                                loc.Y += control.Height;
                                loc.Height -= control.Height;
                                break;
                            case MonoDockStyle.Bottom:
                                // Example: a Bottom child 30 high in loc y 30, height 270 gets Top
                                // 30+270-30-1 = 269 and shrinks loc to height 240.
                                control.Top = loc.Y + loc.Height - control.Height - 1;
                                control.Left = loc.X;
                                int width2 = loc.Width;
                                control.Width = width2 < 0 ? 0 : width2;
                                loc.Height -= control.Height;
                                break;
                            case MonoDockStyle.Left:
                                control.Top = loc.Y;
                                control.Left = loc.X;
                                // Example: a Left child 100 wide in loc y 30, height 270 gets
                                // height 269, moving loc to x 100, width 300.
                                int height = loc.Height - 1;
                                control.Height = height < 0 ? 0 : height;
                                loc.X += control.Width;
                                loc.Width -= control.Width;
                                break;
                            case MonoDockStyle.Right:
                                control.Top = loc.Y;
                                control.Left = loc.X + loc.Width - control.Width - 1;
                                int height1 = loc.Height - 1;
                                control.Height = height1 < 0 ? 0 : height1;
                                loc.Width -= control.Width;
                                break;
                            case MonoDockStyle.Fill:
                                // Fill children are placed after the loop, so they get the space
                                // left by all edges no matter where they sit in Controls.
                                fillers.Add(control);
                                break;
                            case MonoDockStyle.None:
                                break;
                        }
                        break;
                }
                // Child containers re-lay their own docked children at their stored size, not at
                // the size just assigned here.
                if (control is MonoContainerControl)
                {
                    ((MonoContainerControl) control).Reallocate();
                }
            }

            foreach (MonoControl fill in fillers)
            {
                // An MdiClient fill is skipped while any dock frame exists, because the frame
                // holds its Bin; break also leaves every later fill child unplaced.
                if (fill is MonoMdiClient && Controls.OfType<MonoDockFrameControl>().Any())
                {
                    break;
                }

                fill.Top = loc.Y;
                fill.Left = loc.X;
                // Example: loc x 100, y 30, width 300, height 270 gives a fill child at 100,30
                // with size 299x269; negative sizes are clamped to 0.
                int width = loc.Width - 1;
                int height = loc.Height - 1;
                fill.Width = width < 0 ? 0 : width;
                fill.Height = height < 0 ? 0 : height;
            }
        }


        /// <summary>
        /// Lays out children for a new allocation and returns at once when the size has not
        /// changed. Example for anchors: from 400x300 to 500x350 the differences are 100 and 50, so
        /// a Left|Right child widens by 100, a Right-only child moves right by 100, a Bottom-only
        /// child moves down by 50, and a child anchored on neither horizontal side is left alone
        /// horizontally. This overload does not recurse into child containers.
        /// </summary>
        internal void Reallocate(Gdk.Rectangle allocation)
        {
            var allocationSize = new Size(allocation.Width, allocation.Height);
            if (m_preAllocation == allocationSize) return;
            var widthDifference = allocationSize.Width - m_preAllocation.Width;
            var heightDifference = allocationSize.Height - m_preAllocation.Height;
            // Docking starts from the full new allocation, not from the stored one.
            var loc = new Rectangle(0, 0, allocationSize.Width, allocationSize.Height);
            List<MonoControl> fillers = new List<MonoControl>();

            foreach (MonoControl control in Controls)
            {
                if (!control.Visible) continue;

                switch (control.ControlLayoutType)
                {
                    case LayoutType.Anchor:
                        if (m_preAllocation != new Size(0, 0))
                        {
                            if ((control.Anchor & MonoAnchorStyles.Right) == MonoAnchorStyles.Right
                                && (control.Anchor & MonoAnchorStyles.Left) == MonoAnchorStyles.Left)
                            {
                                control.Width += widthDifference;
                            }

                            if ((control.Anchor & MonoAnchorStyles.Top) == MonoAnchorStyles.Top
                                && (control.Anchor & MonoAnchorStyles.Bottom) == MonoAnchorStyles.Bottom)
                            {
                                control.Height += heightDifference;
                            }

                            if ((control.Anchor & MonoAnchorStyles.Right) == MonoAnchorStyles.Right
                                && (control.Anchor & MonoAnchorStyles.Left) != MonoAnchorStyles.Left)
                            {
                                control.Left += widthDifference;
                            }

                            if ((control.Anchor & MonoAnchorStyles.Bottom) == MonoAnchorStyles.Bottom
                                && (control.Anchor & MonoAnchorStyles.Top) != MonoAnchorStyles.Top)
                            {
                                control.Top += heightDifference;
                            }
                        }
                        break;
                    case LayoutType.Dock:
                        switch (control.Dock)
                        {
                            case MonoDockStyle.Top:
                                control.Top = loc.Y;
                                control.Left = loc.X;
                                int width = loc.Width;
                                control.Width = width < 0 ? 0 : width;
                                loc.Y += control.Height;
                                loc.Height -= control.Height;
                                break;
                            case MonoDockStyle.Bottom:
                                control.Top = loc.Y + loc.Height - control.Height - 1;
                                control.Left = loc.X;
                                int width2 = loc.Width;
                                control.Width = width2 < 0 ? 0 : width2;
                                loc.Height -= control.Height;
                                break;
                            case MonoDockStyle.Left:
                                control.Top = loc.Y;
                                control.Left = loc.X;
                                int height = loc.Height - 1;
                                control.Height = height < 0 ? 0 : height;
                                loc.X += control.Width;
                                loc.Width -= control.Width;
                                break;
                            case MonoDockStyle.Right:
                                control.Top = loc.Y;
                                control.Left = loc.X + loc.Width - control.Width - 1;
                                int height1 = loc.Height - 1;
                                control.Height = height1 < 0 ? 0 : height1;
                                loc.Width -= control.Width;
                                break;
                            case MonoDockStyle.Fill:
                                fillers.Add(control);
                                break;
                            case MonoDockStyle.None:
                                break;
                        }
                        break;
                }
            }

            foreach (MonoControl fill in fillers)
            {
                if (fill is MonoMdiClient && Controls.OfType<MonoDockFrameControl>().Any())
                {
                    break;
                }

                fill.Top = loc.Y;
                fill.Left = loc.X;
                int width = loc.Width - 1;
                int height = loc.Height - 1;
                fill.Width = width < 0 ? 0 : width;
                fill.Height = height < 0 ? 0 : height;
            }

            // Stored only after the pass, so every difference above is measured against the
            // previous size.
            m_preAllocation = allocationSize;
        }

        /// <summary>
        /// Hides the base Refresh with new and forwards to it.
        /// </summary>
        public new void Refresh()
        {
            base.Refresh();
        }

        public void ScrollControlIntoView(MonoControl activeControl)
        {
        }

        protected virtual Point ScrollToControl(MonoControl activeControl)
        {
            return Point.Empty;
        }

        public void SetAutoScrollMargin(int x, int y)
        {
        }

        internal void PerformLayout(MonoControl control, LayoutType layoutType)
        {
        }

        /// <summary>
        /// Detaches the new child's Bin from any GTK parent, joins an MdiClient with a dock frame,
        /// puts the Bin into the Fixed and rebuilds the tab order.
        /// </summary>
        protected override void OnControlAdded(MonoControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.TabIndexChanged += ControlTabIndexChanged;

            // remove control from container
            var container = (Container) e.Control.Bin.GetAncestor(Container.GType);
            if (container != null && e.Control.Bin != container)
            {
                container.Remove(e.Control.Bin);
            }

            // A Bin inside a top-level window is taken out and that window hidden;
            // OnControlRemoved shows a removed MonoForm again.
            var wnd = (Gtk.Window) e.Control.Bin.GetAncestor(Gtk.Window.GType);
            if (wnd != null)
            {
                wnd.Remove(e.Control.Bin);
                wnd.Hide();
            }

            // An MdiClient added while a dock frame exists becomes expanded, gripless content of a
            // new right-docked pane, and the early return keeps it out of the Fixed and the
            // tab-order rebuild.
            if (e.Control is MonoMdiClient)
            {
                var frame = Controls.OfType<MonoDockFrameControl>().FirstOrDefault();
                if (frame != null)
                {
                    var area0 = new MonoDockAreaPane(DockedLocation.DockedRight, "MDI")
                    {
                        Text = "MdiClient",
                    };
                    var item0 = frame.AddItem(area0);
                    item0.Behavior = DockItemBehavior.NoGrip;
                    item0.Expand = true;
                    item0.Content = e.Control.Bin;
                    item0.Visible = true;
                    return;
                }
            }
            // DockFrame holds MdiClient
            else if (e.Control is MonoDockFrameControl)
            {
                // A frame added after an MdiClient takes the client's Bin out of the Fixed into a
                // new item of its own; the frame itself then falls through to be put into the
                // Fixed.
                var control = Controls.OfType<MonoMdiClient>().FirstOrDefault();
                if (control != null)
                {
                    m_container.Remove(control.Bin);
                    var frame = (MonoDockFrameControl) e.Control;
                    var item0 = frame.AddItem(new MonoDockAreaPane(DockedLocation.DockedRight));
                    item0.Content = control.Bin;
                    item0.DefaultStatus = DockItemStatus.Dockable;
                    item0.Visible = true;
                    item0.Behavior = DockItemBehavior.NoGrip;

                    e.Control.Bin.Visible = true;
                }
            }

            // The Bin is placed at the child's Bounds position; ShowAll then shows the whole Fixed
            // subtree, new child included.
            m_container.Put(e.Control.Bin, e.Control.Bounds.X, e.Control.Bounds.Y);
            m_container.ShowAll();

            // rearrange tab order
            RearrangeFocusTabOrder();
        }

        private void ControlTabIndexChanged(object sender, EventArgs e)
        {
            RearrangeFocusTabOrder();
        }

        protected override void OnControlRemoved(MonoControlEventArgs e)
        {
            // The handler is detached so a removed child no longer triggers tab-order rebuilds
            // here.
            e.Control.TabIndexChanged -= ControlTabIndexChanged;
            m_container.Remove(e.Control.Bin);

            RearrangeFocusTabOrder();

            var form = e.Control as MonoForm;
            if (form != null)
            {
                // A removed MonoForm is shown again, the reverse of the window hide in
                // OnControlAdded.
                form.Show();
            }

            // The base is notified last, after the Bin has left the Fixed.
            base.OnControlRemoved(e);
        }

        internal void RearrangeFocusTabOrder()
        {
            // OrderBy is stable, so children with equal TabIndex keep their order in Controls;
            // hidden children are included too.
            List<MonoBin> children = Controls.Cast<MonoControl>().OrderBy(c => c.TabIndex)
                                             .Select(c => c.Bin).ToList();
            m_container.FocusChain = children.ToArray();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // BindingContextChanged is raised once after creation; the BindingContext getter
            // guarantees handlers find a non-null context.
            OnBindingContextChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// Carries the child passed to OnControlAdded and OnControlRemoved; the control is fixed at
    /// construction and read-only afterwards.
    /// </summary>
    public class MonoControlEventArgs : EventArgs
    {
        private readonly MonoControl m_control;

        public MonoControlEventArgs(MonoControl control)
        {
            m_control = control;
        }

        public MonoControl Control
        {
            get { return m_control; }
        }
    }
}
