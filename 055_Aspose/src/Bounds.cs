/// <summary>
/// Mutable value holding a rectangle as a 64-bit x and y position plus a width and a height.
/// </summary>
internal struct Bounds
{
    public long x;
    public long y;
    public long width;
    public long height;

    public Bounds(long x, long y, long width, long height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}
