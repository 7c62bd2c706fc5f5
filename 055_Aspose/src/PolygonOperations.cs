/*
 * Geometry helpers for LayoutRectangle outlines. Intersect and Subtract widen both outlines to
 * LongPolygon and give them to a RegionCombiner as subject and clip. They run the combine into a
 * ShapeCollection and pass any non-empty result to smethod_10, returning null for an empty result
 * and throwing when the combine fails. Overlaps is a null test on Intersect. Expand grows an
 * outline by per-side margins, replacing each vertex with offset points chosen from the compass
 * directions that lie in the turn at that vertex, and Translate shifts every point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class PolygonOperations
{
    /// <summary>
    /// Returns null rather than an empty array when result.method_1() is not positive.
    /// </summary>
    public static LayoutRectangle[] Intersect(LayoutRectangle first, LayoutRectangle second)
    {
        LongPolygon subject = ToLongPolygon(first);
        LongPolygon clip = ToLongPolygon(second);
        ShapeCollection result = new ShapeCollection();
        RegionCombiner combiner = new RegionCombiner();
        combiner.method_7(subject, OperandIndex.Subject);
        combiner.method_7(clip, OperandIndex.Clip);
        if (!combiner.method_21(CombineOperation.Intersection, result))
        {
            throw new System.InvalidOperationException("Shape bounds intersection failed.");
        }
        if (result.method_1() > 0)
        {
            return smethod_10(result);
        }
        return null;
    }

    /// <summary>
    /// The first argument is the subject and the second the clip, so swapping them changes the
    /// difference. Null when nothing is left.
    /// </summary>
    public static LayoutRectangle[] Subtract(LayoutRectangle first, LayoutRectangle second)
    {
        LongPolygon subject = ToLongPolygon(first);
        LongPolygon clip = ToLongPolygon(second);
        ShapeCollection result = new ShapeCollection();
        RegionCombiner combiner = new RegionCombiner();
        combiner.method_7(subject, OperandIndex.Subject);
        combiner.method_7(clip, OperandIndex.Clip);
        if (!combiner.method_21(CombineOperation.Difference, result))
        {
            throw new System.InvalidOperationException("Shape bounds subtraction failed.");
        }
        if (result.method_1() > 0)
        {
            return smethod_10(result);
        }
        return null;
    }

    /// <summary>
    /// The margins push outward per screen side, as x-left, y-top, x+right and y+bottom. The y axis
    /// points down, matching GetAngle.
    /// </summary>
    internal static LayoutRectangle Expand(LayoutRectangle rectangle, int left, int top, int right, int bottom)
    {
        rectangle.method_0();
        System.Drawing.Point[] points = rectangle.method_20();
        // An outline with no points is returned unchanged.
        if (points.Length == 0)
        {
            return rectangle;
        }
        PointBuilder outline = new PointBuilder();
        int count = points.Length;
        for (int i = 0; i < count; i++)
        {
            Point current = points[i];
            // Each pass handles vertex next, so with wrap-around the output begins at the second
            // input point.
            Point next = points[(i + 1) % count];
            // All four flags start true, so a one-point outline (angle 0) takes the four-point
            // branch and becomes a diamond of right, bottom, left and top points around that
            // point.
            bool past180 = true;
            bool past90 = true;
            bool past0 = true;
            bool past270 = true;
            double angle = 0.0;
            if (count > 1)
            {
                // angle is the direction from next back to current.
                angle = GetAngle(current.X - next.X, current.Y - next.Y);
                // With two points only an axis-aligned segment clears flags: a vertical one clears
                // one of 90/270, and a horizontal one clears one of 0/180.
                if (count == 2)
                {
                    if (current.X == next.X)
                    {
                        past90 = !(past270 = next.Y < current.Y);
                    }
                    else if (current.Y == next.Y)
                    {
                        past0 = !(past180 = next.X < current.X);
                    }
                }
                else
                {
                    Point afterNext = points[(i + 2) % count];
                    // nextAngle is the direction from next on to afterNext, so both angles are
                    // measured from the same vertex.
                    double nextAngle = (count > 2) ? GetAngle(afterNext.X - next.X, afterNext.Y - next.Y) : GetAngle(next.X - current.X, next.Y - current.Y);
                    // Each flag says whether that compass direction lies in the turn from angle to
                    // nextAngle. For the square (0,0),(10,0),(10,10),(0,10) at i=0, angle is 180
                    // and nextAngle is 270. That sets only past90 and past0, so the single corner
                    // (10+right, -top) is emitted.
                    past180 = PassesDirection(angle, nextAngle, 180.0);
                    past90 = PassesDirection(angle, nextAngle, 90.0);
                    past0 = PassesDirection(angle, nextAngle, 0.0);
                    past270 = PassesDirection(angle, nextAngle, 270.0);
                }
            }
            // Directions map to margins: 180 to -left, 90 to -top, 0 to +right and 270 to +bottom.
            // Each flag set emits the points that move the vertex out along its directions.
            if (past180)
            {
                if (past90)
                {
                    if (past0)
                    {
                        if (past270)
                        {
                            // Reached with all four flags set, as for a one- or two-point outline.
                            // The quadrant of angle decides which diamond point comes first.
                            if (angle < 90.0)
                            {
                                outline.method_0(new Point(next.X + right, next.Y));
                                outline.method_0(new Point(next.X, next.Y + bottom));
                                outline.method_0(new Point(next.X - left, next.Y));
                                outline.method_0(new Point(next.X, next.Y - top));
                            }
                            else if (angle < 180.0)
                            {
                                outline.method_0(new Point(next.X, next.Y - top));
                                outline.method_0(new Point(next.X + right, next.Y));
                                outline.method_0(new Point(next.X, next.Y + bottom));
                                outline.method_0(new Point(next.X - left, next.Y));
                            }
                            else if (angle < 270.0)
                            {
                                outline.method_0(new Point(next.X - left, next.Y));
                                outline.method_0(new Point(next.X, next.Y - top));
                                outline.method_0(new Point(next.X + right, next.Y));
                                outline.method_0(new Point(next.X, next.Y + bottom));
                            }
                            else
                            {
                                outline.method_0(new Point(next.X, next.Y + bottom));
                                outline.method_0(new Point(next.X - left, next.Y));
                                outline.method_0(new Point(next.X, next.Y - top));
                                outline.method_0(new Point(next.X + right, next.Y));
                            }
                        }
                        else
                        {
                            outline.method_0(new Point(next.X - left, next.Y - top));
                            outline.method_0(new Point(next.X + right, next.Y - top));
                        }
                    }
                    else if (past270)
                    {
                        outline.method_0(new Point(next.X - left, next.Y + bottom));
                        outline.method_0(new Point(next.X - left, next.Y - top));
                    }
                    else
                    {
                        outline.method_0(new Point(next.X - left, next.Y - top));
                    }
                }
                else if (past0)
                {
                    // Left and right together without up or down is treated as inconsistent and
                    // throws.
                    if (!past270)
                    {
                        throw new InvalidOperationException();
                    }
                    outline.method_0(new Point(next.X + right, next.Y + bottom));
                    outline.method_0(new Point(next.X - left, next.Y + bottom));
                }
                else if (past270)
                {
                    outline.method_0(new Point(next.X - left, next.Y + bottom));
                }
                else
                {
                    outline.method_0(new Point(next.X - left, next.Y));
                }
            }
            else if (past90)
            {
                if (past0)
                {
                    if (past270)
                    {
                        outline.method_0(new Point(next.X + right, next.Y - top));
                        outline.method_0(new Point(next.X + right, next.Y + bottom));
                    }
                    else
                    {
                        outline.method_0(new Point(next.X + right, next.Y - top));
                    }
                }
                else
                {
                    // Up and down together without left or right is treated as inconsistent and
                    // throws.
                    if (past270)
                    {
                        throw new InvalidOperationException();
                    }
                    outline.method_0(new Point(next.X, next.Y - top));
                }
            }
            else if (past0)
            {
                if (past270)
                {
                    outline.method_0(new Point(next.X + right, next.Y + bottom));
                }
                else
                {
                    outline.method_0(new Point(next.X + right, next.Y));
                }
            }
            else if (past270)
            {
                outline.method_0(new Point(next.X, next.Y + bottom));
            }
            else
            {
                // No compass direction lies in the turn, so the vertex is kept as is.
                outline.method_0(next);
            }
        }
        return new LayoutRectangle(outline);
    }

    /// <summary>
    /// Rotates both angles so that direction sits at 0, then checks whether the turn from angle to
    /// nextAngle crosses it. Either angle landing exactly on direction yields false. For example,
    /// angle 90 and nextAngle 180 with direction 0 give 90 &lt; 180, so true; with direction 270
    /// and angles 180 and 270, nextAngle becomes 0, so false.
    /// </summary>
    private static bool PassesDirection(double angle, double nextAngle, double direction)
    {
        angle -= direction;
        nextAngle -= direction;
        if (angle != 0.0)
        {
            if (nextAngle == 0.0)
            {
                return false;
            }
            if (angle > 0.0 && nextAngle < 0.0)
            {
                return true;
            }
            if (nextAngle > 0.0 && angle < 0.0)
            {
                return false;
            }
            return angle < nextAngle;
        }
        return false;
    }

    /// <summary>
    /// Returns degrees in [0,360), with 0 along +x, 90 along -y (screen up) and 270 along +y. Off
    /// the axes it is 90·|dy|/length, which rises with the true angle inside each quadrant but
    /// differs from atan2: (1,-1) gives about 63.6 instead of 45. Callers here only compare the
    /// results.
    /// </summary>
    private static double GetAngle(double dx, double dy)
    {
        if (dy == 0.0)
        {
            return dx > 0.0 ? 0 : 180;
        }
        if (dx == 0.0)
        {
            return dy > 0.0 ? 270 : 90;
        }
        // ratio+1 equals length²/dy², so offset is 90·|dy|/length and lies strictly between 0 and
        // 90.
        double ratio = dx * dx / (dy * dy);
        double offset = 90.0 * System.Math.Sqrt(1.0 / (ratio + 1.0));
        if (!(dx > 0.0))
        {
            if (!(dy < 0.0))
            {
                return 180.0 + offset;
            }
            return 180.0 - offset;
        }
        else
        {
            if (!(dy < 0.0))
            {
                return 360.0 - offset;
            }
            return offset;
        }
    }

    /// <summary>
    /// Writes the shifted points back into the array from method_20 and builds a new
    /// LayoutRectangle from that array.
    /// </summary>
    internal static LayoutRectangle Translate(LayoutRectangle rectangle, int dx, int dy)
    {
        System.Drawing.Point[] points = rectangle.method_20();
        for (int i = 0; i < points.Length; i++)
        {
            ref System.Drawing.Point point = ref points[i];
            point = new Point(points[i].X + dx, points[i].Y + dy);
        }
        return new LayoutRectangle(points);
    }

    /// <summary>
    /// Runs the full intersection, so it throws whenever Intersect would.
    /// </summary>
    public static bool Overlaps(LayoutRectangle first, LayoutRectangle second)
    {
        return !(Intersect(first, second) == null);
    }

    /// <summary>
    /// Copies the points in method_20 order, widening each int coordinate to long.
    /// </summary>
    private static LongPolygon ToLongPolygon(LayoutRectangle rectangle)
    {
        LongPolygon polygon = new LongPolygon();
        System.Drawing.Point[] points = rectangle.method_20();
        System.Drawing.Point[] items = points;
        for (int i = 0; i < items.Length; i++)
        {
            Point point = items[i];
            polygon.method_7(new LongPoint((long)point.X, (long)point.Y));
        }
        return polygon;
    }
}
