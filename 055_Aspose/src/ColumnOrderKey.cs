/*
 * Gives column keys a sort order: smaller Span first, then the private order value, then Index, so
 * keys equal on Span fall back to the later fields; any object that is not a ColumnOrderKey
 * compares as -1.
 */
using System;
using Aspose.Words.Tables;

internal sealed class ColumnOrderKey : IComparable
{
	internal readonly int Index;

	internal readonly int Span;

	internal PreferredWidth Width;

	internal readonly bool IsFixed;

	internal int AllocatedSpan;

	internal int MinimumSpan;

	internal int MaximumSpan;

	internal readonly int StartColumn;

	internal readonly int EndColumn;

	internal readonly int StartRow;

	internal readonly int EndRow;

	private readonly int order;

	public int CompareTo(object obj)
	{
		if (!(obj is ColumnOrderKey))
		{
			return -1;
		}
		ColumnOrderKey other = (ColumnOrderKey)obj;
		if (this.Span != other.Span)
		{
			return this.Span.CompareTo(other.Span);
		}
		if (this.order != other.order)
		{
			return this.order.CompareTo(other.order);
		}
		return this.Index.CompareTo(other.Index);
	}
}
