/*
 * Integer converter for property-grid values. It accepts any source or target type, turns null or
 * empty input into int.MinValue, and returns null for text that int.TryParse rejects in the
 * current culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Allabex.SMU.WinViews.UI.PropertyGridL.TypeConverters
{
    public class SmuIntTypeConverter : Int32Converter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
                return int.MinValue;
            int result;
            return int.TryParse(value.ToString(), out result) ? (object)result : null;
        }
    }
}
