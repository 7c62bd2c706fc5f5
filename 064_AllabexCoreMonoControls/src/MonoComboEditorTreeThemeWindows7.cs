/*
 * Builds a strip of composite buttons for a chain of NodeItem values, each button pairing a text
 * part with a drop-down arrow, inside a light-blue outlined box. Add and AddRoot take off the
 * expanding filler HBox kept as the strip's last child, pack the new button, and then pack a fresh
 * filler. buttonList holds the buttons in the same order, so Remove and RemoveAfter can trim from
 * the end. Clicking a text part raises ItemClick with that button's NodeItem. Clicking an arrow
 * opens a popup window listing the node's NodeItems and grabs pointer and keyboard for it; picking
 * a row raises SubItemClick with the chosen child NodeItem. The nested button class paints its own
 * hover and pressed gradients with Cairo and clips its top and bottom pixel rows with a shape
 * mask.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Cairo;
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Utils;
using Pango;
using Alignment = Pango.Alignment;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = Gdk.Point;
using Size = Gdk.Size;
using WrapMode = Pango.WrapMode;
using WindowType = Gtk.WindowType;

namespace Allabex.Core.MonoControls
{
    public class MonoComboEditorTreeThemeWindows7 : MonoTextEditorControlBase
    {
        /// <summary>
        /// Event box whose single child, reached as Children[0], is the HBox holding the buttons
        /// and the trailing filler; every method below casts that child to HBox.
        /// </summary>
        private readonly ContaynerThemeWindows7 m_container;
        /// <summary>
        /// Composite buttons in left-to-right order; entry i matches the i-th button packed in the
        /// strip, and the last entry sits just before the filler.
        /// </summary>
        private readonly List<MonoButtoToolComboEditorTreeThemeWindows7> buttonList;
        /// <summary>
        /// The popup opened by the latest arrow click; each arrow click replaces it with a new
        /// window, and ToolWindowButtonPressEvent sets it to null after closing it.
        /// </summary>
        private PopupForMonoComboEditorTreeThemeWindows7 m_popupMenu;

        public MonoComboEditorTreeThemeWindows7()
        {
            Name = "MonoComboEditor";
            m_container = new ContaynerThemeWindows7();
            buttonList = new List<MonoButtoToolComboEditorTreeThemeWindows7>();
            // The container is this control's only child, and all buttons live inside its HBox.
            Add(m_container);
        }

        // событие на клик
        public event EventHandler ItemClick;

        private MonoTreeNode nodeActive;

        public MonoTreeNode ActiveNode
        {
            set { nodeActive = value; }
            get { return nodeActive; }
        }

        private MonoImageList _imageList;

        public MonoImageList ImageList
        {
            get { return _imageList; }
            set { _imageList = value; }
        }

        /// <summary>
        /// Raised from m_popupMenu_Click with the chosen child NodeItem as sender, after which the
        /// popup is destroyed.
        /// </summary>
        public event EventHandler SubItemClick;

        /// <summary>
        /// Добавить корень
        /// </summary>
        public void AddRoot(NodeItem tool)
        {
            // Acts only on an empty strip, so a call while buttons exist does nothing. The root
            // button gets a fixed caption, and passing true sets IsFirst, which gives it a
            // permanent outline.
            var children = m_container.Children[0];
            if (((HBox) children).Children.Length == 0)
            {
                MonoButtoToolComboEditorTreeThemeWindows7 btn = new MonoButtoToolComboEditorTreeThemeWindows7(true);
                btn.Text = "Рабочий стол";
                btn.Item = tool;
                btn.PopupClick += btn2_PopupClick;
                btn.Click += btn_Click;
                children = m_container.Children[0];
                if (((HBox) children).Children.Length > 0)
                {
                    children = m_container.Children[0];
                    ((HBox) children).Remove(((HBox) children).Children[((HBox) children).Children.Length - 1]);
                }

                // No ShowAll is called here, unlike Add, so these widgets stay hidden until they
                // or an ancestor are shown.
                m_container.PackStart(btn, false, false, 0);
                // The filler expands over the spare width and keeps the buttons packed to the
                // left. Add, Remove and RemoveAfter rely on it being the strip's last child.
                m_container.PackStart(new HBox(), true, true, 0);
                buttonList.Add(btn);
            }
        }

        /// <summary>
        /// Добавить 
        /// </summary>
        public void Add(NodeItem tool)
        {
            // false marks an ordinary button, so no permanent outline is drawn for it.
            MonoButtoToolComboEditorTreeThemeWindows7 btn = new MonoButtoToolComboEditorTreeThemeWindows7(false);
            btn.Text = tool.Name;
            btn.Item = tool;
            btn.PopupClick += btn2_PopupClick;
            btn.Click += btn_Click;
            var children = m_container.Children[0];
            // Drop the trailing filler first so the new button lands right after the previous one;
            // a new filler is packed after it.
            if (((HBox) children).Children.Length > 0)
            {
                children = m_container.Children[0];
                ((HBox) children).Remove(((HBox) children).Children[((HBox) children).Children.Length - 1]);
            }

            m_container.PackStart(btn, false, false, 0);
            m_container.PackStart(new HBox(), true, true, 0);
            // Makes the new button and filler visible.
            m_container.ShowAll();
            buttonList.Add(btn);
        }

        void btn_Click(object sender, EventArgs e)
        {
            // The sender is the clicked button's NodeItem, not the widget, so handlers can cast it
            // directly.
            if (ItemClick != null)
                ItemClick(((MonoButtoToolComboEditorTreeThemeWindows7) sender).Item, new EventArgs());
        }

        public void Remove()
        {
            // With no buttons lastIndex is -1, and buttonList[-1] throws
            // ArgumentOutOfRangeException before the strip is touched.
            var lastIndex = buttonList.Count - 1;

            var btn = buttonList[lastIndex];
            var children = m_container.Children[0];
            HBox child = ((HBox) children);
            // The first removal takes the trailing filler and the second the last composite
            // button; a fresh filler is then packed so the filler stays last.
            child.Remove(child.Children[child.Children.Length - 1]);
            child = ((HBox) children);
            child.Remove(child.Children[child.Children.Length - 1]);
            buttonList.Remove(btn);
            m_container.PackStart(new HBox(), true, true, 0);
        }

        public void RemoveAfter(NodeItem tool)
        {
            // Finds the first button whose NodeItem Code equals the tool's Code, or the tool's
            // Name when Code is null or empty, and pops buttons from the end until that one is
            // last. Example: buttons A, B, C, D with a match on B (i = 1) pop D and then C,
            // leaving Count 2, which also ends the for loop. If nothing matches, the strip is
            // unchanged.
            for (var i = 0; i < buttonList.Count; i++)
            {
                var code = tool.Code;

                if (string.IsNullOrEmpty(code))
                    code = tool.Name;

                if (buttonList[i].Item.Code == code)
                {
                    var recurs = i;
                    // Each pass shrinks buttonList by one, so the loop stops once the matched
                    // button at index recurs is last.
                    while (recurs < buttonList.Count - 1)
                    {
                        var btn = buttonList[buttonList.Count - 1];
                        var children = m_container.Children[0];
                        HBox child = ((HBox) children);
                        child.Remove(child.Children[child.Children.Length - 1]);
                        child = ((HBox) children);
                        child.Remove(child.Children[child.Children.Length - 1]);
                        buttonList.Remove(btn);
                        m_container.PackStart(new HBox(), true, true, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the screen origin of the window the clicked composite draws into. The composite is
        /// an HBox with no window of its own, so its Allocation offset is added when the popup is
        /// placed.
        /// </summary>
        private void btn2_PopupClick(object sender, EventArgs e)
        {
            int x, y;
            (sender as Widget).GdkWindow.GetOrigin(out x, out y);

            NodeItem nodeFake = ((MonoButtoToolComboEditorTreeThemeWindows7) sender).Item;

            // A new popup is built on every arrow click.
            m_popupMenu = new PopupForMonoComboEditorTreeThemeWindows7();

            // Each direct child of the clicked node becomes one row keyed by its Code, with the
            // NodeItem kept in Tag for m_popupMenu_Click.
            foreach (NodeItem node in nodeFake.NodeItems)
            {
                ButtonTool newPopuoItem = new ButtonTool(node.Code);
                newPopuoItem.SharedProps.Caption = node.Name;
                newPopuoItem.Tag = node;
                newPopuoItem.Image = node.Image;
                m_popupMenu.AddMenuItem(newPopuoItem);
            }

            // A node without children opens nothing, and the built window is never shown.
            if (m_popupMenu.Count > 0)
            {
                int xw, yw;
                m_container.GdkWindow.GetOrigin(out xw, out yw);
                // Puts the popup's left edge 30 px before the right edge of the clicked composite,
                // and its top at the control's Height below the window origin. Example: origin x
                // 100, allocation left 40 and width 80 give x = 190.
                m_popupMenu.Move(x + (sender as Widget).Allocation.Left +
                                 (sender as Widget).Allocation.Width - 30, y + Height);
                // Presses delivered to the popup window close it through
                // ToolWindowButtonPressEvent.
                m_popupMenu.ButtonPressEvent += ToolWindowButtonPressEvent;
                m_popupMenu.ShowAll();
                m_popupMenu.Click += m_popupMenu_Click;
                m_popupMenu.GrabFocus();
                // The Gtk grab and the pointer and keyboard grabs keep input on the popup. With
                // owner_events true, events on this application's own windows are still reported
                // to those windows.
                Grab.Add(m_popupMenu);

                var rc = Pointer.Grab(m_popupMenu.GdkWindow,
                    true, EventMask.ButtonPressMask | EventMask.ButtonReleaseMask |
                          EventMask.PointerMotionMask,
                    null, null, 0);

                // If either grab fails, the popup is torn down at once, so it never stays open
                // without its grabs.
                if (rc == GrabStatus.Success)
                {
                    rc = Keyboard.Grab(m_popupMenu.GdkWindow, true, 0);
                    if (rc != GrabStatus.Success)
                    {
                        Grab.Remove(m_popupMenu);
                        m_popupMenu.Destroy();
                    }
                }
                else
                {
                    Grab.Remove(m_popupMenu);
                    m_popupMenu.Destroy();
                }
            }
        }

        /// <summary>
        /// Data["Tag"] holds the NodeItem that AddMenuItem copied from the ButtonTool's Tag.
        /// </summary>
        private void m_popupMenu_Click(object sender, EventArgs e)
        {
            var item = (sender as PopupMenuItem).Data["Tag"];

            if (SubItemClick != null)
                SubItemClick(item, new EventArgs());

            m_popupMenu.Destroy();
        }

        /// <summary>
        /// Releases the Gtk, pointer and keyboard grabs taken in btn2_PopupClick, then destroys the
        /// window. The null check skips a popup that was already cleared.
        /// </summary>
        private void ToolWindowButtonPressEvent(object o, ButtonPressEventArgs args)
        {
            if (m_popupMenu != null)
            {
                Grab.Remove(m_popupMenu);
                Pointer.Ungrab(0);
                Keyboard.Ungrab(0);
                m_popupMenu.Destroy();
                m_popupMenu = null;
            }
        }

        /// <summary>
        /// Event box that gives the strip a window to draw on, and outlines it in light blue after
        /// normal drawing.
        /// </summary>
        private class ContaynerThemeWindows7 : EventBox
        {
            private readonly HBox hbox;

            public ContaynerThemeWindows7()
            {
                hbox = new HBox();
                Add(hbox);
            }

            /// <summary>
            /// Arguments pass through in order, so the one named fill reaches Gtk's expand slot and
            /// expand reaches fill; every call in this class passes the same value for both.
            /// </summary>
            public void PackStart(Widget widget, bool fill, bool expand, uint padding)
            {
                hbox.PackStart(widget, fill, expand, padding);
            }

            protected override bool OnExposeEvent(EventExpose evnt)
            {
                base.OnExposeEvent(evnt);

                // An unfilled GDK rectangle covers width + 1 by height + 1 pixels, so subtracting
                // one keeps the whole outline inside the allocation.
                using (var gc =
                    new Gdk.GC(evnt.Window) {RgbFgColor = new Gdk.Color(171, 193, 222)})
                    GdkWindow.DrawRectangle(gc, false,
                        0, 0, Allocation.Width - 1, Allocation.Height - 1);

                // Returning true stops any further expose handlers once the outline is drawn.
                return true;
            }
        }

        #region Button for overflow

        /// <summary>
        /// Pairs a text button with a narrow arrow button and re-raises their clicks as Click and
        /// PopupClick, with this composite as sender. btn_Click and btn2_PopupClick cast the sender
        /// back to read Item.
        /// </summary>
        private class MonoButtoToolComboEditorTreeThemeWindows7 : HBox
        {
            private readonly ButtonForThemeWindow7 mainButton;
            private readonly ButtonForThemeWindow7 popupButton;
            private EventHandler PopupClickHandler;
            private EventHandler ClickHandler;
            private NodeItem _item;

            public ButtonForThemeWindow7 Main
            {
                get { return mainButton; }
            }

            public ButtonForThemeWindow7 Popup
            {
                get { return popupButton; }
            }

            public string Text
            {
                get { return mainButton.Text; }
                set { mainButton.Text = value; }
            }

            public NodeItem Item
            {
                get { return _item; }
                set { _item = value; }
            }

            /// <summary>
            /// Only its Height is used: both buttons are 20 px tall and the arrow is 20 - 8 = 12 px
            /// wide.
            /// </summary>
            private readonly Size defaultSize = new Size(20, 20);

            public event EventHandler PopupClick
            {
                add { PopupClickHandler = (EventHandler) Delegate.Combine(PopupClickHandler, value); }
                remove { PopupClickHandler = (EventHandler) Delegate.Remove(PopupClickHandler, value); }
            }

            public event EventHandler Click
            {
                add { ClickHandler = (EventHandler) Delegate.Combine(ClickHandler, value); }
                remove { ClickHandler = (EventHandler) Delegate.Remove(ClickHandler, value); }
            }

            public MonoButtoToolComboEditorTreeThemeWindows7(bool isFirst)
            {
                BorderWidth = 0;
                Spacing = 0;

                mainButton = new ButtonForThemeWindow7(false);
                // This is only a starting width; the button's expose handler widens the request to
                // fit its text.
                mainButton.WidthRequest = 10;
                mainButton.HeightRequest = defaultSize.Height;
                // Hovering the text part paints both halves with the Active gradient.
                mainButton.EnterNotifyEvent += MainHandleEnterNotifyEvent;
                mainButton.LeaveNotifyEvent += MainHandleLeaveNotifyEvent;
                mainButton.Clicked += delegate(object sender, EventArgs e)
                {
                    if (ClickHandler != null)
                        ClickHandler(this, e);
                };
                mainButton.IsFirst = isFirst;

                mainButton.BorderWidth = 0;
                PackStart(mainButton, true, true, 0);

                popupButton = new ButtonForThemeWindow7(true);
                popupButton.Name = "m_buttonlistright";
                popupButton.HeightRequest = defaultSize.Height;
                popupButton.WidthRequest = defaultSize.Height - 8;
                // The arrow glyph is loaded from an embedded resource and converted to a
                // System.Drawing image, which the button converts back to a pixbuf when drawing.
                popupButton.Image =
                    ImageUtils.PixbufToImage(
                        Gdk.Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.ButtonForThemeWindow7.png"),
                        ImageFormat.Png);
                popupButton.EnterNotifyEvent += HandleEnterNotifyEvent;
                popupButton.LeaveNotifyEvent += HandleLeaveNotifyEvent;
                popupButton.Clicked += delegate(object sender, EventArgs e)
                {
                    if (PopupClickHandler != null)
                        PopupClickHandler(this, e);
                };

                popupButton.BorderWidth = 0;
                PackStart(popupButton, true, true, 0);
            }

            /// <summary>
            /// Leaving either half resets both, since the two halves share one hover look.
            /// </summary>
            private void MainHandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
            {
                mainButton.State = StateType.Normal;
                popupButton.State = StateType.Normal;
            }

            private void MainHandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
            {
                mainButton.State = StateType.Active;
                popupButton.State = StateType.Active;
            }

            private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
            {
                mainButton.State = StateType.Normal;
                popupButton.State = StateType.Normal;
            }

            /// <summary>
            /// Hovering the arrow leaves the text half Active and sets the arrow to Prelight, which
            /// ButtonForThemeWindow7 paints with the darker pressed gradient. The arrow's own enter
            /// handler was connected first in its constructor and sets Active; this handler then
            /// overrides it.
            /// </summary>
            private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
            {
                mainButton.State = StateType.Active;
                popupButton.State = StateType.Prelight;
            }
        }

        #endregion

        #region Composite button

        /// <summary>
        /// Owner-drawn button. Hover sets Active, a press sets Prelight, and a release sets Active
        /// again and raises Clicked. OnExposeEvent paints according to State: Active gets the light
        /// gradient and Prelight the deeper pressed one.
        /// </summary>
        private class ButtonForThemeWindow7 : EventBox
        {
            /// <summary>
            /// Gradient stops for the hover (Active) look, given as Cairo RGBA components in the
            /// range 0 to 1.
            /// </summary>
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_1 = new Cairo.Color(1, 0.9, 0.85, 1);
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_2 = new Cairo.Color(1, 0.8, 0.5, 1);
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_3 = new Cairo.Color(1, 0.8, 0.4, 1);
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_4 = new Cairo.Color(1, 0.9, 0.8, 1);

            /// <summary>
            /// Gradient stops for the pressed (Prelight) look.
            /// </summary>
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_1 = new Cairo.Color(1, 0.84, 0.77, 1);
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_2 = new Cairo.Color(1, 0.63, 0.3, 1);
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_3 = new Cairo.Color(0.99, 0.56, 0.13, 1);
            private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_4 = new Cairo.Color(0.89, 0.71, 0.53, 1);

            /// <summary>
            /// True for the arrow half; it changes how the right edge of the outline is drawn.
            /// </summary>
            private bool popup;
            private EventHandler clickHandler;
            /// <summary>
            /// Backgrounds applied through ModifyBg in the constructor; the colour properties below
            /// replace them.
            /// </summary>
            private Gdk.Color DEFAULT_COLOR_NORMAL = new Gdk.Color(232, 236, 246);
            private Gdk.Color DEFAULT_COLOR_ACTIVE = new Gdk.Color(255, 238, 193);

            /// <summary>
            /// Outline colour assigned in the Selected branch of OnExposeEvent and replaced through
            /// ActiveBorderColor.
            /// </summary>
            private Gdk.Color DEFAULT_BORDER_COLOR_ACTIVE = new Gdk.Color(171, 193, 222);
            private Gdk.Color DEFAULT_BORDER_COLOR_PRESSED = new Gdk.Color(131, 153, 182);

            public event EventHandler Clicked
            {
                add { clickHandler = (EventHandler) Delegate.Combine(clickHandler, value); }
                remove { clickHandler = (EventHandler) Delegate.Remove(clickHandler, value); }
            }

            public ButtonForThemeWindow7(bool popup)
            {
                this.popup = popup;

                ModifyBg(StateType.Normal, DEFAULT_COLOR_NORMAL);
                ModifyBg(StateType.Active, DEFAULT_COLOR_ACTIVE);

                EnterNotifyEvent += HandleEnterNotifyEvent;
                LeaveNotifyEvent += HandleLeaveNotifyEvent;
            }

            private string text;

            public string Text
            {
                get { return text; }
                set { text = value; }
            }

            /// <summary>
            /// When true the button is outlined whatever its State; in this file only AddRoot
            /// creates such a button.
            /// </summary>
            [DefaultValue(false)]
            public bool IsFirst { get; set; }

            private Image _image;

            public Image Image
            {
                get { return _image; }
                set { _image = value; }
            }

            public Color ActiveBorderColor
            {
                get { return ColorUtils.ToDrawingColor(DEFAULT_BORDER_COLOR_ACTIVE); }
                // Stores the colour and also applies it as the Normal-state background.
                set
                {
                    DEFAULT_BORDER_COLOR_ACTIVE = ColorUtils.ToGdkColor(value);
                    ModifyBg(StateType.Normal, DEFAULT_BORDER_COLOR_ACTIVE);
                }
            }

            public Color PressedBorderColor
            {
                get { return ColorUtils.ToDrawingColor(DEFAULT_BORDER_COLOR_PRESSED); }
                // Stores the colour and also applies it as the Active-state background.
                set
                {
                    DEFAULT_BORDER_COLOR_PRESSED = ColorUtils.ToGdkColor(value);
                    ModifyBg(StateType.Active, DEFAULT_BORDER_COLOR_PRESSED);
                }
            }

            public Color NormalStateColor
            {
                get { return ColorUtils.ToDrawingColor(DEFAULT_COLOR_NORMAL); }
                set
                {
                    DEFAULT_COLOR_NORMAL = ColorUtils.ToGdkColor(value);
                    ModifyBg(StateType.Normal, DEFAULT_COLOR_NORMAL);
                }
            }

            public Color ActiveStateColor
            {
                get { return ColorUtils.ToDrawingColor(DEFAULT_COLOR_ACTIVE); }
                set
                {
                    DEFAULT_COLOR_ACTIVE = ColorUtils.ToGdkColor(value);
                    ModifyBg(StateType.Active, DEFAULT_COLOR_ACTIVE);
                }
            }

            /// <summary>
            /// Every new allocation rebuilds the shape mask at the new size.
            /// </summary>
            protected override void OnSizeAllocated(Gdk.Rectangle allocation)
            {
                base.OnSizeAllocated(allocation);
                CreateShape(allocation.Width, allocation.Height);
            }

            /// <summary>
            /// Builds a 1-bit mask in which pixel value 0 hides and 1 shows. The whole pixmap is
            /// cleared to 0, then rows 1 through height - 2 are set to 1. Example: height 20 keeps
            /// rows 1 to 18 and cuts rows 0 and 19.
            /// </summary>
            private void CreateShape(int width, int height)
            {
                Gdk.Color black = new Gdk.Color(0, 0, 0);

                // In a 1-bit mask the Pixel values, not the RGB triples, decide the bits.
                black.Pixel = 1;
                Gdk.Color white = new Gdk.Color(255, 255, 255);

                white.Pixel = 0;

                using (var bitmap = new Gdk.Pixmap(GdkWindow, width, height, 1))
                using (var mask = new Gdk.GC(bitmap)
                {
                    Background = white,
                    Foreground = black
                })
                {
                    mask.Foreground = white;
                    bitmap.DrawRectangle(mask, true, 0, 0, width, height);
                    mask.Foreground = black;
                    bitmap.DrawRectangle(mask, true, 0, 1, width, height - 2);
                    ShapeCombineMask(bitmap, 0, 0);
                }

                // Queues a redraw at the new size.
                QueueDraw();
            }

            void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
            {
                State = StateType.Active;
            }

            void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
            {
                State = StateType.Normal;
            }

            /// <summary>
            /// A press switches to Prelight, which is painted with the pressed gradient.
            /// </summary>
            protected override bool OnButtonPressEvent(EventButton evnt)
            {
                State = StateType.Prelight;
                return base.OnButtonPressEvent(evnt);
            }

            protected override bool OnButtonReleaseEvent(EventButton evnt)
            {
                // Release returns to the hover look and raises Clicked with this button as sender.
                State = StateType.Active;
                if (clickHandler != null)
                    clickHandler(this, new EventArgs());
                return base.OnButtonReleaseEvent(evnt);
            }

            protected override bool OnExposeEvent(EventExpose evnt)
            {
                base.OnExposeEvent(evnt);

                using (var gc = new Gdk.GC(evnt.Window))
                using (Cairo.Context cr = Gdk.CairoHelper.Create(evnt.Window))
                {
                    // The root outline uses the full width and height, so its right and bottom
                    // lines fall one pixel outside the window.
                    if (IsFirst)
                    {
                        gc.RgbFgColor = new Gdk.Color(171, 193, 222);
                        GdkWindow.DrawRectangle(gc,
                            false, 0, 0, Allocation.Width, Allocation.Height);
                    }

                    // Selected only swaps the Selected background and the outline colour; nothing
                    // is drawn in this branch.
                    if (State == StateType.Selected)
                    {
                        ModifyBg(StateType.Selected, DEFAULT_COLOR_NORMAL);
                        gc.RgbFgColor = DEFAULT_BORDER_COLOR_ACTIVE;
                    }

                    if (State == StateType.Active)
                    {
                        // Vertical gradient over the full height. The two stops at 0.6 create a
                        // hard colour step at 60 % of the height instead of a blend.
                        using (LinearGradient rgbPatternAnimationRectangle
                            = new LinearGradient(0, 0, 0, Allocation.Height))
                        {
                            rgbPatternAnimationRectangle.AddColorStop(0.2, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_1);
                            rgbPatternAnimationRectangle.AddColorStop(0.6, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_2);
                            rgbPatternAnimationRectangle.AddColorStop(0.6, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_3);
                            rgbPatternAnimationRectangle.AddColorStop(0.9, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_4);

                            gc.RgbFgColor = new Gdk.Color(171, 193, 222);
                            // Example: a 40 × 20 button is filled from x 3 to 38 and y 3 to 19,
                            // leaving 3 px at the top and left, 2 px at the right and 1 px at the
                            // bottom.
                            cr.Rectangle(3, 3, Allocation.Width - 5, Allocation.Height - 4);
                            cr.Pattern = rgbPatternAnimationRectangle;
                            cr.Fill();

                            // The arrow half gets a full outline. The text half uses the full
                            // width, so its right line falls outside the window.
                            if (popup)
                                GdkWindow.DrawRectangle(gc, false, 0, 0, Allocation.Width - 1, Allocation.Height - 1);
                            else
                                GdkWindow.DrawRectangle(gc, false, 0, 0, Allocation.Width, Allocation.Height - 1);
                        }
                    }

                    if (State == StateType.Prelight)
                    {
                        using (LinearGradient rgbPatternAnimationRectangle =
                            new LinearGradient(0, 0, 0, Allocation.Height))
                        {
                            rgbPatternAnimationRectangle.AddColorStop(0.2, RGB_LINEAR_GRADIENT_PRESSED_COLOR_1);
                            rgbPatternAnimationRectangle.AddColorStop(0.6, RGB_LINEAR_GRADIENT_PRESSED_COLOR_2);
                            rgbPatternAnimationRectangle.AddColorStop(0.6, RGB_LINEAR_GRADIENT_PRESSED_COLOR_3);
                            rgbPatternAnimationRectangle.AddColorStop(0.9, RGB_LINEAR_GRADIENT_PRESSED_COLOR_4);

                            gc.RgbFgColor = new Gdk.Color(171, 193, 222);
                            // The pressed fill starts 1 px in, covering more of the button than
                            // the hover fill.
                            cr.Rectangle(1, 1, Allocation.Width - 1, Allocation.Height - 1);
                            cr.Pattern = rgbPatternAnimationRectangle;
                            cr.Fill();

                            if (popup)
                                GdkWindow.DrawRectangle(gc, false, 0, 0, Allocation.Width - 1, Allocation.Height - 1);
                            else
                                GdkWindow.DrawRectangle(gc, false, 0, 0, Allocation.Width, Allocation.Height - 1);
                        }
                    }

                    if (!string.IsNullOrEmpty(Text))
                    {
                        gc.RgbFgColor = new Gdk.Color(0, 0, 0);
                        // The layout uses this widget's Pango context and is freed by the using
                        // block.
                        using (Pango.Layout pango = new Pango.Layout(CreatePangoContext())
                        {
                            Wrap = WrapMode.Word,
                            FontDescription = new FontDescription(),
                            Alignment = Alignment.Center
                        })
                        {
                            // Pango font sizes are in units of 1/1024 point, so 8 * 1024 is 8 pt.
                            pango.FontDescription = new FontDescription
                                {
                                    Family = "Arial",
                                    Size = 8*1024,
                                    Weight = Weight.Normal
                                };

                            pango.SetText(Text);

                            int width, height;
                            pango.GetPixelSize(out width, out height);
                            // Setting the request during expose makes each redraw resize the
                            // button to its text. Example: a 50 px caption requests 60 px and is
                            // drawn from x = 6, y = 3.
                            SetSizeRequest(width + 10, -1);

                            GdkWindow.DrawLayout(gc, 6, 3, pango);
                        }
                    }

                    // Centres the image with a 1 px nudge right and down. Example: an 8 × 8 image
                    // in a 12 × 20 window lands at x = (12 - 8) / 2 + 1 = 3, y = (20 - 8) / 2 + 1
                    // = 7.
                    if (Image != null)
                    {
                        int width, height;
                        GdkWindow.GetSize(out width, out height);
                        GdkWindow.DrawPixbuf(gc,
                            ImageUtils.ImageToPixbuf(Image, ImageFormat.Png),
                            0, 0,
                            ((width - ImageUtils.ImageToPixbuf(Image, ImageFormat.Png).Width)/2) + 1,
                            (height - ImageUtils.ImageToPixbuf(Image, ImageFormat.Png).Height)/2 + 1,
                            -1,
                            -1,
                            RgbDither.Normal,
                            0, 0);
                    }
                }

                // Returning true ends expose handling here.
                return true;
            }
        }

        #endregion

        #region Custom popup menu

        /// <summary>
        /// Undecorated popup window listing PopupMenuItem rows in a VBox inside a Viewport, next to
        /// a vertical scrollbar that shares the viewport's vertical adjustment.
        /// </summary>
        private class PopupForMonoComboEditorTreeThemeWindows7 : Gtk.Window
        {
            private readonly Viewport viewport;
            private readonly HBox hcontainer;
            private readonly VScrollbar vscrollbar;

            private readonly VBox m_elementsContainer;
            /// <summary>
            /// Maps each added tool to its row; its size gives Count and drives the height computed
            /// in AddMenuItem.
            /// </summary>
            private readonly Dictionary<ToolBase, PopupMenuItem> m_tools;
            /// <summary>
            /// Widest row width seen so far; it starts at 20 and only grows.
            /// </summary>
            private System.Drawing.Size size = new System.Drawing.Size(20, 22);
            /// <summary>
            /// Above this many rows the height is fixed and the scrollbar appears.
            /// </summary>
            private const int MaxDropDownItems = 15;

            public int Count
            {
                get { return m_tools.Count; }
            }

            /// <summary>
            /// Raised after the window has been destroyed on focus loss.
            /// </summary>
            public event EventHandler Closed;

            public PopupForMonoComboEditorTreeThemeWindows7() : base(WindowType.Popup)
            {
                hcontainer = new HBox();

                viewport = new Viewport
                    {
                        ShadowType = ShadowType.None
                    };

                vscrollbar = new VScrollbar(null);
                m_elementsContainer = new VBox(false, 0) {BorderWidth = 2};
                m_tools = new Dictionary<ToolBase, PopupMenuItem>();

                // The tooltip hint, no taskbar or pager entry and no focus on map keep the window
                // from behaving as a normal top-level window.
                Decorated = false;
                TypeHint = WindowTypeHint.Tooltip;
                SkipPagerHint = true;
                SkipTaskbarHint = true;
                FocusOnMap = false;
                AppPaintable = true;

                viewport.Add(m_elementsContainer);
                Adjustment adjustment = viewport.Vadjustment;
                // The scrollbar and viewport share one adjustment, so moving either one scrolls
                // the rows.
                vscrollbar.Adjustment = adjustment;
                vscrollbar.Realized += vscrollbar_Realized;
                vscrollbar.ValueChanged += vscrollbar_ValueChanged;

                viewport.ScrollEvent += TreeviewScrollEvent;

                hcontainer.PackStart(viewport, true, true, 0);

                // The scrollbar does not expand, so the viewport takes all the spare width.
                hcontainer.PackStart(vscrollbar, false, true, 0);

                Add(hcontainer);
            }

            private void TreeviewScrollEvent(object o, ScrollEventArgs args)
            {
                switch (args.Event.Direction)
                {
                    case ScrollDirection.Up:
                        // Each wheel notch moves 22 px, one row height, matching the step set in
                        // vscrollbar_Realized. Horizontal scroll events move it by the same
                        // step.
                        vscrollbar.Value = vscrollbar.Value - 22;
                        break;
                    case ScrollDirection.Down:
                        vscrollbar.Value = vscrollbar.Value + 22;
                        break;
                    case ScrollDirection.Right:
                        vscrollbar.Value = vscrollbar.Value + 22;
                        break;
                    case ScrollDirection.Left:
                        vscrollbar.Value = vscrollbar.Value - 22;
                        break;
                }

                // Rows are redrawn after every scroll step.
                foreach (var child in m_elementsContainer.Children)
                    child.QueueDraw();
            }

            /// <summary>
            /// Scrollbar arrow clicks move one 22 px row. The step is set here because the
            /// adjustment is in place once the scrollbar is realized.
            /// </summary>
            private void vscrollbar_Realized(object sender, EventArgs e)
            {
                ((VScrollbar) sender).Adjustment.StepIncrement = 22;
            }

            /// <summary>
            /// Any change of scroll position, from the wheel or the scrollbar, queues a redraw of
            /// every row.
            /// </summary>
            private void vscrollbar_ValueChanged(object sender, EventArgs e)
            {
                foreach (var child in m_elementsContainer.Children)
                    child.QueueDraw();
            }

            public event EventHandler Click;

            public void AddMenuItem(ToolBase toolBase)
            {
                PopupMenuItem item;
                // Only the first row is created with true.
                if (m_tools.Count == 0)
                    item = new PopupMenuItem(toolBase, true);
                else
                    item = new PopupMenuItem(toolBase, false);

                // A tool added twice throws here, before the item is packed.
                m_tools.Add(toolBase, item);
                item.Click += mi_Click;
                // Stores the tool's Tag so the owning control can read it back from the clicked
                // row.
                item.Data.Add("Tag", toolBase.Tag);

                m_elementsContainer.PackStart(item, true, true, 0);

                // The height is recomputed over all tools on each add: 3 px per SeparatorTool and
                // 22 px per other tool.
                int globalheightcapacity = 0;

                foreach (var tool in m_tools)
                {
                    if (tool.Key is SeparatorTool)
                        globalheightcapacity += 3;
                    else
                        globalheightcapacity += 22;
                }

                // The width request follows the widest row and never shrinks.
                if (size.Width < item.Size.Width)
                {
                    size.Width = item.Size.Width;
                    m_elementsContainer.WidthRequest = item.Size.Width;
                }

                // Sixteen or more rows pin the height at 334, which equals 15 * 22 + 4, the height
                // of 15 plain rows.
                if (m_tools.Count > MaxDropDownItems)
                {
                    vscrollbar.NoShowAll = false;
                    vscrollbar.Visible = true;
                    hcontainer.HeightRequest = 334;
                }
                else
                {
                    // NoShowAll keeps the hidden scrollbar from being shown by ShowAll. The extra
                    // 4 px matches the VBox's 2 px border on each side; example: 3 buttons give 3
                    // * 22 + 4 = 70 px.
                    vscrollbar.NoShowAll = true;
                    vscrollbar.Visible = false;
                    hcontainer.HeightRequest = globalheightcapacity+4;
                }
            }

            /// <summary>
            /// Forwards the clicked PopupMenuItem as sender, whose Data m_popupMenu_Click reads.
            /// </summary>
            private void mi_Click(object sender, EventArgs e)
            {
                if (Click != null)
                    Click(sender, e);
            }

            /// <summary>
            /// Losing focus closes the popup: the window is destroyed first and Closed is raised
            /// afterwards.
            /// </summary>
            protected override bool OnFocusOutEvent(EventFocus evnt)
            {
                Destroy();

                if (Closed != null)
                    Closed(this, new EventArgs());

                return base.OnFocusOutEvent(evnt);
            }
        }

        #endregion
    }
}
