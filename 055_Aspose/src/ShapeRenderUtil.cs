/*
 * Static helpers for shape rendering. They test sizes and shape types, and they map the document's
 * join and end-cap values onto the System.Drawing enums, throwing on any value they do not list.
 */
using Aspose.Words.Drawing;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeRenderUtil
{
	/// <summary>
	/// A size counts as empty when either side is zero, so a zero-width line is empty even if it
	/// has height.
	/// </summary>
	internal static bool IsEmptySize(SizeF size)
	{
		return size.Width == 0f || size.Height == 0f;
	}

	/// <summary>
	/// Only Image, OleObject and OleControl shapes count as image-like.
	/// </summary>
	internal static bool IsImageLike(Shape shape)
	{
		switch (shape.ShapeType)
		{
		default:
			return false;
		case ShapeType.Image:
		case ShapeType.OleObject:
		case ShapeType.OleControl:
			break;
		}
		return true;
	}

	internal static LineJoin ToLineJoin(JoinStyle joinStyle)
	{
		switch (joinStyle)
		{
		default:
			throw new ArgumentOutOfRangeException();
		case JoinStyle.Bevel:
			return LineJoin.Bevel;
		case JoinStyle.Miter:
			return LineJoin.Miter;
		case JoinStyle.Round:
			return LineJoin.Round;
		}
	}

	internal static LineCap ToLineCap(EndCap endCap)
	{
		switch (endCap)
		{
		default:
			throw new ArgumentOutOfRangeException();
		case EndCap.Round:
			return LineCap.Round;
		case EndCap.Square:
			return LineCap.Square;
		case EndCap.Flat:
			return LineCap.Flat;
		}
	}

	/// <summary>
	/// Dash ends have no square style, so both Square and Flat become Flat.
	/// </summary>
	internal static DashCap ToDashCap(EndCap endCap)
	{
		switch (endCap)
		{
		default:
			throw new ArgumentOutOfRangeException();
		case EndCap.Round:
			return DashCap.Round;
		case EndCap.Square:
		case EndCap.Flat:
			return DashCap.Flat;
		}
	}

	/// <summary>
	/// It requires a Rectangle or TextBox with a Picture fill, no extrusion, Opacity and method_9()
	/// both exactly 1, method_7() false, and image bytes that BitmapReader.smethod_30 accepts.
	/// </summary>
	public static bool IsOpaquePictureRectangle(Shape shape)
	{
		if (shape.ShapeType != ShapeType.Rectangle && shape.ShapeType != ShapeType.TextBox)
		{
			return false;
		}
		return shape.Fill.method_18() == FillType.Picture && !shape.ExtrusionEnabled && shape.Fill.Opacity == 1d && shape.Fill.method_9() == 1d && !shape.Fill.method_7() && BitmapReader.smethod_30(shape.Fill.ImageBytes);
	}
}
