namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// The export of the news of the dictionary of news (<see cref="BaseSvodExportIdentifier.Links"/>: the news exported).
    /// </summary>
    public class DictionaryNewsExportIdentifier : BaseSvodExportIdentifier
    {
    }
}
