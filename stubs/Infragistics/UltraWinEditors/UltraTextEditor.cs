// Stands in for Infragistics.Win.UltraWinEditors.UltraTextEditor (Infragistics WinForms, commercial, not
// available here): a real WinForms TextBox; Value is its text, editor buttons are shown as small buttons docked
// to its right and raise EditorButtonClick.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance m_appearance;
        private readonly EditorButtonsCollection m_buttonsRight;

        public UltraTextEditor()
        {
            m_buttonsRight = new EditorButtonsCollection(this);
        }

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        /// <summary>The text of the editor as a value.</summary>
        public object Value
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        public EditorButtonsCollection ButtonsRight { get { return m_buttonsRight; } }

        public UIElementBorderStyle BorderStyle2 { get; set; }

        public new UIElementBorderStyle BorderStyle { get; set; }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public bool AlwaysInEditMode { get; set; }

        public AlphaBlendMode AlphaBlendMode { get; set; }

        /// <summary>The scroll bars of a multi-line editor.</summary>
        public ScrollBars Scrollbars
        {
            get { return ScrollBars; }
            set { ScrollBars = value; }
        }

        public bool ShowOverflowIndicator { get; set; }

        /// <summary>Raised when the value (the text) changes.</summary>
        public event EventHandler ValueChanged
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        public bool Nullable { get; set; }

        public string NullText { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public bool UseOsThemes { get; set; }

        public event EditorButtonEventHandler EditorButtonClick;

        internal void OnEditorButtonClick(EditorButton button)
        {
            var handler = EditorButtonClick;
            if (handler != null)
                handler(this, new EditorButtonEventArgs(button, this));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
