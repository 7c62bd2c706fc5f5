/*
 * Renders one row of a column, placed relative to the column's origin. Accept emits the row's
 * child nodes, then its top and bottom candidates, each as a separator followed by the candidate's
 * own content. Coordinates reported to the visitor are the node position minus that origin,
 * converted to points.
 */
using System.Drawing;
using Aspose.Words;

internal sealed class CellContentRenderer : RenderItem
{
	/// <summary>
	/// Page position of the containing column; it is subtracted from every node coordinate this
	/// class reports.
	/// </summary>
	private System.Drawing.Point origin = System.Drawing.Point.Empty;
	private readonly int columnIndex;
	
	internal CellContentRenderer(LayoutNode row, System.Drawing.Point origin, int columnIndex) : base(row)
	{
		this.origin = origin;
		this.columnIndex = columnIndex;
	}
	
	internal override void Accept(RenderVisitor visitor)
	{
		ColumnLayout row = (ColumnLayout) this.Node;
		visitor.VisitCellContentEnter(this);
		
		RenderItem.RenderNodes(visitor, row.GetFirstChild());
		
		// The top candidate is emitted before the bottom one, and each is skipped when it is null
		// or has no children.
		CellContentRenderer.RenderCandidate(visitor, row.GetTopCandidate());
		CellContentRenderer.RenderCandidate(visitor, row.GetBottomCandidate());
		
		visitor.VisitCellContentLeave(this);
	}
	
	private static void RenderCandidate(RenderVisitor visitor, SiblingCandidate cellBorders)
	{
		if (cellBorders != null && cellBorders.HasNoChildren() == false)
		{
			// The separator is moved to the candidate's position before rendering. The candidate's
			// content is then shifted down by the separator's height so the two do not overlap.
			cellBorders.GetSeparator().SetX(cellBorders.GetX());
			cellBorders.GetSeparator().SetY(cellBorders.GetY());
			
			RenderItem abb = new RenderItem(cellBorders.GetSeparator());
			visitor.VisitItemEnter(abb);
			
			RenderItem.RenderNodes(visitor, cellBorders.GetSeparator().GetFirstChild());
			
			visitor.VisitItemLeave(abb);
			
			RenderItem ab = new RenderItem(cellBorders);
			ab.SetY(ab.GetY()
					+ UnitConverter.ToPoints(cellBorders.GetSeparator().Height()));
			
			visitor.VisitItemEnter(ab);
			
			RenderItem.RenderNodes(visitor, cellBorders.GetFirstChild());
			
			visitor.VisitItemLeave(ab);
		}
	}
	
	internal System.Drawing.RectangleF GetBoundsForStory(StoryType storyType)
	{
		return UnitConverter.ToRectangleF(this.GetCell().GetStoryBounds(storyType));
	}
	
	internal int GetRelativeX()
	{
		ColumnLayout row = (ColumnLayout) this.Node;
		// A separator position exists only for a visible, non-empty row in a column setup with
		// separators; otherwise int.MinValue signals that there is none.
		if (!row.IsHidden() && !row.HasNoChildren() && row.GetColumnSection().GetColumnSetup().HasSeparators())
		{
			int departX = this.Node.GetX() - origin.X;
			// Uses half the spacing at this column's index. Example: a row at 1000 relative to the
			// origin with spacing 200 returns 900 if it is not fixed-size, and 1000 + width + 100
			// if it is.
			int halfBorderWidth = row.GetColumnSection().GetColumnSetup().GetSpacings() [row.GetColumnDefinition().GetIndex()] / 2;
			if (!row.IsFixedSize())
			{
				return departX - halfBorderWidth;
			}
			return departX
				+ this.Node.Width()
				+ halfBorderWidth;
		}
		
		return int.MinValue;
	}
	
	/// <summary>
	/// The index of column, the row belongs to.
	/// </summary>
	internal int GetDepth()
	{
		return this.columnIndex;
	}

	internal override float GetX()
	{
		return UnitConverter.ToPoints(this.Node.GetX()
				- origin.X);
	}

	internal override float GetY()
	{
		return UnitConverter.ToPoints(this.GetRelativeY());
	}
	
	internal int GetRelativeY()
	{
		return this.Node.GetY() - this.origin.Y;
	}
	
	internal ColumnLayout GetCell()
	{
		return (ColumnLayout) this.Node;
	}
	
	internal System.Drawing.Rectangle GetRectangleFor(LayoutItemBase shape)
	{
		// Page bounds are shifted into the same origin-relative frame that GetX and GetY use; the
		// size is unchanged.
		System.Drawing.Rectangle bounds = shape.GetPageBounds().ToRectangle();
		return new System.Drawing.Rectangle(bounds.X - origin.X, 
			bounds.Y - origin.Y, bounds.Width, bounds.Height);
	}
}
