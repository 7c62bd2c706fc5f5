/*
 * A composite document node that only groups children: it reports NodeType.System, keeps a
 * NodeKind2 tag set at construction, and passes visitors on to its children.
 */
using Aspose.Words;

[BaseTypeArgument("CompositeNode<Node>")]
internal sealed class SystemCompositeNode : CompositeNode
{
    // Fields
    private readonly NodeKind2 kind;

    // Methods
    internal SystemCompositeNode(Aspose.Words.DocumentBase document, NodeKind2 kind) : base(document)
    {
        this.kind = kind;
    }

    public override bool Accept(DocumentVisitor visitor)
    {
        // No visitor callback is made for this node itself; only its children are visited.
        return this.AcceptChildren(visitor);
    }

    internal NodeKind2 GetKind()
    {
        return this.kind;
    }

    internal override VisitorAction VisitBeginning(DocumentVisitor visitor)
    {
        // Returning Continue means entering this node never stops or skips traversal.
        return VisitorAction.Continue;
    }

    internal override VisitorAction VisitEnding(DocumentVisitor visitor)
    {
        return VisitorAction.Continue;
    }

    internal override bool ShouldVisitNode(Aspose.Words.Node node)
    {
        // Every child is visited, none filtered out.
        return true;
    }

    // Properties
    public override NodeType NodeType
    {
        get
        {
            return NodeType.System;
        }
    }
}
