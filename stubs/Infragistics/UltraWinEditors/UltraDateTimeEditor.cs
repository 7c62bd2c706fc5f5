// Stands in for Infragistics.Win.UltraWinEditors.UltraDateTimeEditor (Infragistics WinForms, commercial, not
// available here): a real WinForms DateTimePicker; Value is an object (a DateTime, or null when the editor is
// empty) and DateTime the date shown.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
    {
        private Appearance m_appearance;
        private string m_maskInput;

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public new object Value
        {
            get { return base.Value; }
            set
            {
                // Null and DBNull are ignored and the last date stays, unlike Infragistics, where
                // with Nullable on they empty the editor and Value then reads null.
                if (value == null || value == DBNull.Value)
                    return;
                base.Value = Convert.ToDateTime(value);
            }
        }

        public DateTime DateTime
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        /// <summary>The input mask: "{time}" or a mask of hours and minutes shows time only, "{date}" dates.</summary>
        public string MaskInput
        {
            get { return m_maskInput; }
            set
            {
                m_maskInput = value;
                if (string.IsNullOrEmpty(value))
                    return;
                var timeOnly = value == "{time}" || (value.IndexOf("hh", StringComparison.OrdinalIgnoreCase) >= 0 && value.IndexOf("dd", StringComparison.OrdinalIgnoreCase) < 0);
                if (timeOnly)
                {
                    Format = DateTimePickerFormat.Time;
                    ShowUpDown = true;
                }
            }
        }

        public string FormatString
        {
            get { return CustomFormat; }
            set
            {
                CustomFormat = value;
                Format = string.IsNullOrEmpty(value) ? DateTimePickerFormat.Short : DateTimePickerFormat.Custom;
            }
        }

        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }

        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }

        public bool Nullable { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public event EventHandler ValueChanged
        {
            add { base.ValueChanged += value; }
            remove { base.ValueChanged -= value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
