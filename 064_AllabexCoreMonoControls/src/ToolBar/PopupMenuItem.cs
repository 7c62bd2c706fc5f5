/*
 * Builds one popup menu row for a tool. A SeparatorTool gets a thin separator; any other tool gets
 * an icon cell, a caption and shortcut text taken from the tool's shared properties. Pointer enter
 * and leave switch the row and its three parts between Prelight and Normal, and the expose handler
 * paints a highlighted box while the row is prelit. A button press raises Click for the owning
 * PopupMenu and also sends the press on as button-press-event to the tool's own widget.
 */
using System;
using Cairo;
using Gdk;
using Gtk;
using Size = System.Drawing.Size;
using Image = System.Drawing.Image;

namespace Allabex.Core.MonoControls.ToolBar
{
    internal class PopupMenuItem : Gtk.EventBox
    {
        /// <summary>
        /// Holds the row's children. Its HeightRequest, 3 or 22, matches the height PopupMenu
        /// counts for each item.
        /// </summary>
        private readonly HBox m_container;
        /// <summary>
        /// m_image, m_label and m_hotkeyText stay null for separators, which is why the hover
        /// handlers test m_label first.
        /// </summary>
        private readonly PopupMenuItemIcon m_image;
        private readonly PopupMenuItemLabel m_label;
        private readonly PopupMenuItemHotKeyText m_hotkeyText;
        private readonly ToolBase m_toolBase;
        /// <summary>
        /// Width and height estimate set once in the constructor. Separators keep the default empty
        /// size.
        /// </summary>
        private Size m_size;

        public event EventHandler Click;

        internal Image Image
        {
            get { return m_image.Icon; }
            set { m_image.Icon = value; }
        }

        internal string Text
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        /// <summary>
        /// Reads from the icon cell but writes the same value to all three parts, so the icon and
        /// both text parts share the flag.
        /// </summary>
        public bool Enabled
        {
            get { return m_image.Enabled; }
            set
            {
                m_image.Enabled = value;
                m_label.Enabled = value;
                m_hotkeyText.Enabled = value;
            }
        }

        internal string HotkeyText
        {
            get { return m_hotkeyText.Text; }
            set { m_hotkeyText.Text = value; }
        }

        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        internal ToolBase ToolBase
        {
            get { return m_toolBase; }
        }


        /// <summary>
        /// PopupMenu passes bold as true only for its first row.
        /// </summary>
        internal PopupMenuItem(ToolBase toolBase, bool bold)
        {
            ButtonPressEvent += PopupMenuItem_ButtonPressEvent;

            m_toolBase = toolBase;

            if (toolBase is SeparatorTool)
            {
                m_container = new HBox(false, 0) { HeightRequest = 3 };
                m_container.PackStart(new PopupMenuItemSeparator() { HeightRequest = 3 }, true, true, 0);
            }
            else
            {
                m_container = new HBox(false, 0) { HeightRequest = 22 };
                m_image = new PopupMenuItemIcon()
                {
                    WidthRequest = 25,
                    Icon = m_toolBase.Image
                };
                m_label = new PopupMenuItemLabel()
                {
                    Text = m_toolBase.SharedProps.Caption
                };
                if (bold) m_label.FontBold = true;
                m_label.WidthRequest = 20;

                m_hotkeyText = new PopupMenuItemHotKeyText
                {
                    WidthRequest = 30
                };
                if (bold) m_hotkeyText.FontBold = true;
                // Shortcut.ToString yields names such as "CtrlS". AddPlus puts a "+" after each
                // modifier name in that text.
                if (toolBase.SharedProps.Shortcut != Shortcut.None) m_hotkeyText.Text = AddPlus(toolBase.SharedProps.Shortcut.ToString());

                m_container.PackStart(m_image, false, false, 0);
                m_container.PackStart(m_label, true, true, 0);
                m_container.PackStart(m_hotkeyText, false, false, 0);
                // The tool's Enabled value is copied once here. Later changes reach the row only
                // if Enabled is set on it again.
                Enabled = toolBase.SharedProps.Enabled;

                // Each row gets its own Tooltips object, which shows the tool's tooltip text.
                Gtk.Tooltips tip = new Tooltips();
                tip.SetTip(this, toolBase.SharedProps.ToolTipText, null);

                // Width is the icon cell, the caption, a fixed 30-pixel gap and the 30-pixel
                // hotkey cell. A caption 60 pixels wide gives 25 + 60 + 30 + 30 = 145, by a height
                // of 22.
                Size = new System.Drawing.Size(m_image.WidthRequest + m_label.Size.Width + 30 + m_hotkeyText.WidthRequest, m_container.HeightRequest);
            }

            Add(m_container);
        }

        /// <summary>
        /// Passes the raw press event to the tool's widget, so the tool handles it as if its own
        /// widget had been pressed.
        /// </summary>
        void PopupMenuItem_ButtonPressEvent(object o, ButtonPressEventArgs args)
        {
            GLib.Signal.Emit(this.ToolBase.Widget, "button-press-event", args.Event);
        }

        /// <summary>
        /// With two modifiers, CtrlShiftS becomes CtrlShift+S after the first Replace and
        /// Ctrl+Shift+S after the second.
        /// </summary>
        public string AddPlus(string str)
        {
            str = str.Replace("Shift", "Shift+");
            str = str.Replace("Ctrl", "Ctrl+");
            str = str.Replace("Alt", "Alt+");

            return str;
        }

        protected override bool OnEnterNotifyEvent(EventCrossing evnt)
        {

            // The row itself always becomes Prelight so its expose draws the highlight. The
            // children follow only for rows that are not separators.
            State = StateType.Prelight;
            if (m_label != null)
            {
                m_image.State = StateType.Prelight;
                m_label.State = StateType.Prelight;
                m_hotkeyText.State = StateType.Prelight;
            }
            return base.OnEnterNotifyEvent(evnt);
        }

        protected override bool OnLeaveNotifyEvent(EventCrossing evnt)
        {
            State = StateType.Normal;
            if (m_label != null)
            {
                m_image.State = StateType.Normal;
                m_label.State = StateType.Normal;
                m_hotkeyText.State = StateType.Normal;
            }
            return base.OnLeaveNotifyEvent(evnt);
        }

        /// <summary>
        /// Always fills a light grey background. When the row is prelit, it adds a one-pixel
        /// outline with cut corners and a gradient inset by 2 pixels; the two stops at 0.5 make a
        /// hard color step halfway down instead of a smooth blend.
        /// </summary>
        protected override bool OnExposeEvent(Gdk.EventExpose evnt)
        {
            using (Gdk.GC gc = new Gdk.GC(evnt.Window))
            {
                using (Context cr = Gdk.CairoHelper.Create(evnt.Window))
                {
                    cr.Color = new Cairo.Color(0.96, 0.96, 0.96);
                    cr.Rectangle(0, 0, Allocation.Width, Allocation.Height);
                    cr.Fill();

                    if (State == StateType.Prelight)
                    {
                        int width = Allocation.Width;
                        int height = Allocation.Height;

                        gc.RgbFgColor = new Gdk.Color(201, 185, 148);

                        evnt.Window.DrawPolygon(gc, false, new Gdk.Point[]
                            {
                                new Gdk.Point(0,1), 
                                new Gdk.Point(1,1), 
                                new Gdk.Point(1,0),
                                new Gdk.Point(width - 1 - 1,0),
                                new Gdk.Point(width - 1 - 1,1),
                                new Gdk.Point(width - 1, 1), 
                                new Gdk.Point(width - 1, height - 1 - 1), 
                                new Gdk.Point(width - 1 - 1, height - 1 - 1), 
                                new Gdk.Point(width - 1 - 1, height - 1), 
                                new Gdk.Point(1, height - 1), 
                                new Gdk.Point(1, height - 1 - 1), 
                                new Gdk.Point(0, height - 1 - 1), 
                                new Gdk.Point(0, 1)
                            });

                        using (var LG = new LinearGradient(0, 0, 0, (double)height))
                        {
                            LG.AddColorStop(0.1, new Cairo.Color(0.99, 0.96, 0.82, 1.0));
                            LG.AddColorStop(0.5, new Cairo.Color(1.00, 0.88, 0.49, 1.0));
                            LG.AddColorStop(0.5, new Cairo.Color(1.00, 0.84, 0.31, 1.0));
                            LG.AddColorStop(0.9, new Cairo.Color(1.00, 0.89, 0.49, 1.0));
                            cr.Rectangle(2, 2, width - 4, height - 4);
                            cr.Pattern = LG;
                            cr.Fill();
                        }
                    }
                }
            }

            return true;
        }

        protected override bool OnButtonPressEvent(Gdk.EventButton evnt)
        {
            // Raises Click before calling the base handler. The press also goes to the tool's
            // widget through the ButtonPressEvent handler attached in the constructor.
            if (Click != null) Click(this, new EventArgs());
            return base.OnButtonPressEvent(evnt);
        }
    }
}
