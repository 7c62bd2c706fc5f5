using Allabex.Core.EOD.DomainObjects;

namespace Allabex.Svod.DomainObjects.EOD
{
    /// <summary>
    /// The electronic document of the consolidation application (a report form with its
    /// dictionaries), made and read by the document transform.
    /// </summary>
    public class SvodEODDocument : EODDocument
    {
    }
}
