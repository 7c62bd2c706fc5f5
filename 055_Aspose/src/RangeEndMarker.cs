/*
 * Marks the end of a move-to range in a document tree, resolves its linked target node by id, and
 * reports itself to visitors as a range end.
 */
using Aspose.Words;

internal sealed class RangeEndMarker : DocumentNodeBase
{
    internal RangeEndMarker(DocumentBase document, int id) : base(document, id)
    {
    }

    internal TargetNode GetTargetNode()
    {
        // The explicit cast throws if the node found for the target id is not a TargetNode.
        return (TargetNode) NodeLocator.FindNode(base.Document, base.GetTargetId());
    }

    public override bool Accept(DocumentVisitor visitor)
    {
        return Node.VisitorActionToBool(visitor.VisitMoveToRangeEndStart(this));
    }

    public override NodeType NodeType
    {
        get
        {
            return NodeType.MoveToRangeEnd;
        }
    }
}
