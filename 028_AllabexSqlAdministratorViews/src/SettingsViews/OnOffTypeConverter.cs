/*
 * Shows a Boolean property as the words "Включено" and "Выключено" in a property grid, and maps
 * those two exact strings back to true and false; any other input falls through to
 * BooleanConverter.ConvertFrom, so "True" or "False" still parse.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    public class OnOffTypeConverter : BooleanConverter
    {
        public override Object ConvertTo(ITypeDescriptorContext context, 
            CultureInfo culture, Object value, Type destType)
        {
            if ((Boolean)value == false)
                return "Выключено";
            
            return "Включено";
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, 
            CultureInfo culture, Object value)
        {
            if (Object.Equals(value, "Включено"))
                return true;
            if (Object.Equals(value, "Выключено"))
                return false;
            
            return base.ConvertFrom(context, culture, value);
        }
    }
}
