// Stands in for Infragistics.Win.Misc.UltraGroupBox (Infragistics WinForms, commercial, not available here): a
// real WinForms GroupBox with the Infragistics appearance settings.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        private Appearance m_appearance;

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public Appearance HeaderAppearance { get; set; }

        public Appearance ContentAreaAppearance { get; set; }

        /// <summary>
        /// Only stored: this stub draws the plain WinForms group box whatever ViewStyle,
        /// BorderStyle or HeaderPosition say, unlike Infragistics, which paints by them.
        /// </summary>
        public GroupBoxViewStyle ViewStyle { get; set; }

        public GroupBoxBorderStyle BorderStyle { get; set; }

        public GroupBoxHeaderPosition HeaderPosition { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum GroupBoxViewStyle { Default, Standard, XP, Office2000, Office2003, Office2007, VisualStudio2005 }

    public enum GroupBoxBorderStyle { Default, None, Rectangular3D, RectangularSolid, RectangularInset, Rounded, HeaderSolid, HeaderDouble }

    public enum GroupBoxHeaderPosition { Default, TopInsideBorder, TopOnBorder, TopOutsideBorder, LeftInsideBorder, BottomOnBorder }
}
