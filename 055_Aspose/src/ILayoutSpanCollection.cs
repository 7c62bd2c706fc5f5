/*
 * Enumerable span collection with first and last access, and emptiness, completeness and validity
 * checks.
 */
using System.Collections;

internal interface ILayoutSpanCollection : IEnumerable
{
	bool IsEmpty();

	bool IsComplete();

	LayoutSpan GetFirst();

	LayoutSpan GetLast();

	DocumentLayout GetLayout();

	bool IsValid();
}
