/*
 * Builds the clickable header of one MDI tab: an icon, a label and an optional close button inside
 * a shaped event box. That box's GTK state also records whether the tab is selected. Active and
 * Normal mark the selected and unselected tab. Hovering turns them into Selected and Prelight, and
 * m_lastState remembers which state to return to when the pointer leaves. Presses on the box are
 * passed on through ButtonPressEvent with this header as sender, and presses on the close image
 * raise CloseButtonClicked. The label markup is rebuilt on state changes to make the active tab
 * bold, and the nested EventBox2 clips its window to a tab outline and strokes a border.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

using Cairo;

using Gdk;

using GLib;

using Gtk;

using Allabex.Core.MonoControls.Utils;

using Color=Gdk.Color;
using Image=System.Drawing.Image;
using Point=Gdk.Point;
using Rectangle=Gdk.Rectangle;
using Regex=System.Text.RegularExpressions.Regex;

namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// Not a widget itself; the tab widget adds EventBox to its header strip.
    /// </summary>
    public class TabPageHeader
    {
        private readonly HBox m_container;
        private readonly Label m_label;
        private readonly Gtk.Image m_image;
        private readonly EventBox m_closeButton;
        private readonly Gtk.Image m_closeButtonImage;
        /// <summary>
        /// m_closeImageWB is the resting close image, m_closeImageB the one shown on hover and
        /// m_closeImageC the one shown while pressed; all three load from embedded resources.
        /// </summary>
        private readonly Pixbuf m_closeImageB = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.closetab.png");
        private readonly Pixbuf m_closeImageWB = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.closetab2.png");
        private readonly Pixbuf m_closeImageC = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.closetab3.png");
        /// <summary>
        /// Shows the full, untruncated text set through Text.
        /// </summary>
        private readonly Tooltips m_tooltips = new Tooltips();

        private readonly MdiTabPage m_owner;
        private readonly EventBox2 m_eventBox = new EventBox2();

        public EventBox2 EventBox
        {
            get
            {
                return m_eventBox;
            }
        }

        public event EventHandler CloseButtonClicked;

        public event ButtonPressEventHandler ButtonPressEvent;

        public MdiTabPage MdiTabPage
        {
            get
            {
                return m_owner;
            }
        }

        public TabPageHeader(MdiTabPage owner, string caption)
        {
            m_eventBox.ButtonPressEvent += EventBoxButtonPressEvent;
            m_owner = owner;

            m_container = new HBox(false, 0)
            {
                BorderWidth = 3,
                Visible = true
            };
            
            // The caption is escaped because the label uses markup. A null or empty caption falls
            // back to the word Caption.
            m_label = new Label
            {
                Visible = true,
                LabelProp = !string.IsNullOrEmpty(caption) ? GLib.Markup.EscapeText(caption) : "Caption",
                UseMarkup = true
            };

            m_image = new Gtk.Image
            {
                Visible = true
            };

            // The close button stays hidden with NoShowAll until Closable is set. VisibleWindow
            // false lets the tab background show around the image.
            m_closeButton = new EventBox
            {
                Visible = false,
                NoShowAll = true,
                VisibleWindow = false
            };

            m_closeButton.EnterNotifyEvent += CloseButtonEnterNotifyEvent1;
            m_closeButton.LeaveNotifyEvent += CloseButtonLeaveNotifyEvent1;
            m_closeButton.ButtonPressEvent += CloseButtonButtonPressEvent;
            m_closeButton.ButtonReleaseEvent += CloseButtonReleaseEvent;

            m_closeButtonImage = new Gtk.Image {Pixbuf = m_closeImageWB};

            m_closeButton.Add(m_closeButtonImage);

            // The icon and the close button keep their natural size, and the label takes the spare
            // width.
            m_container.PackStart(m_image, false, false, 3);
            m_container.PackStart(m_label, true, true, 3);
            m_container.PackStart(m_closeButton, false, false, 3);

            m_eventBox.Add(m_container);
            // Background per state: Normal for an unselected tab, Active for the selected tab,
            // Prelight while an unselected tab is hovered, Selected while the selected tab is
            // hovered.
            m_eventBox.ModifyBg(StateType.Normal, new Color(203, 223, 248));
            m_eventBox.ModifyBg(StateType.Active, new Color(255, 255, 255));
            m_eventBox.ModifyBg(StateType.Prelight, new Color(209, 219, 222));
            m_eventBox.ModifyBg(StateType.Selected, new Color(255, 255, 255));

            m_eventBox.StateChanged += HeaderStateChanged;

            m_label.ModifyFg(StateType.Normal, new Color(0, 0, 0));
            m_label.ModifyFg(StateType.Active, new Color(0, 0, 0));
            m_label.ModifyFg(StateType.Prelight, new Color(0, 0, 0));
            m_label.ModifyFg(StateType.Selected, new Color(0, 0, 0));
            m_label.StateChanged += HandleStateChanged;

            // Sets the first state to restore on leave.
            m_lastState = m_eventBox.State;

            // ParentSet moves the size listeners from the old parent to the new one.
            m_eventBox.ParentSet += HandleParentSet;
            m_eventBox.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_eventBox.LeaveNotifyEvent += HandleLeaveNotifyEvent;
        }

        internal bool Active
        {
            get
            {
                // Selected counts as active because hovering the active tab switches it to
                // Selected.
                return m_eventBox.State == StateType.Active || m_eventBox.State == StateType.Selected;
            }

            set
            {
                // m_lastState is updated too, so a later leave event doesn't restore the state
                // from before this assignment.
                m_eventBox.State = !value ? StateType.Normal : StateType.Active;
                m_lastState = m_eventBox.State;
            }
        }

        public bool Closable
        {
            get
            {
                // Reads NoShowAll rather than Visible, so the value stays true while a hidden
                // ancestor keeps the button off screen.
                return !m_closeButton.NoShowAll;
            }

            set
            {
                if (value)
                {
                    m_closeButton.NoShowAll = false;
                    m_closeButton.Visible = true;
                }
                else
                {
                    m_closeButton.Visible = false;
                    m_closeButton.NoShowAll = true;  
                }

            }
        }

        public string Text
        {
            get
            {
                // Returns the label's markup, which can include the span and bold tags added by
                // HandleStateChanged, not only the caption.
                return m_label.LabelProp;
            }

            set
            {
                // Tags are stripped from the current markup to find the plain caption. That
                // substring is then replaced inside the markup with the new escaped text, which
                // keeps any wrapping tags.
                string cleanText = HtmlRemoval.StripTagsRegex(m_label.LabelProp);
                // Values of 30 or more characters are cut to 30 plus "...", so a 35-character
                // title shows its first 30 characters and the ellipsis.
                string shown = GLib.Markup.EscapeText(value.Length >= 30 ? value.Substring(0, 30) + "..." : value);
                // When the plain caption is empty, the escaped text replaces the whole markup.
                m_label.LabelProp = cleanText.Length == 0 ? shown : m_label.LabelProp.Replace(cleanText, shown);
                m_tooltips.SetTip(m_label, value, null);
            }
        }

        public Image Animation
        {
            set
            {
                // The image is saved in its own RawFormat to memory and loaded back as a GdkPixbuf
                // animation. The stream is rewound first so that loading starts at the first byte.
                using(var stream = new MemoryStream())
                {
                    value.Save(stream, value.RawFormat);
                    stream.Position = 0L;
                    m_image.PixbufAnimation = new PixbufAnimation(stream);
                    EventBox.QueueDraw();
                }
            }
        }

        public Image Image
        {
            get
            {
                // Both directions convert through PNG using helper extension methods.
                return m_image.Pixbuf.PixbufToImage(ImageFormat.Png);
            }

            set
            {
                // The animation is cleared first so that the static pixbuf is displayed.
                m_image.PixbufAnimation = null;
                m_image.Pixbuf = value.ImageToPixbuf(ImageFormat.Png);
            }
        }

        private void EventBoxButtonPressEvent(object o, ButtonPressEventArgs args)
        {
            if(ButtonPressEvent != null)
            {
                // The sender is this header, not the GTK box, which the tab widget needs in order
                // to find the page.
                ButtonPressEvent(this, args);
            }
        }

        /// <summary>
        /// The state to restore when the pointer leaves. It is recorded on enter and on every
        /// switch to Active.
        /// </summary>
        private StateType m_lastState;

        private void HeaderStateChanged(object sender, StateChangedArgs args)
        {
            // When the tab becomes Active while hovered, for example through a header click, this
            // records Active. Leaving afterwards then keeps the tab Active instead of restoring
            // the Normal state saved on enter.
            if (m_eventBox.State == StateType.Active)
            {
                m_lastState = StateType.Active;
            }
        }

        private void CloseButtonReleaseEvent(object o, ButtonReleaseEventArgs args)
        {
            m_closeButtonImage.Pixbuf = m_closeImageWB;
        }

        private void CloseButtonButtonPressEvent(object o, ButtonPressEventArgs args)
        {
            // The close event fires on press; the release handler only restores the resting image.
            m_closeButtonImage.Pixbuf = m_closeImageC;
            if (CloseButtonClicked != null) CloseButtonClicked(this, EventArgs.Empty);
        }

        private void CloseButtonLeaveNotifyEvent1(object o, LeaveNotifyEventArgs args)
        {
            m_closeButtonImage.Pixbuf = m_closeImageWB;
        }

        private void CloseButtonEnterNotifyEvent1(object o, EnterNotifyEventArgs args)
        {
            m_closeButtonImage.Pixbuf = m_closeImageB;
        }

        private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // Inferior detail means the pointer moved into a child such as the close button, so
            // the tab stays in its hover state.
            if(args.Event.Detail != NotifyType.Inferior)
            {
                m_eventBox.State = m_lastState;
            }
        }

        /// <summary>
        /// ConnectBefore makes this handler run before the widget's default enter-notify handler.
        /// </summary>
        [ConnectBefore]
        private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            if(args.Event.Detail != NotifyType.Inferior)
            {
                m_lastState = m_eventBox.State;
                // Hover maps Normal to Prelight and Active to Selected; any other state is left
                // unchanged.
                if (m_lastState == StateType.Normal) m_eventBox.State = StateType.Prelight;
                else if (m_lastState == StateType.Active) m_eventBox.State = StateType.Selected;
            }
        }

        private void HandleStateChanged(object o, StateChangedArgs args)
        {
            // Active or hovered-active tabs get bold Arial. Other states get plain Arial with
            // every tag removed by a non-greedy pattern, so "<b>Doc</b>" becomes "Doc".
            if(m_label.State == StateType.Active || m_label.State == StateType.Selected)
            {
                m_label.Markup = "<span font-family='Arial'><b>" + m_label.LabelProp + "</b></span>";
            }
            else
            {
                m_label.Markup = "<span font-family='Arial'>" + Regex.Replace(m_label.LabelProp, "<.*?>", string.Empty) + "</span>";
            }
        }

        private void HandleParentSet(object sender, ParentSetArgs args)
        {
            // The old parent's handlers are removed so that only the current parent's resizes
            // trigger a redraw.
            var previous = args.PreviousParent as Container;
            if (previous != null)
            {
                previous.SizeAllocated -= HandleSizeAllocated;
                previous.SizeRequested -= HandleSizeRequested;
            }
            var parent = ((Widget)sender).Parent as Container;
            if (parent != null)
            {
                parent.SizeAllocated += HandleSizeAllocated;
                parent.SizeRequested += HandleSizeRequested;
            }
        }

        private void HandleSizeRequested(object o, SizeRequestedArgs args)
        {
            // The header redraws whenever its parent is resized.
            m_eventBox.QueueDraw();
        }

        private void HandleSizeAllocated(object o, SizeAllocatedArgs args)
        {
            m_eventBox.QueueDraw();
        }
        
        /// <summary>
        /// An event box whose window is clipped to a tab outline with cut top corners and flared
        /// bottom edges, with a border drawn over its children.
        /// </summary>
        public class EventBox2 : EventBox
        {
            public EventBox2()
            {

            }

            /// <summary>
            /// The shape mask is rebuilt on each allocation because it must match the new width and
            /// height.
            /// </summary>
            protected override void OnSizeAllocated(Rectangle allocation)
            {
                base.OnSizeAllocated(allocation);
                CreateShape(allocation.Width, allocation.Height);
                QueueDraw();
            }

            private void CreateShape(int width, int height)
            {
                // A 1-bit pixmap the size of the allocation serves as the shape mask. Pixels
                // painted in it stay part of the window, and the rest are cut away.
                using(var createPixmap = new Pixmap(GdkWindow, width, height, 1))
                {
                    using(var context = Gdk.CairoHelper.Create(createPixmap))
                    {
                        ShapeCombineMask(createPixmap, 0, 0);
                        ShapeSurface(context);
                        ShapeCombineMask(createPixmap, 0, 0);
                    }
                }
            }

            private void ShapeSurface(Context context)
            {
                // The Source operator with zero alpha clears the whole mask, and the outline is
                // then filled opaque with Over.
                context.Operator = Operator.Source;
                context.SetSourceRGBA(0, 0, 0, 0);

                context.Paint();

                context.Operator = Operator.Over;
                context.SetSourceRGB(1, 1, 1);

                // The outline rises from the bottom-left corner, steps 2 px inward up the sides,
                // cuts the top corners diagonally and flares out again at the bottom right. For a
                // box 100 wide, the top edge runs from x 5 to 95.
                context.MoveTo(1, Allocation.Height);
                context.LineTo(3, Allocation.Height - 3);
                context.LineTo(3, 3);
                context.LineTo(4, 2);
                context.LineTo(5, 1);
                context.LineTo(Allocation.Width - 5, 1);
                context.LineTo(Allocation.Width - 3, 3);
                context.LineTo(Allocation.Width - 3, Allocation.Height - 3);
                context.LineTo(Allocation.Width - 1, Allocation.Height);
                context.ClosePath();

                context.Fill();
            }

            protected override bool OnExposeEvent(EventExpose args)
            {
                // The base call draws the children first, so the border is stroked on top of them.
                base.OnExposeEvent(args);

                using(var context = Gdk.CairoHelper.Create(args.Window))
                {
                    context.LineWidth = 1;
                    // Width 1 without antialiasing keeps the border a single sharp pixel.
                    context.Antialias = Antialias.None;

                    // Normal draws no border and returns at once. Active gets one stroke color,
                    // and Prelight and Selected share another.
                    switch (State)
                    {
                        case StateType.Normal:
                            return true;
                        case StateType.Active:
                            context.SetSourceRGB(0.5529411764705883, 0.6980392156862745, 0.8901960784313725);
                            break;
                        case StateType.Prelight:
                        case StateType.Selected:
                            context.SetSourceRGB(0.9098039215686274, 0.796078431372549, 0.47058823529411764);
                            break;
                    }
                
                    // Follows the mask outline from just inside it, with some vertices shifted by
                    // CairoUtil.ZeroPoint.
                    context.MoveTo(1, Allocation.Height);
                    context.LineTo(CairoUtil.ZeroPoint.X + 3, Allocation.Height - 2 - CairoUtil.ZeroPoint.Y);
                    context.LineTo(3, 4);
                    context.LineTo(5, CairoUtil.ZeroPoint.Y + 1);
                    context.LineTo(Allocation.Width - 6, 1);
                    context.LineTo(CairoUtil.ZeroPoint.X + Allocation.Width - 4, CairoUtil.ZeroPoint.Y + 3);
                    context.LineTo(CairoUtil.ZeroPoint.X + Allocation.Width - 4, CairoUtil.ZeroPoint.Y + Allocation.Height - 3);
                    context.LineTo(Allocation.Width - 1, Allocation.Height);

                    context.Stroke();
                }

                // Returning true marks the expose as handled.
                return true;
            }
        }
    }
}
