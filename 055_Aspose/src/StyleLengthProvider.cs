/*
 * Reads a named style value and converts it with UnitConverter; when the AngleUtils check holds,
 * double.MinValue is returned instead.
 */
using Aspose.Words;

internal sealed class StyleLengthProvider : IValueParser
{
	private readonly StyleValueStore values;

	internal StyleLengthProvider(StyleValueStore values)
	{
		this.values = values;
	}

	public double ParseDouble(string name)
	{
		double value = values.method_0(name);
		if (!AngleUtils.smethod_11(value))
		{
			return UnitConverter.smethod_0(value);
		}
		return double.MinValue;
	}
}
