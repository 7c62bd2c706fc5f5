/*
 * Finds an owner element for endnote content. Starting from the given element, or from one taken
 * out of the column's endnote story column, it returns that element's vmethod_56 result when the
 * result lies in this column or in a column that passes vmethod_0. When the column has no endnote
 * story column, it uses the leading node of the story's layout instead.
 */
using System;

internal sealed class EndnoteFinder : StoryNodeBase
{
    public EndnoteFinder()
    {
    }

    internal override NodeBase CreateCopy()
    {
        return new EndnoteFinder();
    }

    internal static LayoutElement FindEndnoteOwner(LayoutElement element, ColumnLayout column)
    {
        ColumnLayout storyColumn;
        StoryNodeBase storyNode;
        LayoutKind layoutKind;

        if (element == null)
        {
            storyColumn = StoryNodeBase.smethod_2(column, Aspose.Words.StoryType.Endnotes);
            if (storyColumn == null)
            {
                storyNode = (StoryNodeBase)column.vmethod_2().method_19().method_17();
                if (storyNode == null)
                {
                    return null;
                }
                
                layoutKind = storyNode.method_17().vmethod_11();
                // Only composite and section-footnote layouts are handled here; any other kind
                // throws InvalidOperationException.
                if (layoutKind != LayoutKind.LoComposite)
                {
                    if (layoutKind == LayoutKind.LoSectionFootnote)
                    {
                        return (LayoutElement)storyNode.method_17().LeadingNode;
                    }
                    
                    throw new System.InvalidOperationException("Unexpected layout type.");
                }
                
                return (LayoutElement)((TableContext)storyNode.method_17()).method_24().LeadingNode;
            }
            
            element = (LayoutElement)storyColumn.method_83().method_22();
        }
        
        LayoutElement previous = element.vmethod_56();
        if (previous == null)
        {
            return null;
        }
        
        LayoutNode previousColumn = StoryNodeBase.smethod_1(previous).FindNodeOfKind(NodeKind.Column);
        // A previous element that sits in another column failing vmethod_0 yields null instead of
        // an element from that column.
        if (!previousColumn.vmethod_0() && previousColumn != column)
        {
            return null;
        }
        
        return previous;
    }
}
