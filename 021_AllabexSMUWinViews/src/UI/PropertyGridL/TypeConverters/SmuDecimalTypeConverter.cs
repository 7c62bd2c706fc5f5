/*
 * Decimal converter for property-grid values whose displayed scale comes from the "scale" column
 * of the property's row, defaulting to 6. ConvertTo formats through the base converter and then
 * normalises the fractional part. ConvertFrom strips spaces, maps either separator to the
 * culture's one, and rejects integer parts too long for the scale. Both directions require the
 * context's descriptor to be a PropertySpecDescriptor over a SmuObjDiscr.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Allabex.Core.Utils;
using Allabex.Core.Utils.PropertyBag;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.WinViews.UI.PropertyGridL.TypeConverters
{
    public class SmuDecimalTypeConverter : DecimalConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var str = base.ConvertTo(context, culture, value, destinationType);
            var scale = GetScale(context);
            // A non-string result from the base converter becomes null through the "as" cast, and
            // NormalizeNumericStr returns that null.
            return NormalizeNumericStr(str as string, scale);
        }

        private static byte GetScale(ITypeDescriptorContext context)
        {
            // Both casts throw if the grid item is not a property-bag entry backed by SmuObjDiscr.
            var pd = (PropertySpecDescriptor)context.PropertyDescriptor;
            var prop = (SmuObjDiscr)pd.Item.Property;
            return !prop.Row["scale"].IsNullOrDBNullOrEmpty() ? prop.Row["scale"].To<byte>() : (byte)6;
        }
        /// <summary>
        /// Trailing zeros are dropped and the fraction is cut to the scale, but it is not padded.
        /// With "," as separator and scale 2, "12.500" becomes "12,5", "12" becomes "12,00" and
        /// "12.000" becomes "12,00".
        /// </summary>
        private static string NormalizeNumericStr(string num, byte scale)
        {
            if (string.IsNullOrEmpty(num))
                return num;

            num = ReplaceSeparator(num);
            decimal dec;
            if (!decimal.TryParse(num, out dec))
                return num;

            var arr = num.Split('.', ',');
            // Text with more than one separator is returned as it is, though it still parsed.
            if (arr.Length > 2)
                return num;
            string frac;
            if (arr.Length == 1)
                frac = new string('0', scale);
            else
            {
                frac = arr[1].TrimEnd('0');
                if (string.IsNullOrEmpty(frac))
                    frac = new string('0', scale);
                else if (frac.Length>scale)
                    frac = frac.SubString(0, scale);
            }
            return arr[0] + Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator + frac;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
                return decimal.MinValue;
            // Spaces are removed before parsing, so "1 234,5" is read as 1234,5.
            var strVal = ReplaceSeparator(value.ToString().Replace(" ", ""));
            var scale = GetScale(context);
            var str = strVal.Split('.', ',');
            if (str.Length == 1 || str.Length == 2)
            {
                // The integer part, without its minus sign, may have at most 20 - scale digits.
                // With scale 6, a 14-digit integer part is accepted and 15 digits give null.
                if (!string.IsNullOrEmpty(str[0]) && str[0].TrimStart('-').Length > 20 - scale)
                    return null;
            }
            decimal result;
            return decimal.TryParse(strVal, out result) ? (object)result : null;
        }

        /// <summary>
        /// Both "." and "," become the culture's decimal separator. Cultures using any other
        /// separator get the text unchanged.
        /// </summary>
        private static string ReplaceSeparator(string str)
        {
            switch (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)
            {
                case ".":
                    return str.Replace(',', '.');
                case ",":
                    return str.Replace('.', ',');
                default:
                    return str;
            }
        }
    }
}
