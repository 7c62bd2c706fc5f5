/*
 * Tiles a document's background shape across a box and adds each tile to a target.
 * RenderBackground picks a tile size, builds one tile template from the shape, and places its
 * copies row by row until the box's width and height are covered. IsFlippedTiling and GetTileSize
 * map the fill type to a mirroring choice and a size, and both throw on fill types they do not
 * list.
 */
using Aspose.Words.Drawing;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BackgroundRenderer
{
	internal static void RenderBackground(BoxRenderer box, Class3578 target)
	{
		Shape backgroundShape = box.document_0.BackgroundShape;
		if (backgroundShape != null)
		{
			Class1486 context = new Class1486(null, box.document_0.WarningCallback, box.document_0.method_130());
			context.method_32(true);
			// An image or texture fill gets a single tile the size of the box. Other fills use
			// GetTileSize, which is the same for every box.
			SizeF sizeF = (backgroundShape.IsImage || backgroundShape.Fill.method_18() == FillType.Texture) ? new SizeF(box.GetWidth(), box.GetHeight()) : GetTileSize(backgroundShape.Fill.method_18());
			float width = sizeF.Width;
			float height = sizeF.Height;
			float halfWidth = width * 0.5f;
			float halfHeight = height * 0.5f;
			ChartShapeGroup tileTemplate = context.method_5(new Class1550(backgroundShape, sizeF), false);
			tileTemplate.method_13(null);
			// This is called for every fill type, image shapes included, so a fill type missing
			// from the switch throws here.
			bool flip = IsFlippedTiling(backgroundShape.Fill.method_18());
			float y = 0f;
			float scaleY = 1f;
			// Tiles start at the origin and continue until they pass the far edge, so the last row
			// and column may overhang. A box with zero width or height gets no tiles.
			while (y < box.GetHeight())
			{
				float x = 0f;
				float scaleX = 1f;
				while (x < box.GetWidth())
				{
					ChartShapeGroup tile = tileTemplate.method_19();
					tile.method_13(new ClipRegion());
					// The tile is offset by minus half its size, scaled, offset back, then moved
					// to its cell. A sign of -1 therefore mirrors the tile about its own centre,
					// not its corner.
					tile.imethod_0().method_12(0f - halfWidth, 0f - halfHeight, MatrixOrder.Append);
					tile.imethod_0().method_10(scaleX, scaleY, MatrixOrder.Append);
					tile.imethod_0().method_12(halfWidth, halfHeight, MatrixOrder.Append);
					tile.imethod_0().method_12(x, y, MatrixOrder.Append);
					target.method_8(tile);
					x += width;
					// With flipping, the columns alternate between scale 1 and -1 (1, -1, 1, ...),
					// and the rows do the same, so neighbouring tiles mirror each other.
					if (flip)
					{
						scaleX = 0f - scaleX;
					}
				}
				y += height;
				if (flip)
				{
					scaleY = 0f - scaleY;
				}
			}
		}
	}

	private static bool IsFlippedTiling(FillType fillType)
	{
		switch (fillType)
		{
		default:
			throw new ArgumentOutOfRangeException();
		case FillType.Shade:
		case FillType.ShadeCenter:
		case FillType.ShadeShape:
		case FillType.ShadeScale:
		case FillType.ShadeTitle:
			return true;
		case FillType.Solid:
		case FillType.Pattern:
		case FillType.Texture:
		case FillType.Picture:
		case FillType.Background:
			return false;
		}
	}

	private static SizeF GetTileSize(FillType fillType)
	{
		float num = 1f;
		switch (fillType)
		{
		case FillType.Solid:
		case FillType.Pattern:
		case FillType.Texture:
		case FillType.Picture:
		case FillType.Shade:
		case FillType.ShadeShape:
		case FillType.ShadeTitle:
		case FillType.Background:
			break;
		case FillType.ShadeCenter:
		case FillType.ShadeScale:
			// ShadeCenter and ShadeScale halve both sides of the tile, so twice as many tiles are
			// placed along each axis.
			num = 0.5f;
			break;
		default:
			throw new ArgumentOutOfRangeException("fillType");
		}
		float width = (float)UnitConverter.smethod_13(800.0) * num;
		float height = (float)UnitConverter.smethod_13(600.0) * num;
		return new SizeF(width, height);
	}
}
