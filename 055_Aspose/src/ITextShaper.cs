/*
 * Text shaper for a list of runs or a single glyph run under a context, with a try-append of one
 * character into a StringBuilder.
 */
using System.Collections;
using System.Text;

internal interface ITextShaper
{
	[AbstractMarker(true)]
	ArrayList ShapeRuns(ArrayList runs, ShapingContext context);

	GlyphRun ShapeRun(GlyphRun run, ShapingContext context);

	bool TryAppendChar(char value, string text, int index, StringBuilder builder);
}
