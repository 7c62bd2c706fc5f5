using System;
using System.ComponentModel;
using System.Globalization;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Shows a boolean setting in a property grid as "Да" / "Нет" and reads it back from that
    /// text (or from "True" / "False").
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        private const string YES = "Да";
        private const string NO = "Нет";

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == YES)
                return true;
            if (text == NO)
                return false;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
                return (bool)value ? YES : NO;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new object[] { true, false });
        }
    }
}
