/*
 * Builds DrawingML image shapes that stand in for an existing shape. Each builder copies the
 * source's property collections, forces the type to Image and attaches a new geometry core whose
 * preset is rect, roundRect or ellipse, depending on the source type. CopyShapeWithImage fills in
 * image bytes and then sizes the result. It either takes the image's own header size or keeps the
 * source size and crops the picture evenly on both sides. CopyShapeDimensions copies the size and
 * bytes directly. CreateWordprocessingShape builds an inline shape with fill-animation settings
 * and extension data.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using Aspose.Words;
using Aspose.Words.Drawing;

internal sealed partial class ShapeHelper
{
	private ShapeHelper()
	{
	}

	internal static ShapeBase CopyShapeWithImage(ShapeBase source, SaveContext context, byte[] imageBytes)
	{
		return ShapeHelper.BuildShapeWithImage(source, context, imageBytes);
	}

	/// <summary>
	/// The result must be a Shape before the casts below. Image bytes must be set before
	/// ApplyImageSize runs, because it reads the image header from the target's bytes. A null
	/// imageBytes falls back to ShapeFallbackFactory.smethod_5(source, context).
	/// </summary>
	private static ShapeBase BuildShapeWithImage(ShapeBase source, SaveContext context, byte[] imageBytes)
	{
		ShapeCore shapeProperties = ShapeHelper.CreateShapeCore(ShapeHelper.GetGeometryName(source.ShapeType), source.method_88());
		ShapeBase result = ShapeHelper.CreateImageShape(source, shapeProperties);
		ShapeFallbackFactory.smethod_4((Shape)result);
		((Shape)result).ImageData.ImageBytes = ((imageBytes != null) ? imageBytes : ShapeFallbackFactory.smethod_5(source, context));
		ShapeHelper.ApplyImageSize(source, (Shape)result);
		return result;
	}

	/// <summary>
	/// Unlike BuildShapeWithImage, the size comes straight from the source's Width and Height, with
	/// no header lookup and no cropping.
	/// </summary>
	internal static ShapeBase CopyShapeDimensions(ShapeBase source)
	{
		ShapeCore shapeProperties = ShapeHelper.CreateShapeCore(ShapeHelper.GetGeometryName(source.ShapeType), source.method_88());
		ShapeBase result = ShapeHelper.CreateImageShape(source, shapeProperties);
		((Shape)result).method_149().vmethod_2(source.Width, false);
		((Shape)result).method_149().vmethod_3(source.Height, false);
		// Only Shape sources carry ImageData, so any other ShapeBase source leaves the result with
		// no image bytes.
		if (source is Shape)
		{
			((Shape)result).ImageData.ImageBytes = ((Shape)source).ImageData.ImageBytes;
		}
		return result;
	}

	internal static Shape CreateWordprocessingShape(Shape source)
	{
		ShapeXmlBuilder shapeProperties = new ShapeXmlBuilder(ShapeKind.WordprocessingShape);
		shapeProperties.imethod_7(GeometryNameMapper.smethod_7(ShapeHelper.GetGeometryName(source.ShapeType)));
		shapeProperties.method_26(new ShapeLayoutOptions());
		shapeProperties.method_22(new ShapeStyleOptions());
		shapeProperties.method_21().method_4(new AttributeValue(source.method_88(), string.Empty));
		shapeProperties.method_21().method_2(new DefaultShapeAttributes());
		Shape shape = ShapeHelper.CreateImageShape(source, shapeProperties);
		shape.ImageData.ImageBytes = source.ImageData.ImageBytes;
		Animation animation = ShapeHelper.CreateFillAnimation(source);
		animation.imethod_17(shape);
		shapeProperties.imethod_9(animation);
		// With GradientRotation, an angle that smethod_12 matches against -45 is passed through
		// smethod_2. One matched against -135 is shifted by 180, so -135 becomes 45.
		if (animation is GradientRotation)
		{
			double angle = source.Fill.method_20();
			if (AngleUtils.smethod_12(angle, -45.0))
			{
				animation.imethod_15(AngleUtils.smethod_2(angle));
			}
			else if (AngleUtils.smethod_12(angle, -135.0))
			{
				animation.imethod_15(angle + 180.0);
			}
		}
		shapeProperties.imethod_2(new ChartFormat());
		// The extension is registered under the same key as the uri inside its XML.
		shapeProperties.imethod_1().method_0("{91240B29-F687-4F45-9708-019B960494DF}", new ExtensionData("{91240B29-F687-4F45-9708-019B960494DF}", "<a:ext uri=\"{91240B29-F687-4F45-9708-019B960494DF}\" xmlns:a=\"http://purl.oclc.org/ooxml/drawingml/main\"> <a14:hiddenLine xmlns:a14=\"http://schemas.microsoft.com/office/drawing/2010/main\" w=\"0\"> <a:solidFill> <a:srgbClr val=\"000000\"/> </a:solidFill> <a:miter lim=\"800%\"/> <a:headEnd/> <a:tailEnd/> </a14:hiddenLine> </a:ext>"));
		shape.WrapType = WrapType.Inline;
		// This second extension set goes onto the shape itself through SetShapeAttr, not onto the
		// builder's ChartFormat.
		ChartFormat extensions = new ChartFormat();
		extensions.method_0("{A998136B-4AC2-44c3-8CCF-79AB77ABDD1D}", new ExtensionData("{A998136B-4AC2-44c3-8CCF-79AB77ABDD1D}", "<a:ext uri=\"{A998136B-4AC2-44c3-8CCF-79AB77ABDD1D}\" xmlns:a=\"http://purl.oclc.org/ooxml/drawingml/main\"> <a15:backgroundPr xmlns:a15=\"http://schemas.microsoft.com/office/drawing/2012/main\" bwMode=\"white\" bwPure=\"auto\" bwNormal=\"auto\" targetScreenSize=\"1024x768\" /> </a:ext>"));
		shape.SetShapeAttr(4162, extensions);
		// The size is zeroed after the image bytes and extensions are attached.
		shape.method_149().vmethod_2(0.0, false);
		shape.method_149().vmethod_3(0.0, false);
		return shape;
	}

	/// <summary>
	/// Matching is case-insensitive through ToLower. Both a name rejected by
	/// CharacterClassifier.smethod_3 and an unknown name yield Horizontal. Several names map to
	/// differently named values: "large grid" gives Cross, "downward diagonal" gives
	/// BackwardDiagonal, "upward diagonal" gives ForwardDiagonal and "open diamond" gives
	/// OutlinedDiamond.
	/// </summary>
	private static HatchStyle ParseHatchStyle(string name)
	{
		if (!CharacterClassifier.smethod_3(name))
		{
			return HatchStyle.Horizontal;
		}
		switch (name.ToLower())
		{
		case "cross":
			return HatchStyle.Cross;
		case "dashed downward diagonal":
			return HatchStyle.DashedDownwardDiagonal;
		case "dashed horizontal":
			return HatchStyle.DashedHorizontal;
		case "dashed upward diagonal":
			return HatchStyle.DashedUpwardDiagonal;
		case "dashed vertical":
			return HatchStyle.DashedVertical;
		case "diagonal brick":
			return HatchStyle.DiagonalBrick;
		case "diagonal cross":
			return HatchStyle.DiagonalCross;
		case "divot":
			return HatchStyle.Divot;
		case "dark downward diagonal":
			return HatchStyle.DarkDownwardDiagonal;
		case "dark horizontal":
			return HatchStyle.DarkHorizontal;
		case "dark upward diagonal":
			return HatchStyle.DarkUpwardDiagonal;
		case "dark vertical":
			return HatchStyle.DarkVertical;
		case "downward diagonal":
			return HatchStyle.BackwardDiagonal;
		case "dotted diamond":
			return HatchStyle.DottedDiamond;
		case "dotted grid":
			return HatchStyle.DottedGrid;
		case "horizontal":
			return HatchStyle.Horizontal;
		case "horizontal brick":
			return HatchStyle.HorizontalBrick;
		case "large checker board":
			return HatchStyle.LargeCheckerBoard;
		case "large confetti":
			return HatchStyle.LargeConfetti;
		case "large grid":
			return HatchStyle.Cross;
		case "light downward diagonal":
			return HatchStyle.LightDownwardDiagonal;
		case "light horizontal":
			return HatchStyle.LightHorizontal;
		case "light upward diagonal":
			return HatchStyle.LightUpwardDiagonal;
		case "light vertical":
			return HatchStyle.LightVertical;
		case "narrow horizontal":
			return HatchStyle.NarrowHorizontal;
		case "narrow vertical":
			return HatchStyle.NarrowVertical;
		case "open diamond":
			return HatchStyle.OutlinedDiamond;
		case "5%":
			return HatchStyle.Percent05;
		case "10%":
			return HatchStyle.Percent10;
		case "20%":
			return HatchStyle.Percent20;
		case "25%":
			return HatchStyle.Percent25;
		case "30%":
			return HatchStyle.Percent30;
		case "40%":
			return HatchStyle.Percent40;
		case "50%":
			return HatchStyle.Percent50;
		case "60%":
			return HatchStyle.Percent60;
		case "70%":
			return HatchStyle.Percent70;
		case "75%":
			return HatchStyle.Percent75;
		case "80%":
			return HatchStyle.Percent80;
		case "90%":
			return HatchStyle.Percent90;
		case "plaid":
			return HatchStyle.Plaid;
		case "shingle":
			return HatchStyle.Shingle;
		case "small checker board":
			return HatchStyle.SmallCheckerBoard;
		case "small confetti":
			return HatchStyle.SmallConfetti;
		case "small grid":
			return HatchStyle.SmallGrid;
		case "solid diamond":
			return HatchStyle.SolidDiamond;
		case "sphere":
			return HatchStyle.Sphere;
		case "trellis":
			return HatchStyle.Trellis;
		case "upward diagonal":
			return HatchStyle.ForwardDiagonal;
		case "vertical":
			return HatchStyle.Vertical;
		case "wave":
			return HatchStyle.Wave;
		case "wide downward diagonal":
			return HatchStyle.WideDownwardDiagonal;
		case "wide upward diagonal":
			return HatchStyle.WideUpwardDiagonal;
		case "weave":
			return HatchStyle.Weave;
		case "zig zag":
			return HatchStyle.ZigZag;
		default:
			return HatchStyle.Horizontal;
		}
	}

	/// <summary>
	/// The type is forced to Image whatever the source type was. The shape core is attached only
	/// after the copied properties and the distance clamping.
	/// </summary>
	private static Shape CreateImageShape(ShapeBase source, ShapeCore shapeCore)
	{
		Shape shape = new Shape(source.Document, ShapeMarkupLanguage.Dml);
		shape.method_112((ShapeProperties2)source.method_111().vmethod_15());
		shape.method_114((RunProperties)source.method_113().vmethod_15());
		shape.method_47(ShapeType.Image);
		// A negative wrap distance such as -3 is raised to 0, while positive distances are kept.
		if (shape.DistanceTop < 0.0)
		{
			shape.DistanceTop = 0.0;
		}
		if (shape.DistanceBottom < 0.0)
		{
			shape.DistanceBottom = 0.0;
		}
		if (shape.DistanceLeft < 0.0)
		{
			shape.DistanceLeft = 0.0;
		}
		if (shape.DistanceRight < 0.0)
		{
			shape.DistanceRight = 0.0;
		}
		shape.method_148(shapeCore);
		return shape;
	}

	/// <summary>
	/// The styleId becomes an attribute on the fill properties, next to default fill settings, and
	/// the adjust-value list starts empty.
	/// </summary>
	private static ShapeCore CreateShapeCore(string geometryName, int styleId)
	{
		ShapeNode node = new ShapeNode();
		node.imethod_7(GeometryNameMapper.smethod_7(geometryName));
		node.method_27(new AdjustValueList());
		ShapeFillProperties fillProperties = new ShapeFillProperties();
		fillProperties.method_4(new AttributeValue(styleId, string.Empty));
		fillProperties.method_2(new DefaultFillSettings());
		node.method_22(fillProperties);
		return node;
	}

	/// <summary>
	/// RoundRectangle maps to roundRect and Ellipse to ellipse. Every other type, including text
	/// boxes, falls back to rect.
	/// </summary>
	private static string GetGeometryName(ShapeType shapeType)
	{
		if (shapeType == ShapeType.RoundRectangle)
		{
			return "roundRect";
		}
		if (shapeType != ShapeType.Ellipse)
		{
			return "rect";
		}
		return "ellipse";
	}

	private static void ApplyImageSize(ShapeBase source, Shape target)
	{
		double width = source.Width;
		double height = source.Height;
		// The raw rotation value is divided by 65536 and rounded by smethod_6. A missing value
		// counts as 0, and a raw 5898240 gives 90.
		object rotation = source.method_111().method_17(4);
		int angle = ((rotation != null) ? AngleUtils.smethod_6((int)rotation / 65536.0) : 0);
		// At 90 or 270 degrees the box is swapped around its centre. For width 100 and height 40,
		// Left grows by 30 and Top shrinks by 30, and then the width and height trade places.
		if (angle == 90 || angle == 270)
		{
			target.Left -= (height - width) / 2.0;
			target.Top += (height - width) / 2.0;
			width = source.Height;
			height = source.Width;
		}
		bool useImageSize;
		// When the image's header size is used, floating shapes other than text boxes with no set
		// alignment are shifted by half the size difference. This keeps their centre in place: a
		// 200-wide image on a 100-wide shape moves Left by 50.
		if (useImageSize = ShapeHelper.CanUseImageSize(source.Document))
		{
			ImageHeader header = BitmapReader.smethod_5(target.ImageData.ImageBytes);
			if (!source.IsInline && source.ShapeType != ShapeType.TextBox)
			{
				if (source.HorizontalAlignment == HorizontalAlignment.None)
				{
					target.Left -= (header.method_9() - width) / 2.0;
				}
				if (source.VerticalAlignment == VerticalAlignment.None)
				{
					target.Top -= (header.method_10() - height) / 2.0;
				}
			}
			width = header.method_9();
			height = header.method_10();
		}
		target.method_149().vmethod_2(width, false);
		target.method_149().vmethod_3(height, false);
		// Cropping applies only when the shape keeps the source size, so that the larger image
		// does not overflow it.
		if (!useImageSize)
		{
			ShapeHelper.CropImageToShape(target);
		}
	}

	/// <summary>
	/// Returns true when there is at most one top-level shape or group shape, counting an empty
	/// document. It also returns true when every top-level one allows overlap. A single top-level
	/// shape with AllowOverlap false still yields true, but two with one such shape yield false.
	/// </summary>
	private static bool CanUseImageSize(DocumentBase document)
	{
		ArrayList shapes = document.GetChildNodes(NodeType.Shape, true).method_0();
		shapes.AddRange(document.GetChildNodes(NodeType.GroupShape, true).method_0());
		bool hasNoOverlap = false;
		int topLevelCount = 0;
		foreach (ShapeBase shapeBase in shapes)
		{
			if (shapeBase.IsTopLevel)
			{
				hasNoOverlap = (hasNoOverlap || !shapeBase.AllowOverlap);
				topLevelCount++;
			}
		}
		return topLevelCount <= 1 || !hasNoOverlap;
	}

	/// <summary>
	/// Only a ShapeNode core gets a crop. The image's pixel size is compared with the shape size
	/// converted from points to pixels, and any excess is split across the two opposite edges as
	/// fractions of the image size.
	/// </summary>
	private static void CropImageToShape(Shape shape)
	{
		ShapeNode node = shape.method_147() as ShapeNode;
		if (node != null)
		{
			ImageCropSettings crop = node.method_26().method_16();
			ImageHeader header = BitmapReader.smethod_5(shape.ImageData.ImageBytes);
			int extraWidth = header.method_4() - AngleUtils.smethod_6(ConvertUtil.PointToPixel(shape.Width));
			if (extraWidth > 0)
			{
				// For a 301-pixel-wide image on a 200-pixel shape, the excess is 101. One side
				// gets 50/301 and the other gets 51/301, so the odd pixel goes to the second side.
				int half = extraWidth / 2;
				crop.method_8((double)half / (double)header.method_4());
				crop.method_10((double)(extraWidth - half) / (double)header.method_4());
			}
			int extraHeight = header.method_5() - AngleUtils.smethod_6(ConvertUtil.PointToPixel(shape.Height));
			// An image no larger than the shape in this direction is left uncropped on that axis.
			if (extraHeight > 0)
			{
				int half = extraHeight / 2;
				crop.method_6((double)half / (double)header.method_5());
				crop.method_4((double)(extraHeight - half) / (double)header.method_5());
			}
		}
	}
}
