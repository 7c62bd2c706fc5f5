/*
 * Reads a SmartArt frame into a Dml Shape whose ShapeProperties hold the four diagram parts the
 * frame points to. LoadDiagramShape walks the reader's items named cs, dm, lo and qs and passes
 * each value as a path to a per-part loader. Every loader brackets its parsing with
 * context.vmethod_5(path) before and context.vmethod_6() after, so those calls stay paired. The
 * data part also leads to a drawing, which is parsed separately and detached before it is stored
 * on that part.
 */
using System.Xml;

using Aspose.Words.Drawing;

/// <summary>
/// for internal use
/// </summary>
/// <remarks>
/// SmartArt.
/// </remarks>
internal sealed partial class DiagramShapeLoader : ShapeLoaderBase
{
    private readonly DocxReaderContext context;

    private DiagramShapeLoader(DocxReaderContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Parse SmartArt.
    /// </summary>
    /// <param name="context">The reader context.</param>
    /// <returns>
    /// new created <see cref="Shape"/> object or <b>null</b>.
    /// </returns>
    internal static Shape LoadDiagramShape(DocxReaderContext context)
    {
        AttributeReader reader = context.imethod_3();
        // Anything other than a relIds item yields null before any shape is created, so nothing is
        // registered with the context.
        if (reader.method_19() != "relIds")
            return null;

        DiagramShapeLoader loader = new DiagramShapeLoader(context);

        Shape shape = new Shape(context.imethod_2(), ShapeMarkupLanguage.Dml);
        context.method_9(shape);

        ShapeProperties properties = new ShapeProperties();
        shape.method_148(properties);

        while (reader.method_9())
        {
            switch (reader.method_19())
            {
                case "cs":
                    properties.method_31(loader.LoadColorsPart(reader.method_22()));
                    break;
                case "dm":
                    properties.method_27(loader.LoadDataPart(reader.method_22()));
                    break;
                case "lo":
                    properties.method_25(loader.LoadLayoutPart(reader.method_22()));
                    break;
                case "qs":
                    properties.method_29(loader.LoadStylePart(reader.method_22()));
                    break;
                default:
                    // Names other than the four part keys go to smethod_3 instead of stopping the
                    // load.
                    ShapeLoaderBase.smethod_3(reader);
                    break;
            }
        }

        context.method_10(NodeType.Shape);
        return shape;
    }

    private ThemePart LoadLayoutPart(string path)
    {
        context.vmethod_5(path);

        ThemePart part = ThemeLoader.smethod_6(context, path);
        context.vmethod_6();

        return part;
    }

    private GroupPart LoadDataPart(string path)
    {
        context.vmethod_5(path);

        GroupPart part = GroupLoader.smethod_6(context);
        context.vmethod_6();

        // The drawing path is taken from the data part itself, so it can be read only after that
        // part is parsed and vmethod_6 has run.
        part.method_6(LoadDrawing(smethod_7(part)));
        return part;
    }

    private ShapeBase LoadDrawing(string path)
    {
        if (!CharacterClassifier.smethod_3(path))
            return null;

        string target = context.imethod_8(path);
        // The drawing is parsed only when both the path and its resolved target pass smethod_3 and
        // method_59 is false for the path; otherwise null is returned.
        if (CharacterClassifier.smethod_3(target) && !context.method_59(path))
        {
            ShapeBase shape = ParseDrawing(path);
            // Remove detaches the shape from any parent node it got while parsing, so only the
            // data part holds it.
            if (shape != null)
                shape.Remove();
            return shape;
        }

        return null;
    }

    private ShapeBase ParseDrawing(string path)
    {
        ShapeBase shape = null;
        try
        {
            context.vmethod_5(path);
            shape = ChildShapeLoader.smethod_6(context);
        }
        catch (XmlException exception)
        {
            string message = string.Format(
                "Can not parse content some of diagram drawing object from specified path. {0}: {1}",
                "Detail message", exception.Message);
            // A malformed drawing becomes a minor formatting-loss warning and the shape stays
            // null; vmethod_6 still runs after the catch, keeping it paired with vmethod_5.
            context.method_31(WarningType.MinorFormattingLossCategory, WarningSource.DrawingML, message);
        }

        context.vmethod_6();
        return shape;
    }

    private PicturePart LoadColorsPart(string path)
    {
        context.vmethod_5(path);

        PicturePart part = PictureLoader.smethod_6(context, context.method_44());
        context.vmethod_6();

        return part;
    }

    private ConnectorPart LoadStylePart(string path)
    {
        context.vmethod_5(path);

        ConnectorPart part = ConnectorLoader.smethod_6(context, context.method_44());
        context.vmethod_6();

        return part;
    }
}
