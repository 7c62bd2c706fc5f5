// Stands in for Infragistics.Win.Misc.UltraButton (Infragistics WinForms, commercial, not available here): a
// real WinForms Button with the Infragistics appearance settings.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button, ISupportInitialize
    {
        private Appearance m_appearance;

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        /// <summary>
        /// Only stored: this stub never draws the button with it on hover, unlike Infragistics,
        /// where it is used while the mouse is over the button.
        /// </summary>
        public Appearance HotTrackAppearance { get; set; }

        public Appearance PressedAppearance { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public bool ShowFocusRect { get; set; }

        public bool ShowOutline { get; set; }

        public bool UseOsThemes { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
