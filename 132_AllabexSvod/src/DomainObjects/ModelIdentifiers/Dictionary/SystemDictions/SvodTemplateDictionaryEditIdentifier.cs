using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// A template of the consolidation opened for editing: its link, and for a copy the template copied (<see cref="CopyLink"/>).
    /// </summary>
    public class SvodTemplateDictionaryEditIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }

        public int? CopyLink { get; set; }
    }
}
