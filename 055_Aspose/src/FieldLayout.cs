/// <summary>
/// Render item for a field result.
/// </summary>
internal sealed class FieldLayout : LayoutItemBase2
{
    internal FieldLayout(LayoutNode node)
        : base(node)
    { }

    /// <summary>
    /// Maps the item code to a FieldKind2 by a fixed table; any code not listed returns Text.
    /// </summary>
    internal FieldKind2 GetFieldKind()
    {
        int code = GetItemCode();
        // When the document has no sections, 21857 is swapped for 21537, which is not in the
        // table, so the result becomes Text instead of NumPages.
        if (code == 21857 && !Node.GetOwnerNode().GetDocument().HasSections())
            code = 21537;

        switch (code)
        {
            case 21513:
            case 21514:
                return FieldKind2.Date;
            case 10528:
            case 21788:
                return FieldKind2.Time;
            case 21779:
                return FieldKind2.Author;
            case 21577:
            case 21586:
            case 21595:
                return FieldKind2.Page;
            case 21857:
                return FieldKind2.NumPages;
            case 21858:
                return FieldKind2.SectionPages;
            case 21859:
                return FieldKind2.ListNum;
            case 21860:
                return FieldKind2.Section;
            case 21861:
                return FieldKind2.Sequence;
            case 21639:
                return FieldKind2.FileName;
            default:
                return FieldKind2.Text;
        }
    }

    internal bool HasFieldFlag()
    {
        // Reports whether the source node is locked; the cast throws if the source is not a
        // ContentNode2.
        return ((ContentNode2)GetSourceNode()).IsLocked();
    }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        ContentNode node = (ContentNode)Node;
        // An item with code 21577 in a suppressed paragraph is dropped without calling the
        // visitor.
        if (node.GetCode() == 21577 && node.GetOwnerParagraph().IsSuppressed())
            return;

        visitor.VisitHeading(this);
    }

    #endregion
}
