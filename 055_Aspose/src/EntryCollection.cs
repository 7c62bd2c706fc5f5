/// <summary>
/// Typed wrapper over the base class's items list that holds ColumnEntry values, appended in order
/// and read or replaced by index.
/// </summary>
internal sealed class EntryCollection : ItemCollectionBase
{
    internal void Append(ColumnEntry entry)
    {
        this.items.Add(entry);
    }

    internal ColumnEntry this[int index]
    {
        get
        {
            return (ColumnEntry) this.items[index];
        }
        set
        {
            this.items[index] = value;
        }
    }
}
