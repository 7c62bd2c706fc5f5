/*
 * Writes a stroke as a record through the writer returned by method_0. The record is a leading 1,
 * the width, the start-cap and join codes, fixed flag values, the end-cap code and, for miter
 * joins only, a miter limit. The brush then goes through a PathRecord built on method_1. WriteEnd
 * writes the closing 0. The two switch helpers map the System.Drawing cap and join enums to small
 * integer codes.
 */
using System.Drawing.Drawing2D;

internal sealed class PathRecordWriter : RecordWriterBase
{
	public PathRecordWriter(WriterContext context) : base(context)
	{
	}

	public void WriteRecord(StrokeStyle stroke)
	{
		method_0().method_0(1);
		method_0().method_2((short)AngleUtils.smethod_6(stroke.GetWidth()));
		method_0().method_7(GetCapCode(stroke.GetStartCap()), 2, false);
		// The join code is kept because it decides below whether a miter limit follows.
		int num = GetJoinCode(stroke.GetLineJoin());
		method_0().method_7(num, 2, false);
		method_0().method_5(true, false);
		method_0().method_5(false, false);
		method_0().method_5(false, false);
		method_0().method_5(false, false);
		method_0().method_7(0, 5, false);
		method_0().method_5(false, false);
		method_0().method_7(GetCapCode(stroke.GetEndCap()), 2, false);
		// Only code 2 (Miter or MiterClipped) carries a miter limit; Bevel, Round and unlisted
		// joins write nothing here.
		if (num == 2) {
			method_0().method_2((short)AngleUtils.smethod_6(stroke.GetMiterLimit()));
		}
		PathRecord record = new PathRecord(method_1());
		record.method_3(stroke.GetBrush());
	}

	public void WriteEnd()
	{
		method_0().method_0(0);
	}

	/// <summary>
	/// Each anchor cap shares the code of its plain shape, and unlisted caps fall back to 1, the
	/// same as Flat.
	/// </summary>
	private static int GetCapCode(LineCap lineCap)
	{
		return lineCap switch {
			LineCap.Flat => 1,
			LineCap.Triangle => 1,
			LineCap.NoAnchor => 1,
			LineCap.DiamondAnchor => 1,
			LineCap.ArrowAnchor => 1,
			LineCap.Square => 2,
			LineCap.SquareAnchor => 2,
			LineCap.Round => 0,
			LineCap.RoundAnchor => 0,
			_ => 1,
		};
	}

	/// <summary>
	/// Any join not listed maps to 1, as Bevel does.
	/// </summary>
	private static int GetJoinCode(LineJoin lineJoin) {
		return lineJoin switch {
			LineJoin.Bevel => 1,
			LineJoin.Round => 0,
			LineJoin.Miter => 2,
			LineJoin.MiterClipped => 2,
			_ => 1,
		};
	}
}
