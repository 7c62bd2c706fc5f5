/*
 * Date converter for property-grid values. It accepts any source or target type, maps null or
 * empty input to DateTime.MinValue, and returns null instead of throwing when text does not parse.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Allabex.SMU.WinViews.UI.PropertyGridL.TypeConverters
{
    public class SmuDateTimeTypeConverter : DateTimeConverter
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
                return DateTime.MinValue;
            DateTime result;
            // TryParse without a provider uses the current thread culture, so the culture argument
            // passed in has no effect.
            return DateTime.TryParse(value.ToString(), out result) ? (object)result : null;
        }
    }
}
