/*
 * Base render item that wraps a layout node and reports its position, size and clip in points,
 * with optional X and Y overrides and an optional transform. Its static helpers drive traversal:
 * RenderNodes walks a sibling chain and lets each item's Accept choose the next node through Next.
 * RenderLines emits positioned blocks, each under a transform that places it and, for vertical
 * text, rotates it. Grouped shapes are resolved to their root shape before rendering.
 */
using System;
using System.Collections;
using System.Drawing;
using Aspose.Words;

internal class RenderItem
{
	internal LayoutNode Next;
	internal readonly LayoutNode Node;
	/// <summary>
	/// Boxed so that null can mean no override; GetX and GetY then fall back to the node's
	/// position.
	/// </summary>
	private object x;
	private object y;
	private ClipRegion transform;
	private static readonly System.Drawing.RectangleF DefaultClip = 
		new System.Drawing.RectangleF(-1584f, -1584f, 3168f, 3168f);
	/// <summary>
	/// Starts at DefaultClip, and HasClip reports a clip only after a different rectangle has been
	/// set.
	/// </summary>
	private System.Drawing.RectangleF clip = DefaultClip;

	internal RenderItem(LayoutNode layoutObject)
	{
		this.Node = layoutObject;
	}

	[AbstractMarker(true)]
	internal virtual void Accept(RenderVisitor visitor)
	{
	}
	
	[AbstractMarker(true)]
	internal virtual System.Drawing.PointF GetPosition()
	{
		return new System.Drawing.PointF(this.GetX(), this.GetY());
	}
	
	internal virtual void SetPosition(System.Drawing.PointF value)
	{
		this.SetX(value.X);
		this.SetY(value.Y);
	}
	
	[AbstractMarker(true)]
	internal virtual float GetX()
	{
		return this.x == null
			? UnitConverter.ToPoints(this.Node.GetX())
			: (float) this.x;
	}
	
	internal virtual void SetX(float value)
	{
		this.x = value;
	}

	[AbstractMarker(true)]
	internal virtual float GetY()
	{			
		if (this.y == null)
		{
			return UnitConverter.ToPoints(this.Node.GetY());
		}
		
		return (float) this.y;
	}

	internal virtual void SetY(float value)
	{
		this.y = value;
	}

	internal virtual float GetWidth()
	{
		return UnitConverter.ToPoints(this.Node.Width());
	}

	internal virtual float GetHeight()
	{
		return UnitConverter.ToPoints(this.Node.Height());
	}
	
	internal System.Drawing.RectangleF GetBounds()
	{
		return new System.Drawing.RectangleF(this.GetX(), 
			this.GetY(), 
			this.GetWidth(), 
			this.GetHeight());
	}
	
	internal virtual System.Drawing.RectangleF GetClip()
	{
		return this.clip;
	}

	internal virtual void SetClip(System.Drawing.RectangleF value)
	{ 
		this.clip = value;
	}
	
	internal bool HasClip()
	{
		return (this.clip.Equals(DefaultClip) == false);
	}
	
	internal ClipRegion GetTransform()
	{
		return this.transform;
	}
	
	internal void SetTransform(ClipRegion value)
	{
		this.transform = value;
	}

	internal static void RenderNodes(RenderVisitor visitor, LayoutNode child)
	{
		while (child != null)
		{
			// A grouped shape is replaced by its root shape and the loop retries from there, so
			// the root is what gets rendered.
			LayoutNode header = RenderItem.ResolveNode(child);
			
			if (header != child)
			{
				child = header;
				continue;
			}

			NodeKind type = child.GetKind();
			RenderItem ab;
			if (type == NodeKind.Line)
			{
				ab = new RowLayout2(child);
			}
			else
			{
				ab = new CellLayout2(child);
			}
			ab.Accept(visitor);
			// The next node is whatever Accept left in Next, and the walk ends when Next is null.
			child = ab.Next;
		}
	}

	internal static void RenderLines(RenderVisitor visitor, System.Collections.IEnumerable blocks)
	{
		// Null is accepted, so callers can pass border lists that were never created.
		if (blocks == null)
		{
			return;
		}
		foreach (LayoutItemBase block in blocks)
		{
			if (!block.IsHidden() && block.GetItemType() != 25604)
			{
				RenderItem eb = new RenderItem(block.GetFirstNode());
				eb.SetTransform(new ClipRegion());
				
				System.Drawing.RectangleF box = 
						UnitConverter.ToRectangleF(block.GetLocalBounds().ToRectangle());
				// A vertical block is rotated by -90 for upward text and 90 otherwise, then
				// shifted by the box width (for 90) or height (for -90). Because every step uses
				// Append, the page offset is applied last.
				if (block.GetFormat().IsVertical())
				{
					// rotation
					float alpha = (block.GetFormat().GetTextOrientation() == TextOrientation.Upward
						? -90
						: 90);
					
					eb.GetTransform().Rotate(alpha, 
							System.Drawing.Drawing2D.MatrixOrder.Append);
					
					// Translation to match the origin of alpha rotation.
					if (alpha > 0)
					{
						eb.GetTransform().Translate(box.Width, 0,
								System.Drawing.Drawing2D.MatrixOrder.Append);
					}
					else
					{
						eb.GetTransform().Translate(0, box.Height,
								System.Drawing.Drawing2D.MatrixOrder.Append);
					}
				}
				
				// translation
				eb.GetTransform().Translate(box.X, box.Y,
						System.Drawing.Drawing2D.MatrixOrder.Append);
				
				// Items of this one type also get a clip computed from the finished transform.
				if (block.GetItemType() == 21537)
				{
					eb.SetClip(RenderItem.ComputeClip(block, eb.GetTransform()));
				}
				
				visitor.VisitItemEnter(eb);
				
				// The stop node is the one after the block's last node, so the last node itself is
				// still rendered.
				LayoutElement last = ((LayoutElement) block.GetLastNode()).GetNext();
				
				for (LayoutElement child = (LayoutElement) block.GetFirstNode(); child != last;)
				{
					System.Drawing.PointF pt = UnitConverter.ToPointF(
							new System.Drawing.Point(child.GetX(), child.GetY()));
					
					RenderItem cb;
					
					switch (block.GetItemType())
					{
						// This type renders only its first node and then ends the loop.
						case 21595:
						{
							cb = new CellLayout2(child);
							child = last;
							break;
						}
						
						case 25604:
						{
							throw new System.InvalidOperationException();
						}
						
						default:
						{
							// A line is rendered whole and the walk jumps past its last item. Any
							// other node is treated as a row element, and the walk jumps past the
							// last element of its table's last row.
							if (child.GetKind() == NodeKind.Line)
							{
								cb = new RowLayout2(child);
								child = (LayoutElement) child.GetLine().GetLastItem();
							}
							else 
							{
								cb = new CellLayout2(child);
								child = ((RowLayout) child).GetCell().GetTable().GetLastRow().GetLastElement();
							}
							child = child.GetNext();
							break;
						}
					}
					
					// Each item is placed at its node's own position converted to points, which
					// overrides the node-based X and Y.
					cb.SetPosition(pt);
					cb.Accept(visitor);
				}
				
				visitor.VisitItemLeave(eb);
			}
		}
	}
	
	private static System.Drawing.RectangleF ComputeClip(LayoutItemBase parent, ClipRegion positionMatrix)
	{
		bool flag = parent.GetFormat().IsVertical();

		float extLeft = 0;
		float extRight = 0;

		// An indent of int.MinValue means no indent and counts as zero.
		float indent = (parent.GetIndent() == int.MinValue)
			? 0
			: UnitConverter.ToPoints(parent.GetIndent());

		System.Drawing.RectangleF boundsInCorserpondingBox = 
				UnitConverter.ToRectangleF(parent.GetLocalBounds().ToRectangle());
		System.Drawing.RectangleF boundsInPageBox = UnitConverter.ToRectangleF(parent.GetPageBounds().ToRectangle());
		if (flag)
		{
			boundsInCorserpondingBox = positionMatrix.TransformRect(boundsInCorserpondingBox);
			boundsInPageBox = positionMatrix.TransformRect(boundsInPageBox);

			extLeft = UnitConverter.ToPoints(((PositionedSpacing) parent).GetExtraLeft());
			extRight = UnitConverter.ToPoints(((PositionedSpacing) parent).GetExtraRight());
		}
		
		// The clip is the page bounds expressed relative to the block's local bounds, shifted down
		// by the indent, and for vertical blocks widened by the extra left and right margins.
		System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(
			boundsInPageBox.X - boundsInCorserpondingBox.X - extLeft,
			boundsInPageBox.Y - boundsInCorserpondingBox.Y + indent,
			boundsInPageBox.Width + extLeft + extRight,
			boundsInPageBox.Height
			);
			
		// Inflate grows each side, so the width gains 0.8 and the height 1.2; for example, a 100
		// by 20 clip at (5, 5) becomes 100.8 by 21.2 at (4.6, 4.4).
		bounds = System.Drawing.RectangleF.Inflate(bounds, 0.4f, 0.6f);
		return bounds;
	}

	internal StoryType GetStoryType()
	{
		return this.Node.GetStory().GetStoryType();
	}
	
	internal static LayoutNode ResolveNode(LayoutNode layoutObject)
	{
		if (NodeUtils.IsGroupedShape(layoutObject))
		{
			// The parent of a grouped shape is cast to ShapeBase2, which supplies the root shape.
			return ((ShapeBase2) layoutObject.GetParent()).GetRootShape(layoutObject);
		}
		
		return layoutObject;
	}
}
