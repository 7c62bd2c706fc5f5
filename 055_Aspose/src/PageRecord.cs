/// <summary>
/// Plain record of two start and end point pairs, together with an index and a count.
/// </summary>
internal sealed class PageRecord
{
    public LongPoint firstStart;
    public LongPoint firstEnd;
    public int index;
    public LongPoint secondStart;
    public LongPoint secondEnd;
    public int count;
}
