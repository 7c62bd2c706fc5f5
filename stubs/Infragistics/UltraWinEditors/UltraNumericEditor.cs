// Stands in for Infragistics.Win.UltraWinEditors.UltraNumericEditor (Infragistics WinForms, commercial, not
// available here): a real WinForms NumericUpDown; Value, MinValue and MaxValue are objects as in the original.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraNumericEditor : NumericUpDown
    {
        private Appearance m_appearance;
        private NumericType m_numericType;

        public UltraNumericEditor()
        {
            // Unlike NumericUpDown, the editor has no upper bound of 100 by default.
            Maximum = int.MaxValue;
            Minimum = int.MinValue;
            Value = 0;
        }

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public new object Value
        {
            get
            {
                if (m_numericType == NumericType.Double)
                    return (double)base.Value;
                if (m_numericType == NumericType.Decimal)
                    return base.Value;
                return (int)base.Value;
            }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value))); }
        }

        public object MinValue
        {
            get { return Minimum; }
            set { Minimum = Convert.ToDecimal(value); }
        }

        public object MaxValue
        {
            get { return Maximum; }
            set { Maximum = Convert.ToDecimal(value); }
        }

        public NumericType NumericType
        {
            get { return m_numericType; }
            set
            {
                m_numericType = value;
                DecimalPlaces = value == NumericType.Integer ? 0 : 2;
            }
        }

        public string MaskInput { get; set; }

        public UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }

        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public char PromptChar { get; set; }

        /// <summary>
        /// Only stored here. Value never returns null, and setting it to null gives zero (clamped
        /// into MinValue..MaxValue). In Infragistics, a nullable editor can hold an empty value.
        /// </summary>
        public bool Nullable { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }
    }

    public enum NumericType { Integer, Double, Decimal }
}
