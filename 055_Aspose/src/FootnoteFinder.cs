/// <summary>
/// Finds an owner element for footnote content in a column. FindFootnoteOwner tries the element's
/// class1170_0 link first, then its vmethod_56 result when both share vmethod_7().method_15(), then
/// a column-by-column search for footnote story nodes. With no start element and no footnote story
/// column, FindFirstFootnoteOwner scans from column.method_60().method_32() up to the given column.
/// </summary>
internal sealed class FootnoteFinder : StoryNodeBase
{
    public FootnoteFinder()
    {
    }

    internal override NodeBase CreateCopy()
    {
        return new FootnoteFinder();
    }

    internal static LayoutElement FindFootnoteOwner(LayoutElement element, ColumnLayout column)
    {
        ColumnLayout storyColumn;
        if (element == null)
        {
            storyColumn = StoryNodeBase.smethod_2(column, Aspose.Words.StoryType.Footnotes);
            if (storyColumn == null)
            {
                return FootnoteFinder.FindFirstFootnoteOwner(column);
            }
            
            element = (LayoutElement)storyColumn.method_81().method_22();
        }
        
        if (element.class1170_0 != null)
        {
            return (LayoutElement)element.class1170_0;
        }
        
        LayoutElement previous = element.vmethod_56();
        if (previous != null && previous.vmethod_7().method_15() == element.vmethod_7().method_15())
        {
            return previous;
        }
        
        ContentNode node = StoryNodeBase.smethod_1(element);
        // Covers the element's own column and later ones, stopping before column.method_58(), so
        // the given column is the last one searched.
        for (ColumnLayout current = (ColumnLayout)node.FindNodeOfKind(NodeKind.Column); current != null; current = current.method_58())
        {
            if (current == column.method_58())
            {
                break;
            }
            
            // The first search starts from the element's content node; after a miss, node is null
            // and the next column is searched from its method_20 node.
            node = NodeNavigator.smethod_1(node == null ? current.method_20() : node, true, Aspose.Words.StoryType.Footnotes, null);
            if (node != null)
            {
                if (ColumnLayout.smethod_7(node))
                {
                    return (LayoutElement)((StoryNodeBase)node.vmethod_65()).method_29();
                }
                
                break;
            }
        }
        
        return null;
    }

    private static LayoutElement FindFirstFootnoteOwner(ColumnLayout column)
    {
        // Nothing is searched when method_60().method_45() is false.
        if (!column.method_60().method_45())
        {
            return null;
        }
        
        ColumnLayout current;
        StoryEndNode storyEnd;
        for (current = column.method_60().method_32(); current != null; current = current.method_58())
        {
            storyEnd = NodeNavigator.smethod_0(current, true, Aspose.Words.StoryType.Footnotes);
            if (storyEnd != null)
            {
                if (ColumnLayout.smethod_7(storyEnd))
                {
                    return storyEnd.method_113();
                }
                
                break;
            }
            
            if (current == column)
            {
                break;
            }
        }
        
        return null;
    }
}
