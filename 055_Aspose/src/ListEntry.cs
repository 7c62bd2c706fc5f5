/// <summary>
/// Linked node pairing a start and an end LayoutNode2 with a point.
/// </summary>
internal sealed class ListEntry
{
    public LayoutNode2 start;
    public LayoutNode2 end;
    public LongPoint point;
    public ListEntry next;
}
