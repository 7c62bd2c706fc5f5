/// <summary>
/// Mutable pair of double coordinates that defaults to the origin when built without arguments,
/// with a getter and a setter for each axis.
/// </summary>
internal sealed class Point2D
{
    private double x;
    private double y;

    public Point2D(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public Point2D()
    {
        this.x = 0.0;
        this.y = 0.0;
    }

    public double GetX()
    {
        return this.x;
    }

    public void SetX(double value)
    {
        this.x = value;
    }

    public double GetY()
    {
        return this.y;
    }

    public void SetY(double value)
    {
        this.y = value;
    }
}
