/// <summary>
/// Linked node holding an offset plus a head and a tail LayoutNode2.
/// </summary>
internal sealed class ListNode
{
    public long offset;
    public LayoutNode2 head;
    public LayoutNode2 tail;
    public ListNode next;
}
