/*
 * Converts between integer and double values and the short text forms written for shape and style
 * attributes, with suffixes such as "pt", "in", "mm", "%", "f" and "fd". It also builds shape
 * names, color-stop and key/value lists, and a hash of a name. A second group of methods wraps
 * binary data behind a fixed text-and-header prefix, then compresses it behind a 10-byte header.
 * The matching reader removes that header and then a fixed 512-byte prefix. The methods keep no
 * shared state apart from the read-only header bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Aspose.Words;
using Aspose.Words.Drawing;

internal static class ConversionHelpers
{
    /// <summary>
    /// Subtracts the constant when negative is false and adds it when true, e.g. ApplyOffset(5,
    /// true) returns 5 + 251658240.
    /// </summary>
    internal static int ApplyOffset(int value, bool negative)
    {
        return value - (negative ? -251658240 : 251658240);
    }

    /// <summary>
    /// Splits only on ',' and rounds each parsed part with Math.Round's default to-even rule, so
    /// "1.5,2.5" gives {2, 2}; an empty string yields one part, and null input throws.
    /// </summary>
    internal static int[] ParseCommaSeparatedInts(string value)
    {
        var text = value;
        var separators = new char[1];
        separators[0] = ',';
        var parts = text.Split(separators);
        var result = new int[parts.Length];
        for (var i = 0; i < parts.Length; i++)
        {
            var part = parts[i];
            result[i] = (int) Math.Round(NumberParser.smethod_10(part));
        }
        return result;
    }

    /// <summary>
    /// Scales by 1024 before adding or subtracting the offset, e.g. EncodeScaledOffset(3, false) is
    /// 3072 + 251658240.
    /// </summary>
    internal static int EncodeScaledOffset(int value, bool negative)
    {
        return value*1024 + (negative ? -251658240 : 251658240);
    }

    internal static string FormatPoints(int value)
    {
        return FormatPointsValue(UnitConverter.smethod_49(value));
    }

    internal static string FormatMillimeters(int value)
    {
        return FormatMillimetersValue(UnitConverter.smethod_60(value));
    }

    /// <summary>
    /// Strips the space after each semicolon, so "a: 1; b: 2" becomes "a: 1;b: 2".
    /// </summary>
    internal static string GetCleanedStyleText(StyleDefinition style)
    {
        return style.method_22().Replace("; ", ";");
    }

    /// <summary>
    /// The result is "_x0000_" followed by "i" for inline shapes or "s" otherwise, then the
    /// formatted number from method_88.
    /// </summary>
    internal static string BuildShapePlaceholderName(ShapeBase shape)
    {
        return string.Format("_x0000_{0}{1}", (shape.IsInline ? "i" : "s"),
                             NumberParser.smethod_37(shape.method_88()));
    }

    /// <summary>
    /// Falls back to the generated placeholder whenever smethod_3 rejects the shape's own name.
    /// </summary>
    internal static string GetShapeNameOrDefault(ShapeBase shape)
    {
        if (!CharacterClassifier.smethod_3(shape.Name))
        {
            return BuildShapePlaceholderName(shape);
        }
        return shape.Name;
    }

    /// <summary>
    /// Null passes through as null; any non-null value must be a boxed int or the cast throws.
    /// </summary>
    internal static string FormatNullableInt(object value)
    {
        if (value == null)
        {
            return null;
        }

        var number = (int) value;
        return FormatInt(number);
    }

    internal static string FormatInt(int value)
    {
        return FormatIntWithUnit(value, true);
    }

    /// <summary>
    /// Multiples of 16384 are written as the value divided by 65536, so 32768 goes to smethod_55 as
    /// 0.5. Other non-zero values stay raw and get "f" only when appendUnit is set, e.g. 100 gives
    /// "100f".
    /// </summary>
    internal static string FormatIntWithUnit(int value, bool appendUnit)
    {
        if (value == 0)
        {
            return "0";
        }
        if (value%16384 == 0)
        {
            return NumberParser.smethod_55(value/65536.0);
        }
        if (appendUnit)
        {
            return value + "f";
        }
        return value.ToString();
    }

    /// <summary>
    /// Returns null when the value equals the default, so only changed flags are written; a null
    /// value makes the unboxing cast throw.
    /// </summary>
    internal static string FormatBoolIfChanged(object value, bool defaultValue)
    {
        bool flag;
        if ((flag = (bool) value) != defaultValue)
        {
            return FormatBool(flag);
        }
        return null;
    }

    internal static string FormatNullableBool(object value)
    {
        if (value == null)
        {
            return null;
        }

        return FormatBool((bool) value);
    }

    internal static string FormatBool(bool value)
    {
        if (!value)
        {
            return "f";
        }
        return "t";
    }

    /// <summary>
    /// Writes the converted number when it is whole; otherwise it keeps the unconverted input and
    /// marks it with "fd".
    /// </summary>
    internal static string FormatFixedDecimal(int value)
    {
        double converted = UnitConverter.smethod_79(value);
        if (converted == Math.Round(converted))
        {
            return NumberParser.smethod_7((int)converted);
        }

        return NumberParser.smethod_7(value) + "fd";
    }

    /// <summary>
    /// Positions come from each stop's Index, not the loop counter: index 0 writes 0 and index
    /// Length-1 writes 1. Other indexes use FormatInt, so stops indexed 0, 1, 2 give "0 A;1f B;1
    /// C".
    /// </summary>
    internal static string FormatWeightedColorList(ShapeReference[] stops)
    {
        var builder = new StringBuilder();
        for (var i = 0; i < stops.Length; i++)
        {
            var index = stops[i].Index;
            var color = stops[i].Descriptor;
            if (index == 0)
            {
                builder.Append(string.Format("{0} {1};", 0, StyleWriter.smethod_1(color)));
            }
            else if (index == stops.Length - 1)
            {
                builder.Append(string.Format("{0} {1};", 1, StyleWriter.smethod_1(color)));
            }
            else
            {
                builder.Append(string.Format("{0} {1};", FormatInt(index), StyleWriter.smethod_1(color)));
            }
        }
        // Drops the trailing ';'; an empty array returns an empty string.
        if (builder.Length > 0)
        {
            return builder.ToString(0, builder.Length - 1);
        }
        return string.Empty;
    }

    internal static string FormatPoint(Point point)
    {
        return string.Format("{0},{1}", NumberParser.smethod_7(point.X), NumberParser.smethod_7(point.Y));
    }

    internal static string FormatDoublePair(double first, double second, bool asPoints)
    {
        return string.Format("{0},{1}", FormatDouble(first, asPoints), FormatDouble(second, asPoints));
    }

    internal static string FormatNullableDouble(object value, bool asPoints)
    {
        if (value == null)
        {
            return null;
        }

        var number = (double) value;
        return FormatDouble(number, asPoints);
    }

    /// <summary>
    /// Point values use the unit-suffixed form; others are converted by AngleUtils.smethod_6 to an
    /// int before formatting.
    /// </summary>
    internal static string FormatDouble(double value, bool asPoints)
    {
        if (asPoints)
        {
            return FormatPointsValue(value);
        }

        return NumberParser.smethod_7(AngleUtils.smethod_6(value));
    }

    /// <summary>
    /// Whole multiples of 72 points are written in inches, so 144 gives "2in" via smethod_55, while
    /// 10 gives "10pt"; zero is a bare "0".
    /// </summary>
    internal static string FormatPointsValue(double value)
    {
        if (value == 0.0)
        {
            return "0";
        }
        if (value%72.0 == 0.0)
        {
            return NumberParser.smethod_55(value/72.0) + "in";
        }

        return NumberParser.smethod_55(value) + "pt";
    }

    internal static string FormatMillimetersValue(double value)
    {
        if (value == 0.0)
        {
            return "0";
        }

        return NumberParser.smethod_56(value) + "mm";
    }

    internal static string FormatPercent(int value)
    {
        if (value == 0)
        {
            return "0";
        }
        return NumberParser.smethod_7(value) + "%";
    }

    /// <summary>
    /// A null or invisible border gives an empty string rather than a color.
    /// </summary>
    internal static string FormatBorder(Border border)
    {
        if (border != null && border.IsVisible)
        {
            var color = border.method_8();
            return StyleWriter.smethod_1(color);
        }
        return string.Empty;
    }

    /// <summary>
    /// Divides by 2^24; ParseColorComponent multiplies by the same factor, so the two convert in
    /// opposite directions.
    /// </summary>
    internal static string FormatColorComponent(int value)
    {
        double scaled = value/16777216.0;
        return NumberParser.smethod_51(scaled);
    }

    internal static int ParseColorComponent(string value)
    {
        return AngleUtils.smethod_6(NumberParser.smethod_10(value)*16777216.0);
    }

    /// <summary>
    /// Leading and trailing '#' characters are removed before the name is encoded as UTF-16
    /// little-endian bytes and hashed.
    /// </summary>
    internal static int ComputeNameHash(string name)
    {
        var encoding = Encoding.Unicode;
        var text = name;
        var trimChars = new char[1];
        trimChars[0] = '#';
        var bytes = encoding.GetBytes(text.Trim(trimChars));
        var calculator = new HashCalculator();
        return calculator.method_2(bytes);
    }

    /// <summary>
    /// Writes the ASCII marker, the payload length, six header fields read from the data, a zero
    /// uint, a ushort and 467 zero bytes, then the data itself. The whole buffer is compressed.
    /// </summary>
    internal static byte[] WrapInOfficeContainer(byte[] data)
    {
        var memoryStream = new MemoryStream();
        var binaryWriter = new BinaryWriter(memoryStream);
        const string s = "MSOFFICE9.0";
        for (int i = 0; i < s.Length; i++)
        {
            binaryWriter.Write((byte) s[i]);
        }
        binaryWriter.Write((uint) data.Length);
        var header = BitmapReader.smethod_68(data);
        binaryWriter.Write(header.method_0());
        binaryWriter.Write(header.method_1());
        binaryWriter.Write(header.method_2());
        binaryWriter.Write(header.method_3());
        binaryWriter.Write(header.method_11());
        binaryWriter.Write(header.method_12());
        binaryWriter.Write(0u);
        binaryWriter.Write((ushort) 65024);
        for (int j = 0; j < 467; j++)
        {
            binaryWriter.Write((byte) 0);
        }

        binaryWriter.Write(data);
        return CompressWithGzipHeader(memoryStream.ToArray());
    }

    /// <summary>
    /// Decompression happens first, then a fixed 512-byte prefix is dropped; fewer than 512
    /// decompressed bytes make the array length negative and throw.
    /// </summary>
    internal static byte[] ExtractOfficePayload(byte[] data)
    {
        var array = DecompressGzipPayload(data);
        var array2 = new byte[array.Length - 512];
        Array.Copy(array, 512, array2, 0, array2.Length);
        return array2;
    }

    /// <summary>
    /// The compressed bytes are copied in after room for the header, and the header bytes then fill
    /// the front.
    /// </summary>
    internal static byte[] CompressWithGzipHeader(byte[] data)
    {
        data = GzipCodec.smethod_2(data, CompressionMode3.flag_0);
        var array = new byte[data.Length + GzipHeader.Length];
        data.CopyTo(array, GzipHeader.Length);
        for (int i = 0; i < GzipHeader.Length; i++)
        {
            array[i] = GzipHeader[i];
        }
        return array;
    }

    /// <summary>
    /// Data without the header is returned unchanged as the same array; otherwise the first 10
    /// bytes are skipped and the rest is decompressed.
    /// </summary>
    internal static byte[] DecompressGzipPayload(byte[] data)
    {
        if (HasGzipHeader(data))
        {
            var stream = new MemoryStream(data, 10, data.Length - 10);

            var array = GzipCodec.smethod_1(stream, 0, CompressionMode3.flag_0);
            return array;
        }

        return data;
    }

    /// <summary>
    /// Each point becomes key, pair separator, value, item separator; the final item separator is
    /// removed afterwards.
    /// </summary>
    internal static string FormatKeyValuePairList(FormulaPoint[] points, char pairSeparator, char itemSeparator)
    {
        var stringBuilder = new StringBuilder();
        for (int i = 0; i < points.Length; i++)
        {
            var point = points[i];
            stringBuilder.Append(FormatQuotableToken(point.method_0()));
            stringBuilder.Append(pairSeparator);

            stringBuilder.Append(FormatQuotableToken(point.method_1()));
            stringBuilder.Append(itemSeparator);
        }

        if (stringBuilder.Length > 0)
        {
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Tokens whose method_0 is true get an "@" prefix before the number.
    /// </summary>
    internal static string FormatQuotableToken(FlagHolder token)
    {
        if (token.method_0())
        {
            return "@" + NumberParser.smethod_7(token.method_1());
        }
        return NumberParser.smethod_7(token.method_1());
    }

    /// <summary>
    /// Only the first four header bytes are compared, and input shorter than four bytes throws.
    /// </summary>
    private static bool HasGzipHeader(byte[] data)
    {
        for (var i = 0; i < 4; i++)
        {
            if (data[i] != GzipHeader[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Prepended in full by CompressWithGzipHeader and skipped as 10 bytes by
    /// DecompressGzipPayload.
    /// </summary>
    private static readonly byte[] GzipHeader = new byte[10]
                                                {
                                                    31, 139, 8, 0, 0,
                                                    0, 0, 0, 2, 11
                                                };
}
