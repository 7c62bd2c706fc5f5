/// <summary>
/// Append stores a new RecordPair copying First and Second, so later changes to the caller's pair
/// leave the stored one alone. Items are read-only by index.
/// </summary>
internal sealed class PairCollection : ItemCollectionBase
{
    internal void Append(RecordPair pair)
    {
        RecordPair copy = new RecordPair {
            First = pair.First,
            Second = pair.Second
        };
        this.items.Add(copy);
    }

    internal RecordPair this[int index]
    {
        get
        {
            return (RecordPair) this.items[index];
        }
    }
}
