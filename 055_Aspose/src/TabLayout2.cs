/*
 * A tab character item passes itself to the visitor's VisitParagraph method, and renderers read
 * its tab leader from the underlying ContentNode.
 */
using Aspose.Words;

/// <summary>
/// Render item for a tab character.
/// </summary>
internal sealed class TabLayout2 : LayoutItemBase2
{
    internal TabLayout2(LayoutNode node)
        : base(node)
    { }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitParagraph(this);
    }

    #endregion

    internal TabLeader GetTabLeader()
    {
        return ((ContentNode)Node).GetTabLeader();
    }
}
