/*
 * Turns drawing calls for text, lines, rectangles, polygons, arcs, pies and images into chart
 * shapes and groups. Styling comes from the drawing state reached through method_0().method_2(),
 * and finished shapes go to the record container from method_0().method_4(). When method_15 on the
 * state's method_45() object returns true, the outline calls append points to that object instead
 * of making shapes. SetFillFromBrush, SetOutlineFromPen and SetFillAndOutline then style its shape
 * and add it through CommitPath. Raster-operation image draws render the source image and the
 * already recorded content to bitmaps of one size, combine them pixel by pixel, and add the result
 * as a PNG image record.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

  internal sealed partial class RenderTarget : RenderTargetBase
  {
    internal RenderTarget(ReaderContext context, bool flag, IFontSource fontSource)
      : base(context, flag, fontSource)
    {
    }

    public void Flush()
    {
      this.method_0().method_4().method_0();
    }

    /// <summary>
    /// Builds two nested groups. The outer group takes clipShape through method_14. The inner group
    /// takes the text transform through method_13 and holds the background and the glyphs. The
    /// outer group is added with method_6, not the method_2 that the other drawing calls use.
    /// </summary>
    internal override void DrawText(PointF position, string text, TextGlyphs glyphs, TextAlignMode alignMode, float scaleX, float scaleY, ChartPathShape clipShape)
    {
      // Any scale that AngleUtils.smethod_9 accepts is replaced by 1 before it goes into the
      // transform built by state.method_8.
      if (AngleUtils.smethod_9(scaleX))
        scaleX = 1f;
      if (AngleUtils.smethod_9(scaleY))
        scaleY = 1f;
      DrawingState state = this.method_0().method_2();
      // This flag is read before the text is measured, because with it set the current position is
      // both the start point and the value moved forward below.
      bool updatePosition = (state.method_34() & ObjectSelectKind.UpdateCurrentPosition) != 0;
      // Sanitizing comes before BuildGlyphs, so the measured advances belong to the same
      // characters that are drawn.
      text = RenderTarget.SanitizeText(text);
      if (glyphs == null)
        glyphs = this.BuildGlyphs(text);
      SizeF textSize = RenderTarget.smethod_2(glyphs);
      SizeF boxSize = this.GetTextBoxSize(textSize);
      // With UpdateCurrentPosition set, the position argument is ignored. Drawing starts at
      // state.method_43(), and that position is moved by the unpadded text size through
      // GeometryHelper.smethod_31.
      if (updatePosition)
      {
        position = state.method_43();
        state.method_44(GeometryHelper.smethod_31(position, textSize));
      }
      ClipRegion textTransform = state.method_8(position, boxSize, alignMode, scaleX, scaleY);
      // The state's method_21().vmethod_0() is applied to the caller's clip shape before it is
      // attached to the outer group. CommitPath applies method_7() of the same object instead.
      if (clipShape != null)
        clipShape.method_22(state.method_21().vmethod_0());
      ChartShapeGroup outerGroup = new ChartShapeGroup();
      outerGroup.method_14(clipShape);
      ChartShapeGroup textGroup = new ChartShapeGroup();
      textGroup.method_13(textTransform);
      outerGroup.method_5(textGroup);
      // The background goes into textGroup before method_4 adds the text, so it comes first in the
      // group.
      this.AddBackground(textGroup, boxSize);
      this.method_4(textGroup, text, glyphs, alignMode, scaleX, scaleY);
      this.method_0().method_4().method_6(outerGroup);
    }

    /// <summary>
    /// Walks the text by code point, not by UTF-16 char. C0 and C1 control code points each become
    /// one space, and every other code point is converted back to a string. For example, "A\tB"
    /// becomes "A B", and an empty string stays empty.
    /// </summary>
    private static string SanitizeText(string text)
    {
      StringBuilder stringBuilder = new StringBuilder();
      foreach (int codePoint in new CodePointEnumerator(text))
        stringBuilder.Append(RenderTarget.IsControlCharacter(codePoint) ? " " : CodePointConverter.smethod_0(codePoint));
      return stringBuilder.ToString();
    }

    /// <summary>
    /// True for 0–31 and 128–159. For example, 9 and 150 give true, while 127, 160 and negative
    /// values give false.
    /// </summary>
    private static bool IsControlCharacter(int codePoint)
    {
      if (codePoint >= 0 && codePoint <= 31)
        return true;
      if (codePoint >= 128)
        return codePoint <= 159;
      return false;
    }

    /// <summary>
    /// Makes one entry per code point, so a surrogate pair gets a single advance. X is the width
    /// that state.method_5 measures for that character, and Y is 0.
    /// </summary>
    private TextGlyphs BuildGlyphs(string text)
    {
      TextGlyphs glyphs = new TextGlyphs();
      foreach (int codePoint in new CodePointEnumerator(text))
        glyphs.method_0(new PointF(this.method_0().method_2().method_5(CodePointConverter.smethod_0(codePoint)).Width, 0.0f));
      return glyphs;
    }

    /// <summary>
    /// Keeps the width and adds method_11() of the state's method_27() to the height. The result
    /// sizes both the transform and the background box.
    /// </summary>
    private SizeF GetTextBoxSize(SizeF textSize)
    {
      return new SizeF(textSize.Width, textSize.Height + this.method_0().method_2().method_27().method_11());
    }

    /// <summary>
    /// Adds nothing when method_3() of the state's method_28() value is 0. Otherwise it fills the
    /// box with a SolidPaint of that same value.
    /// </summary>
    private void AddBackground(ChartShapeGroup group, SizeF size)
    {
      if (this.method_0().method_2().method_28().method_3() == 0)
        return;
      ChartPathShape background = this.CreateBackgroundShape(PointF.Empty, size);
      background.method_16(new SolidPaint(this.method_0().method_2().method_28()));
      group.method_5(background);
    }

    /// <summary>
    /// Moves the box up by method_27().method_9(). For example, origin (0,0), that value 10 and
    /// size 50×20 give the rectangle (0,-10,50,20).
    /// </summary>
    private ChartPathShape CreateBackgroundShape(PointF origin, SizeF size)
    {
      return ChartPathShape.smethod_2(new RectangleF(new PointF(origin.X, origin.Y - this.method_0().method_2().method_27().method_9()), size));
    }

    /// <summary>
    /// A zero-length path from the point to itself, stroked in the given color. It ignores the
    /// state's pen and brush and is never filled.
    /// </summary>
    internal override void DrawDot(PointF point, ColorValue color)
    {
      ChartPathShape shape = ChartPathShape.smethod_4(point, point);
      this.ApplyPaint(shape, new StrokeStyle(color), null);
    }

    /// <summary>
    /// The segment runs from state.method_43() to the point. The current position is not moved
    /// here.
    /// </summary>
    internal override void DrawLineTo(PointF point)
    {
      // The same branch recurs in the outline methods below: when method_15 is true, points go to
      // the state's method_45() object and no shape is recorded yet.
      if (this.method_0().method_2().method_45().method_15())
      {
        this.method_0().method_2().method_45().method_8(new PointF[2]
        {
          this.method_0().method_2().method_43(),
          point
        });
      }
      else
      {
        ChartPathShape shape = ChartPathShape.smethod_4(this.method_0().method_2().method_43(), point);
        this.AddShape(shape, true, false);
      }
    }

    internal override void DrawRectanglePath(RectangleF rectangle)
    {
      if (this.method_0().method_2().method_45().method_15())
      {
        // The corners are listed top-left, top-right, bottom-right, bottom-left.
        this.method_0().method_2().method_45().method_8(new PointF[4]
        {
          new PointF(rectangle.Left, rectangle.Top),
          new PointF(rectangle.Right, rectangle.Top),
          new PointF(rectangle.Right, rectangle.Bottom),
          new PointF(rectangle.Left, rectangle.Bottom)
        });
      }
      else
      {
        ChartPathShape shape = ChartPathShape.smethod_2(rectangle);
        this.AddShape(shape, true, true);
      }
    }

    /// <summary>
    /// Fill only, with no stroke.
    /// </summary>
    internal override void FillRectangle(RectangleF rectangle)
    {
      ChartPathShape shape = ChartPathShape.smethod_2(rectangle);
      this.AddShape(shape, false, true);
    }

    internal override void FillRectangleWithEdge(RectangleF rectangle)
    {
      ChartPathShape shape = ChartPathShape.smethod_2(rectangle);
      // The fourth argument swaps the state's fill for a solid fill in the method_28() value. This
      // applies only when the state has a fill at all.
      this.AddShape(shape, false, true, true);
    }

    internal override void DrawPolyline(PointF[] points)
    {
      // An empty array adds nothing, in both the path branch and the shape branch.
      if (points.Length <= 0)
        return;
      if (this.method_0().method_2().method_45().method_15())
      {
        this.method_0().method_2().method_45().method_8(points);
      }
      else
      {
        // The false argument gives an open path. FillPolygon passes true for the same factory.
        ChartPathShape shape = PathFactory.smethod_0(points, false);
        this.AddShape(shape, true, false);
      }
    }

    internal override void DrawPolygon(PointF[] points)
    {
      if (points.Length <= 0)
        return;
      if (this.method_0().method_2().method_45().method_15())
      {
        // Uses method_9, while the other point-appending calls use method_8. The shape branch
        // strokes without filling.
        this.method_0().method_2().method_45().method_9(points);
      }
      else
      {
        ChartPathShape shape = PathFactory.smethod_2(points);
        this.AddShape(shape, true, false);
      }
    }

    internal override void DrawPolylines(PointF[][] polylines)
    {
      if (polylines.Length <= 0)
        return;
      if (this.method_0().method_2().method_45().method_15())
      {
        // After each polyline, method_6 is called, so separate polylines are not joined into one
        // run of points.
        foreach (PointF[] points in polylines)
        {
          this.method_0().method_2().method_45().method_8(points);
          this.method_0().method_2().method_45().method_6();
        }
      }
      else
      {
        ChartPathShape shape = PathFactory.smethod_1(polylines, false);
        this.AddShape(shape, true, false);
      }
    }

    internal override void FillPolygon(PointF[] points)
    {
      if (points.Length <= 0)
        return;
      if (this.method_0().method_2().method_45().method_15())
      {
        // Appends the points, then calls method_5. The shape branch uses both stroke and fill.
        this.method_0().method_2().method_45().method_8(points);
        this.method_0().method_2().method_45().method_5();
      }
      else
      {
        ChartPathShape shape = PathFactory.smethod_0(points, true);
        this.AddShape(shape, true, true);
      }
    }

    internal override void FillPolygons(PointF[][] polygons)
    {
      if (polygons.Length <= 0)
        return;
      if (this.method_0().method_2().method_45().method_15())
      {
        // Each polygon gets its own method_8/method_5 pair, as FillPolygon does for one.
        foreach (PointF[] points in polygons)
        {
          this.method_0().method_2().method_45().method_8(points);
          this.method_0().method_2().method_45().method_5();
        }
      }
      else
      {
        ChartPathShape shape = PathFactory.smethod_1(polygons, true);
        this.AddShape(shape, true, true);
      }
    }

    internal override void DrawArc(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
      // Empty bounds add nothing. The arc is built with state.method_48() as an extra input.
      if (bounds.IsEmpty)
        return;
      ChartPathShape shape = PathFactory.smethod_3(bounds, startPoint, endPoint, this.method_0().method_2().method_48());
      this.AddShape(shape, true, false);
    }

    internal override void FillEllipse(RectangleF bounds)
    {
      // Empty bounds add nothing, as in DrawArc and FillPie.
      if (bounds.IsEmpty)
        return;
      ChartPathShape shape = PathFactory.smethod_5(bounds);
      this.AddShape(shape, true, true);
    }

    internal override void FillPie(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
      if (bounds.IsEmpty)
        return;
      ChartPathShape shape = PathFactory.smethod_6(bounds, startPoint, endPoint);
      this.AddShape(shape, true, true);
    }

    internal override void DrawPie(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
      // Pie outline built by smethod_8, with both stroke and fill applied.
      ChartPathShape shape = PathFactory.smethod_8(bounds, startPoint, endPoint);
      this.AddShape(shape, true, true);
    }

    internal override void FillRoundRectangle(RectangleF bounds, SizeF cornerSize)
    {
      ChartPathShape shape = PathFactory.smethod_9(bounds, cornerSize);
      this.AddShape(shape, true, true);
    }

    internal override void DrawImage(RectangleF sourceBounds, RectangleF targetBounds, byte[] imageData)
    {
      // Forwards with a newly constructed ClipRegion as the image transform.
      this.DrawImageTransformed(sourceBounds, targetBounds, new ClipRegion(), imageData);
    }

    internal override void DrawImageWithRasterOp(RectangleF sourceBounds, RectangleF targetBounds, byte[] imageData, RasterOperation rasterOp)
    {
      // Source and destination are rendered at the same capped raster size, so
      // ApplyRasterOperation can read both at identical pixel coordinates.
      Size rasterSize = this.GetRasterSize(targetBounds);
      using (ImageRenderer sourceImage = this.RenderSource(imageData, sourceBounds, rasterSize, rasterOp))
      {
        using (ImageRenderer targetImage = this.RenderDestination(targetBounds, rasterSize))
        {
          // sourceImage is null when the operation is unsupported or the decoded record reports
          // method_17. In either case nothing is added.
          if (sourceImage != null && targetImage != null)
          {
            this.ApplyRasterOperation(sourceImage, targetImage, rasterOp);
            byte[] pngData;
            using (MemoryStream memoryStream = new MemoryStream())
            {
              targetImage.method_25(memoryStream, ImageFormat.Png);
              pngData = memoryStream.ToArray();
            }
            // The PNG is placed at the origin with the target size. The group's clip is that same
            // rectangle, and its translation-only transform moves it to targetBounds' top-left
            // corner.
            ImageRecord image = new ImageRecord(new RectangleF(PointF.Empty, targetBounds.Size).Location, new RectangleF(PointF.Empty, targetBounds.Size).Size, pngData);
            ChartShapeGroup group = new ChartShapeGroup();
            group.method_5(image);
            group.method_14(ChartPathShape.smethod_2(new RectangleF(PointF.Empty, targetBounds.Size)));
            group.method_13(new ClipRegion(1f, 0.0f, 0.0f, 1f, targetBounds.Left, targetBounds.Top));
            this.method_0().method_4().method_2(group);
          }
        }
      }
    }

    private ImageRenderer RenderDestination(RectangleF bounds, Size size)
    {
      // Rasterizes what has already been recorded. The current record's vmethod_1() is cast to a
      // group and wrapped once with method_7() of the state's transform, then wrapped again with a
      // mapping from bounds onto the raster rectangle.
      ChartShapeGroup currentGroup = (ChartShapeGroup) this.GetCurrentRecord().vmethod_1();
      ChartShapeGroup transformedGroup = new ChartShapeGroup();
      transformedGroup.method_5(currentGroup);
      transformedGroup.method_13(this.method_0().method_2().method_21().vmethod_0().method_7());
      ChartShapeGroup scaledGroup = new ChartShapeGroup();
      scaledGroup.method_5(transformedGroup);
      scaledGroup.method_13(ClipRegion.smethod_1(bounds, new RectangleF(PointF.Empty, (SizeF) size)));
      CanvasSurface canvas = new CanvasSurface((float) size.Width, (float) size.Height);
      canvas.method_5(scaledGroup);
      // Both rasters use 72×72 resolution, so a canvas unit corresponds to one pixel.
      ImageRenderer image = new ImageRenderer(size.Width, size.Height, 72f, 72f);
      using (BitmapGraphics graphics = new BitmapGraphics((BitmapBase) image))
      {
        // These three graphics calls are made only for the destination. RenderSource renders
        // without them.
        graphics.method_3();
        graphics.method_6();
        graphics.method_7();
        RenderPass renderPass = new RenderPass(this.method_0().method_5());
        renderPass.method_0(canvas, graphics.method_15());
      }
      return image;
    }

    private ImageRenderer RenderSource(byte[] imageData, RectangleF bounds, Size size, RasterOperation rasterOp)
    {
      // Unsupported operations return null before the image bytes are decoded.
      if (!this.IsSupportedRasterOperation(rasterOp))
        return null;
      ImageHeader header = BitmapReader.smethod_5(imageData);
      // The record is placed at the origin read from the image header and sized by
      // header.method_15().
      ImageRecord imageRecord = new ImageRecord(new PointF((float) header.method_0(), (float) header.method_1()), (SizeF) header.method_15(), imageData);
      ChartShapeGroup group = new ChartShapeGroup();
      group.method_5(imageRecord);
      group.method_14(ChartPathShape.smethod_2(bounds));
      group.method_13(ClipRegion.smethod_1(bounds, new RectangleF(PointF.Empty, (SizeF) size)));
      CanvasSurface canvas = new CanvasSurface((float) size.Width, (float) size.Height);
      canvas.method_5(group);
      ImageRenderer image = new ImageRenderer(size.Width, size.Height, 72f, 72f);
      using (BitmapGraphics graphics = new BitmapGraphics((BitmapBase) image))
      {
        RenderPass renderPass = new RenderPass(this.method_0().method_5());
        renderPass.method_0(canvas, graphics.method_15());
      }
      // After rendering, a record that reports method_17 makes the bitmap be disposed and null
      // returned, so the caller adds nothing.
      if (imageRecord.method_17())
      {
        image.Dispose();
        return null;
      }
      return image;
    }

    private bool IsSupportedRasterOperation(RasterOperation rasterOp)
    {
      // Exactly five operations are supported. These match the cases handled in
      // ApplyRasterOperation.
      switch (rasterOp)
      {
        case RasterOperation.SrcErase:
        case RasterOperation.SrcInvert:
        case RasterOperation.SrcPaint:
        case RasterOperation.SrcAnd:
        case RasterOperation.MergePaint:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Pixels are ARGB ints. -16777216 is the alpha mask 0xFF000000, 16777215 is the RGB mask
    /// 0x00FFFFFF, and white = -1 is opaque white 0xFFFFFFFF. The loops follow the source's
    /// dimensions, which equal the target's because both come from the same raster size.
    /// </summary>
    private void ApplyRasterOperation(ImageRenderer sourceImage, ImageRenderer targetImage, RasterOperation rasterOp)
    {
      int white = -1;
      for (int x = 0; x < sourceImage.method_5(); ++x)
      {
        for (int y = 0; y < sourceImage.method_6(); ++y)
        {
          int target = targetImage.method_19(x, y);
          int source = sourceImage.method_19(x, y);
          // A fully transparent target pixel is treated as white RGB with zero alpha (0x00FFFFFF)
          // before combining.
          if ((target & -16777216) == 0)
            target = 16777215;
          int result;
          switch (rasterOp)
          {
            case RasterOperation.SrcErase:
              // Source AND NOT target over all 32 bits, including alpha.
              result = source & ~target;
              break;
            case RasterOperation.SrcInvert:
              // Opaque black on either side leaves the other pixel. Otherwise the target is made
              // opaque, RGB is XORed and alpha is ORed. For example, 0xFFFF0000 and 0xFF00FF00
              // give 0xFFFFFF00.
              if (source == -16777216)
              {
                result = target;
                break;
              }
              if (target == -16777216)
              {
                result = source;
                break;
              }
              if ((target & -16777216) == 0)
                target |= -16777216;
              result = (source ^ target) & 16777215 | (source | target) & -16777216;
              break;
            case RasterOperation.SrcPaint:
              // Opaque black over a transparent target keeps the target. Otherwise the two pixels
              // are ORed.
              if (source == -16777216 && (target & -16777216) == 0)
              {
                result = target;
                break;
              }
              result = source | target;
              break;
            case RasterOperation.SrcAnd:
              // Opaque black on either side gives black, and opaque white on either side gives the
              // other pixel. Otherwise RGB is ANDed and alpha is ORed.
              if (source == -16777216)
              {
                result = -16777216;
                break;
              }
              if (target == -16777216)
              {
                result = -16777216;
                break;
              }
              if (source == white)
              {
                result = target;
                break;
              }
              if (target == white)
              {
                result = source;
                break;
              }
              result = (source & target & 16777215) | (source | target) & -16777216;
              break;
            case RasterOperation.MergePaint:
              // The inverted source RGB is ORed into the target. A white source contributes no
              // alpha, so source 0xFFFFFFFF leaves the target unchanged.
              int sourceAlpha = source & -16777216;
              if ((source & 16777215) == (white & 16777215))
                sourceAlpha = 0;
              result = (target | ~source) & 16777215 | (target | sourceAlpha) & -16777216;
              break;
            default:
              throw new ArgumentOutOfRangeException("rasterOp", "Given raster operation is not supported by method: " + rasterOp);
          }
          target = result;
          targetImage.method_17(x, y, target);
        }
      }
    }

    /// <summary>
    /// Truncates to int and takes absolute values, then halves any side above 50 while either side
    /// exceeds 1000. For example, 4000×30 becomes 2000×30, then 1000×30. The loop ends because any
    /// side over 1000 is also over 50 and keeps being halved.
    /// </summary>
    private Size GetRasterSize(RectangleF bounds)
    {
      Size size = new Size(Math.Abs((int) bounds.Width), Math.Abs((int) bounds.Height));
      while (size.Width > 1000 || size.Height > 1000)
      {
        int width = size.Width > 50 ? size.Width / 2 : size.Width;
        int height = size.Height > 50 ? size.Height / 2 : size.Height;
        size = new Size(width, height);
      }
      return size;
    }

    internal override void DrawImageTransformed(RectangleF sourceBounds, RectangleF targetBounds, ClipRegion transform, byte[] imageData)
    {
      // The inner group places the image at its header origin and applies method_7() of the given
      // transform. The outer group clips to sourceBounds and maps sourceBounds onto targetBounds.
      ImageHeader header = BitmapReader.smethod_5(imageData);
      ImageRecord imageRecord = new ImageRecord(new PointF((float) header.method_0(), (float) header.method_1()), (SizeF) header.method_15(), imageData);
      ChartShapeGroup imageGroup = new ChartShapeGroup();
      imageGroup.method_5(imageRecord);
      imageGroup.method_13(transform.method_7());
      ChartShapeGroup outerGroup = new ChartShapeGroup();
      outerGroup.method_5(imageGroup);
      outerGroup.method_14(ChartPathShape.smethod_2(sourceBounds));
      outerGroup.method_13(ClipRegion.smethod_1(sourceBounds, targetBounds));
      this.method_0().method_4().method_2(outerGroup);
    }

    private void AddShape(ChartPathShape shape, bool useStroke, bool useFill)
    {
      this.AddShape(shape, useStroke, useFill, false);
    }

    /// <summary>
    /// Stroke and fill are taken from the state only when requested. A missing fill stays missing
    /// even when useBackgroundColor is true.
    /// </summary>
    private void AddShape(ChartPathShape shape, bool useStroke, bool useFill, bool useBackgroundColor)
    {
      DrawingState state = this.method_0().method_2();
      StrokeStyle stroke = useStroke ? state.method_24() : null;
      BrushBase fill = useFill ? state.method_25() : null;
      if (useBackgroundColor && fill != null)
        fill = new SolidPaint(state.method_28());
      this.ApplyPaint(shape, stroke, fill);
    }

    private void ApplyPaint(ChartPathShape shape, StrokeStyle stroke, BrushBase fill)
    {
      // With neither stroke nor fill, the shape is dropped. Otherwise it gets the transform built
      // from state.method_36() and is added to the record container.
      if (stroke == null && fill == null)
        return;
      shape.method_14(stroke);
      shape.method_16(fill);
      DrawingState state = this.method_0().method_2();
      shape.method_20(TransformFactory.smethod_0(state.method_36()));
      this.method_0().method_4().method_2(shape);
    }

    internal override void AddRecord(ChartShapeGroup group)
    {
      this.method_0().method_4().method_2(group);
    }

    /// <summary>
    /// RenderDestination depends on this to rasterize the already recorded content.
    /// </summary>
    internal ChartShapeGroup GetCurrentRecord()
    {
      return this.method_0().method_4().method_8();
    }

    /// <summary>
    /// Needs both a shape from the path object and a brush. method_13 runs before the fill is set,
    /// then CommitPath adds the shape.
    /// </summary>
    internal override void SetFillFromBrush()
    {
      BrushBase fill = this.method_0().method_2().method_25();
      if (this.method_0().method_2().method_45().method_14() == null || fill == null)
        return;
      this.method_0().method_2().method_45().method_13();
      this.method_0().method_2().method_45().method_14().method_16(fill);
      this.CommitPath();
    }

    /// <summary>
    /// Unlike the fill variants, this does not call method_13 before styling the shape.
    /// </summary>
    internal override void SetOutlineFromPen()
    {
      StrokeStyle stroke = this.method_0().method_2().method_24();
      if (this.method_0().method_2().method_45().method_14() == null || stroke == null)
        return;
      this.method_0().method_2().method_45().method_14().method_14(stroke);
      this.CommitPath();
    }

    /// <summary>
    /// Proceeds if at least one of fill and stroke exists. Both are assigned, so the missing one is
    /// set to null on the shape.
    /// </summary>
    internal override void SetFillAndOutline()
    {
      BrushBase fill = this.method_0().method_2().method_25();
      StrokeStyle stroke = this.method_0().method_2().method_24();
      if (this.method_0().method_2().method_45().method_14() == null || fill == null && stroke == null)
        return;
      this.method_0().method_2().method_45().method_13();
      this.method_0().method_2().method_45().method_14().method_16(fill);
      this.method_0().method_2().method_45().method_14().method_14(stroke);
      this.CommitPath();
    }

    /// <summary>
    /// Sets the shape's transform and the state's method_21().vmethod_0().method_7(), then adds the
    /// shape. method_7 on the path object runs last, after the shape is already recorded.
    /// </summary>
    private void CommitPath()
    {
      this.method_0().method_2().method_45().method_14().method_20(TransformFactory.smethod_0(this.method_0().method_2().method_36()));
      this.method_0().method_2().method_45().method_14().method_22(this.method_0().method_2().method_21().vmethod_0().method_7());
      this.method_0().method_4().method_2(this.method_0().method_2().method_45().method_14());
      this.method_0().method_2().method_45().method_7();
    }

    /// <summary>
    /// Applies the state transform, then hands the shape and mode to state.method_16 instead of
    /// adding it to the record container.
    /// </summary>
    internal override void SetStyle(RegionMode mode)
    {
      if (this.method_0().method_2().method_45().method_14() == null)
        return;
      this.method_0().method_2().method_45().method_13();
      this.method_0().method_2().method_45().method_14().method_20(TransformFactory.smethod_0(this.method_0().method_2().method_36()));
      this.method_0().method_2().method_16(this.method_0().method_2().method_45().method_14(), mode);
      this.method_0().method_2().method_45().method_7();
    }
  }
