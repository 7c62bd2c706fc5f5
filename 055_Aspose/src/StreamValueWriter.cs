/*
 * Turns typed values (doubles, floats, a color, points, rectangles and six-number values) into
 * text and passes each, with its name, to the inherited imethod_16, so every write method depends
 * on the base writer's stream and encoding setup. Floats and the float components of the composite
 * values all go through NumberParser.smethod_58, so they share one number format.
 */
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class StreamValueWriter : StreamWriterBase
{
    public StreamValueWriter(Stream stream, Encoding encoding, bool leaveOpen) : base(stream, encoding, leaveOpen)
    {
    }

    public StreamValueWriter(Stream stream, bool leaveOpen) : base(stream, leaveOpen)
    {
    }

    [AbstractMarkerAttribute(true)]
    public void WriteDouble(string name, double value)
    {
        // Doubles use smethod_56 rather than the float formatter smethod_58 used by the other
        // methods.
        this.imethod_16(name, NumberParser.smethod_56(value));
    }

    [AbstractMarkerAttribute(true)]
    public void WriteFloat(string name, float value)
    {
        this.imethod_16(name, NumberParser.smethod_58(value));
    }

    [AbstractMarkerAttribute(true)]
    public void WriteReference(string name, ColorValue color)
    {
        // The color is reduced through method_8 and smethod_47, then prefixed with '#' by the
        // format string.
        object[] args = new object[] { NumberParser.smethod_47(color.method_8()) };
        this.imethod_16(name, string.Format("#{0}", args));
    }

    [AbstractMarkerAttribute(true)]
    public void WritePoint(string name, float x, float y)
    {
        object[] args = new object[] { NumberParser.smethod_58(x), NumberParser.smethod_58(y) };
        // Coordinates are joined by a single comma with no spaces, x first.
        this.imethod_16(name, string.Format("{0},{1}", args));
    }

    [AbstractMarkerAttribute(true)]
    public void WriteRectangle(string name, RectangleF rectangle)
    {
        // Components are written in X, Y, Width, Height order.
        object[] args = new object[] { NumberParser.smethod_58(rectangle.X), NumberParser.smethod_58(rectangle.Y), NumberParser.smethod_58(rectangle.Width), NumberParser.smethod_58(rectangle.Height) };
        this.imethod_16(name, string.Format("{0},{1},{2},{3}", args));
    }

    [AbstractMarkerAttribute(true)]
    public void WriteMatrix(string name, ClipRegion matrix)
    {
        // Six values from method_28 through method_33 are written in that fixed order, so a reader
        // must parse them by position.
        object[] args = new object[] { NumberParser.smethod_58(matrix.method_28()), NumberParser.smethod_58(matrix.method_29()), NumberParser.smethod_58(matrix.method_30()), NumberParser.smethod_58(matrix.method_31()), NumberParser.smethod_58(matrix.method_32()), NumberParser.smethod_58(matrix.method_33()) };
        this.imethod_16(name, string.Format("{0},{1},{2},{3},{4},{5}", args));
    }
}
