namespace Allabex.Core.DomainObjects.SqlAdmin.Enumerators
{
    /// <summary>
    /// How many of the server's events a trace takes.
    /// </summary>
    public enum SqlTraceEventSet : byte
    {
        Standard = 1,
        Extended = 2,
        Detailed = 3
    }
}
