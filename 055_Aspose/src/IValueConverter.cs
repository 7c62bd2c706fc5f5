/*
 * Converts values forward and back and reports whether a type is supported.
 */
using System;

internal interface IValueConverter
{
	object Convert(object value);

	object ConvertBack(object value);

	bool CanConvert(Type type);
}
