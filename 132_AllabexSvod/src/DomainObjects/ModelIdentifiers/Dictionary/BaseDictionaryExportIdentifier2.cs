using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// The export of the records <see cref="BaseSvodExportIdentifier.Links"/> of the dictionary
    /// <see cref="EntityID"/> (old generation).
    /// </summary>
    public class BaseDictionaryExportIdentifier2 : BaseSvodExportIdentifier
    {
        public BaseDictionaryExportIdentifier2(string entityID)
        {
            EntityID = entityID;
        }

        public string EntityID { get; }
    }
}
