namespace Allabex.Core.DomainObjects.EOD
{
    /// <summary>
    /// Where an exchange of documents was started from.
    /// </summary>
    public enum EodEntryPoint
    {
        None = 0,
        Document,
        List,
        Report,
        BPMS
    }
}
