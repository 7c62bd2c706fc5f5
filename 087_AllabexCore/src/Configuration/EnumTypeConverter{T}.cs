/*
 * Turns values of enum T into display text and back for a property grid, using each member's
 * Description text or else its name. ConvertTo builds the text through GetText, and ConvertFrom
 * compares the incoming text with GetText of each member; any value neither method handles goes to
 * EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Shows the values of the enum <typeparamref name="T"/> in a property grid by their
    /// [Description] text (the member name where there is none) and reads them back from it.
    /// </summary>
    public class EnumTypeConverter<T> : EnumConverter
    {
        public EnumTypeConverter()
            : base(typeof(T))
        {
        }

        private static string GetText(object value)
        {
            // For a value that names no member, such as a combination of flags, GetName gives
            // null, so the lookup uses value.ToString() and usually finds no field.
            var field = typeof(T).GetField(Enum.GetName(typeof(T), value) ?? value.ToString());
            if (field == null)
                return value.ToString();
            var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : field.Name;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                // Matching is exact and case-sensitive; if two members share a text, the first
                // field found wins.
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var fieldValue = field.GetValue(null);
                    if (GetText(fieldValue) == text)
                        return fieldValue;
                }
            }
            // Text that matches no member, and any non-string value, falls back to EnumConverter's
            // parsing by member name.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only values of exactly type T get their description text; anything else goes to the
            // base converter.
            if (destinationType == typeof(string) && value != null && value.GetType() == typeof(T))
                return GetText(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
