/*
 * Lays out and draws the axis area of a 3D chart in an oblique projection: rotation and elevation
 * give a depth vector (depthDeltaX, depthDeltaY), and each series sits one vector step further
 * back. Walls, depth gridlines, tick marks and series labels are built from front points and from
 * copies of those points pushed back by that vector or by the vector times the series count. The
 * axis-measuring overrides first compute the vector in UpdateDepthVector and then widen the
 * margins so the shifted content fits. The drawing overrides read the same vector afterward. The
 * constructor logs a warning when the chart options' method_8 check fails.
 */
using Aspose.Words.Drawing.Charts;
using System;
using System.Drawing;
internal class Perspective3DLayout : ChartAxisLayout
{
    /// <summary>
    /// Built on first use from the deltas and the series count, then reused and never rebuilt, so
    /// any later change to the deltas does not reach it.
    /// </summary>
    private ClipRegion depthTransform;
    /// <summary>
    /// Horizontal shift for one series of depth; its sign decides whether the left or the right
    /// margin grows.
    /// </summary>
    protected float depthDeltaX;
    /// <summary>
    /// Vertical shift for one series of depth; every transform applies it negated, so a positive
    /// value moves points up in Y-down drawing coordinates.
    /// </summary>
    protected float depthDeltaY;
    /// <summary>
    /// Guards maxLabelWidth so the series labels are measured only once.
    /// </summary>
    private bool maxLabelWidthComputed;
    private float maxLabelWidth;
    /// <summary>
    /// Until SetDepthRatio runs, GetDepthRatio reports 1.
    /// </summary>
    private bool depthRatioSet;
    private float depthRatio;
    internal Perspective3DLayout(ChartDefinition chart, IPrimaryChartAxisProvider axisProvider, ChartRenderContext context, 
        RectangleF bounds, bool isHorizontal) : base(chart, axisProvider, context, bounds, isHorizontal)
    {
        if (!GetChartOptions().method_8())
        {
            class1250_0.method_5().imethod_0().imethod_0(MessageSeverity.Warning, MessageCategory.Rendering, 
                "Perspective view of 3D charts is not supported.");
        }
        // Raises each margin to the depth extent its side needs; with zero deltas each minimum
        // comes out as zero or as method_8/method_7.
        EnsureMinimumMargins();
    }
    public override void DrawWalls()
    {
        // The four front corners of the plot come from the method_13 and method_12 values of both
        // axis caches; the lines below copy them onto the back plane.
        PointF origin = ToChartPoint(chartAxis_0.GetAxisCache().method_13(), 
            chartAxis_1.GetAxisCache().method_13());
        PointF xEnd = ToChartPoint(chartAxis_0.GetAxisCache().method_12(), 
            chartAxis_1.GetAxisCache().method_13());
        PointF yEnd = ToChartPoint(chartAxis_0.GetAxisCache().method_13(), 
            chartAxis_1.GetAxisCache().method_12());
        PointF farCorner = ToChartPoint(chartAxis_0.GetAxisCache().method_12(), 
            chartAxis_1.GetAxisCache().method_12());
        PointF originBack = GetDepthTransform().method_4(origin);
        PointF xEndBack = GetDepthTransform().method_4(xEnd);
        PointF yEndBack = GetDepthTransform().method_4(yEnd);
        PointF farCornerBack = GetDepthTransform().method_4(farCorner);
        ChartPathShape backWall = null;
        // The back and side walls are drawn only when their formats exist. The floor's format
        // getter never returns null, so the floor is always drawn.
        if (this.GetPrimaryWallFormat() != null)
        {
            // The back wall joins the four shifted corners; the side wall joins the front and back
            // copies of the origin-to-yEnd edge.
            backWall = DrawWall(originBack, xEndBack, farCornerBack, yEndBack, 
                this.GetPrimaryWallFormat().method_4(), this.GetPrimaryWallFormat().method_2(), true);
            backWall.method_16(MathUtil2.smethod_3(backWall.method_15(), 100f));
        }
        if (this.GetTertiaryWallFormat() != null)
        {
            ChartPathShape sideWall = DrawWall(origin, yEnd, yEndBack, originBack,
                this.GetTertiaryWallFormat().method_4(), this.GetTertiaryWallFormat().method_2(), true);
            sideWall.method_16(MathUtil2.smethod_3(sideWall.method_15(), 50f));
        }
        // The floor runs along the other axis at its method_17 crossing value, and bool_0 decides
        // which axis supplies that crossing value.
        PointF floorStart = bool_0 ?
            ToChartPoint(chartAxis_0.GetAxisCache().method_13(), chartAxis_1.GetAxisCache().method_17()) :
            ToChartPoint(chartAxis_0.GetAxisCache().method_17(), chartAxis_1.GetAxisCache().method_13());
        PointF floorEnd = bool_0 ?
            ToChartPoint(chartAxis_0.GetAxisCache().method_12(), chartAxis_1.GetAxisCache().method_17()) :
            ToChartPoint(chartAxis_0.GetAxisCache().method_17(), chartAxis_1.GetAxisCache().method_12());
        PointF floorStartBack = GetDepthTransform().method_4(floorStart);
        PointF floorEndBack = GetDepthTransform().method_4(floorEnd);
        if (this.GetSecondaryWallFormat() != null)
        {
            ChartPathShape floor = DrawWall(floorStart, floorEnd, floorEndBack, floorStartBack,
                this.GetSecondaryWallFormat().method_4(), this.GetSecondaryWallFormat().method_2(), true);
            floor.method_16(MathUtil2.smethod_3(floor.method_15(), 75f));
        }
    }
    private ChartPathShape DrawWall(PointF corner1, PointF corner2, PointF corner3, PointF corner4,
        AxisLine line, ColorPalette palette, bool usePrimaryFill)
    {
        PointF[] corners = new PointF[4];
        corners[0] = corner1;
        corners[1] = corner2;
        corners[2] = corner3;
        corners[3] = corner4;
        // Corners are passed in the order given, so each caller lists them around the quad's
        // outline.
        ChartPathShape wall = ChartPathShape.smethod_1(corners, false, true);
        if (usePrimaryFill)
        {
            ChartHelper.smethod_14(wall, line, palette, this.class1250_0.method_4().method_10(), 0);
        }
        else
        {
            ChartHelper.smethod_14(wall, line, palette, this.class1250_0.method_4().method_22(), 0);
        }
        // The wall is added to the output before it is returned, so callers adjust a shape that is
        // already placed.
        class1250_0.method_3().method_5(wall);
        return wall;
    }	
     
    public override RectangleF GetBounds()
    {
        // Widens the plot rectangle by the full depth extent. Example: float_0 50, depthDeltaX
        // -10, 3 series gives x 20 and a width of method_5() plus 30; a positive depthDeltaY
        // likewise raises the top.
        float x = (depthDeltaX < 0.0f) ? float_0 + depthDeltaX * GetSeriesCount() : float_0;
        float y = (depthDeltaY > 0.0f) ? float_2 - depthDeltaY * GetSeriesCount() : float_2;
        float width = method_5() + Math.Abs(depthDeltaX) * GetSeriesCount();
        float height = method_6() + Math.Abs(depthDeltaY) * GetSeriesCount();

        return new RectangleF(x, y, width, height);
    }
    internal ClipRegion ComputeDepthOffset(int index, int gapDepth)
    {
        // gapDepth / 100f stays fractional, so gapDepth 150 gives a divisor of 1 + 1.5 = 2.5, and
        // gapDepth / 200f gives 0.75.
        // With depthDeltaX 20, index 2: 20 / 2.5 * 0.75 + 40 = 46.
        float offsetX = (depthDeltaX / (1 + gapDepth / 100f) * (gapDepth / 200f)) + depthDeltaX * index;
        float offsetY = (depthDeltaY / (1 + gapDepth / 100f) * (gapDepth / 200f)) + depthDeltaY * index;
        ClipRegion offset = new ClipRegion();
        offset.method_13(offsetX, -offsetY);
        return offset;
    }
    internal ClipRegion ComputeDepthStep(int gapDepth)
    {
        // Same divisor as in ComputeDepthOffset: a gapDepth of 0 leaves the full delta as the
        // step.
        float stepX = depthDeltaX / (1 + gapDepth / 100f);
        float stepY = depthDeltaY / (1 + gapDepth / 100f);
        ClipRegion step = new ClipRegion();
        step.method_13(stepX, -stepY);
        return step;
    }
    protected override void AdjustForAxisSpacing()
    {
        // With more than one series, the clamped width is centred. Example: method_5() 200 and
        // ratio 0.5 give a shift of 50, added to both float_0 and float_1.
        if (GetSeriesCount() > 1)
        {
            float shift = (method_5() - method_5() * GetDepthRatio()) / 2f;
            float_1 += shift;
            float_0 += shift;
        }
    }
    protected override void MeasureHorizontalAxis()
    {
        base.MeasureHorizontalAxis();
        // The vector has to exist before ExpandMargins reads it.
        UpdateDepthVector();
        ExpandMargins();
    }
    protected override void MeasureVerticalAxis()
    {
        base.MeasureVerticalAxis();
        // Removes what the horizontal pass added, using the old deltas and the cached label width.
        // It must run before UpdateDepthVector overwrites those deltas, or the margins would grow
        // twice.
        ShrinkMargins();
        UpdateDepthVector();
        ExpandMargins();
        // Only this pass reserves vertical room for the depth.
        this.ExpandVerticalMargins();
    }
    protected override ChartShapeGroup CreateAxisTicksX()
    {
        ChartShapeGroup result = base.CreateAxisTicksX();
        // With negative elevation and an Auto-positioned X axis, method_9 is called on the tick
        // group.
        if ((GetElevation() < 0) && (AxisPosition2.Auto == chartAxis_0.GetPosition()))
        {
            result.method_9();
        }
        // A top-positioned X axis has its ticks moved by the full depth shift onto the back plane.
        if (AxisPosition2.Top == chartAxis_0.GetPosition())
        {
            result.method_13(new ClipRegion());
            result.imethod_0().method_15(GetDepthTransform());
        }
        return result;
    }
    protected override ChartShapeGroup CreateAxisTicksY()
    {
        ChartShapeGroup result = base.CreateAxisTicksY();
        // Y-axis ticks move to the back plane when the axis is on the left at rotation 180 or
        // more, or on the right below 180.
        if (((GetRotation() >= 180) && (AxisPosition2.Left == chartAxis_1.GetPosition())) ||
            ((GetRotation() < 180) && (AxisPosition2.Right == chartAxis_1.GetPosition())))
        {
            result.method_13(new ClipRegion());
            result.imethod_0().method_15(GetDepthTransform());
        }
        return result;
    }
    protected override void DrawTickMarks(ChartAxis axis, PointF start, PointF end, bool isHorizontal, bool isMajor)
    {
        AxisLabelItem[] items = isMajor ? axis.GetAxisCache().method_10() : axis.GetAxisCache().method_11();
        AxisLine line = isMajor ? axis.GetMajorGridlines() : axis.GetMinorGridlines();
        foreach (AxisLabelItem item in items)
        {
            // Both coordinates take the item's value; a horizontal line uses only X and a vertical
            // line only Y.
            PointF position = ToChartPoint(item.vmethod_6(), item.vmethod_6());
            PointF lineStart = isHorizontal ? new PointF(position.X, start.Y) : new PointF(start.X, position.Y);
            PointF lineEnd = isHorizontal ? new PointF(position.X, end.Y) : new PointF(end.X, position.Y);
            PointF lineStartBack = GetDepthTransform().method_4(lineStart);
            PointF lineEndBack = GetDepthTransform().method_4(lineEnd);
            // Rotation of exactly 180 takes the else branch here, unlike the >= 180 tests
            // elsewhere. The first branch draws the path back start, back end, front end; the
            // second draws front start, back start, back end.
            if (axis.IsVertical() && GetRotation() > 180)
            {
                PointF[] backPoints = new PointF[3];
                backPoints[0] = lineStartBack;
                backPoints[1] = lineEndBack;
                backPoints[2] = lineEnd;
                method_3(backPoints, line, isMajor);
            }
            else
            {
                PointF[] frontPoints = new PointF[3];
                frontPoints[0] = lineStart;
                frontPoints[1] = lineStartBack;
                frontPoints[2] = lineEndBack;
                method_3(frontPoints, line, isMajor);
            }
        }
    }
    protected override void DrawAxisTicks()
    {
        // At negative elevation the depth axis gets no ticks and no series labels.
        if (GetElevation() < 0)
        {
            return;
        }
        if ((GetVerticalAxis() != null) && !GetVerticalAxis().GetDeleted())
        {
            PointF first = ToChartPoint(chartAxis_0.GetAxisCache().method_13(), chartAxis_1.GetAxisCache().method_17());
            PointF second = ToChartPoint(chartAxis_0.GetAxisCache().method_12(), chartAxis_1.GetAxisCache().method_17());
            PointF leftPoint = (first.X < second.X) ? first : second;
            PointF rightPoint = (first.X > second.X) ? first : second;
            // Ticks start from the right floor corner below 180 degrees of rotation and from the
            // left one otherwise.
            PointF startPoint = IsRotationUnder180() ? rightPoint : leftPoint;
            ClipRegion step = new ClipRegion();
            step.method_13(depthDeltaX, -depthDeltaY);
            PointF current = startPoint;
            // Runs one step more than the series count so that ticks mark every slot boundary; 3
            // series give 4 ticks.
            for (int i = 0; i <= GetSeriesCount(); i++)
            {
                object tickMark = GetVerticalAxis().GetProperties().method_3(ChartAxisProperty.MajorTickMark);
                // A property that was never set (null) still counts as drawing ticks.
                if ((tickMark == null) || (((TickMarkType)tickMark) != TickMarkType.None))
                {
                    float outerX;
                    float innerX;
                    // Cross ticks reach both ways by the tick length. Inside and the other types
                    // point in opposite directions, and the side flips with rotation.
                    if (GetVerticalAxis().GetMajorTickMark() == TickMarkType.Cross)
                    {
                        outerX = current.X + chartAxis_1.GetTickLength();
                        innerX = current.X - chartAxis_1.GetTickLength();
                    }
                    else if (GetVerticalAxis().GetMajorTickMark() == TickMarkType.Inside)
                    {
                        outerX = current.X;
                        innerX = current.X;
                        outerX += IsRotationUnder180() ? -chartAxis_1.GetTickLength() : chartAxis_1.GetTickLength();
                    }
                    else
                    {
                        outerX = current.X;
                        innerX = current.X;
                        outerX += IsRotationUnder180() ? chartAxis_1.GetTickLength() : -chartAxis_1.GetTickLength();
                    }
                    method_1(new PointF(outerX, current.Y), new PointF(innerX, current.Y), chartAxis_1.GetAxisLine());
                }
                PointF previous = current;
                current = step.method_4(current);
                // A label sits in the slot between the previous and the current tick. On the last
                // pass the index is -1 or Count, and DrawSeriesLabel rejects it. Example: 3 series
                // and method_8() of 0 give 3 - (3 + 1) = -1.
                if ((i % GetLabelInterval()) == 0)
                {
                    int seriesIndex = (this.GetVerticalAxis().GetScaling().method_8() == 0) ? (this.chartGroup.method_13().Count - (i + 1)) : i;
                    this.DrawSeriesLabel(seriesIndex, previous, current);
                }
            }
        }
    }
    protected override void DrawGridLines()
    {
        if ((GetVerticalAxis() != null) && !GetVerticalAxis().GetDeleted())
        {
            // A missing major unit means one line per series; a missing minor unit is half the
            // major unit.
            double majorUnit = double.IsNaN(GetVerticalAxis().GetMajorUnit()) ? 1.0 : GetVerticalAxis().GetMajorUnit();
            double minorUnit = double.IsNaN(GetVerticalAxis().GetMinorUnit()) ? (majorUnit / 2.0) : GetVerticalAxis().GetMinorUnit();
            // Minor lines are drawn before major ones, and both before the base gridlines.
            if (GetVerticalAxis().GetMinorGridlines() != null)
            {
                this.DrawDepthGridLines(GetVerticalAxis().GetMinorGridlines(), minorUnit, false);
            }
            if (GetVerticalAxis().GetMajorGridlines() != null)
            {
                this.DrawDepthGridLines(GetVerticalAxis().GetMajorGridlines(), majorUnit, true);
            }
            base.DrawGridLines();
        }
    }
    private void DrawDepthGridLines(AxisLine line, double unit, bool isMajor)
    {
        if (line == null)
        {
            return;
        }
        ClipRegion step = new ClipRegion();
        // The step is the one-series depth vector scaled by the unit; unit 0.5 moves half a series
        // per line.
        step.method_13(depthDeltaX * ((float)unit), -depthDeltaY * ((float)unit));
        PointF horizontalStart = ToChartPoint(this.chartAxis_0.GetAxisCache().method_13(), this.chartAxis_1.GetAxisCache().method_17());
        PointF horizontalEnd = ToChartPoint(this.chartAxis_0.GetAxisCache().method_12(), this.chartAxis_1.GetAxisCache().method_17());
        PointF verticalStart = ToChartPoint(this.chartAxis_0.GetAxisCache().method_17(), this.chartAxis_1.GetAxisCache().method_13());
        PointF verticalEnd = ToChartPoint(this.chartAxis_0.GetAxisCache().method_17(), this.chartAxis_1.GetAxisCache().method_12());

        // Truncates: 3 series with unit 0.5 give 6, so 7 lines; unit 2 gives 1, so 2 lines.
        int lineCount = (int) (GetSeriesCount() / unit);
        for (int i = 0; i <= lineCount; i++)
        {
            // Each pass draws one line along each axis, then moves all four endpoints back by one
            // step.
            method_2(horizontalStart, horizontalEnd, line, isMajor);
            method_2(verticalStart, verticalEnd, line, isMajor);
            horizontalStart = step.method_4(horizontalStart);
            horizontalEnd = step.method_4(horizontalEnd);
            verticalStart = step.method_4(verticalStart);
            verticalEnd = step.method_4(verticalEnd);
        }
    }

    protected virtual void UpdateDepthVector()
    {
        // Axis length (method_5 when bool_0, else method_6) divided by the group's method_24
        // count.
        float unitSize = ((this.bool_0 ? method_5() : method_6()) / ((float) this.chartGroup.method_24()));
        float depth = ChartHelper.smethod_37(this.chartGroup, unitSize, this.GetChartOptions().method_2());
        this.ApplyDepthRatio(depth);
    }
    protected void ApplyDepthRatio(float depth)
    {
        depthDeltaX = depth * (float) Math.Sin(AngleUtils.smethod_0(GetRotation()));
        depthDeltaY = depth * (float) Math.Sin(AngleUtils.smethod_0(GetElevation()));
        // Caps vertical depth at GetMaxDepthHeight and scales both deltas by the same ratio, which
        // keeps their direction. Example: method_6() 200 and 2 series give a cap of 75; a
        // depthDeltaY of 100 gives ratio 0.75, so Y becomes 75 and X shrinks by the same factor.
        if (Math.Abs(GetMaxDepthHeight()) < Math.Abs(depthDeltaY))
        {
            SetDepthRatio(GetMaxDepthHeight() / Math.Abs(depthDeltaY));
            this.depthDeltaY *= this.GetDepthRatio();
            this.depthDeltaX *= this.GetDepthRatio();
        }
    }
    private void ExpandMargins()
    {
        // Label room goes on the side where DrawSeriesLabel places labels: the right (float_1)
        // below 180 degrees of rotation, the left otherwise.
        float labelWidth = ShowsSeriesLabels() ? GetMaxLabelWidth() : 0f;
        if (IsRotationUnder180())
        {
            float_1 += labelWidth;
        }
        else
        {
            float_0 += labelWidth;
        }
        // Adds the total depth magnitude to the side it shifts toward; a negative delta is
        // subtracted, so float_0 grows.
        if (depthDeltaX > 0.0)
        {
            float_1 += depthDeltaX * GetSeriesCount();
        }
        else
        {
            float_0 -= depthDeltaX * GetSeriesCount();
        }
    }
    private void ShrinkMargins()
    {
        // The exact inverse of ExpandMargins, provided the deltas and the cached label width are
        // unchanged.
        float labelWidth = ShowsSeriesLabels() ? GetMaxLabelWidth() : 0f;
        if (IsRotationUnder180())
        {
            float_1 -= labelWidth;
        }
        else
        {
            float_0 -= labelWidth;
        }
        if (depthDeltaX > 0.0)
        {
            float_1 -= depthDeltaX * GetSeriesCount();
        }
        else
        {
            float_0 += depthDeltaX * GetSeriesCount();
        }
    }
    private void ExpandVerticalMargins()
    {
        // A positive depthDeltaY takes room from float_2, a negative one from float_3, by its
        // total magnitude.
        if (depthDeltaY > 0f)
        {
            float_2 += depthDeltaY * GetSeriesCount();
        }
        else
        {
            float_3 -= depthDeltaY * GetSeriesCount();
        }
    }
    private void EnsureMinimumMargins()
    {
        float_0 = Math.Max(float_0, GetMinLeftMargin());
        float_1 = Math.Max(float_1, GetMinRightMargin());
        float_2 = Math.Max(float_2, GetMinTopMargin());
        float_3 = Math.Max(float_3, GetMinBottomMargin());
    }
    private void DrawSeriesLabel(int seriesIndex, PointF start, PointF end)
    {
        if (!ShowsSeriesLabels())
        {
            return;
        }
        // Rejects indices outside the series list, including the extra last pass of DrawAxisTicks.
        if (seriesIndex < 0 || seriesIndex >= chartGroup.method_13().Count)
        {
            return;
        }
        DataLabel label = CreateSeriesLabel((Aspose.Words.Drawing.Charts.ChartSeries)chartGroup.method_13()[seriesIndex]);
        // At rotation 180 or more the label is moved left by its own width plus the offset, so its
        // right edge keeps that distance from the point.
        float offset = !IsRotationUnder180() ? -(label.method_2().Width + GetVerticalAxis().GetLabelOffsetDistance()) : GetVerticalAxis().GetLabelOffsetDistance();
        // Unless IsCenteredLabel is overridden, the label anchors to the midpoint of the slot
        // segment.
        PointF position = this.IsCenteredLabel() ? new PointF(start.X + offset,start.Y) : new PointF(((start.X + end.X) / 2f) + offset, ((start.Y + end.Y) / 2f));
        // Centres the label vertically on the anchor point.
        label.method_1().imethod_0().method_13(position.X, position.Y - (label.method_2().Height / 2f));
        class1250_0.method_3().method_5(label.method_1());
    }
    private float ComputeMaxLabelWidth()
    {
        // An empty series list gives zero width.
        float result = 0f;
        foreach (Aspose.Words.Drawing.Charts.ChartSeries series in chartGroup.method_13())
        {
            DataLabel label = CreateSeriesLabel(series);
            result = Math.Max(result, label.method_2().Width);
        }
        return result;
    }
    private DataLabel CreateSeriesLabel(Aspose.Words.Drawing.Charts.ChartSeries series)
    {
        ChartDataLabel dataLabel = ChartHelper.smethod_32(series.Name);
        LabelContext labelContext = new LabelContext(this.GetVerticalAxis().GetTextProperties(), this.GetVerticalAxis().GetAxisLine(), this.class1250_0.method_4().method_0().method_1(), this.class1250_0.method_4().method_0().method_4(), this.class1250_0.method_4().method_4(), this.class1250_0.method_10());
        return DataLabel.smethod_1(dataLabel, labelContext, this.class1250_0, false);
    }
    internal float GetDepthX()
    {
        return this.depthDeltaX;
    }
    internal float GetDepthY()
    {
        return this.depthDeltaY;
    }
    internal ChartAxis GetVerticalAxis()
    {
        // Looked up through the group's SeriesAxisId property; GetSeriesCount treats a null result
        // as one depth slot.
        return (ChartAxis)this.chartModel.GetSeriesCollection().method_4((int)this.chartGroup.method_19().method_1(ChartPropertyKey.SeriesAxisId));
    }
    private ClipRegion GetDepthTransform()
    {
        if (depthTransform == null)
        {
            depthTransform = new ClipRegion();
            depthTransform.method_13(depthDeltaX * GetSeriesCount(), -depthDeltaY * GetSeriesCount());
        }
        return depthTransform;
    }
    protected virtual int GetSeriesCount()
    {
        if (this.GetVerticalAxis() != null)
        {
            return this.chartGroup.method_13().Count;
        }
        return 1;
    }
    protected virtual bool IsCenteredLabel()
    {
        return false;
    }
    protected virtual int GetElevation()
    {
        return GetChartOptions().method_10();
    }
    protected virtual int GetRotation()
    {
        return GetChartOptions().method_12();
    }
    protected ChartDataTable GetChartOptions()
    {
        return chartModel.GetDataTable();
    }
    private float GetMaxDepthHeight()
    {
        // Three quarters of method_6() shared among the series, used as the cap in
        // ApplyDepthRatio.
        return method_6() * 3f / 4f / GetSeriesCount();
    }
    private float GetMinLeftMargin()
    {
        // The side the depth shifts toward needs its full extent; the other side only needs
        // method_8 (method_7 for top and bottom).
        if (depthDeltaX > 0.0)
        {
            return method_8();
        }
        return Math.Abs(depthDeltaX * GetSeriesCount());
    }
    private float GetMinRightMargin()
    {
        if (depthDeltaX < 0.0)
        {
            return method_8();
        }
        return Math.Abs(depthDeltaX * GetSeriesCount());
    }
    private float GetMinTopMargin()
    {
        if (depthDeltaY < 0.0)
        {
            return method_7();
        }
        return Math.Abs(depthDeltaY * GetSeriesCount());
    }
    private float GetMinBottomMargin()
    {
        if (depthDeltaY > 0.0)
        {
            return method_7();
        }
        return Math.Abs(depthDeltaY * GetSeriesCount());
    }
    private ChartElementFormat GetSecondaryWallFormat()
    {
        // Falls back to a fresh format, so the floor always has one.
        if (this.chartModel.GetSecondaryFormat() != null)
        {
            return this.chartModel.GetSecondaryFormat();
        }
        return new ChartElementFormat();
    }
    private ChartElementFormat GetPrimaryWallFormat()
    {
        return this.chartModel.GetPrimaryFormat();
    }
    private ChartElementFormat GetTertiaryWallFormat()
    {
        return this.chartModel.GetTertiaryFormat();
    }
    private bool IsRotationUnder180()
    {
        return (GetRotation() < 180);
    }
    private bool ShowsSeriesLabels()
    {
        // The null check runs first, so the later calls reach only an existing axis.
        return ((GetElevation() >= 0) && (((this.GetVerticalAxis() != null) && !this.GetVerticalAxis().IsTickLabelPositionNone()) && !this.GetVerticalAxis().GetDeleted()));
    }
    private int GetLabelInterval()
    {
        // The interval depends on depthDeltaY and the axis text properties; DrawAxisTicks uses it
        // as a modulus.
        return ChartHelper.smethod_25(this.depthDeltaY, this.GetVerticalAxis().GetTextProperties(), this.class1250_0);
    }
    private float GetMaxLabelWidth()
    {
        // Measured once; later changes to series names or fonts are not picked up.
        if (!maxLabelWidthComputed)
        {
            maxLabelWidth = ComputeMaxLabelWidth();
            maxLabelWidthComputed = true;
        }
        return maxLabelWidth;
    }
    private float GetDepthRatio()
    {
        // Without a SetDepthRatio call the ratio is 1, which leaves the width unchanged in
        // AdjustForAxisSpacing.
        if (!depthRatioSet)
        {
            depthRatio = 1f;
            depthRatioSet = true;
        }
        return depthRatio;
    }
    private void SetDepthRatio(float ratio)
    {
        depthRatio = ratio;
        depthRatioSet = true;
    }

}
