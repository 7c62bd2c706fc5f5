namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// The codes of the Meta outcomes the cache tree shows (each constant's value is its code,
    /// its attributes describe it); products derive their own sets from it.
    /// </summary>
    public class MetaOutcomeConstants
    {
    }
}
