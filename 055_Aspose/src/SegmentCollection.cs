/// <summary>
/// Typed list of Segment entries, appended in order and read or replaced by index.
/// </summary>
internal sealed class SegmentCollection : ItemCollectionBase
{
    internal void Append(Segment segment)
    {
        this.items.Add(segment);
    }

    internal Segment this[int index]
    {
        get
        {
            return (Segment) this.items[index];
        }
        set
        {
            this.items[index] = value;
        }
    }
}
