/*
 * Describes a converter's source and target types and which types it converts from and to.
 */
using System;

internal interface ITypeConverter
{
	bool CanConvertFrom(Type type);

	bool CanConvertTo(Type type);

	Type GetSourceType();

	Type GetTargetType();
}
