/// <summary>
/// for internal use
/// </summary>
internal sealed class RecordCollection : IItemList
{
    private readonly System.Collections.ArrayList items = new System.Collections.ArrayList();

    public RecordCollection()
    {
    }

    Record IItemList.GetItemAt(int index)
    {
        if (items.Count == 0)
            return null;

        // Indexes are 1-based and clamped to the count: with three records, index 5 reads
        // items[2], the last one.
        return (Record)items[(index > items.Count ? items.Count : index) - 1];
    }

    int IItemList.IndexOfItem(Record record)
    {
        // Appends the record and returns the new count, which is its 1-based position for
        // GetItemAt.
        items.Add(record);
        return items.Count;
    }

    internal void WriteRecords(System.IO.BinaryWriter writer, int value)
    {
        foreach (Record record in items)
        {
            // Every record is stamped with the same value just before it writes itself.
            record.uint_0 = (uint)value;
            record.method_2(writer);
        }
    }
}
