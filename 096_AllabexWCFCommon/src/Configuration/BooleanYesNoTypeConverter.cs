/*
 * Shows a boolean setting as "Да" or "Нет" and reads either word back, ignoring case. Any other
 * value or conversion is passed to BooleanConverter. The standard values, true and false, give the
 * grid a two-item list, and each item is displayed through ConvertTo.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// Shows a boolean setting as "Да"/"Нет" in the property grid.
    /// </summary>
    public class BooleanYesNoTypeConverter : BooleanConverter
    {
        private const string Yes = "Да";
        private const string No = "Нет";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a bool converted to string is replaced; other pairs go to the base converter.
            if (value is bool && destinationType == typeof(string))
                return (bool)value ? Yes : No;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                if (text.Equals(Yes, StringComparison.CurrentCultureIgnoreCase))
                    return true;
                if (text.Equals(No, StringComparison.CurrentCultureIgnoreCase))
                    return false;
            }
            // Any other text, such as "True", is left to BooleanConverter to parse.
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { true, false });
        }
    }
}
