/*
 * Declares an abstract visitor contract for Aspose.Words content: paragraphs, fields, comments,
 * footnotes, structured document tags, shapes, math, fonts and positions. It holds no state and no
 * logic, and every member except the constructor is abstract, so a subclass supplies all
 * behaviour. Callbacks that return VisitorAction let an implementation hand a traversal decision
 * back to its caller, while the void ones only receive data.
 */
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Markup;
using Aspose.Words.Math;
using System.Drawing;
using System.Runtime.CompilerServices;

internal abstract class DocumentVisitorBase
{
    /// <summary>
    /// Protected, so only subclasses can call it; it does no setup.
    /// </summary>
    protected DocumentVisitorBase()
    {
    }

    [AbstractMarker(true)]
    internal abstract void VisitSpecialChar(SpecialChar specialChar);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitInline(Inline inline);
    /// <summary>
    /// Paired with VisitStructuredDocumentTagEnd; both receive the same tag type, so an
    /// implementation can track one open tag between the two calls.
    /// </summary>
    [AbstractMarker(true)]
    internal abstract void VisitStructuredDocumentTagStart(StructuredDocumentTag structuredDocumentTag);
    [AbstractMarker(true)]
    internal abstract void VisitFieldStart(FieldStart fieldStart);
    [AbstractMarker(true)]
    internal abstract void VisitStructuredDocumentTagEnd(StructuredDocumentTag structuredDocumentTag);
    [AbstractMarker(true)]
    internal abstract void VisitShapeBaseBounds(Aspose.Words.Drawing.ShapeBase shapeBase, RectangleF bounds, ChartShapeGroup chartShapeGroup);
    [AbstractMarker(true)]
    internal abstract void VisitShape(Aspose.Words.Drawing.Shape shape);
    [AbstractMarker(true)]
    internal abstract void VisitShapeBaseWithImage(Aspose.Words.Drawing.ShapeBase shapeBase, bool flag, string text, RectangleF bounds, ChartShapeGroup chartShapeGroup);
    [AbstractMarker(true)]
    internal abstract void VisitControlElement(Control0 control);
    [AbstractMarker(true)]
    internal abstract void VisitPosition(double x, double y);
    [AbstractMarker(true)]
    internal abstract void Finish();
    [AbstractMarker(true)]
    internal abstract void VisitFont(Aspose.Words.Font font);
    [AbstractMarker(true)]
    internal abstract void VisitAbsolutePositionTab(AbsolutePositionTab absolutePositionTab);
    /// <summary>
    /// Footnotes, comments and paragraphs each have a start and an end callback that return
    /// VisitorAction.
    /// </summary>
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitFootnoteStart(Footnote footnote);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitFootnoteEnd(Footnote footnote);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitCommentStart(Comment comment);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitCommentEnd(Comment comment);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitParagraphStart(Paragraph paragraph);
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitParagraphEnd(Paragraph paragraph);
    /// <summary>
    /// Office math gets a single callback.
    /// </summary>
    [AbstractMarker(true)]
    internal abstract VisitorAction VisitOfficeMath(OfficeMath officeMath);
}
