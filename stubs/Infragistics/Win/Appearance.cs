// Stands in for Infragistics.Win.Appearance (Infragistics WinForms, commercial, not available here): the colours,
// image and alignment of a control or of a part of it. Controls of this stand-in apply it to the real WinForms
// control they derive from (ApplyTo).
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class Appearance : AppearanceBase
    {
        private Color m_backColor = Color.Empty;
        private Color m_foreColor = Color.Empty;

        public Appearance()
        {
        }

        public Appearance(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public Color BackColor { get { return m_backColor; } set { m_backColor = value; } }

        public Color BackColor2 { get; set; }

        public Color BackColorDisabled { get; set; }

        public Color BackColorDisabled2 { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        public GradientAlignment BackGradientAlignment { get; set; }

        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; } }

        public Color ForeColorDisabled { get; set; }

        public Color BorderColor { get; set; }

        public Color BorderColor3DBase { get; set; }

        public AlphaBlendMode BorderAlpha { get; set; }

        /// <summary>An Image, or the index/key of an image in the control's image list.</summary>
        public override object Image { get; set; }

        public object ImageBackground { get; set; }

        public HAlign ImageHAlign { get; set; }

        public VAlign ImageVAlign { get; set; }

        public HAlign TextHAlign { get; set; }

        public VAlign TextVAlign { get; set; }

        public TextTrimming TextTrimming { get; set; }

        /// <summary>The horizontal alignment of the text by name ("Left", "Center", "Right").</summary>
        public string TextHAlignAsString
        {
            get { return TextHAlign.ToString(); }
            set { TextHAlign = (HAlign)System.Enum.Parse(typeof(HAlign), value, true); }
        }

        /// <summary>The vertical alignment of the text by name ("Top", "Middle", "Bottom").</summary>
        public string TextVAlignAsString
        {
            get { return TextVAlign.ToString(); }
            set { TextVAlign = (VAlign)System.Enum.Parse(typeof(VAlign), value, true); }
        }

        public DefaultableBoolean FontBold
        {
            get { return FontData.Bold; }
            set { FontData.Bold = value; }
        }

        private FontData m_fontData;

        public FontData FontData
        {
            get { return m_fontData ?? (m_fontData = new FontData()); }
        }

        public Cursor Cursor { get; set; }

        /// <summary>Whether the appearance changes the back colour.</summary>
        public bool HasBackColor { get { return !m_backColor.IsEmpty; } }

        /// <summary>Whether the appearance changes the fore colour.</summary>
        public bool HasForeColor { get { return !m_foreColor.IsEmpty; } }

        /// <summary>
        /// Applies what is set here to a real control: colours, font weight and, for label-like controls,
        /// the image and text alignment.
        /// </summary>
        public void ApplyTo(Control control)
        {
            if (control == null)
                return;
            if (HasBackColor)
            {
                // Transparent backgrounds are allowed only on controls that support them.
                try { control.BackColor = m_backColor; }
                catch (System.ArgumentException) { }
            }
            if (HasForeColor)
                control.ForeColor = m_foreColor;
            if (m_fontData != null)
                m_fontData.ApplyTo(control);
            var image = Image as Image;
            var label = control as Label;
            if (label != null)
            {
                if (image != null)
                    label.Image = image;
                label.TextAlign = ToContentAlignment(TextHAlign, TextVAlign, label.TextAlign);
            }
            var button = control as ButtonBase;
            if (button != null)
            {
                if (image != null)
                    button.Image = image;
                if (TextHAlign != HAlign.Default || TextVAlign != VAlign.Default)
                    button.TextAlign = ToContentAlignment(TextHAlign, TextVAlign, button.TextAlign);
            }
        }

        internal static ContentAlignment ToContentAlignment(HAlign h, VAlign v, ContentAlignment current)
        {
            if (h == HAlign.Default && v == VAlign.Default)
                return current;
            int column = h == HAlign.Center ? 1 : h == HAlign.Right ? 2 : 0;
            int row = v == VAlign.Middle ? 1 : v == VAlign.Bottom ? 2 : 0;
            if (h == HAlign.Default)
                column = ColumnOf(current);
            if (v == VAlign.Default)
                row = RowOf(current);
            return (ContentAlignment)(1 << (row * 4 + column));
        }

        private static int ColumnOf(ContentAlignment a)
        {
            int bit = 0;
            while ((1 << bit) != (int)a && bit < 11) bit++;
            return bit % 4;
        }

        private static int RowOf(ContentAlignment a)
        {
            int bit = 0;
            while ((1 << bit) != (int)a && bit < 11) bit++;
            return bit / 4;
        }
    }
}
