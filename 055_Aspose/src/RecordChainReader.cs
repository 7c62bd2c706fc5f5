/// <summary>
/// Reads a record's parts from a block node. The version comes from the node's parent block.
/// Results of node.GetParentBlock().ToResult() are then matched by type as an optional identifier,
/// payload and terminator, in that order. GetExtension fetches one more result on its first call
/// and caches it. Create accepts a DataSource or IBlockNode and returns null otherwise.
/// </summary>
internal sealed class RecordChainReader
{
    public IdentifierStage GetIdentifier()
    {
        return this.identifier;
    }

    public PayloadStage GetPayload()
    {
        return this.payload;
    }

    public IReadableStreamSource GetTerminator()
    {
        return this.terminator;
    }

    public ExtensionStage GetExtension()
    {
        if (this.extension == null)
        {
            this.extension = ExtensionStage.FromObject(this.node.GetParentBlock().ToResult());
        }
        return this.extension;
    }

    private RecordChainReader(IBlockNode node)
    {
        this.node = node;
        this.version = IntegerStage.FromObject(node.GetParentBlock());
        ChainResult current = node.GetParentBlock().ToResult();
        // Each part may be absent: a new result is fetched only after a match, so an unmatched
        // result is tried against the next type instead.
        if (current is IdentifierStage)
        {
            this.identifier = IdentifierStage.FromObject(current);
            current = node.GetParentBlock().ToResult();
        }
        if (current is IBlockNode)
        {
            this.payload = PayloadStage.FromObject(current.ToResult());
            current = node.GetParentBlock().ToResult();
        }
        if (current is IReadableStreamSource)
        {
            this.terminator = (IReadableStreamSource) current;
        }
    }

    public static RecordChainReader Create(object obj)
    {
        if (obj is DataSource)
        {
            return new RecordChainReader(((DataSource) obj).GetBlockNode());
        }
        if (obj is IBlockNode)
        {
            return new RecordChainReader((IBlockNode) obj);
        }
        return null;
    }

    private IntegerStage version;
    private IdentifierStage identifier;
    private PayloadStage payload;
    private IReadableStreamSource terminator;
    private ExtensionStage extension;
    private IBlockNode node;
}
