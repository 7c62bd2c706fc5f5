/*
 * Chooses a stroke renderer for a chart path shape: solid when there is no pen or the options
 * force solid, custom-dash when the pen has a usable dash pattern, dashed for other non-solid dash
 * styles, and solid otherwise.
 */
using System.Drawing.Drawing2D;

internal sealed class PenStrokeFactory
{
	internal StrokeRenderer CreateStroke(ChartPathShape shape, StrokeOptions options)
	{
		if (shape.GetPen() == null || options.ForceSolid())
		{
			return new SolidStroke(shape, options);
		}
		if (UsesCustomDash(shape))
		{
			return new CustomDashStroke(shape, options);
		}
		if (shape.GetPen().GetDashStyle() != DashStyle.Solid)
		{
			return new DashedStroke(shape, options);
		}
		return new SolidStroke(shape, options);
	}

	private bool UsesCustomDash(ChartPathShape shape)
	{
		if (shape.GetPen() == null || shape.GetPen().GetAlignment() == PenAlignment.Inset)
		{
			return false;
		}
		// A null or empty pattern, or the exact pair {0, 1}, counts as having no custom dashes.
		if (shape.GetPen().GetDashPattern() == null || shape.GetPen().GetDashPattern().Length == 0 || shape.GetPen().GetDashPattern() == new float[0] || (shape.GetPen().GetDashPattern().Length == 2 && shape.GetPen().GetDashPattern()[0] == 0f && shape.GetPen().GetDashPattern()[1] == 1f))
		{
			return false;
		}
		// Round-capped dots fall through to DashedStroke rather than CustomDashStroke.
		if (shape.GetPen().GetDashStyle() == DashStyle.Dot && shape.GetPen().GetDashCap() == DashCap.Round)
		{
			return false;
		}
		return true;
	}
}
