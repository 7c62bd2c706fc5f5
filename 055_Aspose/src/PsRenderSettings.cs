/*
 * Holds the resource source and JPEG quality used for PostScript rendering. The constructor wraps
 * the font source in a Class4916.
 */
using System;

internal sealed class PsRenderSettings : Class2920
{
	public PsRenderSettings(IFontSource fontSource)
	{
		this.resourceSource = new Class4916(fontSource);
	}

	public Class4916 GetResourceSource()
	{
		return this.resourceSource;
	}

	public void SetResourceSource(Class4916 value)
	{
		this.resourceSource = value;
	}

	public int GetJpegQuality()
	{
		return this.jpegQuality;
	}

	public void SetJpegQuality(int value)
	{
		// Both 0 and 100 are accepted. An invalid value throws and leaves the current quality, 95
		// by default, unchanged.
		if (value < 0 || value > 100)
		{
			throw new ArgumentException("value");
		}
		this.jpegQuality = value;
	}

	private Class4916 resourceSource;

	private int jpegQuality = 95;
}
