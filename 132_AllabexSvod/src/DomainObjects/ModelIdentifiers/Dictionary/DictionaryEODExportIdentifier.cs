using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// The export of the dictionaries of the links checked (<see cref="BaseSvodExportIdentifier.Links"/>)
    /// into the directory to save.
    /// </summary>
    public class DictionaryEODExportIdentifier : BaseSvodExportIdentifier
    {
    }
}
