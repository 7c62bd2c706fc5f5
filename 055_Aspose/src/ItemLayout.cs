/// <summary>
/// Render item for a single inline element.
/// </summary>
internal sealed class ItemLayout : LayoutItemBase2
{
    internal ItemLayout(LayoutNode node)
        : base(node)
    { }

    #region Overrides

    /// <summary>
    /// Drawing is delegated entirely to the visitor's VisitTab.
    /// </summary>
    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitTab(this);
    }

    #endregion
}
