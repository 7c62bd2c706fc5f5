using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// A dictionary opened in a mode.
    /// </summary>
    public class BaseDictionaryIdentifier : IOutcomeIdentifier
    {
        public BaseDictionaryIdentifier(BaseDictionaryOpenMode openMode)
        {
            OpenMode = openMode;
        }

        public BaseDictionaryOpenMode OpenMode { get; }
    }
}
