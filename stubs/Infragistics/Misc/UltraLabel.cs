// Stands in for Infragistics.Win.Misc.UltraLabel (Infragistics WinForms, commercial, not available here): a real
// WinForms Label with the Infragistics appearance settings.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label, ISupportInitialize
    {
        private Appearance m_appearance;

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public Appearance HotTrackAppearance { get; set; }

        public UIElementBorderStyle BorderStyleInner { get; set; }

        public UIElementBorderStyle BorderStyleOuter { get; set; }

        public bool WrapText { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
