/// <summary>
/// Base visitor whose virtual hooks all do nothing, so a subclass overrides only the ones it needs.
/// BoxRenderer, CellRenderer, CellContentRenderer, FrameItem and RenderLines each call an Enter
/// hook before emitting their nested items and the matching Leave hook afterwards, so each pair
/// brackets that item's content. The single Visit hooks have no matching pair. SkipChildren returns
/// false by default.
/// </summary>
internal class RenderVisitor
{
	public RenderVisitor()
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitBoxEnter(BoxRenderer value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitBoxLeave(BoxRenderer value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitCellEnter(CellRenderer value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitCellLeave(CellRenderer value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitCellContentEnter(CellContentRenderer value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitCellContentLeave(CellContentRenderer value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitItemEnter(RenderItem value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitItemLeave(RenderItem value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitFrameEnter(FrameItem value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitFrameLeave(FrameItem value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitLineEnter(RowLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitLineLeave(RowLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitElementEnter(CellLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitElementLeave(CellLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitSpanEnter(ShapeGroupLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitSpanLeave(ShapeGroupLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitMarkerEnter(CellMergeLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitMarkerLeave(CellMergeLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitBorderEnter(LineLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitBorderLeave(LineLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitRulerItem(SpecialNameSpan value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitTab(ItemLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitTable(SpecialItemLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitParagraph(TabLayout2 value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitHeading(FieldLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitShadow(ParagraphIndexLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitImage(DocumentBreakLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitShape(ShapeItem value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitFootnote(ComplexFieldLayout value)
	{
	}

	[AbstractMarker(true)]
	internal virtual void VisitTextRun(CheckBoxLayout value)
	{
	}

	internal virtual bool SkipChildren()
	{
		return false;
	}
}
