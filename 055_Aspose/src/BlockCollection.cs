/// <summary>
/// Typed wrapper over the base class's items list that holds PageRecord values, appended in order
/// and read or replaced by index.
/// </summary>
internal sealed class BlockCollection : ItemCollectionBase
{
    internal void Append(PageRecord record)
    {
        this.items.Add(record);
    }

    internal PageRecord this[int index]
    {
        get
        {
            return (PageRecord) this.items[index];
        }
        set
        {
            this.items[index] = value;
        }
    }
}
