/*
 * Draws the Text string centred on a GTK event box and raises events for pointer input. The
 * constructor subscribes to motion, enter and leave notifications. Presses, releases, enter and
 * leave all put the widget back in the normal state, and a release also raises Clicked. On expose,
 * Text is laid out with Pango in the current Font and drawn in Color, or in gray when Enabled is
 * false.
 */
using System;
using System.Drawing;
using Gtk;

namespace Allabex.Core.MonoControls
{
    public class MonoLabelControl : EventBox
    {

        private readonly Gdk.Color DEFAULT_COLOR_NORMAL = new Gdk.Color(234, 242, 251);
        private readonly Gdk.Color DEFAULT_COLOR_ACTIVE = new Gdk.Color(255, 238, 193);
        private readonly Gdk.Color DEFAULT_BORDER_COLOR_ACTIVE = new Gdk.Color(171, 193, 222);
        /// <summary>
        /// Each instance starts with Arial 11, and the Font setter replaces this instance's field.
        /// </summary>
        private Font DEFAULT_BUTTON_FONT = new Font("Arial", 11);
        #region Events

        public event EventHandler Clicked;
        public event MotionNotifyEventHandler Motion;

        #endregion
        #region Ctor
        public MonoLabelControl()
        {

            // Motion notify events reach the widget only once the pointer motion mask is added, so
            // Motion relies on this call.
            AddEvents((int)Gdk.EventMask.PointerMotionMask);
            MotionNotifyEvent += OnMotionNotify;
            Enabled = true;
            EnterNotifyEvent += HandleEnterNotifyEvent;
            LeaveNotifyEvent += HandleLeaveNotifyEvent;
        }
        #endregion
        #region Properties

        public string Text { get; set; }
        public Font Font
        {
            get
            {
                return DEFAULT_BUTTON_FONT;
            }
            set
            {
                DEFAULT_BUTTON_FONT = value;
            }
        }
        public Color Color { get; set; }
        public bool Enabled { get; set; }

        #endregion
        private void OnMotionNotify(object o, MotionNotifyEventArgs args)
        {
            if (Motion != null)
                Motion(o, args);
        }

        protected override bool OnButtonPressEvent(Gdk.EventButton evnt)
        {
            State = StateType.Normal;
            return base.OnButtonPressEvent(evnt);
        }

        protected override bool OnButtonReleaseEvent(Gdk.EventButton evnt)
        {
            State = StateType.Normal;

            // Clicked is raised on release, not on press, before the base handler runs.
            if (Clicked != null)
                Clicked(this, new System.EventArgs());
            return base.OnButtonReleaseEvent(evnt);
        }
        private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            State = StateType.Normal;
        }

        private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            State = StateType.Normal;
        }

        protected override bool OnExposeEvent(Gdk.EventExpose evnt)
        {
            base.OnExposeEvent(evnt);
            using (Gdk.GC gc = new Gdk.GC(evnt.Window))
            {
                gc.RgbFgColor = DEFAULT_BORDER_COLOR_ACTIVE;
                // Nothing is drawn when Text is null or the empty string.
                if (!string.IsNullOrEmpty(Text))
                {
                    // A disabled label ignores Color and always draws its text in a fixed gray.
                    gc.RgbFgColor = Enabled ? ColorUtils.ToGdkColor(Color) : new Gdk.Color(169, 169, 169);
                    using (Pango.Layout layout = new Pango.Layout(CreatePangoContext()) { Wrap = Pango.WrapMode.Word, FontDescription = new Pango.FontDescription(), Alignment = Pango.Alignment.Center })
                    {
                        layout.FontDescription = FontUtils.WinFontToMonoFont(Font);
                        layout.SetText(Text);

                        int width, height;
                        layout.GetPixelSize(out width, out height);
                        // Integer division centres the text: a 200x40 allocation with an 80x16
                        // layout draws at x = 100 - 40 = 60 and y = 20 - 8 = 12.
                        GdkWindow.DrawLayout(gc, Allocation.Width / 2 - width / 2, Allocation.Height / 2 - height / 2, layout);
                    }
                }
            }
            // Returning true reports the expose event as handled.
            return true;
        }
    }
}
