using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// The identifier of a dictionary opened in the second dictionary screen (BaseDictionaryPresenter2):
    /// the same records, schema and extra query parameters as <see cref="BaseDictionaryIdentifier"/>.
    /// </summary>
    public class BaseDictionaryIdentifier2 : BaseDictionaryIdentifier
    {
    }
}
