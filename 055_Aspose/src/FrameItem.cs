/*
 * Wraps a header or footer layout node for rendering and tolerates a missing node: all position
 * and size getters then return zero, and Accept emits nothing.
 */
using System.Drawing;

internal sealed class FrameItem : RenderItem
{
	private readonly PageLayout page;
	
	internal FrameItem(LayoutNode layoutObject, PageLayout page) : base(layoutObject)
	{
		this.page = page;
	}
	
	internal override float GetX()
	{
		return this.Node == null
			? 0.0f
			: UnitConverter.ToPoints(this.Node.GetX());
	}
	
	internal override float GetWidth()
	{
		return this.Node == null
				? 0
				: UnitConverter.ToPoints(this.Node.Width());
	}
	
	internal override float GetY()
	{
		return this.Node == null
				? 0
				: UnitConverter.ToPoints(this.Node.GetY());
	}

	internal override float GetHeight()
	{
		return this.Node == null
				? 0
				: UnitConverter.ToPoints(this.Node.Height());
	}

	internal override System.Drawing.RectangleF GetClip()
	{
		// The clip starts at minus X, so in the frame's own coordinates it spans the whole page
		// width from the page's left edge and the frame's full height.
		return new System.Drawing.RectangleF(-this.GetX(), 
				0, 
				UnitConverter.ToPoints(this.page.Width()), 
				this.GetHeight());
	}
	
	internal override void Accept(RenderVisitor visitor)
	{
		if (this.Node == null)
		{
			return;
		}
		// A non-null node must be a HeaderFooterLayout, or the cast throws.
		HeaderFooterLayout border = (HeaderFooterLayout) this.Node;
		visitor.VisitFrameEnter(this);
		RenderItem.RenderNodes(visitor, border.GetFirstChild());
		visitor.VisitFrameLeave(this);
	}
	
	internal bool IsFrameVisible()
	{
		return ((HeaderFooterLayout) this.Node).IsVisible();
	}
}
