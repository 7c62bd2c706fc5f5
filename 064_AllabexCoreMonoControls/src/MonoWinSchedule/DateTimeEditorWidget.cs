/*
 * A date editor widget: a masked entry packed beside a small unfocusable drop-down button in a
 * horizontal box. Clicking the button opens an undecorated popup holding a Gtk.Calendar, under the
 * entry or above it near the screen bottom; double-clicking a day writes it to the entry as
 * dd.MM.yyyy and destroys the popup, and the calendar losing focus destroys it too. The box draws
 * a one-pixel outline over its children, and the button paints an optional image centered in its
 * exposed area.
 */
using System;
using Gtk;
using Gdk;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.Utils;
using System.Drawing.Imaging;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    internal class DateTimeEditorWidget : HBox
    {
        #region Vars
        private readonly MaskedBorderlessEntry m_entry;
        private readonly Button m_button;
        #endregion
        #region Properties

        #region Entry
        public MaskedBorderlessEntry Entry
        {
            get
            {
                return m_entry;
            }
        }
        #endregion
        #region Button
        public Button Button
        {
            get
            {
                return m_button;
            }
        }
        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Last color given to BackColor; the constructor starts it at DefaultBackColor, which is
        /// not pushed into the entry until the setter runs.
        /// </summary>
        private System.Drawing.Color backColor;
        public System.Drawing.Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
                if (this.m_entry != null)
                {
                    this.m_entry.NormalStateColor = value;
                    // A color with R, G and B all zero, such as black or an empty color, still
                    // reaches the normal state through NormalStateColor but leaves the
                    // active-state base as it was.
                    if (value.R != 0 || value.G != 0 || value.B != 0)
                    {
                        this.m_entry.ModifyBase(StateType.Normal, ColorUtils.ToGdkColor(value));
                        this.m_entry.ModifyBase(StateType.Active, ColorUtils.ToGdkColor(value));
                    }
                }
            }
        }
        private Pixbuf m_dropDownPixbuf;
        private System.Drawing.Image m_dropDownImage;
        public System.Drawing.Image DropDownImage
        {
            get
            {
                return this.m_dropDownImage;
            }
            set
            {
                // The pixbuf is rebuilt only when a different image object is assigned;
                // ButtonExposeEvent draws that cached pixbuf, not the image.
                if (!object.ReferenceEquals(value, this.m_dropDownImage))
                {
                    this.m_dropDownImage = value;
                    this.m_dropDownPixbuf = ImageUtils.ImageToPixbuf(this.m_dropDownImage, ImageFormat.Png);
                }
            }
        }
        public DateTimeEditorWidget()
        {
            this.backColor = DefaultBackColor();

            MaskedBorderlessEntry entry = new MaskedBorderlessEntry();
            entry.Visible = true;

            this.m_entry = entry;
            this.m_entry.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
            this.m_entry.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));

            Button button = new Button();
            button.Visible = true;
            button.WidthRequest = 16;
            button.HeightRequest = 16;
            button.Relief = ReliefStyle.None;
            // The button never takes keyboard focus, so clicking it leaves focus where it was.
            button.CanFocus = false;
            m_button = button;
            
            this.m_button.ExposeEvent += new ExposeEventHandler(ButtonExposeEvent);
            this.m_button.Add(new Arrow(ArrowType.Down, ShadowType.None));
            this.m_button.Clicked += new EventHandler(m_button_Clicked);
            this.PackStart(m_entry, true, true, 0);
            this.PackStart(m_button, false, false, 0);

        }

        protected System.Drawing.Color DefaultBackColor()
        {
            return System.Drawing.Color.FromArgb(171, 193, 222);
        }

        #endregion

        #region Methods

        void m_button_Clicked(object sender, EventArgs e)
        {
            // Each click builds a new calendar and window; the handlers below reach the window
            // through the calendar's Parent.Parent (calendar, then VBox, then window).
            Calendar monthCalendar = new Calendar();
            monthCalendar.DaySelectedDoubleClick += new EventHandler(SaveAndCloseCalendarWindow);
            monthCalendar.FocusOutEvent += new FocusOutEventHandler(CloseCalendarWindow);

            Gtk.Window calendarWindow = new Gtk.Window(Gtk.WindowType.Toplevel) { Decorated = false, TypeHint = WindowTypeHint.Tooltip, 
                SkipPagerHint = true, SkipTaskbarHint = true, AppPaintable = true };
            int x, y;
            this.m_entry.GdkWindow.GetOrigin(out x, out y);
            VBox calendarBox = new VBox();
            calendarBox.PackStart(monthCalendar, false, false, 0);
            calendarBox.PackStart(new HBox { HeightRequest = 0 }, false, true, 0);
            calendarWindow.Add(calendarBox);
            calendarWindow.HeightRequest = 166;
            // The popup is 60 pixels wider than this widget and 166 high; these requested sizes
            // drive the edge checks below.
            calendarWindow.WidthRequest = this.Allocation.Width+60;
            // Placed above when it would pass the screen bottom, else below. Example: origin y
            // 700, widget height 20, screen height 768: 700 + 20 + 166 = 886 > 768, so y becomes
            // 700 - 166 = 534.
            if (y + this.Allocation.Height + calendarWindow.HeightRequest > this.Display.DefaultScreen.Height)
            {
                y -= calendarWindow.HeightRequest;
            }
            else
            {
                y += this.Allocation.Height;
            }
            if (x + (calendarWindow.WidthRequest) > this.Display.DefaultScreen.Width)
            {
                // Shifts left by the width difference less 5, i.e. 55: with x 1000, widget width
                // 100 and screen width 1024, 1000 + 160 > 1024 moves x to 945.
                x -= (Math.Abs(calendarWindow.WidthRequest - this.Allocation.Width))-5;
            }

            calendarWindow.Move(x, y);
            // The grab sends this application's pointer and key events to the popup while it is
            // shown.
            Grab.Add(calendarWindow);
            calendarWindow.ShowAll();
        }
        /// <summary>
        /// Обработка события двойного клика на дате в календаре и закрытие окна
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SaveAndCloseCalendarWindow(object sender, EventArgs e)
        {
            Calendar monthCalendar = sender as Calendar;
            if (monthCalendar != null)
            {
                int day = monthCalendar.Date.Day;
                int month = monthCalendar.Date.Month;
                int year = monthCalendar.Date.Year;
                // Writes the picked day as dd.MM.yyyy with zero-padded parts, the layout
                // MonoCalendarCombo's text-changed handler parses into a value.
                this.m_entry.Text = day.ToString("00") + "." + month.ToString("00") + "." + year.ToString("0000");
            }

            if (monthCalendar != null) ((monthCalendar.Parent.Parent as Gtk.Window)).Destroy();
        }
        /// <summary>
        /// Обработка события закрытия окна
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void CloseCalendarWindow(object sender, EventArgs e)
        {
            (((sender as Calendar).Parent.Parent) as Gtk.Window).Destroy();
        }
        private void ButtonExposeEvent(object o, ExposeEventArgs args)
        {
            // Draws only when an image was set, centered in the exposed area: a 16-pixel area and
            // a 12-pixel pixbuf give a 2-pixel offset on each axis.
            if (m_dropDownPixbuf != null)
            {
                using (Gdk.GC gc = new Gdk.GC(args.Event.Window))
                {
                    args.Event.Window.DrawPixbuf(gc, this.m_dropDownPixbuf, 0, 0,
                                                 args.Event.Area.X + (args.Event.Area.Width - this.m_dropDownPixbuf.Width) / 2,
                                                 args.Event.Area.Y + (args.Event.Area.Height - this.m_dropDownPixbuf.Height) / 2,
                                                 this.m_dropDownPixbuf.Width, this.m_dropDownPixbuf.Height, RgbDither.Normal, 0, 0);
                }
            }
        }
        protected override bool OnExposeEvent(EventExpose evnt)
        {
            // Children are drawn first so the outline lands on top of them.
            bool retVal = base.OnExposeEvent(evnt);

            Gdk.Rectangle allocation = this.Allocation;
                using (Cairo.Context cr = Gdk.CairoHelper.Create(evnt.Window))
                {
                    cr.Antialias = Cairo.Antialias.None;

                    cr.LineWidth = 1;
                    cr.SetSourceRGB(171 / 255.0, 193 / 255.0, 222 / 255.0); // Задаем цвет контура

                    // The outline uses the DefaultBackColor shade; width and height less one keep
                    // the stroke inside the allocation.
                    cr.Rectangle(allocation.X, allocation.Y,
                        allocation.Width - 1, allocation.Height - 1);

                    cr.Stroke();
                }

            return retVal;
        }

        #endregion
    }
}
