// Stands in for Infragistics.Win.FontData (Infragistics WinForms, commercial, not available here): the font
// changes an Appearance makes.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }

        /// <summary>Bold as text ("True", "False", "Default"), as the designer writes it.</summary>
        public string BoldAsString
        {
            get { return Bold.ToString(); }
            set { Bold = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        public DefaultableBoolean Italic { get; set; }

        public DefaultableBoolean Underline { get; set; }

        public string Name { get; set; }

        public float SizeInPoints { get; set; }

        internal void ApplyTo(Control control)
        {
            var style = control.Font.Style;
            if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            if (Bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
            // Italic or Underline set to False keeps the control's existing style here, unlike
            // Bold; Infragistics turns either off on False.
            if (Italic == DefaultableBoolean.True) style |= FontStyle.Italic;
            if (Underline == DefaultableBoolean.True) style |= FontStyle.Underline;
            var name = string.IsNullOrEmpty(Name) ? control.Font.FontFamily.Name : Name;
            var size = SizeInPoints > 0 ? SizeInPoints : control.Font.SizeInPoints;
            if (style != control.Font.Style || name != control.Font.FontFamily.Name || size != control.Font.SizeInPoints)
                control.Font = new Font(name, size, style);
        }
    }
}
