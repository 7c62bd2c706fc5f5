/*
 * Maps between a MonoCursor and the name of the MonoCursors property that returns it, by
 * reflecting over the public static properties of MonoCursors; unknown names throw, and unmatched
 * cursors fall back to their own text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Converts a MonoCursor to and from the name of one of the MonoCursors.
	/// </summary>
	public class MonoCursorConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string name = value as string;
			if (name == null)
				return base.ConvertFrom(context, culture, value);

			// Trimmed and matched without case, so " hand " finds Hand.
			PropertyInfo property = typeof(MonoCursors).GetProperty(name.Trim(), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
			if (property == null)
				throw new ArgumentException(name);

			return property.GetValue(null, null);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return string.Empty;

				foreach (PropertyInfo property in typeof(MonoCursors).GetProperties(BindingFlags.Public | BindingFlags.Static))
				{
					// Compared by reference, which matches because MonoCursors caches its cursors;
					// where two properties share one cursor, the first property reflection lists
					// wins.
					if (property.GetValue(null, null) == value)
						return property.Name;
				}

				// For a MonoCursor this is its cursor type name, or "Default".
				return value.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
