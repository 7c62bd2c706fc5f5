/*
 * Wraps a GTK single-line entry in an event box with a button box on each side. Once Multiline is
 * set to true, the entry is swapped for a word-wrapping text view inside a scrolled window.
 * Colours follow GTK widget states: the hover and focus handlers switch the box and the editor
 * between Normal and Active, and the constructor, Enabled and Rebuild assign the background for
 * each state. Key presses and entry changes raise TextChanged and ValueChanged through backing
 * delegate fields. Buttons added to ButtonsLeft or ButtonsRight become GTK widgets packed into the
 * side boxes, and their clicks are forwarded as EditorButtonClick.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using MonoImage = Gdk.Pixbuf;
using SDImage = System.Drawing.Image;

using Gdk;
using Gtk;
using Pango;
using Cairo;

using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class MonoTextEditor : MonoTextEditorControlBase, ISupportInitialize
    {
        #region Private members (Gtk Elements) ----------------------------
        private HBox m_leftButtons;
        private HBox m_rightButtons;
        private HBox m_container;
        /// <summary>
        /// Outer event box that paints the background and the border; it is the only child added to
        /// the control itself.
        /// </summary>
        private readonly EventBox m_mainContainer;
        private ScrolledWindow m_gtkScrolledWindow;
        /// <summary>
        /// Current editing widget: a BorderlessEntry until Rebuild replaces it with a
        /// BorderlessTextView. Every property checks its runtime type before casting.
        /// </summary>
        private Widget m_controleditor;
        /// <summary>
        /// Stays null until Rebuild creates it. Text falls back to it when the view has no buffer,
        /// and Clear uses it as a sign that multi-line mode is active.
        /// </summary>
        private TextBuffer m_buffer;
        /// <summary>
        /// Kept in a field so that Rebuild can apply the same setting again to the new widget.
        /// </summary>
        private bool readOnly;
        #endregion

        public MonoTextEditor()
        {
            Name = "MonoTextEditor";

            // Layout is a horizontal row of left buttons, editor and right buttons, with the
            // editor packed to expand and fill. The row sits inside m_mainContainer, whose expose
            // handler draws the border.
            this.m_container = new HBox();
            this.m_container.Name = "m_container";
            m_mainContainer = new EventBox();
            this.m_mainContainer.Add(this.m_container);

            this.m_mainContainer.ExposeEvent += OnMainContainerExposeEvent;

            this.m_leftButtons = new HBox();
            this.m_leftButtons.BorderWidth = ((uint)(1));
            this.m_leftButtons.Name = "m_LeftButtons";
            this.m_container.PackStart(this.m_leftButtons, false, false, ((uint)(0)));

            this.m_controleditor = new BorderlessEntry();
            this.m_controleditor.CanFocus = true;
            this.m_controleditor.Name = "m_controleditor";
            this.m_controleditor.KeyPressEvent += MonoTextEditor_KeyPressEvent;

            // The lambda reads the field at allocation time, so after Rebuild it sets the height
            // request of the text view instead of the destroyed entry.
            this.m_container.SizeAllocated += delegate(object sender, SizeAllocatedArgs args)
            {
                m_controleditor.HeightRequest = args.Allocation.Height;
            };

            this.m_container.PackStart(this.m_controleditor, true, true, ((uint)(0)));

            this.m_rightButtons = new HBox();
            this.m_rightButtons.BorderWidth = ((uint)(1));
            this.m_rightButtons.Name = "m_RightButtons";
            this.m_container.PackStart(this.m_rightButtons, false, false, ((uint)(0)));

            // Each state gets its own colour so that assigning State later is enough to repaint:
            // Normal uses the resting tint, while Active and Prelight are white.
            m_mainContainer.ModifyBg(StateType.Prelight, new Gdk.Color(255, 255, 255));
            m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));
            m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));
            m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
            m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));
            m_controleditor.ModifyBg(StateType.Prelight, new Gdk.Color(255, 255, 255));
            m_controleditor.ModifyBase(StateType.Insensitive, new Gdk.Color(255, 255, 255));
            m_controleditor.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_controleditor.LeaveNotifyEvent += HandleLeaveNotifyEvent;
            m_mainContainer.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_mainContainer.LeaveNotifyEvent += HandleLeaveNotifyEvent;
            Add(m_mainContainer);

            // Buttons that are already in ButtonsLeft or ButtonsRight get no widget here; only
            // additions raised after this line are turned into widgets.
            ButtonsLeft.EditorButtonBaseAdded += AddButtonsLeft;
            ButtonsRight.EditorButtonBaseAdded += AddButtonsRight;

            // Font must be assigned after m_controleditor exists, because the Font setter calls
            // ModifyFont on it.
            MaxLength = -1;
            Font = DefaultFont;
            m_controleditor.FocusInEvent += ControlFocusInEvent;
            m_controleditor.FocusOutEvent += ControlFocusOutEvent;
            ((BorderlessEntry)m_controleditor).Changed += TextEditorChanged;

            // Both events go through the backing fields, so OnTextChanged and OnValueChanged
            // become the first subscribers.
            TextChanged += OnTextChanged;
            ValueChanged += OnValueChanged;

            Height = 20;
            Width = 100;
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            // Disabling paints every state of both widgets grey (239,239,239). Enabling restores
            // the same Normal, Active and Prelight colours the constructor uses.
            set
            {
                base.Enabled = value;
                if (!value)
                {
                    m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(239, 239, 239));
                    m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(239, 239, 239));
                    m_controleditor.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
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
                    m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
                    m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));
                }
            }
        }

        #region Properties --------------------------------------------
        /// <summary>Indica caracterul utilizat in campul de editare pentru valorile introduse.</summary>
        public char PasswordChar
        {
            get
            {
                // In multi-line mode the editor is a text view, so the getter returns '\0' and the
                // setter does nothing.
                if (m_controleditor is Entry) return ((Entry)m_controleditor).InvisibleChar;
                return '\0';
            }
            set
            {
                if (m_controleditor is Entry) ((Entry)m_controleditor).InvisibleChar = value;
                // GTK shows the invisible character only while the entry hides its text; '\0' shows the text.
                if (m_controleditor is Entry) ((Entry)m_controleditor).Visibility = value == '\0';
            }
        }

        private int m_maxLength;
        /// <summary>Numărul maxim de caractere care pot fi introduse într-un câmp.</summary>
        public override int MaxLength { get => m_maxLength; set => m_maxLength = value; }

        /// <summary>Indica daca controlul este sau nu readonly.</summary>
        public override bool ReadOnly
        {
            get { return readOnly; }
            // Making the editor non-focusable also keeps ControlFocusInEvent from being reached,
            // and the hover handlers return early, so a read-only editor never switches to the
            // Active highlight.
            set
            {
                readOnly = value;
                if (m_controleditor is BorderlessTextView)
                {
                    ((BorderlessTextView)m_controleditor).Editable = !value;
                    ((BorderlessTextView)m_controleditor).CanFocus = !value;
                }
                else if (m_controleditor is Entry)
                {
                    ((Entry)m_controleditor).IsEditable = !value;
                    ((Entry)m_controleditor).CanFocus = !value;
                }
            }
        }

        /// <summary>Specifies the text associated with this control.</summary>
        [Bindable(true)]
        public override string Text
        {
            get
            {
                // The text view is checked first and the entry second. Any other widget type
                // yields an empty string.
                if (m_controleditor is BorderlessTextView)
                {
                    return (((BorderlessTextView)m_controleditor).Buffer == null)
                        ? m_buffer.Text
                        : ((BorderlessTextView)m_controleditor).Buffer.Text;
                }
                if (m_controleditor is Entry) return ((Entry)m_controleditor).Text;
                return string.Empty;
            }
            // On the entry, assigning Text raises GTK's changed signal, which makes
            // TextEditorChanged raise TextChanged and ValueChanged as well.
            set
            {
                // Set the text
                if (m_controleditor is Entry) ((Entry)m_controleditor).Text = value;
                else
                {
                    if (m_controleditor is BorderlessTextView)
                    {
                        if (((BorderlessTextView)m_controleditor).Buffer != null)
                            ((BorderlessTextView)m_controleditor).Buffer.Text = value;
                        else if (((BorderlessTextView)m_controleditor).Buffer == null)
                            m_buffer.Text = value;
                    }
                }
            }
        }

        /// <summary>Provides the display string for the Text property.</summary>
        public override string Value
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// The converted font goes to the widget, and the System.Drawing font is stored in base so
        /// Rebuild can apply it again to the new view.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get { return base.Font; }
            set
            {
                MonoFont monoFont = FontUtils.WinFontToMonoFont(value);
                m_controleditor.ModifyFont(monoFont);
                base.Font = value;
            }
        }

        public override System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                // A colour whose R, G and B are all zero is ignored, and base.BackColor keeps its
                // old value. For example, Color.Black is skipped, but FromArgb(200, 0, 0) is
                // applied. Only the Normal state is changed, so hover and focus still show white.
                if (value.R != 0 || value.G != 0 || value.B != 0)
                {
                    m_controleditor.ModifyBase(StateType.Normal, ColorUtils.ToGdkColor(value));
                    m_mainContainer.ModifyBg(StateType.Normal, ColorUtils.ToGdkColor(value));
                    base.BackColor = value;
                }
            }
        }

        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                m_controleditor.ModifyFg(StateType.Normal, ColorUtils.ToGdkColor(value));
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Only true triggers Rebuild, and each such assignment replaces the current widget with a
        /// new text view that receives the old text. False only clears the flag.
        /// </summary>
        public bool Multiline
        {
            get { return IsMultiLine; }
            set
            {
                IsMultiLine = value;
                if (value) Rebuild();
            }
        }

        private bool m_isMultiLine;
        public bool IsMultiLine { get => m_isMultiLine; private set => m_isMultiLine = value; }

        /// <summary>
        /// Shares the flag with Multiline, so setting WordWrap to true also switches to the text
        /// view, which wraps at word boundaries.
        /// </summary>
        public bool WordWrap
        {
            get { return Multiline; }
            set { Multiline = value; }
        }
        #endregion

        #region Event handling ---------------------------------------------
        /// <summary>
        /// The events use explicit backing fields so that the handlers below can invoke the
        /// delegates directly.
        /// </summary>
        private EventHandler m_textChanged;
        /// <summary>Event triggered when the text in the editor changes.</summary>
        public event EventHandler TextChanged { add => m_textChanged += value; remove => m_textChanged -= value; }

        private EventHandler m_valueChanged;
        /// <summary>Event triggered when the value from the editor is commited to the
        /// underlying data. It can be the same event as TextChanged, for subclases that commit
        /// data on every character typed, or boolean editors.</summary>
        public override event EventHandler ValueChanged { add => m_valueChanged += value; remove => m_valueChanged -= value; }

        private MonoEditorButtonEventHandler m_editorButtonClick;
        public override event MonoEditorButtonEventHandler EditorButtonClick { add => m_editorButtonClick += value; remove => m_editorButtonClick -= value; }

        /// <summary>EnabledChanged event.</summary>
        /// <param name="e">Event arg.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Applies the same colours as the Enabled setter, so the look also follows when the
            // enabled state changes through the base class.
            if (!Enabled)
            {
                m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(239, 239, 239));
                m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(239, 239, 239));
                m_controleditor.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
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
                m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
                m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));

            }
            base.OnEnabledChanged(e);
        }

        // Restore the normal color when the editor loses the focus
        private void ControlFocusOutEvent(object o, FocusOutEventArgs args)
        {
            // Returning to Normal brings back the resting tint that the constructor assigned for
            // that state.
            m_mainContainer.State = StateType.Normal;
            m_controleditor.State = StateType.Normal;
        }

        // Highlight the editor while it has the focus
        private void ControlFocusInEvent(object o, FocusInEventArgs args)
        {
            // A read-only editor keeps the Normal colours when it gains focus.
            if (this.ReadOnly) return;
            m_mainContainer.State = StateType.Active;
            m_controleditor.State = StateType.Active;
        }

        // Change color of the editor 
        private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            if (this.ReadOnly) return;
            m_mainContainer.State = StateType.Active;
            m_controleditor.State = StateType.Active;
        }

        // Change color of the editor 
        private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            // While the editor holds the focus, leaving it with the pointer keeps the Active
            // highlight. ControlFocusOutEvent removes it later.
            if (m_controleditor.HasFocus)
                return;
            m_mainContainer.State = StateType.Normal;
            m_controleditor.State = StateType.Normal;
        }

        /// <summary>Event triggered when a key is pressed.</summary>
        /// <param name="o">Object sender.</param>
        /// <param name="args">KeyPressEventArgs.</param>
        [GLib.ConnectBeforeAttribute]
        private void MonoTextEditor_KeyPressEvent(object o, KeyPressEventArgs args)
        {
            // The key is converted once and then reported in the same order as a preview-key-down,
            // key-down, key-press sequence.
            MonoKeys k = MonoKeysConverter.FromGdk(args.Event);
            MonoKeyEventArgs kArgs = new MonoKeyEventArgs(k, args.Event.State);
            MonoPreviewKeyDownEventArgs e = new MonoPreviewKeyDownEventArgs(k);

            // Call necessary events
            OnPreviewKeyDown(e);
            OnKeyDown(kArgs);
            OnKeyPress(new MonoKeyPressEventArgs(MonoKeysConverter.KeyChar(args.Event)));

            // Both events are raised for every key press, including keys that change no text. On
            // the single-line entry, a key that edits the text raises them once more through
            // TextEditorChanged.
            m_valueChanged(this, new EventArgs());

            m_textChanged(this, new EventArgs());
        }

        /// <summary>In this event square off the field</summary>
        /// <param name="o"></param>
        /// <param name="args"></param>
        private void OnMainContainerExposeEvent(object o, Gtk.ExposeEventArgs args)
        {
            // Antialiasing is off and the rectangle is one pixel smaller than the allocation, so
            // the one-pixel border stays inside the box. For example, a 100x20 allocation draws a
            // 99x19 rectangle from CairoUtil.ZeroPoint.
            var a = ((Widget)o).Allocation;
            using (Cairo.Context context = Gdk.CairoHelper.Create(args.Event.Window))
            {
                context.Antialias = Cairo.Antialias.None;

                context.LineWidth = 1.0;
                context.SetSourceRGB(0.6705882352941176, 0.7568627450980392, 0.8705882352941177);
                context.Rectangle(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y, a.Width - 1, a.Height - 1);
                context.Stroke();
            }
        }
        #endregion

        #region Subobject Prop Change Handler

        /// <summary>
        /// Forwards appearance changes to the colour setters by matching the property id as a
        /// string; other ids are ignored. A black back colour is still skipped by the BackColor
        /// setter.
        /// </summary>
        protected override void SubObjectPropChangeHandler(PropChangeInfo propchange)
        {
            switch (propchange.PropId.ToString())
            {
                case ("BackColor"):
                    this.BackColor = this.controlAppearance.Appearance.BackColor;
                    break;

                case ("ForeColor"):
                    this.ForeColor = this.controlAppearance.Appearance.ForeColor;
                    break;
            }
        }
        #endregion

        /// <summary>Method that clears the editor.</summary>
        public void Clear()
        {
            // In multi-line mode the text goes through Text, which clears the view's own buffer.
            if (m_controleditor is BorderlessTextView && m_buffer != null) Text = string.Empty; 
            else if (m_controleditor is BorderlessEntry)
            {
                ((BorderlessEntry)m_controleditor).Text = string.Empty;
            }
        }

        /// <summary>Metoda apelata atunci cand se schimba valoarea din editor. Trebuie suprascrisa
        /// in controalele derivate.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>Metoda apelata atunci cand se schimba valoarea din editor. Trebuie suprascrisa
        /// in controalele derivate.</summary>
        protected override void OnTextChanged(object sender, EventArgs e)
        {
            base.OnTextChanged(sender, e);
        }

        /// <summary>Function that redo the widget container</summary>
        private void Rebuild()
        {
            // The single-line entry is destroyed and a text view takes its place; the side button
            // boxes are removed and packed again so they keep their left and right order around
            // the new scrolled window. The text is kept and moved into the view.
            string text = Text;
            m_controleditor.Destroy();
            m_container.Remove(m_leftButtons);
            m_container.Remove(m_rightButtons);
            m_buffer = new TextBuffer(new TextTagTable());
            // The view gets its own buffer, so the Text setter below writes into that buffer
            // rather than m_buffer.
            m_controleditor = new BorderlessTextView();
            ((BorderlessTextView)m_controleditor).Buffer = new TextBuffer(new TextTagTable());
            m_container.PackStart(this.m_leftButtons, false, false, ((uint)(0)));
            m_gtkScrolledWindow = new ScrolledWindow();
            m_gtkScrolledWindow.Add(m_controleditor);
            m_container.PackStart(m_gtkScrolledWindow, true, true, ((uint)(0)));
            m_container.PackStart(this.m_rightButtons, false, false, ((uint)(0)));
            ((BorderlessTextView)m_controleditor).AcceptsTab = false;
            ((BorderlessTextView)m_controleditor).WrapMode = Gtk.WrapMode.Word;
            // The text is restored only after the view is packed, and ReadOnly is applied again so
            // the new view copies the stored setting.
            Text = text;
            ReadOnly = readOnly;
            m_controleditor.ModifyFont(FontUtils.WinFontToMonoFont(this.Font));
            // The key press handler and the hover handlers are attached again because they were
            // connected to the old widget.
            m_controleditor.KeyPressEvent += MonoTextEditor_KeyPressEvent;
            m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
            m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(255, 255, 255));
            m_controleditor.ModifyBg(StateType.Prelight, new Gdk.Color(255, 255, 255));
            m_controleditor.ModifyBase(StateType.Insensitive, new Gdk.Color(255, 255, 255));
            m_controleditor.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_controleditor.LeaveNotifyEvent += HandleLeaveNotifyEvent;
            // The scrolled window requests the control's current size, so the text area takes the
            // whole control rather than the widget's natural size.
            m_gtkScrolledWindow.WidthRequest = Size.Width;
            m_gtkScrolledWindow.HeightRequest = Size.Height;

            // A disabled control is repainted grey at once, because the new view would otherwise
            // start with the enabled colours set just above.
            if (!Enabled)
            {
                m_controleditor.ModifyBase(StateType.Normal, new Gdk.Color(239, 239, 239));
                m_controleditor.ModifyBase(StateType.Active, new Gdk.Color(239, 239, 239));
                m_controleditor.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
                m_controleditor.ModifyBase(StateType.Prelight, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Prelight, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Insensitive, new Gdk.Color(239, 239, 239));
            }
        }

        /// <summary>Functia cu ajutorul careia adaugam butoane noi in partea stanga</summary>
        private void AddButtonsLeft(object sender, MonoEditorButtonBaseEventArgs e)
        {
            // Text buttons become an EventBoxButton. Image buttons become an ImageWidget that
            // takes part in the editor's hover highlight.
            MonoEditorButtonBase editorbutton = e.MonoEditorButtonBase;
            if (!editorbutton.IsImage)
            {
                EventBoxButton buttonLeft = new EventBoxButton(){BorderEdges = BorderEdges.Left, Name = editorbutton.Name};
                Widget widget;
                // Written as an explicit enumerator with Dispose in finally, as foreach would
                // expand, so every default child is removed before sizing.
                var en = buttonLeft.AllChildren.GetEnumerator();
                try
                {
                    while (en.MoveNext())
                    {
                        widget = (Widget) en.Current;
                        buttonLeft.Remove(widget);
                    }
                }
                finally
                {
                    var disposable = en as IDisposable;
                    if (disposable != null) disposable.Dispose();
                }
                // A width or height of zero or less falls back to the control's Height. With
                // Height 20 and button width 0, the button is 20 wide.
                buttonLeft.WidthRequest = editorbutton.Width <= 0 ? Height : editorbutton.Width;
                buttonLeft.HeightRequest = editorbutton.Height <= 0 ? Height : editorbutton.Height;
                m_leftButtons.PackStart(buttonLeft, false, false, ((uint)(0)));
                // The button's own PerformClick runs first, then EditorButtonClick is raised if
                // anything is subscribed.
                buttonLeft.Clicked += delegate {
                    editorbutton.PerformClick();
                    if (m_editorButtonClick != null) m_editorButtonClick(this, new MonoEditorButtonEventArgs(editorbutton));
                };
                // Only an "Image" property change updates the widget; no pixbuf is assigned when
                // the button is created.
                editorbutton.Appearance.SubObjectPropChanged += delegate(PropChangeInfo propChange)
                {
                    if(propChange.PropId.ToString() == "Image")
                    buttonLeft.Pixbuf = ImageUtils.ImageToPixbuf(editorbutton.Appearance.Image, System.Drawing.Imaging.ImageFormat.Png);
                    
                };
            }
            else
            {
                ImageWidget imageLeft = new ImageWidget(){Name = editorbutton.Name};
                var pixbuf = ImageUtils.ImageToPixbuf(editorbutton.Appearance.Image, System.Drawing.Imaging.ImageFormat.Png);
                imageLeft.Pixbuf = pixbuf;
                m_leftButtons.PackStart(imageLeft, false, false, ((uint) (0)));
                // Mirrors the editor's Normal and Active colours so the image blends with the box
                // in both states.
                imageLeft.NormalBackColor = System.Drawing.Color.FromArgb(255, 234, 242, 251);
                imageLeft.ActiveBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
                // Unlike HandleEnterNotifyEvent, this highlight ignores ReadOnly and focus.
                imageLeft.EnterNotifyEvent += delegate
                {
                    m_mainContainer.State = StateType.Active;
                    m_controleditor.State = StateType.Active;
                };
                imageLeft.LeaveNotifyEvent += delegate
                {
                    m_mainContainer.State = StateType.Normal;
                    m_controleditor.State = StateType.Normal;
                };
                editorbutton.Appearance.SubObjectPropChanged += delegate(PropChangeInfo propChange)
                {
                    if (propChange.PropId.ToString() == "Image")
                        imageLeft.Pixbuf = ImageUtils.ImageToPixbuf(editorbutton.Appearance.Image,
                            System.Drawing.Imaging.ImageFormat.Png);
                    
                };

            }
        }
        /// <summary>Function that add a button at the right side of the editor</summary>
        private void AddButtonsRight(object sender, MonoEditorButtonBaseEventArgs e)
        {
            MonoEditorButtonBase editorbutton = e.MonoEditorButtonBase;
            // Right buttons are always built as EventBoxButton, whether or not the editor button
            // is an image.
            EventBoxButton buttonRight = new EventBoxButton(){BorderEdges = BorderEdges.Left, Name = editorbutton.Name};
            Widget widget;
            var en = buttonRight.AllChildren.GetEnumerator();
            try
            {
                while (en.MoveNext())
                {
                    widget = (Widget) en.Current;
                    buttonRight.Remove(widget);
                }
            }
            finally
            {
                var disposable = en as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            var pixbuf = ImageUtils.ImageToPixbuf(editorbutton.Appearance.Image, System.Drawing.Imaging.ImageFormat.Png);
            // The image is converted once for Pixbuf when it is not null, and a child Gtk.Image is
            // added from the first conversion. When that conversion yields null, an empty image is
            // added.
            if (editorbutton.Appearance.Image != null) buttonRight.Pixbuf = ImageUtils.ImageToPixbuf(editorbutton.Appearance.Image, System.Drawing.Imaging.ImageFormat.Png);
            buttonRight.Add(null == pixbuf ? new Gtk.Image(): new Gtk.Image(pixbuf));
            // Two pixels are added to the width. With Height 20 and width 0 the button is 22x20;
            // with width 16 it is 18 wide.
            buttonRight.WidthRequest = editorbutton.Width <= 0 ? Height + 2 : editorbutton.Width + 2;
            buttonRight.HeightRequest = editorbutton.Height <= 0 ? Height : editorbutton.Height;
            m_rightButtons.PackStart(buttonRight, false, false, ((uint) (0)));
            buttonRight.Clicked += delegate
            {
                editorbutton.PerformClick();
                if (m_editorButtonClick != null)
                    m_editorButtonClick(this, new MonoEditorButtonEventArgs(editorbutton));
            };
        }

        /// <summary>True between BeginInit and EndInit while the designer sets the properties.</summary>
        internal bool IsInitializing { get; private set; }

        /// <summary>
        /// The flag only records the designer's initialization phase; the methods have no other
        /// effect here.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            this.IsInitializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            this.IsInitializing = false;
        }

        /// <summary>Frunction that calls the event</summary>
        private void TextEditorChanged(object sender, System.EventArgs e)
        {
            // Connected only to the single-line entry's Changed signal. The null checks let this
            // run with no subscribers.
            if (m_textChanged != null) m_textChanged(this, new EventArgs());
            if (m_valueChanged != null) m_valueChanged(this, new EventArgs());
        }
    }
}
