/// <summary>
/// Render item for a special inline element.
/// </summary>
internal sealed class SpecialItemLayout : LayoutItemBase2
{
    internal SpecialItemLayout(LayoutNode node)
        : base(node)
    { }

    #region Overrides

    /// <summary>
    /// Drawing is delegated entirely to the visitor's VisitTable.
    /// </summary>
    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitTable(this);
    }

    #endregion
}
