/*
 * Base for layout contexts that search neighbouring columns for a sibling candidate. Subclasses
 * supply FindSibling and AssignSibling. FindNearestSiblings calls FindSibling on each column
 * reached through method_86, then on each column reached through method_87, and stops each walk at
 * the first non-null candidate. Leading and trailing nodes are plain stored values, and
 * ResolveLayout always throws InvalidOperationException.
 */
using System;

internal abstract class SiblingFinderBase : LayoutContext
{
    private LayoutNode leadingNode;
    private LayoutNode trailingNode;

    [AbstractMarker(true)]
    abstract internal SiblingCandidate FindSibling(ColumnLayout column, bool searchAll);
    abstract internal void AssignSibling(ColumnLayout column, SiblingCandidate candidate);

    internal SiblingFinderBase(PageContext pageContext) : base(pageContext)
    {
    }

    internal override LineBox CreateLayout(ContentNode2 paragraph)
    {
        // Layout creation is delegated to the inherited method_24.
        return method_24(paragraph);
    }

    internal override LayoutNode LeadingNode
    {
        get
        {
            return this.leadingNode;
        }
        set
        {
            this.leadingNode = value;
        }
    }

    internal override LayoutNode TrailingNode
    {
        get
        {
            return this.trailingNode;
        }
        set
        {
            this.trailingNode = value;
        }
    }

    internal override LayoutContent ResolveLayout(LayoutNode node)
    {
        throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Slot 0 holds the preceding candidate. Slot 1 is searched only when slot 0 is null or
    /// findBoth is set, and stays null otherwise.
    /// </summary>
    internal SiblingCandidate[] FindNearestSiblings(ColumnLayout column, bool findBoth)
    {
        SiblingCandidate[] candidates = new SiblingCandidate[2];
        candidates[0] = this.FindPrecedingSibling(column);
        if (candidates[0] == null || findBoth)
        {
            candidates[1] = this.FindFollowingSibling(column);
        }
        
        return candidates;
    }

    /// <summary>
    /// The walk starts at the column's method_86 neighbour, not at the column itself, and always
    /// passes searchAll false.
    /// </summary>
    private SiblingCandidate FindPrecedingSibling(ColumnLayout column)
    {
        SiblingCandidate candidate = null;
        column = column.method_86();
        while (candidate == null)
        {
            if (column == null)
            {
                break;
            }
            
            candidate = this.FindSibling(column, false);
            column = column.method_86();
        }
        
        return candidate;
    }

    private SiblingCandidate FindFollowingSibling(ColumnLayout column)
    {
        SiblingCandidate candidate = null;
        column = column.method_87();
        while (candidate == null)
        {
            if (column == null)
            {
                break;
            }
            
            candidate = this.FindSibling(column, false);
            column = column.method_87();
        }
        
        return candidate;
    }
}
