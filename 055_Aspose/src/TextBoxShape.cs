/// <summary>
/// A text-box node tied to a parent RenderContext. It reports zero offsets, builds its geometry
/// through ShapeFactory.smethod_10 on first access, and caches the result in the base. When its own
/// search finds nothing, it falls back to the parent's FindNodeOfKind. It also stores a layout
/// mode, initially class1017_141, and an order index for callers, and it always forwards
/// SetLinkedNode with false.
/// </summary>
internal sealed class TextBoxShape : ShapeBase2
{
    private readonly RenderContext parentShape;
    private int orderIndex;
    private ColorValue layoutMode = ColorValue.class1017_141;

    internal TextBoxShape(RenderContext parent)
    {
        this.parentShape = parent;
    }

    internal override NodeKind Kind
    {
        get
        {
            return NodeKind.TextBox;
        }
    }

    internal override int HorizontalOffset
    {
        get
        {
            return 0;
        }
    }

    internal override int VerticalOffset
    {
        get
        {
            return 0;
        }
    }

    internal override DrawingSource Geometry
    {
        get
        {
            if (base.Geometry == null)
            {
                base.Geometry = (DrawingSource)ShapeFactory.smethod_10(this, true);
            }
            
            return base.Geometry;
        }
    }

    internal ColorValue GetLayoutMode()
    {
        return this.layoutMode;
    }

    internal void SetLayoutMode(ColorValue value)
    {
        this.layoutMode = value;
    }

    internal RenderContext GetParentShape()
    {
        return this.parentShape;
    }

    internal int GetOrderIndex()
    {
        return this.orderIndex;
    }

    internal void SetOrderIndex(int value)
    {
        this.orderIndex = value;
    }

    internal override LayoutNode FindNodeOfKind(NodeKind kind)
    {
        LayoutNode found = base.FindNodeOfKind(kind);
        if (found == null)
        {
            found = this.GetParentShape().FindNodeOfKind(kind);
        }
        
        return found;
    }

    internal override void SetLinkedNode(LayoutNode node, bool flag)
    {
        base.SetLinkedNode(node, false);
    }
}
