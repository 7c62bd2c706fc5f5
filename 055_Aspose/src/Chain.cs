/// <summary>
/// Singly linked node carrying one 64-bit value and a link to the following node.
/// </summary>
internal sealed class Chain
{
    public long value;
    public Chain next;
}
