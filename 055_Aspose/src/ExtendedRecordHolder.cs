internal sealed partial class ExtendedRecordHolder : Stage
{
    public IdentifierStage GetIdentifier()
    {
        return this.identifier;
    }

    public PayloadStage GetPayload()
    {
        return this.payload;
    }

    public AttributeStage GetAttributes()
    {
        return this.attributes;
    }

    public ExtensionStage GetExtension()
    {
        return this.extension;
    }

    /// <summary>
    /// Builds an EntryContext that starts with the version, then adds identifier, payload and
    /// attributes through Add and the extension through AddOptional, in that order, and wraps it
    /// all in an OpenChain.
    /// </summary>
    public override ChainResult ToResult()
    {
        EntryContext tos = new EntryContext(new Stage[] { this.version });
        tos.Add(new Stage[] { this.identifier, this.payload, this.attributes });
        tos.AddOptional(new Stage[] { this.extension });
        return new OpenChain(tos);
    }

    public ExtendedRecordHolder(IdentifierStage identifier, PayloadStage payload, AttributeStage attributes, ExtensionStage extension)
    {
        // Every holder built by this constructor gets version 1; callers have no way to choose
        // another value here.
        this.version = new IntegerStage(1);
        this.identifier = identifier;
        this.payload = payload;
        this.attributes = attributes;
        this.extension = extension;
    }

    /// <summary>
    /// Returns the argument unchanged when it already is a holder, and null for null. Any other
    /// object is first converted by DataSource.FromObject, and a holder is built from that result.
    /// </summary>
    public static ExtendedRecordHolder FromObject(object obj)
    {
        if (obj is ExtendedRecordHolder)
        {
            return (ExtendedRecordHolder) obj;
        }
        if (obj != null)
        {
            return new ExtendedRecordHolder(DataSource.FromObject(obj));
        }
        return null;
    }

    private IntegerStage version;
    private IdentifierStage identifier;
    private PayloadStage payload;
    private AttributeStage attributes;
    private ExtensionStage extension;
}
