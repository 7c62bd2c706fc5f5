/*
 * Carries the group-tree filter nodes as one flat list.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentListGetGroupTreeDto
    {
        public List<GroupPlainTree.FilterTreeNode> nodes;
    }
}
