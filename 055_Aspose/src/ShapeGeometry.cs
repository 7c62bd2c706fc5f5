/*
 * Turns a shape into drawable path data on a PathBuilder. The shape's formulas are evaluated in
 * order into an int array, and that array resolves formula-referenced guide points and text
 * rectangles. The path segments and points are then written to the builder. Lines, rectangles,
 * round rectangles and ellipses get paths generated from CoordSize, while other shapes copy their
 * own segments with the resolved points. Text bounds come from one, two, three or six rectangles,
 * and the last two counts are blended by the first handle's range.
 */
using System;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Drawing;

internal sealed class ShapeGeometry
{
    public ShapeGeometry()
    {
    }

    /// <summary>
    /// Formulas run first because both guide points and text rectangles index their results. Text
    /// bounds are stored before BuildPath, so the ellipse branch there, which stores its own bounds
    /// through method_30, replaces them.
    /// </summary>
    internal static void ApplyGeometry(PathBuilder builder)
    {
        if (builder.method_27() == null)
        {
            throw new ArgumentNullException();
        }
        var shape = builder.method_27();
        var modifiers = EvaluateFormulas(shape);
        var vertices = shape.GetGuides();
        var drawingVertices = ResolvePoints(vertices, modifiers);
        builder.method_30(GetTextBounds(shape, modifiers));
        BuildPath(builder, drawingVertices);
    }

    /// <summary>
    /// Without formula results, a formula-flagged coordinate keeps its raw index number as its
    /// value instead of being looked up.
    /// </summary>
    internal static PointF[] GetPoints(FormulaPoint[] points)
    {
        return ResolvePoints(points, null);
    }

    /// <summary>
    /// Each coordinate has a flag (method_0) and an int (method_1). When results are present, a
    /// flagged int is an index into values; otherwise the int is used as is. Example: x flagged
    /// with 4 and values[4] = 300 gives X = 300, while an unflagged 4 stays 4. Null input returns
    /// null.
    /// </summary>
    private static PointF[] ResolvePoints(FormulaPoint[] points, int[] values)
    {
        if (points == null)
        {
            return null;
        }
        var array = new PointF[points.Length];
        for (var i = 0; i < points.Length; i++)
        {
            var vertex = points[i];
            var xvalue = vertex.method_0().method_1();
            var yvalue = vertex.method_1().method_1();
            if (values != null)
            {
                if (vertex.method_0().method_0())
                {
                    xvalue = values[vertex.method_0().method_1()];
                }

                if (vertex.method_1().method_0())
                {
                    yvalue = values[vertex.method_1().method_1()];
                }
            }

            array[i] = new PointF(xvalue, yvalue);
        }

        return array;
    }

    /// <summary>
    /// One rectangle is used as is. With two, the first is chosen for horizontal flow and the
    /// second otherwise. Three or six are blended. Any other count, zero included, falls back to an
    /// origin rectangle sized by method_104 and method_105.
    /// </summary>
    private static RectangleF GetTextBounds(Shape shape, int[] values)
    {
        var isTopToBottomLayout = IsHorizontalLayout(shape);
        var textRectangles = shape.GetPathBounds();
        switch (textRectangles.Length)
        {
            case 1:
                return ToRectangle(textRectangles[0], values);
            case 2:
                {
                    return ToRectangle(isTopToBottomLayout ? textRectangles[0] : textRectangles[1], values);
                }
            case 3:
                return InterpolateTextBounds(shape, textRectangles, values);
            case 6:
                return InterpolateTextBounds(shape, textRectangles, values);
            default:
                return new RectangleF(0f, 0f, shape.method_104(), shape.method_105());
        }
    }

    /// <summary>
    /// Six rectangles hold two sets of three, and the set starting at index 3 serves non-horizontal
    /// flow. Adjust value 1 is placed on the first handle's top..bottom range: below the midpoint
    /// it blends rectangles 0 and 1, otherwise 1 and 2. Example: top 0, bottom 100 and adjust 25
    /// give middle 50 and progress 25 / 50 = 0.5, halfway between 0 and 1; adjust 75 gives (75 -
    /// 50) / 50 = 0.5 between 1 and 2.
    /// </summary>
    private static RectangleF InterpolateTextBounds(Shape shape, FourSideFlags[] rectangles, int[] values)
    {
        var index = 0;
        if (rectangles.Length == 6 && !IsHorizontalLayout(shape))
        {
            index = 3;
        }
        if (shape.GetHandles() != null && shape.GetHandles().Length > 0)
        {
            var textPath = shape.GetHandles()[0];
            float top;
            float bottom;
            var shapeHeight = shape.GetAdjustValue(1);
            // ClipFlags and FillFlags give the range only for AdjustValue mode with method_2 equal
            // to zero; any other style reads ShadowFlags and ColorFlags.
            if (textPath.PrimaryStyle.method_1() == BoundsMode.AdjustValue && textPath.PrimaryStyle.method_2() == 0)
            {
                top = ResolveAdjustedValue(textPath.ClipFlags, values);
                bottom = ResolveAdjustedValue(textPath.FillFlags, values);
            }
            else
            {
                top = ResolveAdjustedValue(textPath.ShadowFlags, values);
                bottom = ResolveAdjustedValue(textPath.ColorFlags, values);
            }
            var middle = top + (bottom - top) / 2;
            RectangleF rectangle1;
            RectangleF rectangle2;
            float progress;
            if (shapeHeight < middle)
            {
                rectangle1 = ToRectangle(rectangles[index], values);
                rectangle2 = ToRectangle(rectangles[index + 1], values);
                progress = GetProgress(top, middle, shapeHeight - top);
            }
            else
            {
                rectangle1 = ToRectangle(rectangles[index + 1], values);
                rectangle2 = ToRectangle(rectangles[index + 2], values);
                progress = GetProgress(middle, bottom, shapeHeight - middle);
            }
            // Progress is not clamped, so an adjust value outside the range extrapolates past the
            // end rectangles.
            return LerpRectangle(rectangle1, rectangle2, progress);
        }
        // With no handles there is nothing to blend by, so the set's first rectangle is returned.
        return ToRectangle(rectangles[index], values);
    }

    private static bool IsHorizontalLayout(Shape shape)
    {
        return shape.TextBox.LayoutFlow == LayoutFlow.Horizontal ||
               shape.TextBox.LayoutFlow == LayoutFlow.HorizontalIdeographic;
    }

    /// <summary>
    /// Callers pass value already offset by start, so this is the covered fraction of the span.
    /// </summary>
    private static float GetProgress(float start, float end, float value)
    {
        return value / (end - start);
    }

    /// <summary>
    /// Edges are blended separately, then width and height are rebuilt from them; amount 0 returns
    /// from and 1 returns to.
    /// </summary>
    private static RectangleF LerpRectangle(RectangleF from, RectangleF to, float amount)
    {
        var left = Lerp(from.X, to.X, amount);
        var top = Lerp(from.Y, to.Y, amount);
        var right = Lerp(from.Right, to.Right, amount);
        var bottom = Lerp(from.Bottom, to.Bottom, amount);
        return new RectangleF(left, top, right - left, bottom - top);
    }

    private static float Lerp(float from, float to, float amount)
    {
        return from + (to - from) * amount;
    }

    /// <summary>
    /// Every edge goes through ResolveValue, so with null results a formula-referenced edge becomes
    /// 0.
    /// </summary>
    private static RectangleF ToRectangle(FourSideFlags sides, int[] values)
    {
        var left = ResolveValue(sides.LeftFlags, values);
        var top = ResolveValue(sides.RightFlags, values);
        var right = ResolveValue(sides.TopFlags, values);
        var bottom = ResolveValue(sides.BottomFlags, values);
        return new RectangleF(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Only Line, Rectangle, RoundRectangle and Ellipse are generated here; every other type copies
    /// the shape's own segments and the resolved points.
    /// </summary>
    private static void BuildPath(PathBuilder builder, PointF[] points)
    {
        var shapeType = builder.method_27().ShapeType;
        switch (shapeType)
        {
            case ShapeType.Line:
                BuildLine(builder);
                break;
            case ShapeType.Rectangle:
                BuildRectangle(builder);
                break;
            case ShapeType.RoundRectangle:
                {
                    var csize = builder.method_27().CoordSize;
                    var hVal = builder.method_27().GetAdjustValue(1);
                    // A zero adjust value would give zero-sized corners, so the plain rectangle is
                    // built instead.
                    if (hVal == 0)
                    {
                        BuildRectangle(builder);
                    }
                    else
                    {
                        BuildRoundRectangle(builder, hVal, csize);
                    }
                }

                break;
            case ShapeType.Ellipse:
                // This is the only case that stores text bounds here, overriding those from
                // GetTextBounds.
                builder.method_30(BuildEllipse(builder));
                break;
            default:
                // A non-primitive shape without its own path but with a non-empty method_97 value
                // becomes a rectangle. Otherwise it falls through and stores the null path with
                // the points.
                if (shapeType == ShapeType.NonPrimitive && builder.method_27().GetPaths() == null)
                {
                    if (!builder.method_27().method_97().IsEmpty)
                    {
                        BuildRectangle(builder);
                        break;
                    }
                }

                builder.method_12(builder.method_27().GetPaths());
                builder.method_14(points);
                break;
        }
    }

    /// <summary>
    /// The path is a MoveTo, a LineTo spanning three further points, then Close. Example: CoordSize
    /// 100 x 50 gives (0,0), (100,0), (100,50), (0,50).
    /// </summary>
    private static void BuildRectangle(PathBuilder builder)
    {
        var csize = builder.method_27().CoordSize;
        // The stored segment array is then filled in place through method_11; points work the same
        // way through method_14 and method_13.
        builder.method_12(new PathSegment[3]);
        builder.method_11()[0] = new PathSegment(PathCommand.MoveTo, 0);
        builder.method_11()[1] = new PathSegment(PathCommand.LineTo, 3);
        builder.method_14(new PointF[4]);
        builder.method_13()[0] = PointF.Empty;
        builder.method_13()[1] = new PointF(csize.Width, 0f);
        builder.method_13()[2] = new PointF(csize.Width, csize.Height);
        builder.method_13()[3] = new PointF(0f, csize.Height);
        builder.method_11()[2] = new PathSegment(PathCommand.Close, 0);
    }

    private static void BuildLine(PathBuilder builder)
    {
        var csize = builder.method_27().CoordSize;
        builder.method_12(new PathSegment[2]);
        builder.method_11()[0] = new PathSegment(PathCommand.MoveTo, 0);
        builder.method_11()[1] = new PathSegment(PathCommand.LineTo, 1);
        builder.method_14(new PointF[2]);
        // Point 0 keeps the array default (0, 0), giving a diagonal to the far corner.
        builder.method_13()[1] = new PointF(csize.Width, csize.Height);
    }

    /// <summary>
    /// The center is stored at points 0 and 1, followed by a fixed third point, for the three-point
    /// segment. The returned rectangle is the text area, not the path.
    /// </summary>
    private static RectangleF BuildEllipse(PathBuilder builder)
    {
        var csize = builder.method_27().CoordSize;
        builder.method_12(new PathSegment[2]);
        builder.method_11()[0] = new PathSegment(PathCommand.AngleEllipse, 3);
        builder.method_14(new PointF[3]);
        var centerX = csize.Width * 0.5f;
        var centerY = csize.Height * 0.5f;
        builder.method_13()[0] = new PointF(centerX, centerY);
        builder.method_13()[1] = new PointF(centerX, centerY);
        builder.method_13()[2] = new PointF(0f, -23592960f);
        builder.method_11()[1] = new PathSegment(PathCommand.Close, 0);
        var area = GetEllipseTextBounds(csize);
        return area;
    }

    /// <summary>
    /// Intersects the ellipse with its diagonal y = (h / w) x about the center, then shifts both
    /// meeting points by the half sizes. The result is the rectangle whose corners touch the
    /// ellipse. Example: 200 x 100 gives slope 0.5 and x1 = sqrt(10000 * 2500 / (2500 + 2500)) ≈
    /// 70.71, so the rectangle runs from (29.29, 14.64) to (170.71, 85.36).
    /// </summary>
    private static RectangleF GetEllipseTextBounds(Size size)
    {
        var num1 = size.Height / (float) size.Width;
        var num2 = size.Width * 0.5f;
        var num3 = size.Height * 0.5f;
        float x1;
        var num4 = num3 * num3;
        var num5 = num2 * num2;
        x1 = (float) Math.Sqrt(num5 * num4 / (num4 + num1 * num1 * num5));
        var x2 = num1 * x1;
        var x3 = -x1;
        var y = num1 * x3;
        var point1 = new PointF(x3 + num2, y + num3);
        var point2 = new PointF(x1 + num2, x2 + num3);
        var sizeF = new SizeF(point2.X - point1.X, point2.Y - point1.Y);
        return new RectangleF(point1, sizeF);
    }

    /// <summary>
    /// The longer side of method_31 keeps radius, and the other side gets radius times the
    /// short-to-long ratio, truncated to int. width serves as each corner's vertical offset and
    /// height as its horizontal offset. The path starts on the left edge below the top-left corner
    /// and passes the top-left, top-right, bottom-right and bottom-left corners. Each quadrant is
    /// followed by a straight edge, and Close draws the last one.
    /// </summary>
    private static void BuildRoundRectangle(PathBuilder builder, int radius, Size size)
    {
        int width;
        int height;
        if (builder.method_31().Width > builder.method_31().Height)
        {
            width = radius;
            height = (int) (builder.method_31().Height / builder.method_31().Width * radius);
        }
        else
        {
            height = radius;
            width = (int) (builder.method_31().Width / builder.method_31().Height * radius);
        }
        builder.method_12(new PathSegment[10]);
        builder.method_14(new PointF[8]);
        builder.method_11()[0] = new PathSegment(PathCommand.MoveTo, 0);
        builder.method_13()[0] = new PointF(0f, width);
        builder.method_11()[1] = new PathSegment(PathCommand.EllipticalQuadrantY, 1);
        builder.method_13()[1] = new PointF(height, 0f);
        builder.method_11()[2] = new PathSegment(PathCommand.LineTo, 1);
        builder.method_13()[2] = new PointF(size.Width - height, 0f);
        builder.method_11()[3] = new PathSegment(PathCommand.EllipticalQuadrantX, 1);
        builder.method_13()[3] = new PointF(size.Width, width);
        builder.method_11()[4] = new PathSegment(PathCommand.LineTo, 1);
        builder.method_13()[4] = new PointF(size.Width, size.Height - width);
        builder.method_11()[5] = new PathSegment(PathCommand.EllipticalQuadrantY, 1);
        builder.method_13()[5] = new PointF(size.Width - height, size.Height);
        builder.method_11()[6] = new PathSegment(PathCommand.LineTo, 1);
        builder.method_13()[6] = new PointF(height, size.Height);
        builder.method_11()[7] = new PathSegment(PathCommand.EllipticalQuadrantX, 1);
        builder.method_13()[7] = new PointF(0f, size.Height - width);
        builder.method_11()[8] = new PathSegment(PathCommand.Close, 1);
        builder.method_11()[9] = new PathSegment(PathCommand.End, 0);
    }

    private static float ResolveAdjustedValue(FlagHolder holder, int[] values)
    {
        // A flagged index is offset by 3 before reading the results, unlike ResolveValue.
        return holder.method_0() ? values[holder.method_1() - 3] : holder.method_1();
    }

    /// <summary>
    /// A flagged holder with no results yields 0, so rectangles still resolve for shapes without
    /// formulas.
    /// </summary>
    private static float ResolveValue(FlagHolder holder, int[] values)
    {
        if (holder.method_0() && values == null)
        {
            return 0f;
        }
        return holder.method_0() ? values[holder.method_1()] : holder.method_1();
    }

    /// <summary>
    /// Formulas run in array order, and each result is stored before the next formula runs, so
    /// formula i can read results 0 to i - 1 through references 1024 + j. Returns null when the
    /// shape has no formulas.
    /// </summary>
    internal static int[] EvaluateFormulas(Shape shape)
    {
        var formulas = shape.GetConnectors();
        if (formulas != null && formulas.Length > 0)
        {
            var array3 = new int[formulas.Length];
            for (var i = 0; i < formulas.Length; i++)
            {
                var formula = formulas[i];
                // A set flag makes the argument a reference for ResolveFormulaParameter, and a
                // clear flag uses it literally. The three arguments use IsLocked, IsVisible and
                // IsSelected in turn.
                var param1 = formula.IsLocked()
                    ? ResolveFormulaParameter(shape, array3, formula.Left)
                    : formula.Left;
                var param2 = formula.IsVisible()
                    ? ResolveFormulaParameter(shape, array3, formula.Top)
                    : formula.Top;
                var param3 = formula.IsSelected()
                    ? ResolveFormulaParameter(shape, array3, formula.Right)
                    : formula.Right;
                int value;
                switch (formula.enum554_0)
                {
                    case FormulaOperation.Sum:
                        // Example: 10, 5, 3 give 12.
                        value = param1 + param2 - param3;
                        break;
                    case FormulaOperation.Product:
                        // Example: 10, 6, 4 give 60 / 4 = 15, and a third argument of 0 leaves 60
                        // undivided.
                        value = param1 * param2;
                        if (param3 != 0)
                        {
                            value /= param3;
                        }

                        break;
                    case FormulaOperation.Mid:
                        // Integer division truncates: 3 and 4 give 3.
                        value = (param1 + param2) / 2;
                        break;
                    case FormulaOperation.Abs:
                        value = Math.Abs(param1);
                        break;
                    case FormulaOperation.Min:
                        value = Math.Min(param1, param2);
                        break;
                    case FormulaOperation.Max:
                        value = Math.Max(param1, param2);
                        break;
                    case FormulaOperation.If:
                        // Only a strictly positive first argument selects the second; zero or
                        // negative selects the third.
                        value = param1 > 0 ? param2 : param3;
                        break;
                    case FormulaOperation.Mod:
                        // Example: 3, 4, 0 give sqrt(25) = 5 before conversion by
                        // MathUtil.smethod_0.
                        value = MathUtil.smethod_0(
                            Math.Sqrt(param1 * param1 + param2 * param2 + param3 * param3));
                        break;
                    case FormulaOperation.Atan2:
                        // The angle result is multiplied by 65536, and Sin, Cos and Tan divide
                        // their angle argument by the same factor.
                        value = MathUtil.smethod_0(AngleUtils.smethod_1(Math.Atan2(param2, param1)) * 65536.0);
                        break;
                    case FormulaOperation.Sin:
                        value = MathUtil.smethod_0(param1 * Math.Sin(AngleUtils.smethod_0(param2 / 65536f)));
                        break;
                    case FormulaOperation.Cos:
                        value = MathUtil.smethod_0(param1 * Math.Cos(AngleUtils.smethod_0(param2 / 65536f)));
                        break;
                    case FormulaOperation.CosAtan2:
                        value = MathUtil.smethod_0(param1 * Math.Cos(Math.Atan2(param3, param2)));
                        break;
                    case FormulaOperation.SinAtan2:
                        value = MathUtil.smethod_0(param1 * Math.Sin(Math.Atan2(param3, param2)));
                        break;
                    case FormulaOperation.Sqrt:
                        value = MathUtil.smethod_0(Math.Floor(Math.Sqrt(param1)));
                        break;
                    case FormulaOperation.SumAngle:
                        // Example: 0, 2, 1 give 2 * 65536 - 65536 = 65536.
                        value = param1 + param2 * 65536 - param3 * 65536;
                        break;
                    case FormulaOperation.Ellipse:
                        // Example: 3, 5, 10 give 10 * sqrt(1 - 0.36) = 8.
                        value = MathUtil.smethod_0(param3 * Math.Sqrt(1.0 - Math.Pow(param1 / (double) param2, 2.0)));
                        break;
                    case FormulaOperation.Tan:
                        value = MathUtil.smethod_0(param1 * Math.Tan(AngleUtils.smethod_0(param2 / 65536f)));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                array3[i] = value;
            }

            return array3;
        }
        return null;
    }

    /// <summary>
    /// References from 1024 to 1151 read result parameter - 1024. A result not yet computed reads
    /// as 0 because the array starts zeroed. Other codes return shape properties, with 327 to 334
    /// mapping to adjust values 1 to 8, and unknown codes throw.
    /// </summary>
    private static int ResolveFormulaParameter(Shape shape, int[] values, int parameter)
    {
        if (parameter >= 1024 && parameter <= 1151)
        {
            return values[parameter - 1024];
        }
        switch (parameter)
        {
            case 508:
                return shape.Stroked ? 1 : 0;
            case 320:
                return shape.method_82() + shape.method_104() / 2;
            case 321:
                return shape.method_84() + shape.method_105() / 2;
            case 322:
                return shape.method_104();
            case 323:
                return shape.method_105();
            case 327:
                return shape.GetAdjustValue(1);
            case 328:
                return shape.GetAdjustValue(2);
            case 329:
                return shape.GetAdjustValue(3);
            case 330:
                return shape.GetAdjustValue(4);
            case 331:
                return shape.GetAdjustValue(5);
            case 332:
                return shape.GetAdjustValue(6);
            case 333:
                return shape.GetAdjustValue(7);
            case 334:
                return shape.GetAdjustValue(8);
            case 339:
                return shape.GetTopInset();
            case 340:
                return shape.GetBottomInset();
            case 1271:
                return (int) UnitConverter.smethod_57((int) shape.GetDisplayScale());
            case 1272:
                return (int) ConvertUtil.PointToPixel(shape.Width);
            case 1273:
                return (int) ConvertUtil.PointToPixel(shape.Height);
            case 1276:
                return UnitConverter.smethod_46(shape.Width);
            case 1277:
                return UnitConverter.smethod_46(shape.Height);
            case 1278:
                return UnitConverter.smethod_46(shape.Width * 0.5);
            case 1279:
                return UnitConverter.smethod_46(shape.Height * 0.5);
        }

        throw new ArgumentOutOfRangeException("param", string.Format("Formula calculated parameter has value of: {0}", parameter));
    }
}
