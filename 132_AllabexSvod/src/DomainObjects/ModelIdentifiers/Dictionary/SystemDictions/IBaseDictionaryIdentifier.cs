using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// An identifier that opens a dictionary list (its selection opens the base dictionary screen).
    /// </summary>
    public interface IBaseDictionaryIdentifier : IOutcomeIdentifier
    {
        BaseDictionaryOpenMode OpenMode { get; }
    }
}
