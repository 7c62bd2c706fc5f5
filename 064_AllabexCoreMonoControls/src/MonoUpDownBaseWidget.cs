/*
 * Builds a spin-box style widget: a borderless text entry with two stacked image buttons on its
 * right, placed in an inner EventBox inside this EventBox. Values are not stepped here; entry text
 * changes, entry key presses and button clicks are re-raised as this class's own events for an
 * owner or subclass to act on. Pointer enter/leave and focus handlers move the outer widget, the
 * entry and both buttons together between Normal, Active and Selected, whose colors the
 * constructor and Enabled set. Two expose handlers each outline an area with a one-pixel
 * rectangle: one on the inner container with Cairo, one on the outer widget with a GDK graphics
 * context.
 */
using System;
using Gdk;
using Gtk;
using Cairo;

using Widget = Gtk.Widget;
using Allabex.Core.MonoControls.Utils;


namespace Allabex.Core.MonoControls
{
    public class MonoUpDownBaseWidget : EventBox
    {
        public event EventHandler UpButtonClicked;
        public event EventHandler DownButtonClicked;
        public event EventHandler TextChanged;
        public event MonoKeyEventHandler TextBoxKeyDown;

        /// <summary>
        /// The text entry that Text reads and writes; its Changed and key-press signals feed
        /// TextChanged and TextBoxKeyDown.
        /// </summary>
        private readonly BorderlessEntry updownedit;
        private EventBoxButton upbutton;
        private EventBoxButton downbutton;
        private HBox hbox;
        private readonly EventBox m_mainContainer;
        /// <summary>
        /// Backing flag for Enabled, which the setter stores before recoloring.
        /// </summary>
        private bool enabled;

        public EventBoxButton UpButton
        {
            get { return upbutton; }
            private set { upbutton = value; }
        }

        public EventBoxButton DownButton
        {
            get { return downbutton; }
            private set { downbutton = value; }
        }

        public MonoUpDownBaseWidget()
        {
            enabled = true;
            
            hbox = new HBox();

            updownedit = new BorderlessEntry()
            {
                Name = "m_updownedit",
                WidthRequest = 80,
                HeightRequest = 20,
                ForeColor = new Gdk.Color(0,0,0)
            };

            // Entry edits are re-raised as TextChanged with this widget as sender.
            updownedit.Changed += new EventHandler(updownedit_Changed);
            updownedit.KeyPressEvent += new KeyPressEventHandler(updownedit_KeyPressEvent);

            hbox.PackStart(updownedit, true, true, 0);

            VBox vbox = new VBox();

            upbutton = new EventBoxButton()
            {
                BorderWidth = 1,
                WidthRequest = 20,
                HeightRequest = 10,
                BorderEdges = (BorderEdges.Bottom | BorderEdges.Left),
                Name = "upbutton",
                Pixbuf = Gdk.Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.up.png"),
            };

            UpButton.EnterNotifyEvent += new EnterNotifyEventHandler(m_upbutton_HandleEnterNotifyEvent);
            UpButton.LeaveNotifyEvent += new LeaveNotifyEventHandler(m_upbutton_HandleLeaveNotifyEvent);
            // When the button asks for a redraw, the entry is redrawn too, so both show the same
            // state colors.
            UpButton.QueueDrawed += new EventHandler(QueueDrawed);
            UpButton.Clicked += new EventHandler(m_upbutton_Clicked);

            downbutton = new EventBoxButton()
            {
                BorderWidth = 1,
                WidthRequest = 20,
                HeightRequest = 10,
                BorderEdges = (BorderEdges.Top | BorderEdges.Left),
                Name = "downbutton",
                Pixbuf = Gdk.Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.down.png"),
            };

            DownButton.EnterNotifyEvent += new EnterNotifyEventHandler(m_downbutton_HandleEnterNotifyEvent);
            DownButton.LeaveNotifyEvent += new LeaveNotifyEventHandler(m_downbutton_HandleLeaveNotifyEvent);
            DownButton.Clicked += new EventHandler(m_downbutton_Clicked);
            DownButton.QueueDrawed += new EventHandler(QueueDrawed);

            vbox.PackStart(UpButton, true, true, 0);
            vbox.PackStart(DownButton, true, true, 0);
            // Twenty pixels high holds the two ten-pixel buttons stacked.
            vbox.SetSizeRequest(20, 20);

            // Not expanded or filled, so extra width from the parent goes to the entry, which was
            // packed with expand and fill.
            hbox.PackStart(vbox, false, false, 0);

            updownedit.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
            ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));

            updownedit.ModifyText(StateType.Active, new Gdk.Color(0, 0, 0));
            updownedit.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));
            ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));

            updownedit.EnterNotifyEvent += new EnterNotifyEventHandler(HandleEnterNotifyEvent);
            updownedit.LeaveNotifyEvent += new LeaveNotifyEventHandler(HandleLeaveNotifyEvent);
            updownedit.FocusInEvent += new FocusInEventHandler(updownedit_FocusInEvent);
            updownedit.FocusOutEvent += new FocusOutEventHandler(updownedit_FocusOutEvent);

            EnterNotifyEvent += new EnterNotifyEventHandler(HandleEnterNotifyEvent);
            LeaveNotifyEvent += new LeaveNotifyEventHandler(HandleLeaveNotifyEvent);
            
            // The collection initializer adds hbox as the inner container's single child before it
            // is added to this EventBox.
            m_mainContainer = new EventBox { hbox };
            Add(m_mainContainer);

            m_mainContainer.ModifyBg(StateType.Prelight, new Gdk.Color(255, 255, 255));
            m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));
            m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));

            m_mainContainer.ExposeEvent += new ExposeEventHandler(m_mainContainer_ExposeEvent);

            // The handler is static and cached in a static field shared by all instances, but each
            // instance subscribes it to its own ExposeEvent, so every widget draws its outer
            // outline.
            if (containerExposeHandler == null) containerExposeHandler = new ExposeEventHandler(ContainerExposeEvent);
            ExposeEvent += containerExposeHandler;
        }

        public bool Enabled
        {
            get { return enabled; }
            // The setter only changes colors: false paints every listed state of the entry and
            // inner container the same gray, true restores the constructor's colors; Insensitive
            // is not reset, so it stays gray after re-enabling.
            set
            {
                enabled = value;

                if (!value)
                {
                    updownedit.ModifyBase(StateType.Normal, new Gdk.Color(239, 239, 239));
                    updownedit.ModifyBase(StateType.Active, new Gdk.Color(239, 239, 239));
                    updownedit.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Prelight, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Insensitive, new Gdk.Color(239, 239, 239));
                }
                else
                {
                    m_mainContainer.ModifyBg(StateType.Prelight, new Gdk.Color(255, 255, 255));
                    m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));
                    m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));

                    updownedit.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
                    updownedit.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));
                }
            }
        }

        void m_mainContainer_ExposeEvent(object o, ExposeEventArgs args)
        {
            Gdk.Rectangle allocation = ((Widget)o).Allocation;

            // Draws on the exposed window with antialiasing off and a one-pixel line so the
            // outline lands on whole pixels.
            using (Cairo.Context c = Gdk.CairoHelper.Create(args.Event.Window))
            {
                c.Antialias = Cairo.Antialias.None;
                c.LineWidth = 1;
                c.SetSourceRGB(0.67058823529411764705882352941176, 0.75686274509803921568627450980392, 0.87058823529411764705882352941176);
                // Width and height are reduced by one so the far edges stay inside the allocation:
                // a 100 by 22 area gives a 99 by 21 rectangle from CairoUtil.ZeroPoint.
                c.Rectangle(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y, allocation.Width - 1, allocation.Height - 1);
                c.Stroke();
            }
        }

        public string Text
        {
            get { return updownedit.Text; }
            set { updownedit.Text = value; }
        }

        private void QueueDrawed(object sender, EventArgs e)
        {
            // Invoked from either button's QueueDrawed event.
            updownedit.QueueDraw();
        }

        private void updownedit_Changed(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, new EventArgs());
        }

        /// <summary>
        /// Runs before the entry's own handling; a key the listener marks handled goes no further.
        /// </summary>
        [GLib.ConnectBefore]
        private void updownedit_KeyPressEvent(object o, KeyPressEventArgs args)
        {
            // With no listener the method returns without setting RetVal, so the entry processes
            // the key as usual.
            if (TextBoxKeyDown == null) return;
            MonoKeyEventArgs e = new MonoKeyEventArgs(MonoKeysConverter.FromGdk(args.Event), args.Event.State);
            TextBoxKeyDown(this, e);
            // True here stops the entry's default handling of this key.
            args.RetVal = e.Handled;
        }

        private void m_downbutton_Clicked(object sender, EventArgs e)
        {
            // The clicked button, not this widget, is passed on as the sender.
            if (DownButtonClicked != null)
                DownButtonClicked(sender, e);
        }

        private void m_upbutton_Clicked(object sender, EventArgs e)
        {
            if (UpButtonClicked != null)
                UpButtonClicked(sender, e);
        }

        /// <summary>
        /// Focus marks all four widgets Active so the whole control shows the focused colors.
        /// </summary>
        void updownedit_FocusInEvent(object o, FocusInEventArgs args)
        {
            State = StateType.Active;
            updownedit.State = StateType.Active;
            UpButton.State = StateType.Active;
            DownButton.State = StateType.Active;
        }

        /// <summary>
        /// Losing focus returns all four to Normal, even if the pointer is still over the control.
        /// </summary>
        void updownedit_FocusOutEvent(object o, FocusOutEventArgs args)
        {
            State = StateType.Normal;
            updownedit.State = StateType.Normal;
            UpButton.State = StateType.Normal;
            DownButton.State = StateType.Normal;
        }

        void m_upbutton_HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            // The hovered button becomes Active and the other Selected, giving the two buttons
            // different looks.
            UpButton.State = StateType.Active;
            State = StateType.Active;
            updownedit.State = StateType.Active;
            DownButton.State = StateType.Selected;
        }

        void m_upbutton_HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // While the entry has focus the Active look is kept; focus-out resets it instead.
            if (updownedit.HasFocus) return;

            UpButton.State = StateType.Normal;
            State = StateType.Normal;
            updownedit.State = StateType.Normal;
            DownButton.State = StateType.Normal;
        }

        void m_downbutton_HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            DownButton.State = StateType.Active;
            State = StateType.Active;
            updownedit.State = StateType.Active;
            UpButton.State = StateType.Selected;
        }

        void m_downbutton_HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // Same focus check as for the up button, so hover exit never overrides the focused
            // look.
            if (updownedit.HasFocus) return;

            DownButton.State = StateType.Normal;
            State = StateType.Normal;
            updownedit.State = StateType.Normal;
            UpButton.State = StateType.Normal;
        }

        void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // Shared by the entry and this widget's own leave events.
            if (updownedit.HasFocus) return;

            State = StateType.Normal;
            updownedit.State = StateType.Normal;
            DownButton.State = StateType.Normal;
            UpButton.State = StateType.Normal;
        }

        void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            // Hovering the entry or outer widget marks both buttons Selected; only hovering a
            // button itself makes that button Active.
            State = StateType.Active;
            updownedit.State = StateType.Active;
            DownButton.State = StateType.Selected;
            UpButton.State = StateType.Selected;
        }

        private static void ContainerExposeEvent(object sender, ExposeEventArgs args) 
        { 
	        // Static, so the widget to measure comes from the sender rather than this.
	        Widget widget = (Widget) sender;
	        using (Gdk.GC gc =  new Gdk.GC(args.Event.Window))
	        {
                gc.RgbFgColor = new Gdk.Color(171, 193, 222);
		        gc.SetLineAttributes(1, Gdk.LineStyle.Solid, Gdk.CapStyle.Butt, Gdk.JoinStyle.Round);
		        // Unfilled rectangle sized width minus one and height minus one so the right and
		        // bottom lines stay inside the allocation.
		        args.Event.Window.DrawRectangle(gc, false, 0, 0, widget.Allocation.Width - 1, widget.Allocation.Height - 1);
	        }
        }

        /// <summary>
        /// Set once by the first instance's constructor and reused by every later one.
        /// </summary>
        static ExposeEventHandler containerExposeHandler;
    }
}
