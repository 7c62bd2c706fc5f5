/// <summary>
/// Typed list of LayoutNode2 entries that can be read and replaced by index. The second constructor
/// passes an initial capacity to the base class.
/// </summary>
internal sealed class Segment : ItemCollectionBase
{
    internal Segment()
    {
    }

    internal Segment(int capacity) : base(capacity)
    {
    }

    internal void Append(LayoutNode2 node)
    {
        items.Add(node);
    }

    internal LayoutNode2 this[int index]
    {
        get
        {
            return (LayoutNode2) items[index];
        }
        set
        {
            items[index] = value;
        }
    }
}
