/*
 * Wraps a ButtonWidget in a control and forwards themes, style, enabled state, font, colour, text
 * and images to it. It also turns the widget's GTK focus and click signals into the control's own
 * events. The constructor creates the widget, hooks its signals and adds it, then sets Font and
 * ForeColor, whose overrides push each value to both the widget and the base. An image reaches the
 * widget either through BackgroundImage or through a change to the appearance's Image, and in both
 * cases it is converted to a pixbuf using the PNG format. DialogResult is only stored here.
 */
namespace Allabex.Core.MonoControls.Misc
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using Shared;
    using Utils;

    public class MonoButton : MonoButtonBase, IMonoButtonControl
    {
        private readonly ButtonWidget m_button;

        public MonoButton()
        {
            m_button = new ButtonWidget();

            // Both focus handlers carry ConnectBefore, so they run before the default GTK handlers
            // for these signals.
            m_button.FocusInEvent += ButtonFocusInEvent;
            m_button.FocusOutEvent += ButtonFocusOutEvent;
            m_button.Clicked += this.buttonClicked;

            Add(m_button);

            // These setters also write to m_button, so they must run after the widget is created;
            // the fore colour is RGB 21, 66, 139.
            Font = DefaultFont;
            ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);

        }

        public MonoDefaultableBoolean UseOsThemes
        {
            get
            {
                return m_button.UseOsThemes;
            }
            set
            {
                m_button.UseOsThemes = value;
            }
        }

        protected override object ControlUIElement
        {
            get { throw new NotImplementedException(); }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled is the GTK sensitivity of the wrapped widget.
                return ((Gtk.Widget)m_button).Sensitive;
            }
            set
            {
                ((Gtk.Widget)m_button).Sensitive = value;
            }
        }

        public event EventHandler Click;

        public MonoUIElementButtonStyle ButtonStyle
        {
            get { return m_button.ButtonStyle; }
            set { m_button.ButtonStyle = value; }
        }

        public MonoDialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }
        private MonoDialogResult result;

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Widget and base are given the same font; the getter reads the base copy.
                m_button.ButtonFont = value;
                base.Font = value;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                m_button.ForeColor = value;
                base.ForeColor = value;
            }
        }

        public override string Text
        {
            // Text lives only in the widget; the base Text is never set.
            get { return m_button.Text; }
            set { m_button.Text = value; }
        }

        public override System.Drawing.Image BackgroundImage
        {
            get { return m_backgroundImage; }
            set 
            {
                // The comparison is by reference, so assigning the same Image object again does
                // not rebuild the pixbuf.
                if (value != m_backgroundImage)
                {
                    m_backgroundImage = value; 
                    m_button.Pixbuf = ImageUtils.ImageToPixbuf(value, ImageFormat.Png);
                }
            }
        }
        private System.Drawing.Image m_backgroundImage;

        [GLib.ConnectBefore]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Called by parent class - does not have to be static")]
        private void ButtonFocusInEvent(object o, Gtk.FocusInEventArgs args)
        {
            this.OnGotFocus(args);
        }

        [GLib.ConnectBefore]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Called by parent class - does not have to be static")]
        private void ButtonFocusOutEvent(object o, Gtk.FocusOutEventArgs args)
        {
            this.OnLostFocus(args);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Not too complex at all - just too many values to check")]
        protected override void OnSubObjectPropChange(Allabex.Core.MonoControls.Shared.PropChangeInfo propChangeInfo)
        {
            // Only the "Image" property change is handled; any other PropId is ignored.
            switch (propChangeInfo.PropId.ToString())
            {
                case "Image":
                    m_button.Pixbuf = ImageUtils.ImageToPixbuf(this.Appearance.Image, ImageFormat.Png);
                    break;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Simply just click button - does not have to be part of an instance")]  
        private void buttonClicked(object sender, System.EventArgs e)
        {
            // Click is raised with this control as sender rather than the GTK button, before
            // OnClick.
            if (Click != null)
                Click(this, new System.EventArgs());
            // The control's own click (OnClick) follows, as for other controls: the GTK button
            // takes the press the control's click otherwise comes from.
            OnClick(EventArgs.Empty);
        }

        public void PerformClick()
        {
            // Activate on the GTK button ends in its Clicked signal, so buttonClicked raises Click
            // and OnClick as a real press would.
            m_button.PerformClick();
        }

        protected override System.Drawing.Size CalculatePreferredSize(System.Drawing.Size proposedSize)
        {
            throw new NotImplementedException();
        }

        protected override int CalculateWidthAvailable(int width)
        {
            throw new NotImplementedException();
        }
    }
}
