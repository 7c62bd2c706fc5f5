/// <summary>
/// Mutable layout record holding edge coordinates, deltas, a scale and an offset. It also links to
/// a parent, first and last children and siblings, plus a separate previous and next chain for a
/// sorted order.
/// </summary>
internal sealed class LayoutNode2
{
    public long left;
    public long top;
    public long right;
    public long bottom;
    public long deltaX;
    public long deltaY;
    public double scale;
    public long offset;
    public OperandIndex operand;
    public EdgeSide side;
    public int delta;
    public int count;
    public int secondCount;
    public int outputIndex;
    public LayoutNode2 parent;
    public LayoutNode2 firstChild;
    public LayoutNode2 lastChild;
    public LayoutNode2 previous;
    public LayoutNode2 next;
    public LayoutNode2 nextSorted;
    public LayoutNode2 previousSorted;
}
