/*
 * Lays out a two-axis cartesian plot. It turns category/value pairs into drawing coordinates,
 * sizes the offsets float_0 to float_3 around the plot from measured axis labels and the axis
 * title, and emits axis lines, ticks, gridlines, labels and the title into shape groups.
 * LayoutAxes sizes things in a fixed order: value-label room, category-label fitting, crossing
 * adjustment, title space, then minimum floors. Category-label fitting may shrink labelWidth and
 * labelCharLimit or write a -45 or -90 degree rotation into the category axis text properties.
 * Every drawing method reads the offsets through ToChartPoint, so sizing has to finish before
 * ticks, gridlines or labels are produced. chartAxis_0 serves as the category axis and chartAxis_1
 * as the value axis throughout.
 */
using System;
using System.Collections;
using System.Drawing;
using Aspose.Words.Drawing.Charts;
using System.Text.RegularExpressions;

internal class ChartAxisLayout : AxisLayoutBase
{
    #region Fields
    /// <summary>
    /// Width limit handed to category label measuring and building. FitCategoryLabels sets it from
    /// method_5(), method_6() or GetRotatedLabelWidth before MeasureVerticalAxis measures with it,
    /// and PositionAxisLabel and GetEdgeLabelSize use it for category labels.
    /// </summary>
    private float labelWidth;
    protected ChartContext chartGroup;
    protected ChartDefinition chartModel;
    /// <summary>
    /// Lazy caches filled by GetValueLabelSize and GetCategoryLabelSize. SizeF.Empty means not yet
    /// measured, so a measured size of 0 by 0 is measured again on every call.
    /// </summary>
    private SizeF valueLabelSize = SizeF.Empty;
    private SizeF categoryLabelSize = SizeF.Empty;
    /// <summary>
    /// Created by LayoutTitle only when the series collection's method_14() is non-null. While it
    /// exists and bool_0 is set, CreateAxisTicksX draws no category labels.
    /// </summary>
    private AxisTitleLayout axisTitle;
    /// <summary>
    /// Character cap for label text. It starts at 22 and is only ever lowered, by
    /// GetRotatedLabelWidth, and it stays lowered for all later category label measuring and
    /// drawing. PositionAxisLabel uses a fixed 22 for value labels instead, though MeasureLabels
    /// reads this field.
    /// </summary>
    private int labelCharLimit = 22;
    #endregion
    #region Constructors
    internal ChartAxisLayout(
        ChartDefinition chart,
        IChartAxisProvider axisProvider,
        ChartRenderContext context,
        RectangleF bounds,
        bool layoutFlag)
        : base(axisProvider.GetPrimaryAxis(), axisProvider.GetSecondaryAxis(), context, bounds, layoutFlag)
    {

        chartModel = chart;
        // The provider must be a ChartContext, or this cast throws InvalidCastException.
        chartGroup = (ChartContext)axisProvider;
        // chartModel and chartGroup are stored before vmethod_8() runs, so any override it reaches
        // already sees them. Field initializers such as labelCharLimit ran even before the base
        // constructor.
        vmethod_8();
    }
    #endregion

    #region Other Methods
    /// <summary>
    /// Maps the crossing point of the two axes, each axis cache's method_17(), into plot
    /// coordinates, without the half-step shifts that TransformPoint adds.
    /// </summary>
    public override PointF ComputeOrigin()
    {
        return ToChartPoint(
            chartAxis_0.GetAxisCache().method_17(),
            chartAxis_1.GetAxisCache().method_17());
    }

    /// <summary>
    /// bool_0 picks which argument is the category: when set, first is the category and second the
    /// value; otherwise they swap. The result then moves right by half a category step and up by
    /// half a value step, each only when that axis places data between ticks, so points sit
    /// mid-slot.
    /// </summary>
    public override PointF TransformPoint(float first, float second, bool convertCategory)
    {
        var x = (bool_0) ? first : second;
        var y = (bool_0) ? second : first;
        var point = ConvertToPoint(x, y, convertCategory);
        return new PointF(point.X + GetCategoryHalfStep(), point.Y - GetValueHalfStep());
    }

    protected PointF ToChartPoint(float category, float value)
    {
        return ConvertToPoint(category, value, false);
    }

    /// <summary>
    /// Subtracts each axis's method_13() so positions count from the axis start, scales them by
    /// unit length, and mirrors against the full extent depending on orientation; float_0 and
    /// float_2 then offset the result. With method_5() = 400 and a scaled category of 100, normal
    /// orientation gives x = 300 before float_0, and reversed gives x = 100.
    /// </summary>
    protected PointF ConvertToPoint(float category, float value, bool convertCategory)
    {
        if (convertCategory)
        {
            // Only date and category axes map the raw position through method_2; other axis types
            // use the number unchanged.
            if (chartAxis_0.GetAxisType() == AxisPosition.Date || chartAxis_0.GetAxisType() == AxisPosition.Category)
            {
                category = chartAxis_0.GetAxisCache().method_2(category);
            }
        }
        category -= (chartAxis_0.GetAxisCache()).method_13();
        value -= (chartAxis_1.GetAxisCache()).method_13();
        var x = (chartAxis_0.IsOrientationNormal()) ? method_5() - ScaleCategory(category) : ScaleCategory(category);
        x += float_0;
        var y = (chartAxis_1.IsOrientationNormal()) ? ScaleValue(value) : method_6() - ScaleValue(value);
        y += float_2;
        return new PointF(x, y);
    }

    /// <summary>
    /// Both scalers pass smethod_0 the unit length, the axis extent divided by the cache's
    /// vmethod_3(), together with the axis.
    /// </summary>
    private float ScaleCategory(float category)
    {
        return smethod_0(category, GetCategoryUnitLength(), chartAxis_0);
    }

    private float ScaleValue(float value)
    {
        return smethod_0(value, GetValueUnitLength(), chartAxis_1);
    }

    /// <summary>
    /// The span runs from the value axis's method_13() to method_12() at the crossing category.
    /// Each category gridline crosses that whole span at its tick's X, with minor lines drawn
    /// before major ones so the major lines are emitted last.
    /// </summary>
    protected override void DrawHorizontalGridlines()
    {
        var start = ToChartPoint(chartAxis_0.GetAxisCache().method_17(), chartAxis_1.GetAxisCache().method_13());
        var end = ToChartPoint(chartAxis_0.GetAxisCache().method_17(), chartAxis_1.GetAxisCache().method_12());
        if (chartAxis_0.GetMinorGridlines() != null)
        {
            DrawTickMarks(chartAxis_0, start, end, true, false);
        }
        if (chartAxis_0.GetMajorGridlines() != null)
        {
            DrawTickMarks(chartAxis_0, start, end, true, true);
        }
    }

    /// <summary>
    /// Same as DrawHorizontalGridlines with the roles swapped: value gridlines run across the
    /// category span at each tick's Y.
    /// </summary>
    protected override void DrawVerticalGridlines()
    {
        var start = ToChartPoint(chartAxis_0.GetAxisCache().method_13(), chartAxis_1.GetAxisCache().method_17());
        var end = ToChartPoint(chartAxis_0.GetAxisCache().method_12(), chartAxis_1.GetAxisCache().method_17());
        if (chartAxis_1.GetMinorGridlines() != null)
        {
            DrawTickMarks(chartAxis_1, start, end, false, false);
        }
        if (chartAxis_1.GetMajorGridlines() != null)
        {
            DrawTickMarks(chartAxis_1, start, end, false, true);
        }
    }

    /// <summary>
    /// Major lines use the cache's method_10() label list, minor lines its method_11(). Each
    /// label's position fills both coordinates of ToChartPoint. Only X is kept when vertical and
    /// only Y otherwise, and the other ends come from start and end.
    /// </summary>
    protected virtual void DrawTickMarks(Aspose.Words.Drawing.Charts.ChartAxis axis,
                                      PointF start, PointF end,
                                      bool vertical, bool major)
    {
        var tickMarks = (major) ? axis.GetAxisCache().method_10() : axis.GetAxisCache().method_11();
        var line = (major) ? axis.GetMajorGridlines() : axis.GetMinorGridlines();
        foreach (var label in tickMarks)
        {
            PointF lineStart, lineEnd;
            var pointF = ToChartPoint(label.vmethod_6(), label.vmethod_6());
            lineStart = (vertical) ? new PointF(pointF.X, start.Y) : new PointF(start.X, pointF.Y);
            lineEnd = (vertical) ? new PointF(pointF.X, end.Y) : new PointF(end.X, pointF.Y);
            method_2(lineStart, lineEnd, line, major);
        }
    }

    /// <summary>
    /// Draws the category axis line, one tick per ticked label and the category labels into the
    /// group. The calls class1250_0.method_1(group) and method_2() bracket all the drawing, so new
    /// drawing belongs between them.
    /// </summary>
    protected override ChartShapeGroup CreateAxisTicksX()
    {
        var start = ToChartPoint(chartAxis_0.GetAxisCache().method_13(), chartAxis_1.GetAxisCache().method_17());
        var end = ToChartPoint(chartAxis_0.GetAxisCache().method_12(), chartAxis_1.GetAxisCache().method_17());

        var group = new ChartShapeGroup();
        class1250_0.method_1(group);

        method_1(start, end, chartAxis_0.GetAxisLine());

        // With exactly two labels, the last one is always handled even when its vmethod_4() is
        // false.
        var hasTwoLabels = chartAxis_0.GetAxisCache().method_10().Length == 2;
        // This reads the category axis's first label. When that label's kind
        // is None, the label-interval count starts at index 1 instead of 0.
        var firstIndex = (chartAxis_0.GetAxisCache().method_10()[0].method_5() != Enum453.None) ? 0 : 1;

        for (var i = 0; i < chartAxis_0.GetAxisCache().method_10().Length; i++)
        {
            var label = chartAxis_0.GetAxisCache().method_10()[i];
            var isLast = i + 1 == chartAxis_0.GetAxisCache().method_10().Length;
            if (label.vmethod_4() || isLast && hasTwoLabels)
            {
                var tickPoint = ToChartPoint(label.vmethod_6(), chartAxis_1.GetAxisCache().method_17());
                var tickSetting = chartAxis_0.GetProperties().method_3(ChartAxisProperty.TickMarksMajor);
                // A tick is skipped only when TickMarksMajor is explicitly set to None; an unset
                // property (null) still draws.
                if (!(tickSetting != null && (TickMarkType)tickSetting == TickMarkType.None))
                {
                    var tickFrom = tickPoint.Y;
                    var tickTo = tickPoint.Y;
                    // Cross extends the tick both ways. Inside goes one way: +Y for a Top axis,
                    // otherwise -Y. Every other kind goes +Y for a Bottom axis, otherwise -Y. For
                    // example, tick length 5 at Y = 200 on a Bottom axis with outside ticks draws
                    // from 205 to 200.
                    switch (chartAxis_0.GetMajorTickMark())
                    {
                    case TickMarkType.Cross:
                        tickFrom += chartAxis_0.GetTickLength();
                        tickTo -= chartAxis_0.GetTickLength();
                        break;

                    case TickMarkType.Inside:
                        tickFrom += (chartAxis_0.GetEffectivePosition() == AxisPosition2.Top) ? chartAxis_0.GetTickLength() : -chartAxis_0.GetTickLength();
                        break;

                    default:
                        tickFrom += (chartAxis_0.GetEffectivePosition() == AxisPosition2.Bottom) ? chartAxis_0.GetTickLength() : -chartAxis_0.GetTickLength();
                        break;
                    }
                    method_1(new PointF(tickPoint.X, tickFrom),
                        new PointF(tickPoint.X, tickTo), chartAxis_0.GetAxisLine());
                }
                // Category labels are suppressed while an axis title exists and bool_0 is set.
                if (axisTitle == null || !bool_0)
                {
                    // The interval counts from firstIndex. With interval 2 and firstIndex 1,
                    // indices 1, 3 and 5 get labels; index 0 gives -1 % 2 = -1 in C#, so it is
                    // skipped.
                    if ((i - firstIndex) % GetCategoryLabelInterval() == 0)
                    {
                        method_0(label, false);
                    }
                }
            }
        }
        class1250_0.method_2();
        return group;
    }

    /// <summary>
    /// Mirror of CreateAxisTicksX for the value axis. Ticks run along X at each label's Y, with
    /// Left and Right choosing direction, and labels follow GetValueLabelInterval() with no
    /// axis-title check.
    /// </summary>
    protected override ChartShapeGroup CreateAxisTicksY()
    {
        var start = ToChartPoint(chartAxis_0.GetAxisCache().method_17(), chartAxis_1.GetAxisCache().method_13());
        var end = ToChartPoint(chartAxis_0.GetAxisCache().method_17(), chartAxis_1.GetAxisCache().method_12());

        var group = new ChartShapeGroup();
        class1250_0.method_1(group);

        method_1(start, end, chartAxis_1.GetAxisLine());
        var hasTwoLabels = chartAxis_1.GetAxisCache().method_10().Length == 2;
        var firstIndex = (chartAxis_1.GetAxisCache().method_10()[0].method_5() != Enum453.None) ? 0 : 1;

        for (var i = 0; i < chartAxis_1.GetAxisCache().method_10().Length; i++)
        {
            var label = chartAxis_1.GetAxisCache().method_10()[i];
            var isLast = i + 1 == chartAxis_1.GetAxisCache().method_10().Length;
            if (label.vmethod_4() || isLast && hasTwoLabels)
            {
                var tickPoint = ToChartPoint(chartAxis_0.GetAxisCache().method_17(), label.vmethod_6());
                var tickSetting = chartAxis_1.GetProperties().method_3(ChartAxisProperty.TickMarksMajor);
                if (!(tickSetting != null && (TickMarkType)tickSetting == TickMarkType.None))
                {
                    var tickFrom = tickPoint.X;
                    var tickTo = tickPoint.X;
                    switch (chartAxis_1.GetMajorTickMark())
                    {
                    case TickMarkType.Cross:
                        tickFrom += chartAxis_1.GetTickLength();
                        tickTo -= chartAxis_1.GetTickLength();
                        break;

                    case TickMarkType.Inside:
                        tickFrom += (chartAxis_1.GetEffectivePosition() == AxisPosition2.Left) ? chartAxis_1.GetTickLength() : -chartAxis_1.GetTickLength();
                        break;

                    default:
                        tickFrom += (chartAxis_1.GetEffectivePosition() == AxisPosition2.Right) ? chartAxis_1.GetTickLength() : -chartAxis_1.GetTickLength();
                        break;
                    }

                    method_1(new PointF(tickFrom, tickPoint.Y),
                        new PointF(tickTo, tickPoint.Y), chartAxis_1.GetAxisLine());
                }
                if ((i - firstIndex) % GetValueLabelInterval() == 0)
                {
                    method_0(label, true);
                }
            }
        }
        class1250_0.method_2();

        return group;
    }

    /// <summary>
    /// Anchors the label at its own axis position and at the other axis's method_18(). Value labels
    /// get GetValueLabelMaxWidth(), a fixed 22-character cap and at least one value step of height,
    /// or one text line if that is taller. Category labels get labelWidth, labelCharLimit and
    /// height limit 0. The built label is moved to its computed point and added to
    /// class1250_0.method_3().
    /// </summary>
    protected override void PositionAxisLabel(AxisLabelItem label, bool isValueAxis)
    {
        var category = (isValueAxis) ? chartAxis_0.GetAxisCache().method_18() : label.vmethod_6();

        var value = (isValueAxis) ? label.vmethod_6() : chartAxis_1.GetAxisCache().method_18();

        var axis = (isValueAxis) ? chartAxis_1 : chartAxis_0;
        var anchor = ToChartPoint(category, value);
        var maxWidth = (isValueAxis) ? GetValueLabelMaxWidth() : labelWidth;
        var charLimit = (isValueAxis) ? 22 : labelCharLimit;
        var maxHeight = (isValueAxis) ? Math.Max(GetValueStep(), ChartHelper.smethod_2(axis.GetTextProperties(), class1250_0, false)) : 0f;

        var dataLabel = label.method_1(maxWidth, maxHeight, charLimit, axis.GetTextProperties(), axis.GetAxisLine(), class1250_0);
        var point = (isValueAxis) ? GetValueLabelPosition(axis, dataLabel, anchor) : GetCategoryLabelPosition(axis, dataLabel, anchor);

        dataLabel.method_1().imethod_0().method_13(point.X, point.Y);
        class1250_0.method_3().method_5(dataLabel.method_1());
    }

    /// <summary>
    /// Runs only after LayoutTitle has created axisTitle. The title's top is the layout height
    /// minus its method_14() when bool_1 is clear, otherwise minus float_3. Its X is float_0 less
    /// the title's method_13(), forced to 0 when both bool_1 and bool_0 are clear.
    /// </summary>
    protected override void LayoutAxisTitle()
    {
        if (axisTitle != null)
        {
            var left = (bool_0) ? float_0 : 0f;
            var right = (bool_0) ? float_1 : 0f;

            var titleGroup = axisTitle.method_4(left, right);
            float top;
            if (!bool_1)
            {
                var bounds = rectangleF_0;
                top = bounds.Height - axisTitle.method_14();
            }
            else
            {
                top = rectangleF_0.Height - float_3;
            }
            var offsetX = float_0 - axisTitle.method_13();
            if (!bool_1 && !bool_0)
            {
                offsetX = 0;
            }

            titleGroup.method_13(new ClipRegion());
            titleGroup.imethod_0().method_13(offsetX, top);
            class1250_0.method_3().method_5(titleGroup);
        }
    }

    /// <summary>
    /// Centres the label vertically on the anchor, raised by half a value step when between ticks.
    /// An outside label ends GetLabelOffsetDistance() left of the anchor, and an inside one starts
    /// that far right. For example, a label 40 wide with offset 5, placed outside, starts at
    /// anchor.X - 45.
    /// </summary>
    private PointF GetValueLabelPosition(Aspose.Words.Drawing.Charts.ChartAxis axis, DataLabel dataLabel, PointF anchor)
    {
        var x = anchor.X;
        var y = anchor.Y;
        y += -GetValueHalfStep() - (dataLabel.method_2().Height / 2f);
        x += (axis.IsLabelOutside()) ? -(dataLabel.method_2().Width + chartAxis_1.GetLabelOffsetDistance()) : chartAxis_1.GetLabelOffsetDistance();
        return new PointF(x, y);
    }

    /// <summary>
    /// Outside labels start the offset distance below the anchor, inside ones end that distance
    /// above it. Rotation in degrees (method_5) picks the horizontal case. The angle from method_4
    /// goes through Math.Sin, so it is in radians, and gives height2, half a text line times its
    /// sine. Rotations outside both open ranges, including 0, centre the label: half step 0 and
    /// width 60 move x by -30.
    /// </summary>
    private PointF GetCategoryLabelPosition(Aspose.Words.Drawing.Charts.ChartAxis axis, DataLabel dataLabel, PointF anchor)
    {
        var x = anchor.X;
        var y = anchor.Y;
        y += (axis.IsLabelOutside()) ? chartAxis_0.GetLabelOffsetDistance() : -(dataLabel.method_2().Height + chartAxis_0.GetLabelOffsetDistance());

        var rotation = chartAxis_0.GetTextProperties().method_2().method_33().method_5();
        var rotationAngle = chartAxis_0.GetTextProperties().method_2().method_33().method_4();
        var height = ChartHelper.smethod_2(chartAxis_0.GetTextProperties(), class1250_0, false);
        var height2 = (float)(height / 2 * Math.Sin(rotationAngle));
        if (rotation > 0 && rotation < 90)
        {
            x += (axis.IsLabelOutside()) ? GetCategoryHalfStep() + height2 : GetCategoryHalfStep() - dataLabel.method_2().Width + height2;
        }
        else if (rotation < 0 && rotation > -90)
        {
            x += (axis.IsLabelOutside()) ? GetCategoryHalfStep() - dataLabel.method_2().Width - height2 : GetCategoryHalfStep() + height2;
        }
        else
        {
            x += GetCategoryHalfStep() - (dataLabel.method_2().Width / 2f);
        }
        return new PointF(x, y);
    }

    /// <summary>
    /// Divides the category step (bool_0 set) or the value step by count, plus the gap fraction,
    /// minus the overlap fraction shared by count - 1 neighbours. With count 3, gap 150 and overlap
    /// 0 the divisor is 4.5, so a 90 step gives 20; with overlap 100 the divisor is 2.5 and the
    /// result is 36.
    /// </summary>
    internal float GetUnitSize(int count, int gapWidth, int overlap)
    {
        var panelWidth = (bool_0) ? GetCategoryStep() : GetValueStep();
        return panelWidth / (count + gapWidth / 100f - overlap / 100f * (count - 1));
    }

    /// <summary>
    /// The order matters. The crossing adjustment needs both measured sides, LayoutTitle can
    /// overwrite float_2 and float_3 or add to float_3, and the floors come last so nothing set
    /// earlier stays below method_7() or method_8().
    /// </summary>
    protected override void LayoutAxes()
    {
        MeasureHorizontalAxis();
        MeasureVerticalAxis();
        AdjustForCrossing();
        LayoutTitle();
        ApplyMinimumMargins();
    }

    /// <summary>
    /// When an axis's labels sit next to the axis, the offset on the labels' side is rescaled by
    /// how much of the other axis's range lies on that side of the crossing. method_7() or
    /// GetLabelOverhang is the fallback.
    /// </summary>
    private void AdjustForCrossing()
    {
        if (chartAxis_0.IsTickLabelNextTo())
        {
            if (chartAxis_0.IsLabelOutside())
            {
                float_3 = ScaleMargin(float_3, rectangleF_0.Height, GetValueSpanBeyondCrossing(), chartAxis_1.GetAxisCache().vmethod_3(), method_7());
            }
            else
            {
                float_2 = ScaleMargin(float_2, rectangleF_0.Height, GetValueSpanBeforeCrossing(), chartAxis_1.GetAxisCache().vmethod_3(), method_7());
            }
        }
        if (chartAxis_1.IsTickLabelNextTo())
        {
            if (chartAxis_1.IsLabelOutside())
            {
                float_0 = ScaleMargin(float_0, rectangleF_0.Width, GetCategorySpanBeyondCrossing(), chartAxis_0.GetAxisCache().vmethod_3(), GetLabelOverhang(true));
            }
            else
            {
                float_1 = ScaleMargin(float_1, rectangleF_0.Width, GetCategorySpanBeforeCrossing(), chartAxis_0.GetAxisCache().vmethod_3(), GetLabelOverhang(false));
            }
        }
    }

    private void ApplyMinimumMargins()
    {
        ApplyMinimumHorizontalMargins();
        ApplyMinimumVerticalMargins();
    }

    private void ApplyMinimumHorizontalMargins()
    {
        float_0 = Math.Max(float_0, method_8());
        float_1 = Math.Max(float_1, method_8());
    }

    private void ApplyMinimumVerticalMargins()
    {
        float_2 = Math.Max(float_2, method_7());
        float_3 = Math.Max(float_3, method_7());
    }

    /// <summary>
    /// Returns fallback when the margin's share of total is no more than the span's share of range;
    /// otherwise it shrinks the margin by the span share. For example, margin 50 of 500 is 0.1:
    /// against span 2 of range 10 (0.2) the fallback wins, and against 0.5 of 10 (0.05) the result
    /// is 0.95 × 50 = 47.5.
    /// </summary>
    private static float ScaleMargin(float margin, float total, float span, float range, float fallback)
    {
        var marginRatio = margin / total;
        var spanRatio = span / range;
        if (marginRatio <= spanRatio)
        {
            return fallback;
        }
        return (1 - spanRatio) * margin;
    }

    /// <summary>
    /// Only a value axis that is not deleted and shows tick labels reserves room. Label width plus
    /// offset goes to float_0 when labels are outside and to float_1 when inside, with method_8()
    /// on the other side. The floors apply either way.
    /// </summary>
    protected virtual void MeasureHorizontalAxis()
    {
        if (!chartAxis_1.GetDeleted() && !chartAxis_1.IsTickLabelPositionNone())
        {
            var margin = GetValueLabelWidth() + chartAxis_1.GetLabelOffsetDistance();
            float_0 = (chartAxis_1.IsLabelOutside()) ? margin : method_8();
            float_1 = (chartAxis_1.IsLabelOutside()) ? method_8() : margin;
        }
        ApplyMinimumHorizontalMargins();
    }

    /// <summary>
    /// FitCategoryLabels must run first, because it sets labelWidth, may lower labelCharLimit and
    /// may write a rotation, and this measurement reads all three. Outside labels put height plus
    /// offset in float_3, inside ones in float_2. No floor is applied here.
    /// </summary>
    protected virtual void MeasureVerticalAxis()
    {
        if (!chartAxis_0.GetDeleted() && !chartAxis_0.IsTickLabelPositionNone())
        {
            FitCategoryLabels();
            var labelSize = MeasureCategoryLabels(labelWidth);
            var margin = labelSize.Height + chartAxis_0.GetLabelOffsetDistance();
            float_2 = (chartAxis_0.IsLabelOutside()) ? method_7() : margin;
            float_3 = (chartAxis_0.IsLabelOutside()) ? margin : method_7();
        }
    }

    /// <summary>
    /// Acts only when method_14() is non-null. With bool_0 set, the title lays out against
    /// chartAxis_0, widens float_0 to fit it, and replaces float_2 and float_3 outright before
    /// returning. Otherwise float_3 grows by the title's method_14() plus the category label
    /// offset.
    /// </summary>
    private void LayoutTitle()
    {
        if (chartModel.GetSeriesCollection().method_14() != null)
        {
            var titleAxis = (bool_0) ? chartAxis_0 : chartAxis_1;
            axisTitle = new AxisTitleLayout(chartModel.GetSeriesCollection(), titleAxis, class1250_0, rectangleF_0, bool_1);
            if (bool_0)
            {
                float_0 = Math.Max(float_0, axisTitle.method_13());
            }
            float left = (bool_0) ? float_0 : 0, right = (bool_0) ? float_1 : 0;
            axisTitle.method_1(left, right);
            if (bool_0)
            {
                float_2 = method_7();
                float_3 = axisTitle.method_14();
                return;
            }
            float_3 += axisTitle.method_14() + chartAxis_0.GetLabelOffsetDistance();
        }
    }

    /// <summary>
    /// Decides how wide category labels may be and whether to rotate them. An explicit rotation is
    /// honoured: angles accepted by smethod_9 try the horizontal fit, angles other than ±90 use
    /// GetRotatedLabelWidth, and ±90 uses method_6(). Without one, a failed horizontal fit with the
    /// widest label filling its slot leads to a rotation written into the axis text properties,
    /// which GetLabelOverhang and GetCategoryLabelPosition read later.
    /// </summary>
    private void FitCategoryLabels()
    {
        labelWidth = method_5();
        var slotWidth = GetCategorySlotWidth();
        var labelSize = MeasureCategoryLabels(labelWidth);
        var rotation = (ShapeRotation)chartAxis_0.GetTextProperties().method_2().method_5(PropertyId.Rotation);
        if (rotation != null)
        {
            if (AngleUtils.smethod_9(rotation.method_5()))
            {
                TryFitHorizontalLabels(labelSize, slotWidth);
            }
            else if (!AngleUtils.smethod_12(rotation.method_5(), 90) && !AngleUtils.smethod_12(rotation.method_5(), -90))
            {
                labelWidth = GetRotatedLabelWidth();
                ExpandMarginsForLabels();
            }
            else
            {
                labelWidth = method_6();
                ExpandMarginsForLabels();
            }
        }
        else if (!TryFitHorizontalLabels(labelSize, slotWidth))
        {
            labelWidth = method_5();
            if (labelSize.Width >= slotWidth)
            {
                labelWidth = GetRotatedLabelWidth();
                var rotatedSize = MeasureCategoryLabels(labelWidth);
                // The choice is -45 when the rotated height is under 55% of the slot or the
                // rotated width is not under half of imethod_10().Height, and -90 otherwise. For
                // example, slot 100 with rotated height 50 gives -45.
                if (rotatedSize.Height < slotWidth * 0.55 || !(rotatedSize.Width < imethod_10().Height / 2))
                {
                    chartAxis_0.GetTextProperties().method_2().method_34(new ShapeRotation(UnitConverter.smethod_83(-45)));
                    ExpandMarginsForLabels();
                }
                else
                {
                    // The -90 case leaves float_0 and float_1 as they were.
                    chartAxis_0.GetTextProperties().method_2().method_34(new ShapeRotation(UnitConverter.smethod_83(-90)));
                }
            }
        }
    }

    /// <summary>
    /// Runs three tests, expanding the margins on the first that passes. First, the widest label
    /// fits one slot. Second, the number of labels passing smethod_3 times that width is under
    /// method_5(). Third, remeasured with labelWidth set to the slot plus two 91440f units, the
    /// widest fits the slot, with one extra unit allowed when shapes are not uniform. On false,
    /// labelWidth keeps the wider value.
    /// </summary>
    private bool TryFitHorizontalLabels(SizeF labelSize, float slotWidth)
    {
        if (labelSize.Width <= slotWidth)
        {
            ExpandMarginsForLabels();
            return true;
        }
        int labelCount = CountClassifiedLabels();
        if (labelCount * labelSize.Width < method_5())
        {
            ExpandMarginsForLabels();
            return true;
        }
        labelWidth = slotWidth + 91440f + 91440f;
        var sizeF = MeasureCategoryLabels(labelWidth);
        var limit = HaveUniformLabelShapes() ? slotWidth : slotWidth + 91440f;
        if (sizeF.Width <= limit)
        {
            ExpandMarginsForLabels();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises float_0 and float_1 to the edge-label overhangs and re-reads the overhangs after each
    /// raise. It repeats until both offsets cover the latest values, and the offsets only grow
    /// here.
    /// </summary>
    private void ExpandMarginsForLabels()
    {
        var left = GetLabelOverhang(true);
        var right = GetLabelOverhang(false);

        while (float_0 < left || float_1 < right)
        {
            float_0 = Math.Max(float_0, left);
            float_1 = Math.Max(float_1, right);
            left = GetLabelOverhang(true);
            right = GetLabelOverhang(false);
        }
    }

    /// <summary>
    /// Fits text along a 45° diagonal: availableHeight times √2, less one ellipsis width, with half
    /// of "iW" as the average character width. It keeps labelWidth when imethod_16() holds and the
    /// diagonal covers categoryLabelSize.Width, a cached field that stays Empty until
    /// GetCategoryLabelSize fills it. Otherwise it lowers labelCharLimit. For example, height 100,
    /// ellipsis 10 and half width 6 give a diagonal of about 131.4, a limit of 21 and a width of
    /// 136.
    /// </summary>
    private float GetRotatedLabelWidth()
    {
        var halfCharWidth = ChartHelper.smethod_3("iW", chartAxis_0.GetTextProperties(), class1250_0, false) / 2f;
        var ellipsisWidth = ChartHelper.smethod_3("...", chartAxis_0.GetTextProperties(), class1250_0, false);
        var availableHeight = bool_1 ? class1250_0.method_7().Height - rectangleF_0.Bottom : rectangleF_0.Height / 2f;
        var diagonal = (float)Math.Sqrt(availableHeight * availableHeight * 2) - ellipsisWidth;
        if (imethod_16() && diagonal >= categoryLabelSize.Width)
        {
            return labelWidth;
        }

        labelCharLimit = Math.Min((int)(diagonal / halfCharWidth), labelCharLimit);
        return bool_1 ? labelWidth : halfCharWidth * labelCharLimit + ellipsisWidth;
    }

    /// <summary>
    /// With a label interval above 1, the slot count is method_15() divided by the interval,
    /// rounded; otherwise it is method_15() - 1. For example, 12 with interval 3 gives 4 slots, so
    /// a width of 400 yields 100 per slot. The width is rectangleF_0.Width when bool_1 is set, else
    /// method_5().
    /// </summary>
    private float GetCategorySlotWidth()
    {
        var slotCount = GetCategoryLabelInterval() > 1 ? (int)Math.Round(chartAxis_0.GetAxisCache().method_15() / (double)GetCategoryLabelInterval()) : chartAxis_0.GetAxisCache().method_15() - 1;
        return bool_1 ? rectangleF_0.Width / slotCount : method_5() / slotCount;
    }

    /// <summary>
    /// Returns false as soon as two consecutive labels both pass CharacterClassifier.smethod_3 and
    /// differ in word lengths. The first label is compared with an empty string.
    /// </summary>
    private bool HaveUniformLabelShapes()
    {
        var previousText = string.Empty;
        foreach (var label in chartAxis_0.GetAxisCache().method_10())
        {
            string text = label.method_2(labelCharLimit);
            if (CharacterClassifier.smethod_3(previousText) && CharacterClassifier.smethod_3(text) && !HaveSameWordLengths(text, previousText))
            {
                return false;
            }
            previousText = text;
        }
        return true;
    }

    /// <summary>
    /// Measures only the first label of each run of consecutive labels whose truncated text has the
    /// same word-length pattern, so "Jan 1", "Feb 2" measures just "Jan 1". Width and height maxima
    /// are taken separately and may come from different labels; no labels gives 0 by 0.
    /// </summary>
    private SizeF MeasureCategoryLabels(float maxWidth)
    {
        var previousText = string.Empty;
        var distinctLabels = new ArrayList();
        foreach (AxisLabelItem label in chartAxis_0.GetAxisCache().method_10())
        {
            string text = label.method_2(labelCharLimit);
            if (!HaveSameWordLengths(text, previousText))
            {
                distinctLabels.Add(label);
            }
            previousText = text;
        }
        var maxLabelWidth = 0f;
        var maxLabelHeight = 0f;
        foreach (var obj in distinctLabels)
        {
            var sizeF = ((AxisLabelItem)obj).method_3(maxWidth, labelCharLimit, chartAxis_0.GetTextProperties(), class1250_0);
            maxLabelWidth = Math.Max(sizeF.Width, maxLabelWidth);
            maxLabelHeight = Math.Max(sizeF.Height, maxLabelHeight);
        }
        return new SizeF(maxLabelWidth, maxLabelHeight);
    }

    /// <summary>
    /// Counts labels whose text, truncated to labelCharLimit, passes CharacterClassifier.smethod_3.
    /// </summary>
    private int CountClassifiedLabels()
    {
        var count = 0;
        foreach (var label in chartAxis_0.GetAxisCache().method_10())
        {
            string text = label.method_2(labelCharLimit);
            if (CharacterClassifier.smethod_3(text))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Equal strings match. Otherwise the lengths must agree, and the pieces from splitting after
    /// each whitespace, which stays at the end of its piece, must have equal lengths in order. "ab
    /// cd" and "xy zw" match (3, 2); "abc d" and "ab cd" do not (4, 1 against 3, 2).
    /// </summary>
    private static bool HaveSameWordLengths(string first, string second)
    {
        if (first == second)
        {
            return true;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        var regex = new Regex("(?<=\\s)");
        var array = regex.Split(first);
        var array2 = regex.Split(second);
        if (array.Length != array2.Length)
        {
            return false;
        }
        for (var i = 0; i < array.Length; i++)
        {
            if (array[i].Length != array2[i].Length)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// How far the outermost category label reaches past the plot on one side; 0 when the axis is
    /// deleted or shows no tick labels. Orientation picks which end of the label list faces this
    /// side. Positive rotations overhang only where IsLabelOutside() differs from leftSide, and
    /// negative ones only where it matches; either way the amount is the full width, less half a
    /// step when between ticks. Unrotated labels overhang half their width, or 0 when between
    /// ticks.
    /// </summary>
    private float GetLabelOverhang(bool leftSide)
    {
        if (!chartAxis_0.GetDeleted() && !chartAxis_0.IsTickLabelPositionNone())
        {
            var fromStart = (leftSide) ? !chartAxis_0.IsOrientationNormal() : chartAxis_0.IsOrientationNormal();
            var edgeSize = GetEdgeLabelSize(fromStart);
            var rotation = chartAxis_0.GetTextProperties().method_2().method_33().method_5();
            if (rotation > 0 && rotation < 90)
            {
                if (chartAxis_0.IsLabelOutside() != leftSide)
                {
                    return (!chartAxis_0.IsBetweenTicks()) ? edgeSize.Width : edgeSize.Width - GetCategoryStep() / 2;
                }
                return 0f;
            }
            else if (rotation < 0 && rotation > -90)
            {
                if (chartAxis_0.IsLabelOutside() != leftSide)
                {
                    return 0f;
                }
                return (!chartAxis_0.IsBetweenTicks()) ? edgeSize.Width : edgeSize.Width - GetCategoryStep() / 2;
            }
            return (!chartAxis_0.IsBetweenTicks()) ? edgeSize.Width / 2f : 0f;
        }
        return 0f;
    }

    /// <summary>
    /// Starts at the first or last label and steps inward through the cache while the label held is
    /// of kind Enum453.None. It then measures that label with labelWidth and labelCharLimit.
    /// </summary>
    private SizeF GetEdgeLabelSize(bool fromStart)
    {
        var index = (fromStart) ? 0 : chartAxis_0.GetAxisCache().method_10().Length - 1;
        AxisLabelItem label = chartAxis_0.GetAxisCache().method_10()[index];
        if (fromStart)
        {
            for (; index < chartAxis_0.GetAxisCache().method_10().Length; label = chartAxis_0.GetAxisCache().method_10()[index++])
            {
                if (label.method_5() != Enum453.None)
                {
                    break;
                }
            }
        }
        else
        {
            for (; index >= 0; label = chartAxis_0.GetAxisCache().method_10()[index--])
            {
                if (label.method_5() != Enum453.None)
                {
                    break;
                }
            }
        }
        return label.method_3(labelWidth, labelCharLimit, chartAxis_0.GetTextProperties(), class1250_0);
    }

    /// <summary>
    /// Largest width and height across all labels, each measured within GetValueLabelMaxWidth() and
    /// labelCharLimit.
    /// </summary>
    private SizeF MeasureLabels(AxisLabelItem[] labels, Aspose.Words.Drawing.Charts.ChartAxis axis)
    {
        float maxWidth = 0, maxHeight = 0;
        for (int i = 0; i < labels.Length; i++)
        {
            SizeF size = labels[i].method_3(GetValueLabelMaxWidth(), labelCharLimit, axis.GetTextProperties(), class1250_0);
            maxWidth = Math.Max(maxWidth, size.Width);
            maxHeight = Math.Max(maxHeight, size.Height);
        }
        return new SizeF(maxWidth, maxHeight);
    }

    public override ChartLayoutKind GetLayoutKind()
    {
        return ChartLayoutKind.Cartesian;
    }

    /// <summary>
    /// With bool_1 set, outside value labels may use rectangleF_0.Left plus method_8(), and inside
    /// ones the space right of rectangleF_0 within class1250_0.method_7(). Otherwise the limit is
    /// class1250_0.method_11().
    /// </summary>
    private float GetValueLabelMaxWidth()
    {
        if (bool_1)
        {
            return chartAxis_1.IsLabelOutside() ? rectangleF_0.Left + method_8() : class1250_0.method_7().Width - rectangleF_0.Right;
        }
        return class1250_0.method_11();
    }

    /// <summary>
    /// Extent per unit of axis range: method_6() or method_5() divided by the cache's vmethod_3().
    /// For example, an extent of 300 over a range of 60 gives 5 per unit.
    /// </summary>
    private float GetValueUnitLength()
    {
        return method_6() / chartAxis_1.GetAxisCache().vmethod_3();
    }

    private float GetCategoryUnitLength()
    {
        return method_5() / chartAxis_0.GetAxisCache().vmethod_3();
    }

    /// <summary>
    /// Made positive, the part of the range on the far side of the crossing is method_12() -
    /// method_17() in normal orientation and method_17() - method_13() when reversed. For example,
    /// range 0 to 10 crossing at 2 gives 8 normal or 2 reversed, and the "before" helpers return
    /// vmethod_3() minus that.
    /// </summary>
    private float GetValueSpanBeyondCrossing()
    {
        return Math.Abs(chartAxis_1.IsOrientationNormal() ? (chartAxis_1.GetAxisCache().method_12() - chartAxis_1.GetAxisCache().method_17()) : (chartAxis_1.GetAxisCache().method_17() - chartAxis_1.GetAxisCache().method_13()));
    }

    private float GetValueSpanBeforeCrossing()
    {
        return chartAxis_1.GetAxisCache().vmethod_3() - GetValueSpanBeyondCrossing();
    }

    private float GetCategorySpanBeyondCrossing()
    {
        return Math.Abs(chartAxis_0.IsOrientationNormal() ? (chartAxis_0.GetAxisCache().method_12() - chartAxis_0.GetAxisCache().method_17()) : (chartAxis_0.GetAxisCache().method_17() - chartAxis_0.GetAxisCache().method_13()));
    }

    private float GetCategorySpanBeforeCrossing()
    {
        return chartAxis_0.GetAxisCache().vmethod_3() - GetCategorySpanBeyondCrossing();
    }

    private float GetValueLabelWidth()
    {
        return GetValueLabelSize().Width;
    }

    /// <summary>
    /// Spacing between adjacent entries of the method_10() label list; for example, 6 labels over
    /// 250 gives 50.
    /// </summary>
    private float GetValueStep()
    {
        return method_6() / (chartAxis_1.GetAxisCache().method_10().Length - 1);
    }

    /// <summary>
    /// Same spacing, but counted from the cache's method_16() instead of the label list length.
    /// </summary>
    private float GetValueMajorStep()
    {
        return method_6() / (chartAxis_1.GetAxisCache().method_16() - 1);
    }

    private int GetValueLabelInterval()
    {
        return (ChartHelper.smethod_25(GetValueMajorStep(), chartAxis_1.GetTextProperties(), class1250_0));
    }

    protected float GetCategoryStep()
    {
        return method_5() / (chartAxis_0.GetAxisCache().method_10().Length - 1);
    }

    private float GetCategoryMajorStep()
    {
        return method_5() / (chartAxis_0.GetAxisCache().method_16() - 1);
    }

    /// <summary>
    /// A positive tick label skip wins. Otherwise a NaN major unit lets the interval be computed
    /// from label sizes, and any set major unit gives 1.
    /// </summary>
    private int GetCategoryLabelInterval()
    {
        if (chartAxis_0.GetTickLabelSkip() > 0)
        {
            return chartAxis_0.GetTickLabelSkip();
        }
        if (double.IsNaN(chartAxis_0.GetMajorUnit()))
        {
            return ComputeCategoryLabelInterval();
        }
        return 1;
    }

    /// <summary>
    /// A rotated label (angle not accepted by smethod_9) spans one text line divided by |sin angle|
    /// along the axis, and overshooting the major step by under 10% still keeps every label. For
    /// example, step 40 and span 42 give overflow 0.05 and interval 1. Angles accepted by smethod_9
    /// compare the widest label with the step, and with no rotation property smethod_25 decides.
    /// </summary>
    private int ComputeCategoryLabelInterval()
    {
        var rotation = (ShapeRotation)chartAxis_0.GetTextProperties().method_2().method_5(PropertyId.Rotation);
        if (rotation != null)
        {
            if (!AngleUtils.smethod_9(rotation.method_5()))
            {
                var height = ChartHelper.smethod_2(chartAxis_0.GetTextProperties(), class1250_0, false);
                var sine = (float)Math.Abs(Math.Sin(rotation.method_4()));
                if (sine > 0)
                {
                    height /= sine;
                }
                var overflow = (height - GetCategoryMajorStep()) / GetCategoryMajorStep();
                if (overflow > 0 && overflow < 0.1)
                {
                    return 1;
                }
                return ChartHelper.smethod_26(GetCategoryMajorStep(), height);
            }
            var labelSize = GetCategoryLabelSize();
            return ChartHelper.smethod_26(GetCategoryMajorStep(), labelSize.Width);
        }
        return ChartHelper.smethod_25(GetCategoryMajorStep(), chartAxis_0.GetTextProperties(), class1250_0);
    }

    /// <summary>
    /// Half a category step when data sits between ticks, else 0; it centres points and labels in
    /// their slot.
    /// </summary>
    private float GetCategoryHalfStep()
    {
        if (!chartAxis_0.IsBetweenTicks())
        {
            return 0f;
        }
        return GetCategoryStep() / 2f;
    }

    private float GetValueHalfStep()
    {
        if (!chartAxis_1.IsBetweenTicks())
        {
            return 0f;
        }
        return GetValueStep() / 2f;
    }

    /// <summary>
    /// Measured once from the value axis labels and reused afterwards.
    /// </summary>
    private SizeF GetValueLabelSize()
    {
        if (valueLabelSize.IsEmpty)
        {
            valueLabelSize = MeasureLabels(chartAxis_1.GetAxisCache().method_10(), chartAxis_1);
        }
        return (valueLabelSize);
    }

    /// <summary>
    /// Measured once, with GetValueLabelMaxWidth() as the limit and labelCharLimit as it stands at
    /// that first call.
    /// </summary>
    private SizeF GetCategoryLabelSize()
    {
        if (categoryLabelSize.IsEmpty)
        {
            categoryLabelSize = MeasureCategoryLabels(GetValueLabelMaxWidth());
        }
        return (categoryLabelSize);
    }
    #endregion
}
