/*
 * Replays drawing records one at a time onto a render target. The caller has already read each
 * record's type and passes it to PlayRecord. PlayRecord then reads that record's operands from the
 * shared LegacyRecordReader and sends them to one of four places: the render target's drawing
 * calls, the player state (save/restore, clipping, paths, current position), the drawing state
 * (mapping, colors, selections) or the object table (created pens, brushes and other objects).
 * Geometry that continues from the current position reads it from the state and writes it back, so
 * records must be played in stream order. Records this code cannot draw are logged to the error
 * sink. Some of them also set a flag that HasUnsupportedRecords returns. Dispose releases the
 * render target and clears the field, so nothing else can be called afterwards.
 */
#pragma warning disable 169
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

internal sealed partial class EmfRecordPlayer : System.IDisposable {
    // Nested Types
    [System.Flags]
    private enum PointsFlags {
        // Fields
        None = 0,
        /// <summary>
        /// Selected by the record types whose names end in 16. Point lists are then read with
        /// method_17, method_18 or method_20 instead of method_15, method_16 or method_19.
        /// </summary>
        ShortPoints = 1,
        /// <summary>
        /// Polyline and PolyBezier put the current position in front of the points read and move
        /// the position to the last point. Arc only moves the position to its end point.
        /// </summary>
        FromCurrentPosition = 2,
    }
    
    // Fields
    private RenderTargetBase renderTarget;
    /// <summary>
    /// Shared by every handler. Each handler reads its operands in the exact order they appear, so
    /// adding, removing or reordering a read shifts every later field of the record.
    /// </summary>
    private readonly LegacyRecordReader reader;
    private readonly IErrorSink errorSink;
    /// <summary>
    /// Used only by DrawBits for the SrcErase, SrcInvert, SrcAnd and SrcPaint operations. When it
    /// is false those operations are drawn as a plain copy and a warning is logged.
    /// </summary>
    private readonly bool rasterOperationsSupported;
    private readonly IFontSource fontSource;
    /// <summary>
    /// Set by the six record types in PlayRecord's first unsupported group and by every unsupported
    /// raster operation. Nothing in this class resets it.
    /// </summary>
    private bool hasUnsupportedRecords;
    /// <summary>
    /// True only while ExtTextOutAnsi or PolyTextOutAnsi is running. ReadText then uses method_6
    /// for text that carries no glyph-index flag.
    /// </summary>
    private bool ansiText;
    
    // Constructors
    public EmfRecordPlayer(ReaderContext context, LegacyRecordReader recordReader, IErrorSink errorSink, bool rasterOperationsSupported, IFontSource fontSource) : base() {
        this.reader = recordReader;
        // The target shares the font source kept below. Its vmethod_0 runs once, here, before any
        // record is played.
        this.renderTarget = new RenderTarget(context, true, fontSource);
        this.renderTarget.vmethod_0();
        this.errorSink = errorSink;
        this.rasterOperationsSupported = rasterOperationsSupported;
        this.fontSource = fontSource;
    }

    // Methods
    public void Dispose() {
        // The field is set to null after disposal, so every member that goes through renderTarget
        // fails from then on.
        this.renderTarget.Dispose();
        this.renderTarget = null;
    }
    
    /// <summary>
    /// The cast always holds while the player is alive, because the constructor only ever stores a
    /// RenderTarget.
    /// </summary>
    public ChartShapeGroup GetRenderState() {
        return ((RenderTarget)this.renderTarget).method_15();
    }
    
    /// <summary>
    /// Returns the sticky flag. The thirteen record types in PlayRecord's second unsupported group
    /// are only logged at Info level and leave it false.
    /// </summary>
    public bool HasUnsupportedRecords() {
        return this.hasUnsupportedRecords;
    }
    
    public void Finish() {
        ((RenderTarget)this.renderTarget).method_1();
    }
    
    /// <summary>
    /// Each case reads only the operands its handler uses. Several handlers return early, for
    /// example on a zero character count or an invalid vertex count, and unknown types read
    /// nothing. Code that moves on to the next record therefore must not rely on the stream
    /// position left here.
    /// </summary>
    public void PlayRecord(RecordType recordType) {
        switch (recordType) {
            case RecordType.PolyBezier:
                this.PolyBezier(PointsFlags.None);
                return;
            case RecordType.Polygon:
                this.Polygon(PointsFlags.None);
                return;
            case RecordType.Polyline:
                this.Polyline(PointsFlags.None);
                return;
            // The "To" variants share handlers with their plain forms and differ only by the
            // FromCurrentPosition flag.
            case RecordType.PolyBezierTo:
                this.PolyBezier(PointsFlags.FromCurrentPosition);
                return;
            case RecordType.PolylineTo:
                this.Polyline(PointsFlags.FromCurrentPosition);
                return;
            case RecordType.PolyPolyline:
                this.PolyPolyline(PointsFlags.None);
                return;
            case RecordType.PolyPolygon:
                this.PolyPolygon(PointsFlags.None);
                return;
            case RecordType.SetWindowExtEx:
                // The four window and viewport records each read one value and pass it to the
                // mapping object from method_21. Extents use method_9 and origins use method_7.
                this.GetDrawingState().method_21().vmethod_8(this.reader.method_9());
                return;
            case RecordType.SetWindowOrgEx:
                this.GetDrawingState().method_21().vmethod_10(this.reader.method_7());
                return;
            case RecordType.SetViewportExtEx:
                this.GetDrawingState().method_21().vmethod_9(this.reader.method_9());
                return;
            case RecordType.SetViewportOrgEx:
                this.GetDrawingState().method_21().vmethod_11(this.reader.method_7());
                return;
            case RecordType.SetPixelV:
                this.SetPixel();
                return;
            case RecordType.SetMapMode:
                // The raw integer is cast to MapMode2 without any range check.
                this.GetDrawingState().method_21().vmethod_1((MapMode2)this.reader.ReadInt32());
                return;
            case RecordType.SetBkMode:
                this.GetDrawingState().method_31((ObjectKindFlag)this.reader.ReadInt32());
                return;
            case RecordType.SetPolyFillMode:
                this.SetPolyFillMode();
                return;
            case RecordType.SetRop2:
                this.SetRop2();
                return;
            case RecordType.SetTextAlign:
                this.GetDrawingState().method_35((ObjectSelectKind)this.reader.ReadInt32());
                return;
            case RecordType.SetTextColor:
                this.GetDrawingState().method_33(this.reader.method_12());
                return;
            case RecordType.SetBkColor: {
                ColorValue backgroundColor = this.reader.method_12();
                this.GetDrawingState().method_29(backgroundColor);
                return;
            }
            // The offset is read with method_9, the same reader call used for extents.
            case RecordType.OffsetClipRgn:
                this.GetState().method_2().method_19(this.reader.method_9());
                return;
            case RecordType.MoveToEx:
                this.MoveTo();
                return;
            case RecordType.SetMetaRgn:
                this.GetState().method_2().method_18();
                return;
            // Exclude and intersect both read one rectangle and differ only in the clip call:
            // method_15 versus method_14.
            case RecordType.ExcludeClipRect:
                this.GetState().method_2().method_15(this.reader.method_10());
                return;
            case RecordType.IntersectClipRect:
                this.GetState().method_2().method_14(this.reader.method_10());
                return;
            case RecordType.ScaleViewportExtEx:
                this.GetDrawingState().method_21().vmethod_15(this.reader.method_23());
                return;
            case RecordType.ScaleWindowExtEx:
                this.GetDrawingState().method_21().vmethod_14(this.reader.method_23());
                return;
            // Save and restore read no operands here. The state stack is handled entirely by
            // PlayerState.
            case RecordType.SaveDc:
                this.GetState().method_0();
                return;
            case RecordType.RestoreDc:
                this.GetState().method_1();
                return;
            case RecordType.SetWorldTransform:
                this.SetWorldTransform();
                return;
            case RecordType.ModifyWorldTransform:
                this.ModifyWorldTransform();
                return;
            // The value read is an object index, handed to the drawing state's method_6.
            case RecordType.SelectObject: {
                int selectedIndex = this.reader.ReadInt32();
                this.GetDrawingState().method_6(selectedIndex);
                return;
            }
            case RecordType.CreatePen:
                this.CreatePen();
                return;
            case RecordType.CreateBrushIndirect:
                this.CreateBrushIndirect();
                return;
            // Removes the object at the index read from the table filled by the Create handlers.
            case RecordType.DeleteObject: {
                int deletedIndex = this.reader.ReadInt32();
                this.GetObjectTable().method_1(deletedIndex);
                return;
            }
            case RecordType.Ellipse:
                this.Ellipse();
                return;
            // The rectangle goes straight to the target with no handler of its own.
            case RecordType.Rectangle:
                this.renderTarget.vmethod_14(this.reader.method_10());
                return;
            case RecordType.RoundRect:
                this.RoundRect();
                return;
            case RecordType.Arc:
                this.Arc(PointsFlags.None);
                return;
            case RecordType.Chord:
                this.Chord();
                return;
            case RecordType.Pie:
                this.Pie();
                return;
            case RecordType.CreatePalette:
                this.CreatePalette();
                return;
            case RecordType.LineTo:
                this.LineTo();
                return;
            case RecordType.ArcTo:
                this.Arc(PointsFlags.FromCurrentPosition);
                return;
            case RecordType.PolyDraw:
                this.PolyDraw(PointsFlags.None);
                return;
            case RecordType.SetArcDirection:
                this.GetDrawingState().method_47((PenBrushKind)this.reader.ReadInt32());
                return;
            // Begin, end, close and abort act on the path object from method_45 and read no
            // operands.
            case RecordType.BeginPath:
                this.GetState().method_2().method_45().method_3();
                return;
            case RecordType.EndPath:
                this.GetState().method_2().method_45().method_4();
                return;
            case RecordType.CloseFigure:
                this.GetState().method_2().method_45().method_5();
                return;
            case RecordType.FillPath:
                this.FillPath();
                return;
            case RecordType.StrokeAndFillPath:
                this.StrokeAndFillPath();
                return;
            case RecordType.StrokePath:
                this.StrokePath();
                return;
            case RecordType.SelectClipPath:
                this.SelectClipPath();
                return;
            case RecordType.AbortPath:
                this.GetState().method_2().method_45().method_2();
                return;
            case RecordType.FillRgn:
                this.FillRegion();
                return;
            case RecordType.FrameRgn:
                this.FrameRegion();
                return;
            case RecordType.InvertRgn:
                this.InvertRegion();
                return;
            case RecordType.PaintRgn:
                this.PaintRegion();
                return;
            case RecordType.ExtSelectClipRgn:
                this.ExtSelectClipRegion();
                return;
            case RecordType.BitBlt:
                this.BitBlt();
                return;
            case RecordType.StretchBlt:
                this.StretchBlt();
                return;
            case RecordType.StretchDiBits:
                this.StretchDibits();
                return;
            case RecordType.ExtCreateFontIndirectW:
                this.ExtCreateFont();
                return;
            case RecordType.ExtTextOutA:
                this.ExtTextOutAnsi();
                return;
            case RecordType.ExtTextOutW:
                this.ExtTextOut();
                return;
            case RecordType.PolyBezier16:
                this.PolyBezier(PointsFlags.ShortPoints);
                return;
            case RecordType.Polygon16:
                this.Polygon(PointsFlags.ShortPoints);
                return;
            case RecordType.Polyline16:
                this.Polyline(PointsFlags.ShortPoints);
                return;
            case RecordType.PolyBezierTo16:
                this.PolyBezier(PointsFlags.ShortPoints | PointsFlags.FromCurrentPosition);
                return;
            case RecordType.PolylineTo16:
                this.Polyline(PointsFlags.ShortPoints | PointsFlags.FromCurrentPosition);
                return;
            case RecordType.PolyPolyline16:
                this.PolyPolyline(PointsFlags.ShortPoints);
                return;
            case RecordType.PolyPolygon16:
                this.PolyPolygon(PointsFlags.ShortPoints);
                return;
            case RecordType.PolyDraw16:
                this.PolyDraw(PointsFlags.ShortPoints);
                return;
            case RecordType.CreateMonoBrush:
                this.CreateMonoBrush();
                return;
            case RecordType.CreateDibPatternBrushPt:
                this.CreateDibPatternBrush();
                return;
            case RecordType.ExtCreatePen:
                this.ExtCreatePen();
                return;
            case RecordType.PolyTextOutA:
                this.PolyTextOutAnsi();
                return;
            case RecordType.PolyTextOutW:
                this.PolyTextOutUnicode();
                return;
            case RecordType.SmallTextOut:
                this.SmallTextOut();
                return;
            case RecordType.AlphaBlend:
                this.AlphaBlend();
                return;
            // These six types are logged and also set hasUnsupportedRecords. Their operands are
            // never read.
            case RecordType.AngleArc:
            case RecordType.ExtFloodFill:
            case RecordType.MaskBlt:
            case RecordType.PlgBlt:
            case RecordType.SetDiBitsToDevice:
            case RecordType.TransparentBlt:
                this.ReportUnsupportedRecord(recordType);
                this.hasUnsupportedRecords = true;
                return;
            case RecordType.GradientFill:
                this.GradientFill();
                return;
            // These types are only logged at Info level. HasUnsupportedRecords stays false for
            // them.
            case RecordType.SetBrushOrgEx:
            case RecordType.SetStretchBltMode:
            case RecordType.SetMiterLimit:
            case RecordType.FlattenPath:
            case RecordType.WidenPath:
            case RecordType.Comment:
            case RecordType.SetIcmMode:
            case RecordType.CreateColorSpace:
            case RecordType.PixelFormat:
            case RecordType.ForceUfiMapping:
            case RecordType.SetTextJustification:
            case RecordType.ColorMatchToTargetW:
            case RecordType.CreateColorSpaceW:
                this.ReportUnsupportedRecord(recordType);
                return;
            // Any type with no case lands here and is logged as a warning by its numeric value.
            default:
                this.ReportUnknownRecord(recordType);
                return;
        }
    }
    
    private void ReportUnsupportedRecord(RecordType recordType) {
        string text = RecordFormatter.smethod_0(recordType);
        // The record name comes from RecordFormatter.smethod_0 and is logged at Info severity.
        this.errorSink.imethod_1(MessageSeverity.Info, MessageCategory.Rendering, "\'{0}\' record is not supported.", ((object)text));
    }
    
    private void ReportUnknownRecord(RecordType recordType) {
        // The type is boxed as a plain integer for the message, since no name lookup is attempted
        // for unknown types.
        this.errorSink.imethod_1(MessageSeverity.Warning, MessageCategory.Rendering, "Record with \'{0}\' type is not supported.", (object)(int)recordType);
    }
    
    private void MoveTo() {
        // Only the position stored in the drawing state changes. Nothing is drawn.
        this.GetDrawingState().method_44(this.reader.method_7());
    }
    
    private void LineTo() {
        System.Drawing.PointF to;
        to = this.reader.method_7();
        // vmethod_7 receives only the end point, so the segment's start must come from the
        // position the state still holds. Updating the position before this call would produce a
        // zero-length line.
        this.renderTarget.vmethod_7(to);
        this.GetDrawingState().method_44(to);
    }
    
    /// <summary>
    /// The order of reads below must match the record exactly: an unused rectangle, the destination
    /// box, four bytes, the source origin, a transform, a color, two unused integers, header size,
    /// an unused integer, bits size, and finally the source size.
    /// </summary>
    private void AlphaBlend() {
        this.reader.method_10();
        System.Byte[] bits;
        System.Byte constantAlpha;
        System.Int32 headerSize;
        System.Int32 bitsSize;
        System.Int32 destX = this.reader.ReadInt32();
        System.Int32 destY = this.reader.ReadInt32();
        System.Int32 destWidth = this.reader.ReadInt32();
        System.Int32 destHeight = this.reader.ReadInt32();
        // The first two of the four bytes are skipped. The third is the constant alpha and the
        // fourth selects how the bitmap is decoded.
        this.reader.ReadByte();
        this.reader.ReadByte();
        constantAlpha = this.reader.ReadByte();
        BitmapMode alphaFormat = ((BitmapMode)(this.reader.ReadByte()));
        System.Int32 sourceX = this.reader.ReadInt32();
        System.Int32 sourceY = this.reader.ReadInt32();
        ClipRegion sourceTransform = this.reader.method_21();
        this.reader.method_12();
        this.reader.ReadInt32();
        this.reader.ReadInt32();
        headerSize = this.reader.ReadInt32();
        this.reader.ReadInt32();
        bitsSize = this.reader.ReadInt32();
        System.Int32 sourceWidth = this.reader.ReadInt32();
        System.Int32 sourceHeight = this.reader.ReadInt32();
        System.Drawing.RectangleF sourceRect = new System.Drawing.RectangleF((float)sourceX, (float)sourceY, (float)sourceWidth, (float)sourceHeight);
        System.Drawing.RectangleF destRect = new System.Drawing.RectangleF((float)destX, (float)destY, (float)destWidth, (float)destHeight);
        // With SourceAlpha the bitmap is decoded by smethod_42, otherwise by smethod_47. A null
        // result ends the record without drawing anything.
        bits = (alphaFormat == BitmapMode.SourceAlpha) ? BitmapReader.smethod_42(this.reader, headerSize, bitsSize) : BitmapReader.smethod_47(this.reader, headerSize, bitsSize);
        if (bits == null) {
            return;
        }
        // A constant alpha of 255 leaves the decoded bytes untouched. Any other value, for example
        // 128, sends them through ApplyConstantAlpha before drawing.
        if ((constantAlpha != 255)) {
            bits = ApplyConstantAlpha(bits, constantAlpha);
        }
        this.renderTarget.vmethod_20(sourceRect, destRect, sourceTransform, bits);
    }
    
    /// <summary>
    /// Field order differs from Blit: the source box comes before the bitmap sizes, and the raster
    /// operation and destination size come last. This record carries no transform, so a newly
    /// constructed ClipRegion is passed to DrawBits.
    /// </summary>
    private void StretchDibits() {
        this.reader.method_10();
        int destX = this.reader.ReadInt32();
        int destY = this.reader.ReadInt32();
        int sourceX = this.reader.ReadInt32();
        int sourceY = this.reader.ReadInt32();
        int sourceWidth = this.reader.ReadInt32();
        int sourceHeight = this.reader.ReadInt32();
        this.reader.ReadInt32();
        int headerSize = this.reader.ReadInt32();
        this.reader.ReadInt32();
        int bitsSize = this.reader.ReadInt32();
        this.reader.ReadInt32();
        RasterOperation operation = (RasterOperation)this.reader.ReadInt32();
        int destWidth = this.reader.ReadInt32();
        int destHeight = this.reader.ReadInt32();
        System.Drawing.RectangleF sourceRect = new System.Drawing.RectangleF((float)sourceX, (float)sourceY, (float)sourceWidth, (float)sourceHeight);
        System.Drawing.RectangleF destRect = new System.Drawing.RectangleF((float)destX, (float)destY, (float)destWidth, (float)destHeight);
        this.DrawBits(sourceRect, destRect, operation, new ClipRegion(), headerSize, bitsSize);
    }
    
    private void BitBlt() {
        this.Blit(false);
    }
    
    private void StretchBlt() {
        this.Blit(true);
    }
    
    /// <summary>
    /// BitBlt and StretchBlt share this layout. Only StretchBlt carries a trailing source size.
    /// Without it the source box reuses the destination size, so a 100 by 50 destination at source
    /// origin (10, 20) becomes source rectangle (10, 20, 100, 50).
    /// </summary>
    private void Blit(bool stretched) {
        this.reader.method_10();
        System.Int32 destX = this.reader.ReadInt32();
        System.Int32 destY = this.reader.ReadInt32();
        System.Int32 destWidth;
        System.Int32 destHeight;
        destWidth = this.reader.ReadInt32();
        destHeight = this.reader.ReadInt32();
        RasterOperation operation = (RasterOperation)this.reader.ReadInt32();
        System.Int32 sourceX = this.reader.ReadInt32();
        System.Int32 sourceY = this.reader.ReadInt32();
        ClipRegion sourceTransform = this.reader.method_21();
        this.reader.method_12();
        this.reader.ReadInt32();
        this.reader.ReadInt32();
        System.Int32 headerSize = this.reader.ReadInt32();
        this.reader.ReadInt32();
        System.Int32 bitsSize = this.reader.ReadInt32();
        System.Int32 sourceWidth;
        System.Int32 sourceHeight;
        sourceWidth = destWidth;
        sourceHeight = destHeight;
        if (stretched) {
            sourceWidth = this.reader.ReadInt32();
            sourceHeight = this.reader.ReadInt32();
        }
        System.Drawing.RectangleF rectangleF;
        System.Drawing.RectangleF rectangleF2;
        rectangleF = new System.Drawing.RectangleF((float)sourceX, (float)sourceY, (float)sourceWidth, (float)sourceHeight);
        rectangleF2 = new System.Drawing.RectangleF((float)destX, (float)destY, (float)destWidth, (float)destHeight);
        this.DrawBits(rectangleF, rectangleF2, operation, sourceTransform, headerSize, bitsSize);
    }
    
    /// <summary>
    /// Chooses the drawing call from the raster operation. Only the source-based branches decode
    /// the bitmap from the reader, and only when bitsSize is positive. Pattern operations fill
    /// destRect through vmethod_5, Nop does nothing, and any other operation is only reported. In
    /// the skipped cases the bitmap bytes stay unread.
    /// </summary>
    private void DrawBits(System.Drawing.RectangleF sourceRect, System.Drawing.RectangleF destRect, RasterOperation operation, ClipRegion sourceTransform, int headerSize, int bitsSize) {
        bool hasBits = bitsSize > 0;
        switch (operation) {
            case RasterOperation.SrcErase:
            case RasterOperation.SrcInvert:
            case RasterOperation.SrcAnd:
            case RasterOperation.SrcPaint:
                // With no bitmap bytes these four operations return silently, without a warning
                // and without setting the flag.
                if (!hasBits) {
                    return;
                }
                // vmethod_18 receives the operation itself but not sourceTransform.
                if (this.rasterOperationsSupported) {
                    this.renderTarget.vmethod_18(sourceRect, destRect, BitmapReader.smethod_47(this.reader, headerSize, bitsSize), operation);
                    return;
                }
                // Without raster support the bitmap is drawn as if it were SrcCopy, and the
                // operation is still reported, which also sets the unsupported flag.
                this.renderTarget.vmethod_20(sourceRect, destRect, sourceTransform, BitmapReader.smethod_47(this.reader, headerSize, bitsSize));
                this.ReportUnsupportedRasterOperation(operation);
                return;
            case RasterOperation.PatInvert:
            case RasterOperation.DPa:
                // PatInvert and DPa fill the destination like PatCopy but are also reported as
                // unsupported.
                this.renderTarget.vmethod_5(destRect);
                this.ReportUnsupportedRasterOperation(operation);
                return;
            case RasterOperation.Nop:
                return;
            case RasterOperation.PatCopy:
                this.renderTarget.vmethod_5(destRect);
                return;
            case RasterOperation.SrcCopy:
                if (!hasBits) {
                    return;
                }
                this.renderTarget.vmethod_20(sourceRect, destRect, sourceTransform, BitmapReader.smethod_47(this.reader, headerSize, bitsSize));
                return;
            default:
                this.ReportUnsupportedRasterOperation(operation);
                return;
        }
    }
    
    private void ReportUnsupportedRasterOperation(RasterOperation operation) {
        // Unlike ReportUnsupportedRecord, this logs at Warning level and always sets
        // hasUnsupportedRecords.
        string text = RecordFormatter.smethod_3(operation);
        this.errorSink.imethod_1(MessageSeverity.Warning, MessageCategory.Rendering, "{0} raster operation is not supported.", ((object)text));
        this.hasUnsupportedRecords = true;
    }
    
    private void ModifyWorldTransform() {
        ClipRegion transform;
        ClipMode mode;
        // The transform comes first and the combine mode after it. Both are passed unchanged to
        // the mapping object's method_5.
        transform = this.reader.method_21();
        mode = ((ClipMode)(this.reader.ReadInt32()));
        this.GetDrawingState().method_21().method_5(transform, mode);
    }
    
    private void SetWorldTransform() {
        ClipRegion transform;
        transform = this.reader.method_21();
        // Setting the transform is the same call as modifying it, with the mode fixed to
        // ClipMode.Set.
        this.GetDrawingState().method_21().method_5(transform, ClipMode.Set);
    }
    
    private void FillPath() {
        // The three path-drawing records read no operands and act on whatever path the target has
        // collected since BeginPath.
        this.renderTarget.vmethod_21();
    }
    
    private void StrokePath() {
        this.renderTarget.vmethod_22();
    }
    
    private void StrokeAndFillPath() {
        this.renderTarget.vmethod_23();
    }
    
    private void FillRegion() {
        // Skips the leading rectangle and one integer. Then the brush index is read, and the brush
        // method_7 returns for it fills the region, with no outline.
        this.reader.method_10();
        this.reader.ReadInt32();
        System.Int32 brushIndex;
        brushIndex = this.reader.ReadInt32();
        PathBuilder2 path;
        path = this.ReadRegionPath();
        this.renderTarget.vmethod_6(path, null, this.GetDrawingState().method_7(brushIndex));
    }
    
    private void FrameRegion() {
        // After the brush index come the width and one further integer, which is skipped. The
        // width becomes the stroke width as a float, so 3 gives 3.0, and the region is outlined
        // with no fill.
        this.reader.method_10();
        this.reader.ReadInt32();
        System.Int32 brushIndex;
        System.Int32 width;
        brushIndex = this.reader.ReadInt32();
        width = this.reader.ReadInt32();
        this.reader.ReadInt32();
        StrokeStyle stroke;
        stroke = new StrokeStyle(this.GetDrawingState().method_7(brushIndex), ((float)width));
        PathBuilder2 path;
        path = this.ReadRegionPath();
        this.renderTarget.vmethod_6(path, stroke, null);
    }
    
    private void InvertRegion() {
        // The region is stroked with the fixed color ColorValue.class1017_7 and not filled.
        this.reader.method_10();
        this.reader.ReadInt32();
        PathBuilder2 path;
        path = this.ReadRegionPath();
        this.renderTarget.vmethod_6(path, new StrokeStyle(ColorValue.class1017_7), null);
    }
    
    private void PaintRegion() {
        // The fill comes from the drawing state's method_25, not from a brush index in the record.
        this.reader.method_10();
        this.reader.ReadInt32();
        PathBuilder2 path;
        path = this.ReadRegionPath();
        this.renderTarget.vmethod_6(path, null, this.GetDrawingState().method_25());
    }
    
    /// <summary>
    /// The new path builder reads its own data through method_1, advancing the shared stream past
    /// the region.
    /// </summary>
    private PathBuilder2 ReadRegionPath() {
        PathBuilder2 path;
        path = new PathBuilder2();
        path.method_1(this.reader);
        return path;
    }
    
    private void ExtSelectClipRegion() {
        System.Int32 regionSize;
        RegionMode mode;
        regionSize = this.reader.ReadInt32();
        mode = ((RegionMode)(this.reader.ReadInt32()));
        // A zero size with Copy mode calls method_20 on the clip state. A zero size with any other
        // mode changes nothing.
        if (regionSize == 0) {
            if (mode == RegionMode.Copy) {
                this.GetState().method_2().method_20();
            }
            return;
        }
        // The Region is disposed when the block ends, so method_17 must not keep the instance
        // after it returns.
        using (System.Drawing.Region region = RegionReader.smethod_0(this.reader)) {
            this.GetState().method_2().method_17(region, mode);
        }
    }
    
    private void SelectClipPath() {
        RegionMode mode;
        mode = ((RegionMode)(this.reader.ReadInt32()));
        // The mode goes to the target, which combines its current path with the clip.
        this.renderTarget.vmethod_24(mode);
    }
    
    private void SetPolyFillMode() {
        // The fill-mode integer is cast to the MapMode enum without validation.
        this.GetDrawingState().method_37(((MapMode)(this.reader.ReadInt32())));
    }
    
    private void SetRop2() {
        // The value is read as unsigned and then cast through int into the drawing state.
        this.GetDrawingState().method_39(((GraphicsModeKind)(int)(this.reader.ReadUInt32())));
    }
    
    /// <summary>
    /// Reads a text record that has no separate offset table. A zero character count returns before
    /// options, scale and bounds are read. DrawText then receives null offsets.
    /// </summary>
    private void SmallTextOut() {
        System.Int32 charCount;
        DrawTextFlags options;
        TextAlignMode mode;
        System.Single scaleX;
        System.Single scaleY;
        System.Drawing.RectangleF bounds;
        System.Drawing.PointF point;
        System.String text;
        point = this.reader.method_7();
        charCount = this.reader.ReadInt32();
        if (charCount == 0) {
            return;
        }
        options = ((DrawTextFlags)(this.reader.ReadInt32()));
        mode = ((TextAlignMode)(this.reader.ReadInt32()));
        scaleX = this.reader.ReadSingle();
        scaleY = this.reader.ReadSingle();
        bounds = default(System.Drawing.RectangleF);
        // The bounds rectangle is present only when NoRect is clear. Otherwise the bounds stay a
        // default, empty rectangle at the origin.
        if ((options & DrawTextFlags.NoRect) == 0) {
            bounds = this.reader.method_10();
        }
        text = this.ReadText(charCount, options);
        this.DrawText(text, options, point, bounds, mode, scaleX, scaleY, ((TextGlyphs)(null)));
    }
    
    /// <summary>
    /// The flags are tested in order: GlyphIndex wins over everything, even inside an ANSI record.
    /// Next, SmallChars or the ansiText field choose method_6. All other text is read with
    /// method_5.
    /// </summary>
    private System.String ReadText(System.Int32 charCount, DrawTextFlags options) {
        if ((options & DrawTextFlags.GlyphIndex) != 0) {
            System.Int32[] glyphIndices;
            glyphIndices = this.reader.method_2(charCount);
            return this.GlyphIndicesToText(glyphIndices);
        }
        if ((options & DrawTextFlags.SmallChars) != 0 || this.ansiText) {
            return this.reader.method_6(charCount);
        }
        return this.reader.method_5(charCount);
    }
    
    private System.String GlyphIndicesToText(System.Int32[] glyphIndices) {
        // Glyph indices become text only when the drawing state reaches a font table through
        // method_27, method_3 and method_5. If any link in that chain is null, the result is an
        // empty string, but the indices have already been read from the stream.
        if (this.GetDrawingState().method_27() != null && this.GetDrawingState().method_27().method_3() != null && this.GetDrawingState().method_27().method_3().method_5() != null) {
            FontTable fontTable;
            fontTable = this.GetDrawingState().method_27().method_3().method_5();
            System.Text.StringBuilder stringBuilder;
            stringBuilder = new System.Text.StringBuilder(glyphIndices.Length);
            foreach (System.Int32 glyphIndex in glyphIndices) {
                // Each index is looked up in the font table and the code point found is appended,
                // so the text has one entry per glyph index.
                stringBuilder.Append(CodePointConverter.smethod_0(fontTable.method_6(glyphIndex).method_0()));
            }
            return stringBuilder.ToString();
        }
        return System.String.Empty;
    }
    
    private void ExtTextOutAnsi() {
        // The finally block restores the flag even when reading throws, so later Unicode records
        // are not read as ANSI.
        this.ansiText = true;
        try {
            this.ExtTextOut();
        }
        finally {
            this.ansiText = false;
        }
    }
    
    /// <summary>
    /// Draws one text entry. The text and the offset table are found through offsets counted from
    /// recordStart, not by reading on. For example, a record starting at 1000 with a text offset of
    /// 76 reads its characters from 1076. After drawing, the stream is left at the end of the
    /// offset table, not at the end of the entry.
    /// </summary>
    private void DrawEmrText(System.Int64 recordStart, TextAlignMode mode, System.Single scaleX, System.Single scaleY) {
        System.Int32 offsetsOffset;
        System.String text;
        DrawTextFlags options;
        TextGlyphs offsets;
        System.Drawing.PointF point;
        System.Drawing.RectangleF rectangleF;
        System.Int32 textOffset;
        System.Int32 charCount;
        point = this.reader.method_7();
        charCount = this.reader.ReadInt32();
        // A zero count returns with the remaining fields of the entry unread.
        if (charCount == 0) {
            return;
        }
        textOffset = this.reader.ReadInt32();
        options = ((DrawTextFlags)(this.reader.ReadInt32()));
        rectangleF = this.reader.method_10();
        offsetsOffset = this.reader.ReadInt32();
        this.reader.BaseStream.Position = recordStart + textOffset;
        text = this.ReadText(charCount, options);
        this.reader.BaseStream.Position = recordStart + offsetsOffset;
        offsets = this.ReadCharacterOffsets(text, options);
        this.DrawText(text, options, point, rectangleF, mode, scaleX, scaleY, offsets);
    }
    
    /// <summary>
    /// Produces one offset per code point of text. When CodePointConverter.smethod_7 is true for a
    /// code point, two stored offsets are read and summed, for example (5, 0) and (7, 0) giving
    /// (12, 0). The stream thus advances past both while the list keeps one entry per code point.
    /// </summary>
    private TextGlyphs ReadCharacterOffsets(System.String text, DrawTextFlags options) {
        TextGlyphs offsets;
        System.Drawing.PointF point;
        System.Drawing.PointF point2;
        offsets = new TextGlyphs();
        foreach (int codePoint in new CodePointEnumerator(text)) {
            point = this.ReadOffset(options);
            if (CodePointConverter.smethod_7(codePoint)) {
                point2 = this.ReadOffset(options);
                point = new System.Drawing.PointF(point.X + point2.X, point.Y + point2.Y);
            }
            offsets.method_0(point);
        }
        return offsets;
    }
    
    /// <summary>
    /// Each entry has one integer, or two when Pdy is set. With RtlReading, dx 10 becomes -10. With
    /// Pdy, a stored dy of 4 becomes -4. Without Pdy, dy is 0.
    /// </summary>
    private System.Drawing.PointF ReadOffset(DrawTextFlags options) {
        System.Int32 dx;
        System.Int32 dy;
        dx = this.reader.ReadInt32();
        if ((options & DrawTextFlags.RtlReading) != 0) {
            dx = -dx;
        }
        dy = (((options & DrawTextFlags.Pdy) != 0) ? -this.reader.ReadInt32() : 0);
        return new System.Drawing.PointF(((float)(dx)), ((float)(dy)));
    }
    
    private void DrawText(System.String text, DrawTextFlags options, System.Drawing.PointF point, System.Drawing.RectangleF bounds, TextAlignMode mode, System.Single scaleX, System.Single scaleY, TextGlyphs offsets) {
        // The opaque background is drawn from the bounds before the text so that the text lands on
        // top. For SmallTextOut with NoRect, the bounds are the empty default.
        if ((options & DrawTextFlags.Opaque) != 0) {
            this.renderTarget.vmethod_19(bounds);
        }
        ChartPathShape clipShape;
        clipShape = null;
        // Clipping builds a path shape from the same bounds and passes it with the text. Without
        // Clipped the clip shape stays null.
        if ((options & DrawTextFlags.Clipped) != 0) {
            clipShape = ChartPathShape.smethod_2(bounds);
        }
        this.renderTarget.vmethod_4(point, text, offsets, mode, scaleX, scaleY, clipShape);
    }
    
    private void ExtTextOut() {
        System.Int64 recordStart;
        TextAlignMode mode;
        System.Single scaleX;
        System.Single scaleY;
        // Taking the record start as 8 bytes back assumes the reader stands just past the record's
        // type and size fields. DrawEmrText's offsets depend on that.
        recordStart = this.reader.BaseStream.Position - 8L;
        // The leading rectangle is read and discarded. Then the alignment mode and the two scale
        // factors shared by the entry are read.
        this.reader.method_10();
        mode = ((TextAlignMode)(this.reader.ReadInt32()));
        scaleX = this.reader.ReadSingle();
        scaleY = this.reader.ReadSingle();
        this.DrawEmrText(recordStart, mode, scaleX, scaleY);
    }
    
    private void PolyTextOutAnsi() {
        this.ansiText = true;
        try {
            this.PolyTextOut();
        }
        finally {
            this.ansiText = false;
        }
    }
    
    /// <summary>
    /// ansiText is already false outside the ANSI wrapper, so this just delegates.
    /// </summary>
    private void PolyTextOutUnicode() {
        this.PolyTextOut();
    }
    
    /// <summary>
    /// Reads the shared header, then draws count entries of a fixed 40-byte stride, all sharing one
    /// mode and one pair of scale factors. A count of 0 draws nothing.
    /// </summary>
    private void PolyTextOut() {
        System.Int64 recordStart;
        TextAlignMode mode;
        System.Int32 j;
        System.Int32 count;
        System.Single scaleX;
        System.Single scaleY;
        recordStart = this.reader.BaseStream.Position - 8L;
        this.reader.method_10();
        mode = ((TextAlignMode)(this.reader.ReadInt32()));
        scaleX = this.reader.ReadSingle();
        scaleY = this.reader.ReadSingle();
        count = this.reader.ReadInt32();
        for (j = 0; j < count; j++) {
            System.Int64 entryStart = this.reader.BaseStream.Position;
            this.DrawEmrText(recordStart, mode, scaleX, scaleY);
            // DrawEmrText may stop early or seek elsewhere in the record, so the position is reset
            // from the entry's start. An entry starting at 1100 always hands over to 1140.
            this.reader.BaseStream.Position = entryStart + 40L;
        }
    }
    
    private void RoundRect() {
        System.Drawing.RectangleF rectangleF;
        System.Drawing.SizeF to;
        rectangleF = this.reader.method_10();
        // The corner size is read with method_9 and passed to the target alongside the rectangle.
        to = this.reader.method_9();
        this.renderTarget.vmethod_15(rectangleF, to);
    }
    
    private void SetPixel() {
        System.Drawing.PointF pointF;
        ColorValue color;
        pointF = this.reader.method_7();
        color = this.reader.method_12();
        // The point and color go straight to the target, with no use of the current position.
        this.renderTarget.vmethod_16(pointF, color);
    }
    
    /// <summary>
    /// Builds a new array one longer than the input, with the current position first and the input
    /// copied after it. With position (0, 0) and points [(10, 10), (20, 5)], the result is [(0, 0),
    /// (10, 10), (20, 5)]. The input array is not changed.
    /// </summary>
    private System.Drawing.PointF[] PrependCurrentPosition(System.Drawing.PointF[] points) {
        System.Drawing.PointF[] pointFs;
        pointFs = new System.Drawing.PointF[points.Length + 1];
        pointFs[0] = this.GetState().method_2().method_43();
        points.CopyTo(pointFs, 1);
        return pointFs;
    }
    
    private void Polyline(PointsFlags flags) {
        this.reader.method_10();
        System.Drawing.PointF[] points;
        // The rectangle read above is discarded. The flag chooses between the two point readers.
        points = (IsShortPoints(flags) ? this.reader.method_17() : this.reader.method_15());
        // An empty list returns without drawing and without moving the current position.
        if (points.Length < 1) {
            return;
        }
        if (IsFromCurrentPosition(flags)) {
            points = this.PrependCurrentPosition(points);
            this.renderTarget.vmethod_11(points);
            // The position moves to the last point only in the FromCurrentPosition form. The plain
            // form leaves it unchanged.
            this.GetState().method_2().method_44(points[points.Length - 1]);
            return;
        }
        this.renderTarget.vmethod_11(points);
    }
    
    private void PolyBezier(PointsFlags flags) {
        this.reader.method_10();
        System.Drawing.PointF[] points;
        // Same flow as Polyline, sending points to vmethod_9. In the To form the prepended current
        // position serves as the start of the first curve.
        points = (IsShortPoints(flags) ? this.reader.method_17() : this.reader.method_15());
        if (points.Length < 1) {
            return;
        }
        if (IsFromCurrentPosition(flags)) {
            points = this.PrependCurrentPosition(points);
            this.renderTarget.vmethod_9(points);
            this.GetState().method_2().method_44(points[points.Length - 1]);
            return;
        }
        this.renderTarget.vmethod_9(points);
    }
    
    private void PolyPolyline(PointsFlags flags) {
        this.reader.method_10();
        System.Drawing.PointF[][] polylines;
        // The list of lists goes to the target as read, with no empty check and no
        // current-position handling.
        polylines = (IsShortPoints(flags) ? this.reader.method_20() : this.reader.method_19());
        this.renderTarget.vmethod_13(polylines);
    }
    
    private void Polygon(PointsFlags flags) {
        this.reader.method_10();
        System.Drawing.PointF[] points;
        // Whatever array the reader returns, including an empty one, is passed to vmethod_10.
        points = (IsShortPoints(flags) ? this.reader.method_17() : this.reader.method_15());
        this.renderTarget.vmethod_10(points);
    }
    
    private void PolyPolygon(PointsFlags flags) {
        this.reader.method_10();
        this.renderTarget.vmethod_12((IsShortPoints(flags) ? this.reader.method_20() : this.reader.method_19()));
    }
    
    /// <summary>
    /// Replays mixed move, line and curve points, using the stored current position as the pen.
    /// </summary>
    private void PolyDraw(PointsFlags flags) {
        this.reader.method_10();
        System.Int32 count;
        System.Drawing.PointF[] points;
        PointKind[] kinds;
        System.Drawing.PointF[] bezier;
        count = this.reader.ReadInt32();
        points = (IsShortPoints(flags) ? this.reader.method_18(count) : this.reader.method_16(count));
        kinds = this.reader.method_22(count);
        for (int j = 0; j < count; j++) {
            // The MoveTo test comes first, so a kind carrying MoveTo's bits is treated as a move
            // whatever else is set.
            if ((kinds[j] & PointKind.MoveTo) == PointKind.MoveTo) {
                this.GetState().method_2().method_44(points[j]);
            }
            else if ((kinds[j] & PointKind.LineTo) == PointKind.LineTo) {
                this.renderTarget.vmethod_7(points[j]);
                this.GetState().method_2().method_44(points[j]);
                if ((kinds[j] & PointKind.CloseFigure) == PointKind.CloseFigure) {
                    this.GetState().method_2().method_45().method_5();
                }
            }
            else if ((kinds[j] & PointKind.BezierTo) == PointKind.BezierTo) {
                // A curve needs three points from index j. With count 5, j = 2 uses indices 2, 3
                // and 4, but j = 3 stops the loop and drops every remaining point.
                if (j + 2 >= count) {
                    break;
                }
                // The curve starts at the current position. j is advanced past the two extra
                // points here, so the loop's own increment then moves to the next unused point.
                bezier = new System.Drawing.PointF[4];
                bezier[0] = this.GetState().method_2().method_43();
                bezier[1] = points[j];
                j = (j + 1);
                bezier[2] = points[j];
                j = (j + 1);
                bezier[3] = points[j];
                this.renderTarget.vmethod_9(bezier);
                this.GetState().method_2().method_44(points[j]);
                // The close test uses the kind of the curve's last point, since j now points at
                // it.
                if ((kinds[j] & PointKind.CloseFigure) == PointKind.CloseFigure) {
                    this.GetState().method_2().method_45().method_5();
                }
            }
        }
    }
    
    private void Arc(PointsFlags flags) {
        System.Drawing.RectangleF rectangleF;
        System.Drawing.PointF point;
        System.Drawing.PointF point2;
        rectangleF = this.reader.method_10();
        point = this.reader.method_7();
        point2 = this.reader.method_7();
        // Arc and ArcTo draw the same way. The flag only decides whether the second point read
        // becomes the new current position; that point is stored as read, not projected onto the
        // ellipse.
        this.renderTarget.vmethod_1(rectangleF, point, point2);
        if ((flags & PointsFlags.FromCurrentPosition) == PointsFlags.FromCurrentPosition) {
            this.GetState().method_2().method_44(point2);
        }
    }
    
    private void Ellipse() {
        System.Drawing.RectangleF rectangleF;
        rectangleF = this.reader.method_10();
        rectangleF = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
        // Only the bounding rectangle is read. It is passed to vmethod_3 with the same values.
        this.renderTarget.vmethod_3(rectangleF);
    }
    
    private void Chord() {
        System.Drawing.RectangleF rectangleF;
        System.Drawing.PointF startPoint;
        System.Drawing.PointF endPoint;
        rectangleF = this.reader.method_10();
        startPoint = this.reader.method_7();
        endPoint = this.reader.method_7();
        // Chord and Pie read the same operands, a rectangle then two points, and differ only in
        // the target call.
        this.renderTarget.vmethod_2(rectangleF, startPoint, endPoint);
    }
    
    private void Pie() {
        System.Drawing.RectangleF rectangleF;
        System.Drawing.PointF startPoint;
        System.Drawing.PointF endPoint;
        rectangleF = this.reader.method_10();
        startPoint = this.reader.method_7();
        endPoint = this.reader.method_7();
        this.renderTarget.vmethod_8(rectangleF, startPoint, endPoint);
    }
    
    private void CreateBrushIndirect() {
        ObjectRecord record;
        // The factory reads the record's operands. The resulting object is added through the
        // table's method_0.
        record = ObjectRecordFactory.smethod_0(this.reader);
        this.GetObjectTable().method_0(record);
    }
    
    private void CreateDibPatternBrush() {
        ObjectRecord record;
        record = ObjectRecordFactory.smethod_1(this.reader);
        this.GetObjectTable().method_0(record);
    }
    
    private void CreateMonoBrush() {
        ObjectRecord record;
        record = ObjectRecordFactory.smethod_2(this.reader);
        this.GetObjectTable().method_0(record);
    }
    
    private void ExtCreateFont() {
        BrushRecord record;
        // The record is built with the same font source the render target received, then reads its
        // operands through method_1.
        record = new BrushRecord(this.fontSource);
        record.method_1(this.reader);
        this.GetObjectTable().method_0(record);
    }
    
    private void CreatePen() {
        PenDefinition pen;
        pen = new PenDefinition();
        // Basic and extended pens share PenDefinition and differ only in the loader used.
        pen.LoadFromRecord(this.reader);
        this.GetObjectTable().method_0(pen);
    }
    
    private void ExtCreatePen() {
        PenDefinition pen;
        pen = new PenDefinition();
        pen.LoadFromExtendedRecord(this.reader);
        this.GetObjectTable().method_0(pen);
    }
    
    private void CreatePalette() {
        FontRecord record;
        record = new FontRecord();
        // A FontRecord reads its own operands before being added to the table like every other
        // created object.
        record.method_0(this.reader);
        this.GetObjectTable().method_0(record);
    }
    
    private static bool IsShortPoints(PointsFlags flags) {
        // Both helpers test one bit, so a flags value carrying both bits satisfies each of them.
        return ((flags & PointsFlags.ShortPoints) == PointsFlags.ShortPoints);
    }
    
    private static bool IsFromCurrentPosition(PointsFlags flags) {
        return ((flags & PointsFlags.FromCurrentPosition) == PointsFlags.FromCurrentPosition);
    }
    
    /// <summary>
    /// Reads an unused rectangle, the vertex count, the shape count and the mode. Then the vertices
    /// are read, and a builder chosen by the mode reads shapeCount shapes and produces what the
    /// target fills.
    /// </summary>
    private void GradientFill() {
        this.reader.method_10();
        System.Int32 vertexCount;
        System.Int32 shapeCount;
        System.Drawing.PointF[] points;
        ColorValue[] colors;
        GradientBuilder builder;
        vertexCount = this.reader.ReadInt32();
        shapeCount = this.reader.ReadInt32();
        GradientMode mode;
        mode = ((GradientMode)(this.reader.ReadInt32()));
        // Each vertex takes 16 bytes, so the count must fit in the bytes left. With 100 bytes
        // remaining, at most 6 vertices are accepted. A negative or larger count returns without
        // drawing.
        if (vertexCount < 0 || vertexCount > (this.reader.BaseStream.Length - this.reader.BaseStream.Position) / 16L) {
            return;
        }
        points = new System.Drawing.PointF[vertexCount];
        colors = new ColorValue[vertexCount];
        for (int j = 0; j < vertexCount; j++) {
            points[j] = this.reader.method_7();
            System.Int32 red;
            System.Int32 green;
            System.Int32 blue;
            red = this.reader.ReadUInt16();
            green = this.reader.ReadUInt16();
            blue = this.reader.ReadUInt16();
            this.reader.ReadUInt16();
            // Each 16-bit channel is divided by 256 with integer division, so 65280 gives 255 and
            // 32768 gives 128. The fourth value read is discarded.
            colors[j] = new ColorValue(red / 256, green / 256, blue / 256);
        }
        builder = GradientBuilder.smethod_0(mode);
        // shapeCount is not checked here. The builder reads that many shapes itself.
        builder.vmethod_0(this.reader, shapeCount);
        this.renderTarget.vmethod_25(builder.vmethod_1(points, colors));
    }
    
    private PlayerState GetState() {
        // Comes from the render target, so it is only valid before Dispose.
        return this.renderTarget.method_0();
    }
    
    private DrawingState GetDrawingState() {
        // This is the same object as GetState().method_2(). Handlers that use either path read and
        // update the same current position and settings.
        return this.renderTarget.method_0().method_2();
    }
    
    private ObjectTable GetObjectTable() {
        // The table filled by the Create handlers and emptied by DeleteObject.
        return this.renderTarget.method_0().method_3();
    }
    
    // End of class: EmfRecordPlayer
}
