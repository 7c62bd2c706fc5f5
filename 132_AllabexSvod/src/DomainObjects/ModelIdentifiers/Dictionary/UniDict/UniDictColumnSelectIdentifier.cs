using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// The choice of a column of a universal dictionary (or, when <see cref="AllowSelectSystemDiction"/>, of a
    /// system dictionary; <see cref="SelectFromSystemDiction"/>: the system dictionaries are shown first).
    /// </summary>
    public class UniDictColumnSelectIdentifier : IOutcomeIdentifier
    {
        public bool AllowSelectSystemDiction { get; set; }

        public bool SelectFromSystemDiction { get; set; }
    }
}
