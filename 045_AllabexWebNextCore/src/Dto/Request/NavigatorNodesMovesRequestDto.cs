/*
 * Node move request with a pasteNode, a targetNode and an isNavigatorNodePasteNode flag that
 * defaults to true.
 */
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class NavigatorNodesMovesRequestDto
    {
        public NavigatorNode pasteNode { get; set; }

        public NavigatorNode targetNode { get; set; }

        public bool isNavigatorNodePasteNode = true;
    }
}
