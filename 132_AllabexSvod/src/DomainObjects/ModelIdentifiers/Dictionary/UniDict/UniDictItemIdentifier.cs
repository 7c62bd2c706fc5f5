using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// A universal dictionary opened by its link (<see cref="Link"/>) in a mode; a new dictionary
    /// copies <see cref="CopyLink"/>; <see cref="SelfLink"/> is the item of the dictionaries' tree it
    /// was opened from.
    /// </summary>
    public class UniDictItemIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }

        public int? SelfLink { get; set; }

        public int? CopyLink { get; set; }

        public UniDictIdentifierOpenMode Mode { get; set; }
    }
}
