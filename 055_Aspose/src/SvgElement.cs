/*
 * Reads an SVG element's markup and works out its rendered size in points, drawing the element
 * into the current scope of a ConversionContext. A root element gets a new context, while elements
 * built from referenced markup share their caller's context through the markup-and-context
 * constructor. CalculateSize sets the scope's transforms first, then runs ElementPreprocessor, and
 * then falls back to measured bounds or default sizes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;

internal sealed class SvgElement : MarkupReaderBase
{
	private readonly ElementHandler handler;

	private readonly ConversionContext context;

	internal SvgElement(Document document, Stream stream, string baseUri, ResourceProvider resourceProvider, IWarningCallback warningCallback)
		: base(stream)
	{
		context = new ConversionContext(document, baseUri, resourceProvider, warningCallback);
		handler = new ElementHandler(this);
	}

	internal SvgElement(Document document, string markup, string baseUri, ResourceProvider resourceProvider, IWarningCallback warningCallback)
		: this(markup, new ConversionContext(document, baseUri, resourceProvider, warningCallback))
	{
	}

	internal SvgElement(string markup, ConversionContext context)
		: base(markup, null)
	{
		this.context = context;
		// The context is assigned before the handler is created, because the handler receives this
		// element.
		handler = new ElementHandler(this);
	}

	internal RenderedSvg CalculateSize()
	{
		// Any display value other than 'none', in any letter case, counts as visible, and a
		// missing attribute also counts as visible.
		bool isVisible = method_3("display", "").ToLower() != "none";
		double width = SvgNumberParser.smethod_2(method_3("width", "0"), context);
		double height = SvgNumberParser.smethod_2(method_3("height", "0"), context);
		// Style values, when present, override the width and height attributes; min-width and
		// min-height can only raise a smaller size.
		if (context.GetStyleValues() != null)
		{
			double styleWidth = context.GetStyleValues().ParseDouble("width");
			if (!AngleUtils.smethod_11(styleWidth))
			{
				width = styleWidth;
			}
			double styleHeight = context.GetStyleValues().ParseDouble("height");
			if (!AngleUtils.smethod_11(styleHeight))
			{
				height = styleHeight;
			}
			double minWidth = context.GetStyleValues().ParseDouble("min-width");
			if (!AngleUtils.smethod_11(minWidth) && width < minWidth)
			{
				width = minWidth;
			}
			double minHeight = context.GetStyleValues().ParseDouble("min-height");
			if (!AngleUtils.smethod_11(minHeight) && height < minHeight)
			{
				height = minHeight;
			}
		}
		ClipRegion region = new ClipRegion();
		string viewBox = method_3("viewBox", null);
		if (viewBox != null)
		{
			float[] values = SvgNumberParser.smethod_1(viewBox);
			// The viewBox origin is translated away. For example, with width 200, height 100 and
			// viewBox '0 0 100 50', the else branch scales by 2 on both axes. When the check holds
			// for both sizes, the viewBox size becomes the element's size instead.
			region.method_13(0f - values[0], 0f - values[1]);
			if (AngleUtils.smethod_9(width) && AngleUtils.smethod_9(height))
			{
				width = values[2];
				height = values[3];
			}
			else
			{
				region.method_10((float)width / values[2], (float)height / values[3], MatrixOrder.Append);
			}
		}
		GetContext().CurrentScope().method_13(region);
		// Appends a 0.75 factor on both axes, the same ratio PixelToPoint applies below (100 px
		// becomes 75 pt).
		GetContext().CurrentScope().imethod_0().method_10(0.75f, 0.75f, MatrixOrder.Append);
		ElementPreprocessor.smethod_0(this);
		float widthPoints = (float)ConvertUtil.PixelToPoint(width);
		float heightPoints = (float)ConvertUtil.PixelToPoint(height);
		// When either size fails the check, the bounds of the drawn content set both sizes, using
		// their right and bottom edges.
		if (AngleUtils.smethod_9(width) || AngleUtils.smethod_9(height))
		{
			BoundsCalculator calculator = new BoundsCalculator();
			RectangleF bounds = calculator.method_2(GetContext().CurrentScope());
			widthPoints = bounds.Right;
			heightPoints = bounds.Bottom;
		}
		if (AngleUtils.smethod_9(widthPoints))
		{
			// 75 points is the 100 px named in the warning.
			widthPoints = 75f;
			context.Warn(WarningType.MinorFormattingLoss, "Width is not specified or set to 0, using default value 100px.");
		}
		if (AngleUtils.smethod_9(heightPoints))
		{
			heightPoints = 75f;
			context.Warn(WarningType.MinorFormattingLoss, "Height is not specified or set to 0, using default value 100px.");
		}
		SizeF size = new SizeF(widthPoints, heightPoints);
		return new RenderedSvg(GetContext().CurrentScope(), size, isVisible);
	}

	internal void AddWarning(WarningType warningType, string description)
	{
		GetContext().Warn(warningType, description);
		// After the warning is reported, vmethod_0 is called on the base reader.
		vmethod_0();
	}

	internal ConversionContext GetContext()
	{
		return context;
	}

	internal ElementHandler GetHandler()
	{
		return handler;
	}
}
