/*
 * Turns a pen record from a legacy metafile stream into a StrokeStyle. One of the three loaders
 * fills the fields, and CreatePen later reads them to build the stroke. fillKind starts as Solid.
 * Only the extended loader can move it to Hatch or Texture. UpdateFillKind runs after every load
 * or style change and can only move it to None. Width is forced to at least 1 on load, and
 * ScaleDashPattern divides by that width.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed partial class PenDefinition : IPenSource
{
	private PenStyleFlags styleFlags;
	private float width;
	private ColorValue color;
	private int index;
	private HatchStyleValue hatchStyle;
	private byte[] patternBits;
	/// <summary>
	/// Picks the brush CreatePen builds. None makes CreatePen return null.
	/// </summary>
	private PenDefinition.PenFillKind fillKind;
	/// <summary>
	/// Dash lengths as raw record integers. CreatePen scales them only for a user dash style.
	/// </summary>
	private int[] dashPattern;

	internal PenDefinition()
	{
		this.styleFlags = PenStyleFlags.Solid;
		this.width = 1f;
		this.color = ColorValue.Black;
		this.hatchStyle = HatchStyleValue.Horizontal;
		this.fillKind = PenDefinition.PenFillKind.Solid;
	}

	internal void LoadFromShortRecord(RecordReader reader)
	{
		this.styleFlags = (PenStyleFlags)reader.ReadInt16();
		// Any width below 1, including 0 or a negative, becomes 1. For example, a stored 0 gives a
		// width of 1.
		this.width = (float)Math.Max((int)reader.ReadInt16(), 1);
		// Reads a value that is not kept, so the color is read from the right offset.
		reader.ReadInt16();
		this.color = reader.ReadColor();
		this.UpdateFillKind();
	}

	internal void LoadFromRecord(LegacyRecordReader reader)
	{
		this.index = reader.ReadInt32();
		this.styleFlags = (PenStyleFlags)reader.ReadInt32();
		this.width = (float)Math.Max(reader.ReadInt32(), 1);
		reader.ReadInt32();
		this.color = reader.ReadColor();
		this.UpdateFillKind();
	}

	internal void LoadFromExtendedRecord(LegacyRecordReader reader)
	{
		this.index = reader.ReadInt32();
		reader.ReadInt32();
		int bitmapInfoSize = reader.ReadInt32();
		reader.ReadInt32();
		int bitsSize = reader.ReadInt32();
		this.styleFlags = (PenStyleFlags)reader.ReadUInt32();
		this.width = (float)Math.Max(reader.ReadInt32(), 1);
		// The brush style decides whether the next field is a color or a value to skip, and what
		// fill kind the pen gets.
		PenFlags brushStyle = (PenFlags)reader.ReadUInt32();
		if (brushStyle != PenFlags.Solid && brushStyle != PenFlags.Hatched)
		{
			reader.ReadInt32();
		}
		else
		{
			this.color = reader.ReadColor();
		}
		this.hatchStyle = (HatchStyleValue)reader.ReadInt32();
		// This is a bit test, so any brush style that contains the Hatched bits gives a hatch
		// fill.
		if ((brushStyle & PenFlags.Hatched) == PenFlags.Hatched)
		{
			this.fillKind = PenDefinition.PenFillKind.Hatch;
		}
		this.dashPattern = reader.ReadInt32Array();
		// This is checked after the dash array is read, because the packed bitmap follows it in
		// the record. The sizes read at the start say how much to read.
		if (brushStyle == PenFlags.DibPatternPt)
		{
			this.fillKind = PenDefinition.PenFillKind.Texture;
			reader.ReadInt32();
			this.patternBits = BitmapReader.ReadPackedBitmap(reader, bitmapInfoSize, bitsSize);
		}
		// This runs last, so a Null dash style overrides Hatch or Texture and makes the pen draw
		// nothing.
		this.UpdateFillKind();
	}

	internal StrokeStyle CreatePen(ColorValue backgroundColor)
	{
		StrokeStyle result;
		switch (this.fillKind)
		{
		// Returns before dash, cap and join are applied, so callers must handle null.
		case PenDefinition.PenFillKind.None:
			result = null;
			return result;
		case PenDefinition.PenFillKind.Hatch:
		{
			// The pen color is the hatch foreground, and the caller's background color fills the
			// gaps.
			BrushBase brush = new HatchFill((HatchStyle)this.hatchStyle, this.color, backgroundColor);
			result = new StrokeStyle(brush, this.width);
			break;
		}
		case PenDefinition.PenFillKind.Texture:
		{
			BrushBase brush = new TextureFill(this.patternBits, WrapMode.Tile);
			result = new StrokeStyle(brush, this.width);
			break;
		}
		default:
			result = new StrokeStyle(this.color, this.width);
			break;
		}
		PenDefinition.ApplyDashStyle(result, this.styleFlags & PenStyleFlags.StyleMask, this.dashPattern);
		// ApplyLineCap and ApplyLineJoin throw unless the masked bits match one of their three
		// known values.
		PenDefinition.ApplyLineCap(result, this.styleFlags & PenStyleFlags.EndCapMask);
		PenDefinition.ApplyLineJoin(result, this.styleFlags & PenStyleFlags.JoinMask);
		return result;
	}

	private void UpdateFillKind()
	{
		// This only ever sets None. It never restores Solid once the style stops being Null.
		if ((this.styleFlags & PenStyleFlags.StyleMask) == PenStyleFlags.Null)
		{
			this.fillKind = PenDefinition.PenFillKind.None;
		}
	}

	private static void ApplyDashStyle(StrokeStyle stroke, PenStyleFlags dashStyle, int[] dashPattern)
	{
		// A value that matches no case leaves the stroke's dash style as it was.
		switch (dashStyle)
		{
		case PenStyleFlags.Solid:
			stroke.SetDashStyle(DashStyle.Solid);
			break;
		case PenStyleFlags.Dash:
			stroke.SetDashStyle(DashStyle.Dash);
			break;
		case PenStyleFlags.Dot:
			stroke.SetDashStyle(DashStyle.Dot);
			break;
		case PenStyleFlags.DashDot:
			stroke.SetDashStyle(DashStyle.DashDot);
			break;
		case PenStyleFlags.DashDotDot:
			stroke.SetDashStyle(DashStyle.DashDotDot);
			break;
		case PenStyleFlags.UserStyle:
			stroke.SetDashStyle(DashStyle.Custom);
			// The pattern is divided by the pen width, because the dash is given in units of that
			// width.
			stroke.SetDashPattern(PenDefinition.ScaleDashPattern(dashPattern, stroke.GetWidth()));
			break;
		}
	}

	private static float[] ScaleDashPattern(int[] dashPattern, float penWidth)
	{
		if (dashPattern == null || dashPattern.Length == 0)
		{
			// A null or empty pattern gives an empty array, not null.
			return new float[0];
		}
		float[] array = new float[dashPattern.Length];
		for (int i = 0; i < dashPattern.Length; i++)
		{
			// For example, entries [6, 2] at width 2 become [3, 1].
			array[i] = (float)dashPattern[i] / penWidth;
		}
		return array;
	}

	private static void ApplyLineCap(StrokeStyle stroke, PenStyleFlags endCap)
	{
		LineCap lineCap;
		switch (endCap)
		{
		case PenStyleFlags.EndCapRound:
			lineCap = LineCap.Round;
			break;
		case PenStyleFlags.EndCapSquare:
			lineCap = LineCap.Square;
			break;
		case PenStyleFlags.EndCapFlat:
			lineCap = LineCap.Flat;
			break;
		default:
			throw new InvalidOperationException("Unknown pen end cap style.");
		}
		// The same cap is used at both ends of the line.
		stroke.SetStartCap(lineCap);
		stroke.SetEndCap(lineCap);
	}

	private static void ApplyLineJoin(StrokeStyle stroke, PenStyleFlags join)
	{
		switch (join)
		{
		case PenStyleFlags.JoinRound:
			stroke.SetLineJoin(LineJoin.Round);
			break;
		case PenStyleFlags.JoinBevel:
			stroke.SetLineJoin(LineJoin.Bevel);
			break;
		case PenStyleFlags.JoinMiter:
			stroke.SetLineJoin(LineJoin.Miter);
			break;
		default:
			throw new InvalidOperationException("Unknown pen join style.");
		}
	}

	/// <summary>
	/// Tells IPenSource users that this object is a pen.
	/// </summary>
	PenSourceKind IPenSource.GetKind()
	{
		return PenSourceKind.Pen;
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		this.index = value;
	}

	/// <summary>
	/// The fill kind is re-checked here, so setting a Null dash style turns the pen off.
	/// </summary>
	internal void SetStyleFlags(PenStyleFlags flags)
	{
		this.styleFlags = flags;
		this.UpdateFillKind();
	}

	internal void SetPenColor(ColorValue penColor)
	{
		this.color = penColor;
	}
}
