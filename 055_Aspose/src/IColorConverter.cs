/*
 * Converts colours either as a single ColorValue or as a raw byte buffer.
 */
using System;

internal interface IColorConverter
{
	ColorValue Convert(ColorValue color);

	[AbstractMarker(true)]
	byte[] ConvertBytes(byte[] data);
}
