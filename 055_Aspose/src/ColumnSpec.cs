/*
 * Holds one column's width figures; UpdatePeakWidth keeps PeakWidth as the largest ContentWidth
 * seen over repeated calls and never lowers it.
 */
using System;
using Aspose.Words.Tables;

internal sealed class ColumnSpec
{
	internal int AllocatedWidth;

	internal int ContentWidth;

	internal PreferredWidth OriginalWidth = PreferredWidth.Auto;

	internal int PeakWidth;

	internal int MinWidth;

	internal int MaxWidth;

	internal PreferredWidth CellWidth = PreferredWidth.Auto;

	internal void UpdatePeakWidth()
	{
		this.PeakWidth = Math.Max(this.PeakWidth, this.ContentWidth);
	}
}
