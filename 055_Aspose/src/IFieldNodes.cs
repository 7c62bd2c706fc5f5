/*
 * Groups a field's start, separator and end nodes, with HasSeparator, the field code text and lock
 * state.
 */
using Aspose.Words.Fields;

internal interface IFieldNodes
{
	FieldStart Start { get; }

	FieldSeparator Separator { get; }

	FieldEnd End { get; }

	bool HasSeparator();

	[AbstractMarker(true)]
	string GetCode();

	[AbstractMarker(true)]
	bool IsLocked();
}
