internal sealed partial class PairHolder : Stage
{
    public KeyStage GetFirst()
    {
        return this.first;
    }

    public ValueStage GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Emits first, then second, as one chain in that order.
    /// </summary>
    public override ChainResult ToResult()
    {
        EntryContext context = new EntryContext(new Stage[] { this.first });
        context.Add(new Stage[] { this.second });
        return new StageChain(context);
    }

    /// <summary>
    /// Sets only first; second keeps its default null until it is assigned.
    /// </summary>
    public PairHolder(KeyStage first)
    {
        this.first = first;
    }

    /// <summary>
    /// Returns holders unchanged and null for null; otherwise builds a holder from the
    /// DataSource.FromObject result.
    /// </summary>
    public static PairHolder FromObject(object obj)
    {
        if (obj is PairHolder)
        {
            return (PairHolder) obj;
        }
        if (obj != null)
        {
            return new PairHolder(DataSource.FromObject(obj));
        }
        return null;
    }

    private KeyStage first;
    private ValueStage second;
}
