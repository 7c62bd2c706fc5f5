/// <summary>
/// Appends points to a polygon, first growing its capacity by 128 whenever the point count has
/// reached it.
/// </summary>
internal sealed class ObjectTracker
{
    private ShapeCollection shapes;
    private LongPolygon polygon;
    private PolygonBuffer buffer;
    private double scaleX;
    private double scaleY;
    private int startIndex;
    private int endIndex;
    private int count;

    internal void Add(LongPoint point)
    {
        int capacity = this.polygon.GetCount();
        // Example: with 128 points in a capacity of 128, the capacity rises to 256 before the
        // append.
        if (capacity == this.polygon.GetCapacity())
        {
            this.polygon.SetCapacity(capacity + 0x80);
        }
        this.polygon.Append(point);
    }
}
