/*
 * Builds an Aspose.Words Document from an ODF package and holds the mutable state that the
 * separate style, list, master-page and content importers share while they read it. The
 * constructor resets the target document, opens the package and reads package signatures when the
 * signature entry exists. RunImporters must then be called to fill the document, and an
 * OdfXmlReader must be installed with SetReader before any helper that inspects the current
 * element or attribute. The Try helpers each look at the reader's current name, store what they
 * recognise into a property bag and return true when they consumed it, so callers can chain them
 * with ||. Unsupported markup is reported through EmitWarning instead of stopping the import, and
 * the static helpers near the end inspect manifest, signature or mimetype streams to choose a load
 * format.
 */
using System;
using System.Collections;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;

/// <summary>
/// Provides access to ODT document content on top level.
/// Converts ODT elements to Aspose.Words document model.
/// </summary>
internal sealed partial class OdtDocumentReader
{
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="OdtDocumentReader"/> class. 
    /// </summary>
    internal OdtDocumentReader(Stream stream, Document document, IWarningCallback warningCallback)
    {
        // Init must run first because it creates m_package, which the signature lookup below
        // reads, and it clears the document's sections before anything is imported.
        Init(stream, document, warningCallback);

        // Load the package signatures if the package has them
        OdfPackageEntry documentSignaturesEntry = m_package.GetEntry("/META-INF/documentsignatures.xml");
        // The signature entry is optional: a package without it loads with no signature
        // processing, while a found entry fills the document's DigitalSignatures collection
        // through a resolver bound to this same package.
        if (documentSignaturesEntry != null)
            DigitalSignatureReader.Read(documentSignaturesEntry.GetStream(), new SignatureResolver(m_package),
                m_document.DigitalSignatures, warningCallback);
    }
    #endregion


    #region Init
    /// <summary>
    /// Inits the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="document">The document.</param>
    /// <param name="warningCallback">Use this to save warnings.</param>
    private void Init(Stream stream, Document document, IWarningCallback warningCallback)
    {
        // Every collection and tracker is created fresh here, so a reader instance starts with no
        // collected paragraphs, styles or list context, whatever the passed document held.
        m_paragraphs = new ArrayList();
        m_styles = new StyleCollection();
        m_listTracker = new ListContextTracker();
        m_shapeState = new DrawingState2();
        m_package = new OdfPackage( stream );
        m_warningCallback = warningCallback;

        // Nesting depth starts at zero, while list level and row index start at -1, a value below
        // any zero-based level or row, so no list level or table row counts as current before
        // content is read.
        m_nestingDepth = 0;
        m_currentListLevel = -1;
        m_currentRowIndex = -1;

        // Mark the frame size as not initialized
        m_frameWidth = double.NaN;
        // While either frame dimension is still NaN, the ratio computed in ImportViewBox is NaN as
        // well, both of its comparisons are false and no view box adjustment takes place.
        m_frameHeight = double.NaN;

        // Set the document and reset the document content
        m_document = document;
        // The passed document is reused rather than replaced: its default tab stop is overwritten
        // with a fixed value, its settings are marked uninitialized and its sections are removed,
        // so imported content starts from an empty document.
        m_document.GetSettings().DefaultTabStop = 1134;
        m_document.GetSettings().SetInitialized(false);
        m_document.Sections.Clear();

        m_styles.Reset();
        m_listTracker.Clear();
    }
    #endregion

    #region Import
    /// <summary>
    /// Runs the importers in a fixed sequence, passing this reader so each one works on the shared
    /// document, style collection and flags. Common styles, list styles and master pages are read
    /// before automatic styles, and body content is imported last, after every style pass has
    /// filled the style collection.
    /// </summary>
    internal void RunImporters()
    {
        StyleImporter.Import(this);
        ListStyleImporter.Import(this);
        MasterPageImporter.Import(this);
        AutomaticStyleImporter.Import(this);
        ContentImporter.Import(this);
    }
    #endregion

    #region Markup tokens

    /// <summary>
    /// Reports that an element name or attribute name is valid for a document part
    /// of this format, but the token value is not specific to this format and is not
    /// supported by Aspose.Words.
    /// </summary>
    /// <param name="warningType">Warning type.</param>
    /// <param name="name">Name of an element or attribute.</param>
    /// <param name="targetElementOrAttribute">Name of the target element or attribute.</param>
    /// <param name="value">Name or value that is not supported.</param>
    internal void WarnUnsupportedAttributeValue(WarningType warningType, string name, string targetElementOrAttribute, string value)
    {
        // Worked example: value "paragraph", name "draw:frame" and target "text:anchor-type"
        // produce "Import of 'paragraph' value for 'draw:frame' -> 'text:anchor-type' attribute is
        // not supported ...". The value appears first in the message although it is the last
        // parameter.
        string desc = String.Format("Import of '{0}' value for '{1}' -> '{2}' attribute is not supported for this format by Aspose.Words", 
            value, name, targetElementOrAttribute);
        EmitWarning( warningType, desc );
    }


    /// <summary>
    /// Reports that an element name or attribute name is valid for a document part
    /// of this format, but is not supported by Aspose.Words.
    /// </summary>
    /// <param name="warningType">Warning type.</param>
    /// <param name="isElement">Indicates whether the <paramref name="name"/> denotes an element name or attribute name.</param>
    /// <param name="name">Name of an element or attribute.</param>
    /// <param name="targetElementOrAttribute">Name of the target element or attribute.</param>
    internal void WarnUnsupportedElementOrAttribute(WarningType warningType, bool isElement, string name, string targetElementOrAttribute)
    {
        // Worked example: name "draw:a", target "xlink:show" and isElement false give "Import of
        // 'draw:a'->'xlink:show' attribute is not supported for this format by Aspose.Words".
        string desc = String.Format("Import of '{0}'->'{1}' {2} is not supported for this format by Aspose.Words",
            name, targetElementOrAttribute, isElement ? "element" : "attribute");
        EmitWarning(warningType, desc);
    }


    /// <summary>
    /// Reports that an element name or attribute name is valid for a document part
    /// of this format, but is not supported by Aspose.Words.
    /// </summary>
    /// <param name="warningType">Warning type.</param>
    /// <param name="isElement">Indicates whether the <paramref name="name"/> denotes an element name or attribute name.</param>
    /// <param name="name">Name of an element or attribute.</param>
    internal void WarnUnsupportedCurrentElement( WarningType warningType, bool isElement, string name )
    {
        // The target is built from the reader's current node as prefix:localname, so this must be
        // called while the reader is positioned on the offending element or attribute, and
        // m_reader must already have been set through SetReader.
        WarnUnsupportedElementOrAttribute( warningType, isElement, name, m_reader.GetPrefix() + ":" + m_reader.GetLocalName() );
    }

    #endregion

    #region Members

    /// <summary>
    /// Reports warnings while import.
    /// </summary>
    /// <param name="warningType">Warning type.</param>
    /// <param name="desc">Warning description.</param>
    internal void EmitWarning(WarningType warningType, string desc)
    {
        // Without a callback every warning is dropped silently; the import never stops because of
        // a warning sent here, and each one is tagged with the ODT warning source.
        if (m_warningCallback != null)
            m_warningCallback.Warning(new WarningInfo(warningType, WarningSource.Odt, desc));
    }

    /// <summary>
    /// Reports about unexpected tag while import not reporting whether it is dangerous or not.
    /// </summary>
    /// <param name="elementName">Name of the element where unexpected tag was found.</param>
    /// <param name="tagName">Name of unexpected tag.</param>
    internal void WarnUnexpectedTag(string elementName, string tagName)
    {
        // Argument order differs from the parameter order: tagName fills the first placeholder and
        // elementName the second.
        EmitWarning(WarningType.UnexpectedContent, string.Format("Tag or attribute with name '{0}' is unexpected for '{1}' element.", tagName, elementName));
    }

    /// <summary>
    /// Imports page and column break attributes.
    /// </summary>
    internal static bool TryImportBreak(OdfXmlReader reader, PageBreakSettings breakSettings, ParagraphBuilder paragraphBuilder)
    {
        // Only break-before and break-after are consumed; any other attribute returns false so the
        // caller can hand it to another Try helper.
        string name = reader.GetLocalName();
        string value = reader.GetValue();
        if (name == "break-before")
        {
            // Only "page" and "auto" touch paragraph property 1060 and the page-break-before flag;
            // any other value, including "column", leaves both as they were.
            if (value == "page")
            {
                paragraphBuilder.SetProperty(1060, true);
                breakSettings.SetPageBreakBefore(true);
            }
            if (value == "auto")
            {
                paragraphBuilder.SetProperty(1060, false);
                breakSettings.SetPageBreakBefore(false);
            }
            // The column flag is written for every break-before value, so "page" or "auto" clear a
            // column break recorded earlier and "column" sets it.
            breakSettings.SetColumnBreakBefore(value == "column");
            return true;
        }
        if (name == "break-after")
        {
            // break-after has no paragraph property counterpart; both flags are derived from the
            // value on each call, so "auto" or any unrecognised value clears both.
            breakSettings.SetPageBreakAfter(value == "page");
            breakSettings.SetColumnBreakAfter(value == "column");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Imports border attributes.
    /// </summary>
    internal static bool TryImportBorder(OdfXmlReader reader, StepQueue borders)
    {
        // BorderParser.Parse receives the side's current border together with the attribute text,
        // and its result replaces that side; the "border" shorthand does this for all four sides
        // with the same text.
        string value = reader.GetValue();
        switch (reader.GetLocalName())
        {
            case "border":
                borders.SetTop(BorderParser.Parse(borders.GetTop(), value));
                borders.SetBottom(BorderParser.Parse(borders.GetBottom(), value));
                borders.SetLeft(BorderParser.Parse(borders.GetLeft(), value));
                borders.SetRight(BorderParser.Parse(borders.GetRight(), value));
                return true;
            case "border-top":
                borders.SetTop(BorderParser.Parse(borders.GetTop(), value));
                return true;
            case "border-bottom":
                borders.SetBottom(BorderParser.Parse(borders.GetBottom(), value));
                return true;
            case "border-left":
                borders.SetLeft(BorderParser.Parse(borders.GetLeft(), value));
                return true;
            case "border-right":
                borders.SetRight(BorderParser.Parse(borders.GetRight(), value));
                return true;
        }
        return false;
    }

    /// <summary>
    /// Imports padding attributes.
    /// </summary>
    internal static bool TryImportPadding(OdfXmlReader reader, ResultCollector padding)
    {
        // The "padding" shorthand writes the same parsed length to all four sides, so attribute
        // order decides the outcome: a side-specific value read earlier is overwritten by the
        // shorthand, one read later overrides it.
        string value = reader.GetValue();
        switch (reader.GetLocalName())
        {
            case "padding":
                padding.SetTop(OdfValueParser.ParseLength(value));
                padding.SetBottom(OdfValueParser.ParseLength(value));
                padding.SetLeft(OdfValueParser.ParseLength(value));
                padding.SetRight(OdfValueParser.ParseLength(value));
                return true;
            case "padding-top":
                padding.SetTop(OdfValueParser.ParseLength(value));
                return true;
            case "padding-bottom":
                padding.SetBottom(OdfValueParser.ParseLength(value));
                return true;
            case "padding-left":
                padding.SetLeft(OdfValueParser.ParseLength(value));
                return true;
            case "padding-right":
                padding.SetRight(OdfValueParser.ParseLength(value));
                return true;
        }
        return false;
    }

    /// <summary>
    /// Size is tried before position and || stops at the first match; width and height also update
    /// the frame size fields read by ImportViewBox, whereas x and y only go into the property bag.
    /// </summary>
    private bool TryImportBounds(OdfXmlReader reader, ShapeProperties2 properties)
    {
        return TryImportSize(reader, properties) || TryImportPosition(reader, properties);
    }

    private static bool TryImportPosition(OdfXmlReader reader, ShapeProperties2 properties)
    {
        // x and y are parsed as coordinates and stored under keys 4129 and 4130;
        // ParseTransformation reads the same keys as its starting offset, so a translation adds to
        // any position consumed before draw:transform.
        if (reader.GetLocalName() == "x")
        {
            properties.SetProperty(4129, OdfValueParser.ParseCoordinate(reader.GetValue()));
            return true;
        }
        if (reader.GetLocalName() == "y")
        {
            properties.SetProperty(4130, OdfValueParser.ParseCoordinate(reader.GetValue()));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parentheses delimit a transform's arguments and '|' is the marker inserted after each unit,
    /// so a single Split yields transform names and arguments as separate tokens.
    /// </summary>
    private static readonly char[] s_transformSeparators = new char[] { '(', ')', '|' };

    /// <summary>
    /// Applies the draw:transform attribute value to the shape position and rotation.
    /// </summary>
    private void ParseTransformation(ShapeProperties2 propCollection, string str, string elementName)
    {
        // An empty transform value leaves the stored position and rotation untouched.
        if (!CharacterClassifier.HasContent(str))
        {
            return;
        }

        // Worked example: "rotate (0.5) translate (2cm 1cm)" loses its spaces to
        // "rotate(0.5)translate(2cm1cm)", gains markers as "rotate(0.5)translate(2cm|1cm|)" and
        // splits into rotate, 0.5, translate, 2cm, 1cm plus two empty tokens. Once spaces are
        // gone, the unit markers are what keep the two arguments apart.
        string[] values = str.Replace(" ", string.Empty).Replace("cm", "cm|").Replace("mm", "mm|")
                            .Replace("in", "in|").Replace("pt", "pt|").Replace("pc", "pc|").Replace("px", "px|").Split(s_transformSeparators);
        int i;
        // Starting values come from the property bag, so transforms accumulate onto any x, y and
        // key-4 value already stored; a missing key starts at zero, and the key-4 value is held as
        // a fixed-point integer and converted to degrees for the arithmetic.
        object X = propCollection.GetProperty(4129);
        object Y = propCollection.GetProperty(4130);
        object R = propCollection.GetProperty(4);

        double x = X == null ? 0 : (double)X;
        double y = Y == null ? 0 : (double)Y;
        double r = R == null ? 0 : UnitConverter.FixedToDegrees((int)R);

        // i is passed by reference so DecodeDrawTransformation can step over the arguments it
        // consumes; the loop increment then moves on to the following token.
        for (i = 0; i < values.Length; i++)
        {
            DecodeDrawTransformation(elementName, values, ref i, ref x, ref y, ref r);
        }
        // All three values are written back even when no transform changed them, so keys that were
        // absent end up stored as zero.
        propCollection.SetProperty(4129, x);
        propCollection.SetProperty(4130, y);
        propCollection.SetProperty(4, UnitConverter.DegreesToFixed(r));
    }


    /// <param name="sourceString">Name of the element the transformation belongs to.</param>
    /// <param name="values">Array of numbers.</param>
    /// <param name="i">Index in the array of numbers.</param>
    /// <param name="x">Absolute X coordinate.</param>
    /// <param name="y">Absolute Y coordinate.</param>
    /// <param name="r">Absolute rotation.</param>
    private void DecodeDrawTransformation(string sourceString, string[] values, ref int i, ref double x, ref double y, ref double r)
    {
        // Empty tokens left by the split return early; argument tokens reached directly by the
        // loop, such as the numbers of an unsupported transform, match no case and are ignored.
        string value = values[i];
        if (!CharacterClassifier.HasContent(value))
        {
            return;
        }
        switch (value)
        {
            case "translate":
                // translate consumes the next two tokens as x and y offsets in coordinate units
                // and adds them to the running position.
                x += OdfValueParser.ParseCoordinate(values[++i]);
                y += OdfValueParser.ParseCoordinate(values[++i]);
                break;

            case "rotate":
                // The argument is taken as radians and converted to degrees with its sign
                // inverted. Worked example: rotate(1.5708) adds -(180 × 1.5708) / π, about -90, to
                // r.
                r += -(180.0 * NumberParser.ParseDouble(values[++i])) / Math.PI;
                break;

            // These transforms are recognised but not applied; they only raise a warning, and
            // their argument tokens are later passed over by the loop as unmatched tokens.
            case "matrix":
            case "scale":
            case "skewX":
            case "skewY":
                {
                    string desc = String.Format("Import of '{0}' transformation for '{1}' -> 'draw:transform' attribute is not supported for this format by Aspose.Words",
                        value, sourceString);
                    EmitWarning(WarningType.MajorFormattingLoss, desc);
                    break;
                }
        }
    }

    /// <summary>
    /// Besides storing width and height under keys 4131 and 4132, the parsed values are kept in
    /// m_frameWidth and m_frameHeight, which ImportViewBox uses as the target aspect ratio for a
    /// view box.
    /// </summary>
    private bool TryImportSize(OdfXmlReader reader, ShapeProperties2 properties)
    {
        if (reader.GetLocalName() == "width")
        {
            m_frameWidth = OdfValueParser.ParseCoordinate(reader.GetValue());
            properties.SetProperty(4131, m_frameWidth);
            return true;
        }
        if (reader.GetLocalName() == "height")
        {
            m_frameHeight = OdfValueParser.ParseCoordinate(reader.GetValue());
            properties.SetProperty(4132, m_frameHeight);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Consumes anchor-type even when its value is unsupported, so after the warning emitted here
    /// the caller does not report the same attribute again as unknown.
    /// </summary>
    internal bool TryImportAnchor(OdtDocumentReader importer, ShapeProperties2 properties, string styleName)
    {
        OdfXmlReader reader = importer.GetReader();

        if (reader.GetLocalName() == "anchor-type")
        {
            switch (reader.GetValue())
            {
                case "as-char":
                    // "as-char" makes the shape inline and "page" sets both relative positions,
                    // keys 912 and 914, to the page; every other anchor value only produces a
                    // warning.
                    properties.SetProperty(4097, WrapType.Inline);
                    break;
                case "page":
                    properties.SetProperty(912, RelativeHorizontalPosition.Page);
                    properties.SetProperty(914, RelativeVerticalPosition.Page);
                    break;
                default:
                    WarnUnsupportedAttributeValue(WarningType.MajorFormattingLoss, styleName, "text:anchor-type", reader.GetValue());
                    break;
            }
            return true;
        }

        return false;
    }


    /// <summary>
    /// Checks the Name of Element and its Attribute
    /// </summary>
    /// <returns>true if the attribute has been consumed, otherwise false</returns>
    internal bool TryImportShapeAttribute( OdtDocumentReader importer, ShapeProperties2 properties, string styleName )
    {
        OdfXmlReader reader = importer.GetReader();
        // The general handlers run first: a non-presentation style-name, then width, height, x or
        // y, then anchor-type. A presentation:style-name is refused by TryImportStyleReference and
        // reaches the warning list below instead.
        if ( importer.TryImportStyleAttribute( reader ) || importer.TryImportBounds( reader, properties ) || TryImportAnchor( importer, properties, styleName ))
        {
            return true;
        }

        switch ( reader.GetLocalName() )
        {
            case "z-index":
                // z-index is read as an integer and stored under key 4154.
                properties.SetProperty( 4154, reader.GetIntValue() );
                return true;
            case "transform":
                // The transform is applied at once against whatever position and rotation the bag
                // holds at this moment; see ParseTransformation for how values accumulate.
                ParseTransformation( properties, reader.GetValue(), styleName );
                return true;
            case "caption-id":
            case "class-names":
            case "layer":
            case "name":
            case "style-name":
            case "text-style-name":
            case "height":
            case "width":
            case "x":
            case "y":
            case "end-cell-address":
            case "end-x":
            case "end-y":
            case "table-background":
            case "anchor-page-number":
            case "id":
                // These attributes are consumed with a formatting-loss warning so the caller does
                // not treat them as unknown; any attribute not listed returns false.
                importer.WarnUnsupportedCurrentElement( WarningType.MajorFormattingLoss, false, styleName );
                return true;
            default:
                return false;
        }
    }


    /// <summary>
    /// Reads the child elements of a drawing object, imports its title and description
    /// and skips the rest.
    /// </summary>
    internal void SkipUnknownChildren( OdtDocumentReader importer, string styleName, ShapeProperties2 properties )
    {
        // Walks each child of the element named styleName: desc and title become shape properties,
        // glue points, event listeners, lists and paragraphs are reported as data loss, and every
        // other child is skipped whole.
        OdfXmlReader reader = importer.GetReader();
        while ( reader.MoveToNextChild( styleName ) )
        {
            if ( TryImportDescription( properties ) )
                continue;

            string name = reader.GetLocalName();
            if ( name == "glue-point" || name == "event-listeners" || name == "list" || name == "p" )
            {
                importer.WarnUnsupportedCurrentElement( WarningType.DataLoss, true, styleName );
                continue;
            }
            importer.GetReader().Skip();
        }
    }

    /// <summary>
    /// name values pass through DecodeStyleName while display-name is stored exactly as written;
    /// any other attribute returns false.
    /// </summary>
    internal static bool TryImportStyleName( OdfXmlReader reader, ComponentBase style )
    {
        if ( reader.GetLocalName() == "name" )
        {
            style.SetName( OdfValueParser.DecodeStyleName( reader.GetValue() ) );
            return true;
        }
        if ( reader.GetLocalName() == "display-name" )
        {
            style.SetDisplayName( reader.GetValue() );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Importer attempts to predecode a style name from an attribute value.
    /// </summary>
    /// <param name="reader">Provides access to attribute list.</param>
    /// <param name="styleName">Not used.</param>
    /// <returns>True if the attribute has been consumed.</returns>
    internal bool TryImportStyleReference( OdfXmlReader reader, string styleName )
    {
        // The presentation prefix is excluded, so only style references from other namespaces
        // change the current style name.
        if ( reader.GetLocalName() == "style-name" && reader.GetPrefix() != "presentation" )
        {
            SetCurrentStyleName( OdfValueParser.DecodeStyleName( reader.GetValue() ) );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Forwards to TryImportStyleReference with no style name, for callers that have none to pass.
    /// </summary>
    internal bool TryImportStyleAttribute( OdfXmlReader reader )
    {
        return TryImportStyleReference( reader, null );
    }

    /// <summary>
    /// Decodes margin attributes.
    /// </summary>
    internal static bool TryImportMargins( OdfXmlReader reader, EventDispatcher margins )
    {
        // Side-specific margins are tried first; the shorthand "margin" is examined only when none
        // of them matches.
        VerticalMargins verticalMargins = margins.GetVerticalMargins();
        HorizontalMargins horizontalMargins = margins.GetHorizontalMargins();
        if ( TryImportVerticalMargin( reader, verticalMargins ) || TryImportHorizontalMargin( reader, horizontalMargins ) )
            return true;
        if ( reader.GetLocalName() == "margin" )
        {
            // The shorthand gives all four sides the same length and marks each as defined, just
            // as the side-specific handlers do for a single side.
            double margin = OdfValueParser.ParseLength( reader.GetValue() );
            verticalMargins.SetTop( margin );
            verticalMargins.SetBottom( margin );
            horizontalMargins.SetLeft( margin );
            horizontalMargins.SetRight( margin );
            horizontalMargins.SetLeftDefined( true );
            horizontalMargins.SetRightDefined( true );
            verticalMargins.SetTopDefined( true );
            verticalMargins.SetBottomDefined( true );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Converts a drawing element into Word shapes.
    /// </summary>
    /// <param name="importer">Provides access to import state.</param>
    /// <param name="parent">Composite node to append new children to.</param>
    /// <param name="runProperties">Run properties of the container.</param>
    /// <param name="style">Style of the container.</param>
    /// <param name="styleName">Name used in warnings.</param>
    /// <returns>True if content has been processed.</returns>
    internal static bool TryImportShapeElement(OdtDocumentReader importer, CompositeNode parent, RunProperties runProperties, Style style, string styleName)
    {
        OdfXmlReader reader = importer.GetReader();

        string tag = reader.GetLocalName();
        // scopeNode starts as parent and is redirected into a paragraph by CheckGroupShapeExist
        // when parent is a Body and the element is a drawing shape, so those shapes are added to a
        // paragraph rather than directly to the body.
        CompositeNode scopeNode = parent;
        scopeNode = CheckGroupShapeExist(importer, parent, scopeNode);
        switch (tag)
        {
            case "g":
                GroupImporter.Import( importer, scopeNode, runProperties );
                return true;
            case "a":
                // For "a" the result comes from ImportDrawHyperlink, which returns false when the
                // element is not in the draw namespace.
                return ImportDrawHyperlink( importer, scopeNode );
            case "frame":
                FrameImporter.Import( importer, scopeNode, runProperties );
                return true;
            case "control":
                ControlImporter.Import( importer, scopeNode, runProperties, style );
                return true;
            case "line":
                LineImporter.Import( importer, scopeNode, runProperties, tag ); 
                return true;
            case "connector":
                ConnectorImporter.Import( importer, scopeNode, runProperties );
                return true;
            case "rect":
                RectImporter.Import( importer, scopeNode, runProperties );
                return true;
            case "circle":
            case "ellipse":
                EllipseImporter.Import( importer, scopeNode, runProperties, tag );
                return true;
            case "custom-shape":
            case "polyline":
            case "polygon":
                // These three fall through to the generic ShapeImporter after the switch unless
                // custom shapes are being skipped, in which case false tells the caller the
                // element was not handled.
                if ( importer.ShouldSkipCustomShapes() )
                    return false;

                break;
            case "path":
                PathImporter pathImporter = new PathImporter( importer );
                pathImporter.Import( scopeNode, runProperties );
                return true;
            case "caption":
                CaptionImporter.Import( importer, scopeNode, runProperties );
                return true;
            case "regular-polygon":
            case "page-thumbnail":
            case "measure":
            case "scene":
                // These drawing elements are consumed with a data-loss warning and produce no
                // node.
                importer.WarnUnsupportedCurrentElement( WarningType.DataLoss, true, styleName );
                return true;
            default :
                return false;
        }

        // Only custom-shape, polyline and polygon reach this point, and only while custom shapes
        // are not being skipped.
        ShapeImporter shapeImporter = new ShapeImporter( importer );
        shapeImporter.Import( scopeNode, runProperties, tag );
        return true;
    }

    private static CompositeNode CheckGroupShapeExist( OdtDocumentReader importer, CompositeNode parent, CompositeNode scopeNode )
    {
        OdfXmlReader reader = importer.GetReader();
        // Redirection happens only when the parent is a Body and IsGroupShapeExist accepts the
        // element; frames and controls are not in that list and keep the body itself as their
        // scope.
        if( parent is Body && IsGroupShapeExist( reader ) )
        {
            ArrayList outerList = importer.GetParagraphs();
            // With no collected paragraphs, the body's last paragraph is used, created and
            // recorded first when the body has none; otherwise the last collected paragraph is
            // used even if the body holds a later one.
            if( outerList.Count == 0 )
            {
                Body body = (Body)parent;
                if( body.LastParagraph == null )
                {
                    body.AppendChild( new Paragraph( importer.GetDocument() ) );
                    outerList.Add( body.LastParagraph );
                }
                scopeNode =  body.LastParagraph;
            }
            else
            {
                scopeNode = (Paragraph)outerList[outerList.Count - 1];
            }
        }
        return scopeNode;
    }

    /// <summary>
    /// Checks whether the element name is of group shape type
    /// </summary>
    /// <param name="reader">provides access to element name</param>
    private static bool IsGroupShapeExist(OdfXmlReader reader)
    {
        // Returns true for the drawing element names that CheckGroupShapeExist places inside a
        // paragraph; "a" counts only with the draw prefix, and frame and control are not included.
        string nodeName = reader.GetLocalName();
        switch(nodeName){
            case "a":
                if(reader.GetPrefix() == "draw" )
                    return true;
                break;
            case "g":
            case "line":
            case "connector":
            case "rect":
            case "circle":
            case "ellipse":
            case "polyline":
            case "polygon":
            case "regular-polygon":
            case "path":
            case "page-thumbnail":
            case "measure":
            case "caption":
            case "scene":
            case "custom-shape":
                return true;
            default :
                return false;
        }
        return false;
    }


    /// <summary>
    /// Imports the description or title of a drawing object.
    /// </summary>
    /// <returns>True if the current element is a description or title, otherwise false</returns>
    internal bool TryImportDescription( ShapeProperties2 properties )
    {
        // desc text is stored under key 897 and title text under key 4157; any other element
        // returns false and is left for the caller.
        OdfXmlReader reader = GetReader();
        if(reader.GetLocalName() == "desc")
        {
            properties.SetProperty(897, reader.ReadElementString());
            return true;
        }
        if( reader.GetLocalName() == "title")
        {
            properties.SetProperty(4157, reader.ReadElementString());
            return true;
        }
        return false;
    }


    /// <summary>
    /// Converts a hyperlinked shape.
    /// </summary>
    /// <param name="importer">Provides access to import state.</param>
    /// <param name="parent">Composite node to append new children to.</param>
    private static bool ImportDrawHyperlink( OdtDocumentReader importer, CompositeNode parent )
    {
        // An "a" element outside the draw namespace is left to the caller, which sees false.
        if( importer.GetReader().GetPrefix() != "draw" )
            return false;

        // Attributes are decoded first so the hyperlink target and frame are in the reader's state
        // while the children are imported; both are reset to null afterwards so they no longer
        // apply to content imported later.
        DecodeDrawHyperlink( importer );
        ConvertHyperlinkedShape( importer, parent );
        importer.SetHyperlinkTarget( null );
        importer.SetHyperlinkFrame( null );
        return true;
    }


    /// <summary>
    /// Expectes shapes which can be converted to Word shape.
    /// </summary>
    /// <param name="importer">Provides access to import state.</param>
    /// <param name="parent">Parent to attach new child to.</param>
    private static void ConvertHyperlinkedShape( OdtDocumentReader importer, CompositeNode parent )
    {
        OdfXmlReader reader = importer.GetReader();

        // Only frame children are imported, with no run properties; the other drawing elements are
        // reported as data loss and any unlisted child is skipped.
        while ( reader.MoveToNextChild( "a" ) )
        {
            switch ( reader.GetLocalName() )
            {
                case "frame":
                    FrameImporter.Import( importer, parent, null );
                    break;

                case "scene":
                case "caption":
                case "circle":
                case "connector":
                case "control":
                case "custom-shape":
                case "ellipse":
                case "g":
                case "line":
                case "measure":
                case "page-thumbnail":
                case "path":
                case "polygon":
                case "polyline":
                case "rect":
                case "regular-polygon":
                    importer.WarnUnsupportedCurrentElement( WarningType.DataLoss, true, "draw:a" );
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }
    }

    /// <summary>
    /// Import data specific to draw:a element
    /// </summary>
    /// <param name="importer">Provides access to import state.</param>
    private static void DecodeDrawHyperlink(OdtDocumentReader importer)
    {
        OdfXmlReader reader = importer.GetReader();
        // Both values default to an empty string, so an "a" without href or target-frame-name
        // still sets the state to empty rather than null.
        string hyperlinkReference = string.Empty;
        string targetFrame = string.Empty;
        while( reader.MoveToNextAttribute() )
        {
            switch ( reader.GetLocalName() )
            {
                case "href":
                    // The href is passed through DecodeHref before it is stored.
                    hyperlinkReference = OdfValueParser.DecodeHref( reader.GetValue() );
                    break;

                case "target-frame-name":
                    targetFrame = reader.GetValue();
                    break;

                case "name":
                case "server-map":
                case "title":
                case "actuate":
                case "show":
                case "type":
                case "id":
                    // Known but unsupported attributes are reported as formatting loss and any
                    // other attribute as unexpected content; both warnings name the current
                    // attribute as the target.
                    importer.WarnUnsupportedCurrentElement( WarningType.MajorFormattingLoss, false, "draw:a" );
                    break;

                default:
                    importer.WarnUnsupportedCurrentElement( WarningType.UnexpectedContent, false, "draw:a" );
                    break;
            }
        }
        importer.SetHyperlinkTarget( hyperlinkReference );
        importer.SetHyperlinkFrame( targetFrame );
    }

    /// <summary>
    /// Decodes the svg:viewBox attribute of a drawable shape and stores the
    /// coordinate origin and size of the shape.
    /// </summary>
    /// <param name="style">Attribute value.</param>
    /// <param name="ratioWidth">Allows widening the view box to the frame aspect ratio.</param>
    /// <param name="ratioHeight">Allows narrowing the view box to the frame aspect ratio.</param>
    /// <param name="propertyCollection">Receives the coordinate values.</param>
    internal void ImportViewBox(string style, bool ratioWidth, bool ratioHeight, ShapeProperties2 propertyCollection)
    {
        // The widened and narrowed flags and the zoom scale are reset on every call, so an empty
        // or unparsable view box leaves them at false, false and 1.0 and writes no view box
        // properties.
        m_widened = false;
        m_narrowed = false;
        SetZoomScale(1.0);

        if (!CharacterClassifier.HasContent(style))
            return;

        int[] bound = DecodeDrawPosition(style);
        if (bound == null)
            return;
        // The third and fourth numbers are treated as right and bottom, so width and height are
        // differences. Worked example: "0 0 1000 500" gives width 1000 and height 500, while the
        // stored view box width and height are the raw third and fourth numbers.
        int width = bound[2] - bound[0];
        int height = bound[3] - bound[1];

        SetViewBoxWidth(bound[2]);
        SetViewBoxHeight(bound[3]);

        // Adjust aspect ratio
        if (height > 0)
        {
            // With a zero or negative height no ratio is computed and the box keeps its own
            // proportions.
            double aspectRatio = (double)width / (double)height; // Aspect ratio = width / height
            // If the frame size is still NaN, this ratio is NaN, both tests below are false and
            // nothing is adjusted.
            double maxAspectRatio = GetFrameWidth() / GetFrameHeight();

            // Worked example: a 1000 × 500 box has ratio 2, and a 3 cm by 1 cm frame gives 3. With
            // ratioWidth set, 2 < 3 widens the width to 1500, records zoom scale 3 and sets
            // m_widened. The narrowing test compares the original ratio, so at most one adjustment
            // happens per call.
            if (ratioWidth && aspectRatio < maxAspectRatio)
            {
                width = (int)(height * maxAspectRatio);
                SetZoomScale(maxAspectRatio);
                m_widened = true;
            }
            if (ratioHeight && aspectRatio > maxAspectRatio)
            {
                height = (int)(width / maxAspectRatio);
                SetZoomScale(maxAspectRatio);
                m_narrowed = true;
            }
        }

        // The divisor is computed from the adjusted size and kept in m_sizeDivisor, exposed
        // through GetSizeDivisor. Only width and height are scaled here; the origin stored under
        // keys 4125 and 4126 stays unscaled.
        m_sizeDivisor = OdfValueParser.GetScaleFactor(width, height);
        width = OdfValueParser.Scale(width, m_sizeDivisor);
        height = OdfValueParser.Scale(height, m_sizeDivisor);

        propertyCollection.SetProperty(4125, bound[0]);
        propertyCollection.SetProperty(4126, bound[1]);
        propertyCollection.SetProperty(4127, width);
        propertyCollection.SetProperty(4128, height);
    }


    /// <summary>
    /// Decodes the view box numbers.
    /// </summary>
    /// <returns>Array: <p><c>array[0] == left</c></p><p><c>array[1] == top</c></p><p><c>array[2] == right</c></p><p><c>array[3] == bottom</c></p></returns>
    private static int[] DecodeDrawPosition(String style)
    {
        // Tokens are split on single spaces and at most four are parsed; missing trailing values
        // stay zero. An int.MinValue result from NumberParser is treated as a parse failure and
        // makes the whole box invalid.
        string[] arr = style.Trim().Split(new char[] {' '});
        int[] array = new int[4];
        for (int i = 0; i < arr.Length && i < array.Length; i++)
        {
            int num = NumberParser.ParseInt( arr[i] );
            if ( num == int.MinValue )
            {
                return null;
            }
            array[i]=num;
        }
        return array;
    }

    /// <summary>
    /// Imports a paragraph or a list placed inside a shape.
    /// </summary>
    internal static bool TryImportTextChild( OdtDocumentReader importer, Shape shape )
    {
        OdfXmlReader reader = importer.GetReader();
        string currentName = reader.GetLocalName();
        // Paragraphs and lists inside a shape are imported into that shape; any other child
        // returns false for the caller to handle.
        if ( currentName == "p" )
        {
            ParagraphImporter.ImportParagraph( importer, currentName, shape );
            return true;
        }
        if ( currentName == "list" )
        {
            ListImporter.Import( importer, shape, null );
            return true;
        }
        return false;
    }

    private static bool TryImportHorizontalMargin( OdfXmlReader reader, HorizontalMargins margins )
    {
        // Each side-specific margin sets its value and its defined flag together, so a side counts
        // as defined only when the document gave it explicitly or through the shorthand.
        if ( reader.GetLocalName() == "margin-left" )
        {
            margins.SetLeft( OdfValueParser.ParseLength( reader.GetValue() ) );
            margins.SetLeftDefined( true );
            return true;
        }
        if ( reader.GetLocalName() == "margin-right" )
        {
            margins.SetRight( OdfValueParser.ParseLength( reader.GetValue() ) );
            margins.SetRightDefined( true );
            return true;
        }
        return false;
    }

    private static bool TryImportVerticalMargin( OdfXmlReader reader, VerticalMargins margins )
    {
        // Same pairing of value and defined flag as the horizontal margins, for top and bottom.
        if ( reader.GetLocalName() == "margin-top" )
        {
            margins.SetTop( OdfValueParser.ParseLength( reader.GetValue() ) );
            margins.SetTopDefined( true );
            return true;
        }
        if ( reader.GetLocalName() == "margin-bottom" )
        {
            margins.SetBottom( OdfValueParser.ParseLength( reader.GetValue() ) );
            margins.SetBottomDefined( true );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Converts relative widths of the styles into absolute widths.
    /// </summary>
    internal void ApplyPercentWidths( bool automatic, bool content )
    {
        // The count is evaluated again on each step, and GetStyleCount and GetStyleAt use the same
        // flag cases, so the index always addresses the collection that was counted.
        for ( int i = 0; i < GetStyleCount( automatic, content ); i++ )
        {
            ComponentBase style = GetStyleAt( automatic, content, i );
            ScaledStyle scaledStyle = style as ScaledStyle;
            if ( scaledStyle == null )
                continue;

            RunProperties runProperties = scaledStyle.GetRunProperties();
            // A width is computed only for scaled styles with a positive relative width, existing
            // run properties and no value under key 190, so an absolute width already stored is
            // not overwritten. Worked example: reference width 10000 and relative width 25 give
            // 2500 before AngleUtils.Convert.
            if ( !( scaledStyle.GetRelativeWidth() <= 0d ) && runProperties != null && !runProperties.Contains( 190 ) )
            {
                int referenceWidth = GetReferenceWidth( scaledStyle );
                runProperties.SetProperty( 190, AngleUtils.Convert( referenceWidth * scaledStyle.GetRelativeWidth() / 100d ) );
            }
        }
    }

    private int GetStyleCount( bool automatic, bool content )
    {
        // Three cases: common styles when automatic is false, content automatic styles when
        // automatic and content are both true, and the other automatic styles when only automatic
        // is true.
        int count = m_styles.GetAutomaticStyleCount();
        if ( !automatic )
            count = m_styles.GetCommonStyleCount();
        else if ( content )
            count = m_styles.GetContentAutomaticStyleCount();
        return count;
    }

    private ComponentBase GetStyleAt( bool automatic, bool content, int index )
    {
        ComponentBase style;
        if ( !automatic )
            style = m_styles.GetCommonStyle( index );
        else
            style = content ? m_styles.GetContentAutomaticStyle( index ) : m_styles.GetAutomaticStyle( index );
        return style;
    }

    internal static void ApplyInlineFont( Inline inline, Style style )
    {
        // A null style leaves the inline's font untouched.
        if ( style != null )
            inline.Font.SetCharacterStyle( style.GetStyleIdentifier() );
    }
    #endregion

    #region Format detection

    /// <summary>
    /// Checks whether the stream holds document signatures.
    /// </summary>
    internal static bool IsDocumentSignaturesFile(Stream stream)
    {
        // Scans the children of the document-signatures root and stops at the first Signature
        // element; other children are skipped, and a stream without one yields false.
        OdfXmlReader reader = new OdfXmlReader(stream);
        while (reader.MoveToNextChild("document-signatures"))
        {
            if (reader.GetLocalName() == "Signature")
                return true;

            reader.Skip();
        }
        return false;
    }

    /// <summary>
    /// Checks whether the manifest declares encrypted entries.
    /// </summary>
    internal static bool IsManifestWithEncryption(Stream stream)
    {
        OdfXmlReader reader = new OdfXmlReader(stream);
        // Looks only inside file-entry elements for an encryption-data child; a single one
        // anywhere in the manifest is enough to return true.
        while (reader.MoveToNextChild("manifest"))
        {
            if (reader.GetLocalName() == "file-entry")
            {
                while (reader.MoveToNextChild("file-entry"))
                {
                    if (reader.GetLocalName() == "encryption-data")
                        return true;

                    reader.Skip();
                }
            }
            else
                reader.Skip();
        }
        return false;
    }
    

    /// <summary>
    /// Detects the format from the media type of the root manifest entry.
    /// </summary>
    internal static LoadFormat DetectFormatFromManifest(Stream stream)
    {
        OdfXmlReader reader = new OdfXmlReader(stream);
        while (reader.MoveToNextChild("manifest"))
        {
            if (reader.GetLocalName() == "file-entry")
            {
                string mediaType = String.Empty;
                string path = String.Empty;

                // Both attributes are collected before the decision, so their order on the element
                // does not matter.
                while (reader.MoveToNextAttribute())
                {
                    if (reader.GetLocalName() == "full-path")
                        path = reader.GetValue();

                    if (reader.GetLocalName() == "media-type")
                        mediaType = reader.GetValue();
                }

                // Only the root entry, whose full-path is "/", decides the format; entries for
                // other files are passed over, and a manifest without a root entry yields Unknown.
                if (path == "/")
                    return ImportMediaType(mediaType);

                continue;
            }
            reader.Skip();
        }
        return LoadFormat.Unknown;
    }


    /// <summary>
    /// Detects the format from the first line of the mimetype entry.
    /// </summary>
    internal static LoadFormat DetectFormatFromMimeLine(Stream stream)
    {
        StreamReader reader = new StreamReader(stream);
        // Only the first line is read. For an empty stream ReadLine returns null, which matches no
        // case and yields Unknown.
        string mediaType = reader.ReadLine();
        return ImportMediaType(mediaType);
    }


    /// <summary>
    /// Converts media type to its standard identifier
    /// </summary>
    /// <param name="containerMediaType">Media type string read from container</param>
    /// <returns>MediaType identifier or LoadFormat.Unknown</returns>
    private static LoadFormat ImportMediaType(string containerMediaType)
    {
        // Matching is exact and case-sensitive: the text and text-template media types map to Odt
        // and Ott, and any other type, including other OpenDocument kinds, gives Unknown.
        switch (containerMediaType)
        {
            case "application/vnd.oasis.opendocument.text":
                return LoadFormat.Odt;

            case "application/vnd.oasis.opendocument.text-template":
                return LoadFormat.Ott;

            default:
                return LoadFormat.Unknown;
        }
    }
    #endregion

    #region Shape handling

    /// <summary>
    /// Appends a shape to the last collected paragraph or to the parent node.
    /// </summary>
    internal void AppendShape(CompositeNode parent, Shape shape)
    {
        // Once paragraphs have been collected, the shape joins the last one unless it is closed,
        // in which case a new paragraph holding the shape is started and recorded; the parent is
        // not used in this branch.
        if (m_paragraphs.Count > 0)
        {
            Paragraph lastParagraph = (Paragraph)m_paragraphs[m_paragraphs.Count - 1];
            if (lastParagraph.IsClosed())
            {
                Paragraph paragraph = new Paragraph(m_document);
                paragraph.AppendChild(shape);
                m_paragraphs.Add(paragraph);
                return;
            }
            lastParagraph.AppendChild(shape);
            return;
        }

        // With no collected paragraphs, a non-body parent receives the shape directly; a body or
        // null parent gets a new recorded paragraph holding the shape, which is appended to the
        // parent only when a parent exists.
        if (!(parent is Body) && parent != null)
        {
            parent.AppendChild(shape);
        }
        else
        {
            Paragraph paragraph = new Paragraph(m_document);
            paragraph.AppendChild(shape);
            m_paragraphs.Add(paragraph);
            if (parent != null)
                parent.AppendChild((Paragraph)m_paragraphs[m_paragraphs.Count - 1]);
        }
    }

    internal static bool IsGluePointOrListener(string name)
    {
        return name == "glue-point" || name == "event-listeners";
    }


    /// <summary>
    /// Check the version and transformation attributes of drawing object
    /// which are not supported.
    /// </summary> 
    /// <param name="importer">Provides access to import state.</param>
    /// <param name="styleName">Element of package.</param>
    internal void WarnIgnoredAttributes(OdtDocumentReader importer, String styleName)
    {
        OdfXmlReader reader = importer.GetReader();
        // Walks every remaining attribute of the current element; only version and transformation
        // produce a minor formatting-loss warning, all others pass silently.
        while (reader.MoveToNextAttribute())
        {
            if (reader.GetLocalName() == "version" || reader.GetLocalName() == "transformation")
                importer.WarnUnsupportedCurrentElement(WarningType.MinorFormattingLoss, false, styleName);
        }
    }


    /// <summary>
    /// Returns a string indicating that an XML element or 
    /// attriute is out the features supported by Aspose.Words.
    /// </summary>
    /// <param name="feature">The feature.</param>
    /// <returns>Description</returns>
    internal string FormatUnsupportedMessage(string feature)
    {
        // Worked example: feature "'draw:measure' element" yields "Import of 'draw:measure'
        // element is not supported for this format by Aspose.Words"; any quoting must come from
        // the caller.
        return string.Format("Import of {0} is not supported for this format by Aspose.Words", feature);
    }
    #endregion

    #region Accessors

    internal Document GetDocument()
    {
        return m_document;
    }

    internal OdfPackage GetPackage()
    {
        return m_package;
    }

    /// <summary>
    /// Returns null until SetReader has been called, since Init does not create a reader.
    /// </summary>
    internal OdfXmlReader GetReader()
    {
        return m_reader;
    }

    internal void SetReader(OdfXmlReader reader)
    {
        m_reader = reader;
    }

    internal StyleCollection GetStyleCollection()
    {
        return m_styles;
    }

    internal ListContextTracker GetListTracker()
    {
        return m_listTracker;
    }

    internal DrawingState2 GetShapeState()
    {
        return m_shapeState;
    }

    internal string GetCurrentStyleName()
    {
        return m_currentStyleName;
    }

    internal void SetCurrentStyleName(string value)
    {
        m_currentStyleName = value;
    }

    internal bool IsInTable()
    {
        return m_inTable;
    }

    internal void SetInTable(bool value)
    {
        m_inTable = value;
    }

    internal bool IsAutomaticStyleContext()
    {
        return m_automaticStyleContext;
    }

    internal void SetAutomaticStyleContext(bool value)
    {
        m_automaticStyleContext = value;
    }

    internal int GetCurrentListLevel()
    {
        return m_currentListLevel;
    }

    internal void SetCurrentListLevel(int value)
    {
        m_currentListLevel = value;
    }

    internal int GetCurrentRowIndex()
    {
        return m_currentRowIndex;
    }

    internal void SetCurrentRowIndex(int value)
    {
        m_currentRowIndex = value;
    }

    internal string GetCurrentTextStyleName()
    {
        return m_currentTextStyleName;
    }

    internal void SetCurrentTextStyleName(string value)
    {
        m_currentTextStyleName = value;
    }

    internal NodeTracker GetNodeTracker()
    {
        return m_nodeTracker;
    }

    internal Stack GetScopeStack()
    {
        return m_scopeStack;
    }

    internal bool IsInPageStyle()
    {
        return m_inPageStyle;
    }

    internal void SetInPageStyle(bool value)
    {
        m_inPageStyle = value;
    }

    internal bool IsHeaderOrFooter()
    {
        return m_headerOrFooter;
    }

    internal void SetHeaderOrFooter(bool value)
    {
        m_headerOrFooter = value;
    }

    internal bool NeedsNewParagraph()
    {
        return m_needsNewParagraph;
    }

    internal void SetNeedsNewParagraph(bool value)
    {
        m_needsNewParagraph = value;
    }

    internal ArrayList GetParagraphs()
    {
        return m_paragraphs;
    }

    internal ImportState GetImportState()
    {
        return m_importState;
    }

    internal void SetImportState(ImportState value)
    {
        m_importState = value;
    }

    internal bool IsSectionStart()
    {
        return m_sectionStart;
    }

    internal void SetSectionStart(bool value)
    {
        m_sectionStart = value;
    }

    internal bool IsListItem()
    {
        return m_listItem;
    }

    internal void SetListItem(bool value)
    {
        m_listItem = value;
    }

    internal void SetSuppressed(bool value)
    {
        m_suppressed = value;
    }

    internal bool IsSuppressed()
    {
        return m_suppressed;
    }

    /// <summary>
    /// The frame size getters return NaN until a width or height attribute has been parsed by
    /// TryImportSize, and ImportViewBox reads them for its aspect ratio.
    /// </summary>
    private double GetFrameHeight()
    {
        return m_frameHeight;
    }

    private double GetFrameWidth()
    {
        return m_frameWidth;
    }

    internal string GetHyperlinkTarget()
    {
        return m_hyperlinkTarget;
    }

    internal void SetHyperlinkTarget(string value)
    {
        m_hyperlinkTarget = value;
    }

    internal string GetHyperlinkFrame()
    {
        return m_hyperlinkFrame;
    }

    internal void SetHyperlinkFrame(string value)
    {
        m_hyperlinkFrame = value;
    }

    internal SectionFormat GetSectionFormat()
    {
        return m_sectionFormat;
    }

    internal void SetSectionFormat(SectionFormat value)
    {
        m_sectionFormat = value;
    }

    internal Hashtable GetStyleTable()
    {
        return m_styleTable;
    }

    internal bool ShouldSkipCustomShapes()
    {
        return m_skipCustomShapes;
    }

    internal void SetSkipCustomShapes(bool value)
    {
        m_skipCustomShapes = value;
    }

    internal int GetNestingDepth()
    {
        return m_nestingDepth;
    }

    internal void SetNestingDepth(int value)
    {
        m_nestingDepth = value;
    }

    internal bool IsEnabled()
    {
        return m_enabled;
    }

    internal void SetEnabled(bool value)
    {
        m_enabled = value;
    }

    internal ArrayList GetPendingNodes()
    {
        return m_pendingNodes;
    }

    internal void SetPendingNodes(ArrayList value)
    {
        m_pendingNodes = value;
    }

    internal bool IsWithinNote()
    {
        return m_withinNote;
    }

    internal void SetWithinNote(bool value)
    {
        m_withinNote = value;
    }

    internal string GetDrawName()
    {
        return m_drawName;
    }

    internal void SetDrawName(string value)
    {
        m_drawName = value;
    }

    /// <summary>
    /// Picks the automatic or the common style table by the current automatic-style-context flag,
    /// so the same call returns a different table after SetAutomaticStyleContext; m_styleTable is
    /// never chosen here.
    /// </summary>
    internal Hashtable GetActiveStyleTable()
    {
        if (m_automaticStyleContext)
            return m_automaticStyleTable;
        return m_commonStyleTable;
    }

    internal ShapeCollectionIndex GetObjectProperties()
    {
        return m_objectProperties;
    }

    internal void SetObjectProperties(ShapeCollectionIndex value)
    {
        m_objectProperties = value;
    }

    /// <summary>
    /// Starts at 1.0 and is replaced by each ImportViewBox call that parses a valid view box.
    /// </summary>
    internal double GetSizeDivisor()
    {
        return m_sizeDivisor;
    }

    internal void SetSizeDivisor(double value)
    {
        m_sizeDivisor = value;
    }

    internal bool IsNoWrap()
    {
        return m_noWrap;
    }

    internal void SetNoWrap(bool value)
    {
        m_noWrap = value;
    }

    internal string GetPageName()
    {
        return m_pageName;
    }

    internal void SetPageName(string value)
    {
        m_pageName = value;
    }

    /// <summary>
    /// The widened and narrowed flags describe what the most recent ImportViewBox call did to the
    /// view box.
    /// </summary>
    internal bool WasWidened()
    {
        return m_widened;
    }

    internal void SetWidened(bool value)
    {
        m_widened = value;
    }

    internal bool WasNarrowed()
    {
        return m_narrowed;
    }

    internal void SetNarrowed(bool value)
    {
        m_narrowed = value;
    }

    /// <summary>
    /// View box width and height hold the raw third and fourth view box numbers, not the computed
    /// differences.
    /// </summary>
    internal int GetViewBoxWidth()
    {
        return m_viewBoxWidth;
    }

    internal void SetViewBoxWidth(int value)
    {
        m_viewBoxWidth = value;
    }

    internal int GetViewBoxHeight()
    {
        return m_viewBoxHeight;
    }

    internal void SetViewBoxHeight(int value)
    {
        m_viewBoxHeight = value;
    }

    /// <summary>
    /// The zoom scale stays 1.0 unless the last ImportViewBox adjusted the aspect ratio, in which
    /// case it holds the frame's width-to-height ratio.
    /// </summary>
    internal double GetZoomScale()
    {
        return m_zoomScale;
    }

    internal void SetZoomScale(double value)
    {
        m_zoomScale = value;
    }

    internal IWarningCallback GetWarningCallback()
    {
        return m_warningCallback;
    }

    internal void SetWarningCallbackValue(IWarningCallback value)
    {
        m_warningCallback = value;
    }
    #endregion

    #region Members

    /// <summary>
    /// Created from the input stream in Init; the constructor reads the signature entry from it and
    /// importers reach it through GetPackage.
    /// </summary>
    private OdfPackage m_package;
    private Document m_document;
    private OdfXmlReader m_reader;
    /// <summary>
    /// AppendShape and CheckGroupShapeExist treat the last element of this list as the current
    /// paragraph that receives shapes.
    /// </summary>
    private ArrayList m_paragraphs;
    private StyleCollection m_styles;
    private ListContextTracker m_listTracker;
    private DrawingState2 m_shapeState;
    private ImportState m_importState;
    private string m_currentStyleName;
    private bool m_sectionStart;
    private bool m_inTable;
    private bool m_automaticStyleContext;
    private bool m_inPageStyle;
    private bool m_headerOrFooter;
    private bool m_needsNewParagraph;
    private int m_currentListLevel;
    private int m_currentRowIndex;
    /// <summary>
    /// Last width parsed by TryImportSize, NaN from Init until then; together with the height it
    /// gives the target aspect ratio in ImportViewBox.
    /// </summary>
    private double m_frameWidth;
    private double m_frameHeight;
    private string m_currentTextStyleName;
    private bool m_listItem;
    private bool m_suppressed;
    /// <summary>
    /// Hyperlink target and frame are set by DecodeDrawHyperlink for the duration of one draw:a
    /// element and reset to null afterwards.
    /// </summary>
    private string m_hyperlinkTarget;
    private string m_hyperlinkFrame;
    private SectionFormat m_sectionFormat;
    private bool m_skipCustomShapes;
    private IWarningCallback m_warningCallback;
    private int m_nestingDepth;
    private bool m_withinNote;
    private ArrayList m_pendingNodes;
    private string m_drawName;
    private bool m_noWrap;
    private bool m_widened;
    private bool m_narrowed;
    private int m_viewBoxWidth;
    private int m_viewBoxHeight;
    private readonly Stack m_scopeStack = new Stack();
    private readonly NodeTracker m_nodeTracker = new NodeTracker();
    private readonly Hashtable m_styleTable = new Hashtable();
    /// <summary>
    /// This flag starts true, unlike the other boolean fields, which start false.
    /// </summary>
    private bool m_enabled = true;
    private readonly Hashtable m_automaticStyleTable = new Hashtable();
    private readonly Hashtable m_commonStyleTable = new Hashtable();
    private ShapeCollectionIndex m_objectProperties = new ShapeCollectionIndex();
    /// <summary>
    /// Set by ImportViewBox from the adjusted view box size.
    /// </summary>
    private double m_sizeDivisor = 1.0;
    /// <summary>
    /// The page name starts as an empty string rather than null.
    /// </summary>
    private string m_pageName = string.Empty;
    private double m_zoomScale = 1.0;
    #endregion
}
