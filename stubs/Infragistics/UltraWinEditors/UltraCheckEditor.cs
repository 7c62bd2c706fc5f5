// Stands in for Infragistics.Win.UltraWinEditors.UltraCheckEditor (Infragistics WinForms, commercial, not
// available here): a real WinForms CheckBox with the Infragistics appearance settings.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        private Appearance m_appearance;

        public new Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        /// <summary>The back colour of the editor itself.</summary>
        public Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public EmbeddableElementDisplayStyle GlyphStyle { get; set; }

        public UIElementButtonStyle Style { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public bool UseOsThemes { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
