/// <summary>
/// Typed list of SortItem entries, appended in order and read or replaced by index.
/// </summary>
internal sealed class SortItemCollection : ItemCollectionBase
{
    internal void Append(SortItem item)
    {
        this.items.Add(item);
    }

    internal SortItem this[int index]
    {
        get
        {
            return (SortItem) this.items[index];
        }
        set
        {
            this.items[index] = value;
        }
    }
}
