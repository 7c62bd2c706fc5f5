/*
 * Replays a stream of drawing records into a render target, either to measure their bounds or to
 * build a ChartShapeGroup. GetBounds and Render each create a target, store it in the renderTarget
 * field and call ReadRecords. ReadRecords reads headers in a loop and hands each record to
 * DispatchRecord. Handlers pull their parameters from the shared reader, then draw through
 * renderTarget or update the drawing state and object table reached through it. The field is
 * cleared before the target is disposed, so the handlers work only during one of these two calls.
 */
using System.Drawing;
using System.Text;

internal partial class RecordReaderBase : PlayerBase
{
	public RecordReaderBase(ReaderContext context, FontSourceAdapter fontSource) : base(context, fontSource)
	{
	}

	/// <summary>
	/// The target must be stored in the field before ReadRecords runs, because every handler draws
	/// through renderTarget. The result is taken before the using block disposes the target.
	/// </summary>
	public RectangleF GetBounds()
	{
		BoundsRenderTarget boundsTarget = new BoundsRenderTarget(this.method_5(), false, this.method_4().GetContext());
		RenderTargetBase target = boundsTarget;
		this.renderTarget = boundsTarget;
		RectangleF result;
		using (target)
		{
			this.renderTarget.vmethod_0();
			this.ReadRecords();
			result = ((BoundsRenderTarget)this.renderTarget).method_10();
			this.renderTarget = null;
		}
		return result;
	}

	/// <summary>
	/// Follows the same sequence as GetBounds, but with a RenderTarget whose GetCurrentRecord
	/// supplies the result.
	/// </summary>
	protected override ChartShapeGroup Render()
	{
		RenderTarget pageTarget = new RenderTarget(this.method_5(), false, this.method_4().GetContext());
		RenderTargetBase target = pageTarget;
		this.renderTarget = pageTarget;
		ChartShapeGroup result;
		using (target)
		{
			this.renderTarget.vmethod_0();
			this.ReadRecords();
			result = ((RenderTarget)this.renderTarget).GetCurrentRecord();
			this.renderTarget = null;
		}
		return result;
	}

	/// <summary>
	/// Restarts at the offset given by method_5().method_4() and creates a fresh reader and header
	/// on each call. The loop ends at the end of the stream or at the first stop condition.
	/// </summary>
	private void ReadRecords()
	{
		System.IO.Stream stream = this.method_5().method_3();
		stream.Position = (long)this.method_5().method_4();
		this.reader = new RecordReader(stream);
		this.header = new RecordHeader(this.reader);
		while (stream.Position < stream.Length)
		{
			// ReportUnsupportedRasterOp calls SetEnabled(true). After that, this check ends the
			// replay before the next record whenever method_2 also returns true.
			if (this.method_4().GetEnabled() && this.method_2())
			{
				return;
			}
			// Stops when fewer than six bytes remain, before method_0 is asked to read a header.
			if (stream.Position + 6L > stream.Length)
			{
				return;
			}
			this.header.method_0();
			// A size that reaches past the end or is negative ends the loop, so handlers are never
			// called for such a record.
			if (stream.Position + (long)this.header.method_4() > stream.Length)
			{
				return;
			}
			if (this.header.method_4() < 0)
			{
				return;
			}
			if (!this.DispatchRecord())
			{
				return;
			}
			// Runs only after a handler returns true, so an Eof record leaves the header
			// untouched.
			this.header.method_1();
		}
	}

	/// <summary>
	/// Returns false only for Eof, which ends ReadRecords. Every other type returns true, including
	/// types that are only reported, so one unknown record does not stop the replay. The method is
	/// virtual, and GetReader and GetHeader give overrides the same reader and header.
	/// </summary>
	protected virtual bool DispatchRecord()
	{
		RecordType2 recordType = this.header.method_2();
		switch (recordType)
		{
		case RecordType2.Eof:
			return false;
		case RecordType2.SaveDc:
			this.renderTarget.method_0().method_0();
			break;
		case RecordType2.RealizePalette:
		case RecordType2.SetPalEntries:
		case RecordType2.SetRelAbs:
		case RecordType2.SetStretchBltMode:
		case RecordType2.ResizePalette:
		case RecordType2.SetLayout:
		case RecordType2.SetTextJustification:
		case RecordType2.SetMapperFlags:
		case RecordType2.SelectPalette:
		case RecordType2.FloodFill:
		case RecordType2.AnimatePalette:
		case RecordType2.ExtFloodFill:
		case RecordType2.SetDibToDev:
			// Listed types are logged at Info level by name and their parameters are left unread.
			this.ReportUnsupportedRecord(this.header.method_2());
			break;
		case RecordType2.CreatePalette:
			this.CreatePalette();
			break;
		case RecordType2.RestoreDc:
			this.renderTarget.method_0().method_1();
			break;
		case RecordType2.InvertRegion:
			this.method_15();
			break;
		case RecordType2.PaintRegion:
			this.method_16();
			break;
		case RecordType2.SelectClipRegion:
			this.method_51();
			break;
		case RecordType2.SelectObject:
		{
			// Reads an unsigned 16-bit index, which the drawing state uses to pick an entry
			// previously added by one of the Create handlers.
			int objectIndex = (int)this.reader.ReadUInt16();
			this.GetState().method_6(objectIndex);
			break;
		}
		case RecordType2.SetTextAlign:
			this.GetState().method_35((ObjectSelectKind)this.reader.ReadUInt16());
			break;
		case RecordType2.SetBkMode:
			this.GetState().method_31((ObjectKindFlag)this.reader.ReadInt16());
			break;
		case RecordType2.SetMapMode:
			this.GetState().method_21().vmethod_1((MapMode2)this.reader.ReadInt16());
			break;
		case RecordType2.SetRop2:
			this.SetRop2();
			break;
		case RecordType2.SetPolyFillMode:
			this.SetPolyFillMode();
			break;
		case RecordType2.SetTextCharExtra:
			this.SetTextCharExtra();
			break;
		case RecordType2.DibCreatePatternBrush:
			this.CreateDibPatternBrush();
			break;
		case RecordType2.CreatePatternBrush:
			this.CreatePatternBrush();
			break;
		case RecordType2.DeleteObject:
		{
			int objectIndex = (int)this.reader.ReadUInt16();
			this.GetObjectTable().method_1(objectIndex);
			break;
		}
		case RecordType2.OffsetClipRgn:
			this.renderTarget.method_0().method_2().method_19(this.reader.method_6());
			break;
		case RecordType2.SetBkColor:
		{
			ColorValue value = this.reader.method_10();
			this.GetState().method_29(value);
			break;
		}
		case RecordType2.SetTextColor:
			this.GetState().method_33(this.reader.method_10());
			break;
		case RecordType2.SetWindowOrg:
			this.GetState().method_21().vmethod_10(this.reader.method_4());
			break;
		case RecordType2.SetWindowExt:
			this.GetState().method_21().vmethod_8(this.reader.method_6());
			break;
		case RecordType2.SetViewportOrg:
			this.GetState().method_21().vmethod_11(this.reader.method_4());
			break;
		case RecordType2.SetViewportExt:
			this.GetState().method_21().vmethod_9(this.reader.method_6());
			break;
		case RecordType2.OffsetWindowOrg:
			this.GetState().method_21().vmethod_12(this.reader.method_6());
			break;
		case RecordType2.OffsetViewportOrg:
			this.GetState().method_21().vmethod_13(this.reader.method_6());
			break;
		case RecordType2.LineTo:
			this.LineTo();
			break;
		case RecordType2.MoveTo:
			this.MoveTo();
			break;
		case RecordType2.FillRegion:
			this.method_13();
			break;
		case RecordType2.Polygon:
			this.Polygon();
			break;
		case RecordType2.Polyline:
			this.Polyline();
			break;
		case RecordType2.CreatePenIndirect:
			this.CreatePen();
			break;
		case RecordType2.CreateFontIndirect:
			this.CreateFont();
			break;
		case RecordType2.CreateBrushIndirect:
			this.CreateBrush();
			break;
		case RecordType2.ScaleWindowExt:
			this.GetState().method_21().vmethod_14(this.reader.method_14());
			break;
		case RecordType2.ScaleViewportExt:
			this.GetState().method_21().vmethod_15(this.reader.method_14());
			break;
		case RecordType2.ExcludeClipRect:
			this.renderTarget.method_0().method_2().method_15(this.reader.method_8());
			break;
		case RecordType2.IntersectClipRect:
			this.renderTarget.method_0().method_2().method_14(this.reader.method_8());
			break;
		case RecordType2.Ellipse:
			this.Ellipse();
			break;
		case RecordType2.Rectangle:
			this.renderTarget.DrawRectanglePath(this.reader.method_8());
			break;
		case RecordType2.SetPixel:
			this.SetPixel();
			break;
		case RecordType2.FrameRegion:
			this.method_14();
			break;
		case RecordType2.PolyPolygon:
			this.PolyPolygon();
			break;
		case RecordType2.TextOut:
			this.TextOut();
			break;
		case RecordType2.Escape:
			this.Escape();
			break;
		case RecordType2.RoundRect:
			this.RoundRect();
			break;
		case RecordType2.PatBlt:
			this.PatBlt();
			break;
		case RecordType2.Arc:
			this.Arc();
			break;
		case RecordType2.CreateRegion:
			this.CreateRegion();
			break;
		case RecordType2.Chord:
			this.Chord();
			break;
		case RecordType2.Pie:
			this.Pie();
			break;
		case RecordType2.ExtTextOut:
			this.ExtTextOut();
			break;
		case RecordType2.DibBitBlt:
			this.DibBitBlt(this.header.method_4());
			break;
		case RecordType2.StretchDib:
			this.StretchDib(this.header.method_4());
			break;
		case RecordType2.DibStretchBlt:
			this.DibStretchBlt(this.header.method_4());
			break;
		default:
			// Unlisted types are logged as a Warning with the numeric type value, since no name is
			// formatted for them.
			this.ReportUnknownRecord(this.header.method_2());
			break;
		}
		return true;
	}

	private void ReportUnsupportedRecord(RecordType2 recordType)
	{
		string arg = RecordFormatter.smethod_2(recordType);
		this.method_6().imethod_1(MessageSeverity.Info, MessageCategory.Rendering, "'{0}' record is not supported.", arg);
	}

	private void ReportUnknownRecord(RecordType2 recordType)
	{
		this.method_6().imethod_1(MessageSeverity.Warning, MessageCategory.Rendering, "Record with '{0}' type is not supported.", (int)recordType);
	}

	private void MoveTo()
	{
		// Only stores the point. LineTo calls the same method_44 after drawing, so the next line
		// starts where this one ended.
		this.GetState().method_44(this.reader.method_4());
	}

	private void LineTo()
	{
		PointF point = this.reader.method_4();
		// The line is drawn before method_44 stores the new point, so DrawLineTo is called while
		// the state still holds the previous position.
		this.renderTarget.DrawLineTo(point);
		this.GetState().method_44(point);
	}

	private void CreatePalette()
	{
		// A palette is not modelled; an empty PenDefinition is added instead, so a CreatePalette
		// record still adds one entry to the object table like the other Create handlers.
		PenDefinition value = new PenDefinition();
		this.GetObjectTable().method_0(value);
	}

	private void CreateRegion()
	{
		PathBuilder2 region = new PathBuilder2();
		region.method_0(this.reader);
		this.GetObjectTable().method_0(region);
	}

	private void CreatePen()
	{
		PenDefinition pen = new PenDefinition();
		pen.LoadFromShortRecord(this.reader);
		this.GetObjectTable().method_0(pen);
	}

	private void CreateBrush()
	{
		ObjectRecord brush = ObjectRecordFactory.smethod_3(this.reader);
		this.GetObjectTable().method_0(brush);
	}

	private void CreateFont()
	{
		// A BrushRecord built with the reader context is what this font handler stores in the
		// object table.
		BrushRecord font = new BrushRecord(this.method_4().GetContext());
		font.method_0(this.reader);
		this.GetObjectTable().method_0(font);
	}

	private void CreatePatternBrush()
	{
		ObjectRecord brush = ObjectRecordFactory.smethod_4(this.reader);
		this.GetObjectTable().method_0(brush);
	}

	private void CreateDibPatternBrush()
	{
		// This brush factory gets the record size from the header, unlike the other two brush
		// factories.
		ObjectRecord brush = ObjectRecordFactory.smethod_5(this.reader, this.header.method_4());
		this.GetObjectTable().method_0(brush);
	}

	private void SetPolyFillMode()
	{
		MapMode fillMode = (MapMode)this.reader.ReadUInt16();
		this.GetState().method_37(fillMode);
	}

	private void SetRop2()
	{
		GraphicsModeKind drawMode = (GraphicsModeKind)this.reader.ReadUInt16();
		this.GetState().method_39(drawMode);
	}

	private void SetTextCharExtra()
	{
		int charExtra = (int)this.reader.ReadInt16();
		this.GetState().method_41(charExtra);
	}

	private void TextOut()
	{
		// The string is read with method_10 of the current state's method_26. The origin comes
		// after the text here, whereas ExtTextOut reads it first.
		int length = (int)this.reader.ReadUInt16();
		string text = this.reader.method_3(length, this.GetState().method_26().method_10());
		// When smethod_21 holds for the length, one byte is skipped, so that the origin is read
		// from the position that follows it.
		if (AngleUtils.smethod_21(length))
		{
			this.reader.BaseStream.Position += 1L;
		}
		PointF origin = this.reader.method_4();
		this.DrawText(origin, text, null, null);
	}

	private void DrawText(PointF origin, string text, TextGlyphs glyphs, ChartPathShape clip)
	{
		this.renderTarget.DrawText(origin, text, glyphs, TextAlignMode.Legacy, this.GetState().method_22(), this.GetState().method_23(), clip);
	}

	private void ExtTextOut()
	{
		PointF origin = this.reader.method_4();
		int length = (int)this.reader.ReadUInt16();
		TextOptions options = (TextOptions)this.reader.ReadInt16();
		RectangleF rect = RectangleF.Empty;
		// The rectangle is present in the record only when Opaque or Clipped is set, so it must be
		// read before the text in those cases and not at all otherwise.
		if ((options & TextOptions.Opaque) != 0 || (options & TextOptions.Clipped) != 0)
		{
			rect = this.reader.method_7();
		}
		string text;
		// With GlyphIndex set, the values are glyph indices that GetGlyphText maps through the
		// selected font's table. Without it, they are read as a string, as in TextOut.
		if ((options & TextOptions.GlyphIndex) != 0)
		{
			int[] glyphIndices = this.reader.method_2(length);
			text = this.GetGlyphText(glyphIndices);
		}
		else
		{
			text = this.reader.method_3(length, this.GetState().method_26().method_10());
		}
		if (AngleUtils.smethod_21(length))
		{
			this.reader.ReadByte();
		}
		TextGlyphs glyphs = this.ReadGlyphOffsets(length, options);
		// The rectangle is filled before DrawText, so the text lands on top of it. Clipped reuses
		// the same rectangle as the clip shape.
		if ((options & TextOptions.Opaque) != 0)
		{
			this.renderTarget.FillRectangleWithEdge(rect);
		}
		ChartPathShape clip = null;
		if ((options & TextOptions.Clipped) != 0)
		{
			clip = ChartPathShape.smethod_2(rect);
		}
		this.DrawText(origin, text, glyphs, clip);
	}

	private string GetGlyphText(int[] glyphIndices)
	{
		// Returns an empty string unless the state's method_27 chain reaches a font table.
		// Otherwise each index becomes one converted code point, appended in order.
		if (this.GetState().method_27() != null && this.GetState().method_27().method_3() != null && this.GetState().method_27().method_3().method_5() != null)
		{
			FontTable fontTable = this.GetState().method_27().method_3().method_5();
			StringBuilder stringBuilder = new StringBuilder(glyphIndices.Length);
			foreach (int index in glyphIndices)
			{
				stringBuilder.Append(CodePointConverter.smethod_0(fontTable.method_6(index).method_0()));
			}
			return stringBuilder.ToString();
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns null when the current font's vmethod_2 is false, or when method_5 of the header is
	/// smaller than the size the offsets need. For example, 5 glyphs need 10 with Pdy clear and 20
	/// with Pdy set.
	/// </summary>
	private TextGlyphs ReadGlyphOffsets(int count, TextOptions options)
	{
		if (!this.GetState().method_26().method_10().vmethod_2())
		{
			return null;
		}
		int num = (((options & TextOptions.Pdy) != 0) ? 4 : 2) * count;
		if (this.header.method_5() < num)
		{
			return null;
		}
		TextGlyphs glyphs = new TextGlyphs(count);
		for (int i = 0; i < count; i++)
		{
			glyphs.method_0(this.ReadGlyphOffset(options));
		}
		return glyphs;
	}

	private PointF ReadGlyphOffset(TextOptions options)
	{
		// The x offset is negated under RtlReading. A y offset is read and negated only when Pdy
		// is set; otherwise y is 0.
		int x = (int)this.reader.ReadInt16();
		if ((options & TextOptions.RtlReading) != 0)
		{
			x = -x;
		}
		int y = ((options & TextOptions.Pdy) != 0) ? (-(int)this.reader.ReadInt16()) : 0;
		return new PointF((float)x, (float)y);
	}

	private void SetPixel()
	{
		ColorValue color = this.reader.method_10();
		PointF location = this.reader.method_4();
		this.renderTarget.DrawDot(location, color);
	}

	private void Polyline()
	{
		this.renderTarget.DrawPolyline(this.reader.method_11());
	}

	private void Polygon()
	{
		this.renderTarget.FillPolygon(this.reader.method_11());
	}

	private void PolyPolygon()
	{
		this.renderTarget.FillPolygons(this.reader.method_13());
	}

	private void Arc()
	{
		// The record stores the end point, then the start point, then the rectangle. Arc, Pie and
		// Chord all read them in that order.
		PointF endPoint = this.reader.method_4();
		PointF startPoint = this.reader.method_4();
		RectangleF rect = this.reader.method_8();
		this.renderTarget.DrawArc(rect, endPoint, startPoint);
	}

	private void Ellipse()
	{
		this.renderTarget.FillEllipse(this.reader.method_8());
	}

	private void Pie()
	{
		PointF endPoint = this.reader.method_4();
		PointF startPoint = this.reader.method_4();
		RectangleF rect = this.reader.method_8();
		this.renderTarget.FillPie(rect, startPoint, endPoint);
	}

	private void Chord()
	{
		PointF endPoint = this.reader.method_4();
		PointF startPoint = this.reader.method_4();
		RectangleF rect = this.reader.method_8();
		this.renderTarget.DrawPie(rect, startPoint, endPoint);
	}

	private void RoundRect()
	{
		SizeF cornerSize = this.reader.method_6();
		RectangleF rect = this.reader.method_8();
		this.renderTarget.FillRoundRectangle(rect, cornerSize);
	}

	private void StretchDib(int length)
	{
		RasterOperation operation = (RasterOperation)this.reader.ReadInt32();
		this.reader.ReadUInt16();
		RectangleF sourceRect = this.reader.method_9();
		RectangleF destinationRect = this.reader.method_9();
		// Four bytes for the operation, two skipped bytes and two rectangles are subtracted as 22.
		// For example, a length of 100 passes 78 as the bitmap length.
		this.BlitImage(operation, sourceRect, destinationRect, true, length - 22);
	}

	private void DibStretchBlt(int length)
	{
		int num = 0;
		// num counts the bytes consumed before the bitmap: 4 for the operation and 8 for the
		// source rectangle, plus 2 when no bitmap follows, plus 8 for the destination. For
		// example, length 60 with a bitmap passes 40.
		bool hasBitmap = RecordReaderBase.HasBitmap(length, RecordType2.DibStretchBlt);
		RasterOperation operation = (RasterOperation)this.reader.ReadInt32();
		RectangleF sourceRect = this.reader.method_9();
		num = 12;
		if (!hasBitmap)
		{
			this.reader.ReadInt16();
			num += 2;
		}
		RectangleF destinationRect = this.reader.method_9();
		num += 8;
		this.BlitImage(operation, sourceRect, destinationRect, hasBitmap, length - num);
	}

	private void DibBitBlt(int length)
	{
		int num = 0;
		bool hasBitmap = RecordReaderBase.HasBitmap(length, RecordType2.DibBitBlt);
		RasterOperation operation = (RasterOperation)this.reader.ReadInt32();
		// The source Y is read before X. The source rectangle takes its size from the destination,
		// so no scaling is applied.
		float sourceY = (float)this.reader.ReadUInt16();
		float sourceX = (float)this.reader.ReadUInt16();
		num = 8;
		if (!hasBitmap)
		{
			this.reader.ReadInt16();
			num += 2;
		}
		RectangleF destinationRect = this.reader.method_9();
		num += 8;
		RectangleF sourceRect = new RectangleF(sourceX, sourceY, destinationRect.Width, destinationRect.Height);
		this.BlitImage(operation, sourceRect, destinationRect, hasBitmap, length - num);
	}

	/// <summary>
	/// For the five Src operations, a true method_3 with a bitmap draws through the raster
	/// operation and without one only reports. A false method_3 draws the plain image and still
	/// reports. Every report also enables the early stop in ReadRecords.
	/// </summary>
	private void BlitImage(RasterOperation operation, RectangleF sourceRect, RectangleF destinationRect, bool hasBitmap, int bitmapLength)
	{
		switch (operation)
		{
		case RasterOperation.SrcErase:
		case RasterOperation.SrcInvert:
		case RasterOperation.SrcAnd:
		case RasterOperation.MergePaint:
		case RasterOperation.SrcPaint:
			if (this.method_3())
			{
				if (hasBitmap)
				{
					this.renderTarget.DrawImageWithRasterOp(sourceRect, destinationRect, this.ReadBitmap(bitmapLength), operation);
					return;
				}
				this.ReportUnsupportedRasterOp(operation);
				return;
			}
			this.renderTarget.DrawImage(sourceRect, destinationRect, this.ReadBitmap(bitmapLength));
			this.ReportUnsupportedRasterOp(operation);
			return;
		case RasterOperation.PatInvert:
		case RasterOperation.DPa:
			this.renderTarget.FillRectangle(destinationRect);
			this.ReportUnsupportedRasterOp(operation);
			return;
		case RasterOperation.Dpna:
			// Dpna returns without drawing and without reporting.
			return;
		case RasterOperation.SrcCopy:
			if (!hasBitmap)
			{
				this.ReportUnsupportedRasterOp(operation);
				return;
			}
			this.renderTarget.DrawImage(sourceRect, destinationRect, this.ReadBitmap(bitmapLength));
			return;
		case RasterOperation.PatCopy:
			this.renderTarget.FillRectangle(destinationRect);
			return;
		default:
			this.ReportUnsupportedRasterOp(operation);
			return;
		}
	}

	private byte[] ReadBitmap(int length)
	{
		// The position is saved so that the stream can be rewound when the header does not match
		// the two-colour branch. This lets smethod_44 read the header itself.
		long position = this.reader.BaseStream.Position;
		ImageHeader2 imageHeader = ImageHeaderReader.smethod_0(this.reader);
		if (imageHeader.method_6() == 1 && imageHeader.vmethod_2() == 8)
		{
			ColorValue foreground = this.reader.method_10();
			ColorValue background = this.reader.method_10();
			// The two colours follow the header and are consumed here. The sizes from vmethod_1
			// and vmethod_2 are subtracted from the length handed on.
			return BitmapReader.smethod_48(imageHeader, this.BuildPatternPair(foreground, background), this.reader, length - imageHeader.vmethod_1() - imageHeader.vmethod_2());
		}
		this.reader.BaseStream.Position = position;
		return BitmapReader.smethod_44(this.reader, length);
	}

	/// <summary>
	/// The two returned colours come from the drawing state, not from the arguments. Foreground and
	/// background only decide, through smethod_7, which of the two state colours comes first.
	/// </summary>
	internal ColorValue[] BuildPatternPair(ColorValue foreground, ColorValue background)
	{
		if (!ObjectRecordFactory.smethod_7(foreground, background))
		{
			return new ColorValue[]
			{
				this.renderTarget.method_0().method_2().method_28(),
				this.renderTarget.method_0().method_2().method_32()
			};
		}
		return new ColorValue[]
		{
			this.renderTarget.method_0().method_2().method_32(),
			this.renderTarget.method_0().method_2().method_28()
		};
	}

	private void ReportUnsupportedRasterOp(RasterOperation operation)
	{
		this.method_6().imethod_1(MessageSeverity.Warning, MessageCategory.Rendering, "{0} raster operation is not supported.", RecordFormatter.smethod_3(operation));
		// Setting this lets ReadRecords stop before the next record when method_2 also returns
		// true.
		this.method_4().SetEnabled(true);
	}

	private void Escape()
	{
		// Only these two 16-bit values are read; the handler does not read any escape payload.
		this.reader.ReadInt16();
		this.reader.ReadUInt16();
	}

	private void PatBlt()
	{
		// The four-byte operation value is read and discarded, so every PatBlt fills its rectangle
		// the same way.
		this.reader.ReadInt32();
		RectangleF rect = this.reader.method_9();
		this.renderTarget.FillRectangle(rect);
	}

	protected RecordReader GetReader()
	{
		return this.reader;
	}

	private static bool HasBitmap(int length, RecordType2 recordType)
	{
		// Compares half of (length + 6) with the type's high byte plus 3. For example, if that
		// high byte is 8, a length of 16 gives 11 == 11, so there is no bitmap, while a length of
		// 40 gives 23, so there is one.
		return (length + 6) / 2 != ((int)recordType >> 8) + 3;
	}

	/// <summary>
	/// Both GetState and GetObjectTable go through renderTarget, which is null outside GetBounds
	/// and Render, so they can only be used during a replay.
	/// </summary>
	private DrawingState GetState()
	{
		return this.renderTarget.method_0().method_2();
	}

	private ObjectTable GetObjectTable()
	{
		return this.renderTarget.method_0().method_3();
	}

	protected RecordHeader GetHeader()
	{
		return this.header;
	}

	/// <summary>
	/// Replaced by ReadRecords on every replay and shared by all handlers. Every handler must
	/// consume its parameters in record order.
	/// </summary>
	private RecordReader reader;

	private RenderTargetBase renderTarget;

	private RecordHeader header;
}
