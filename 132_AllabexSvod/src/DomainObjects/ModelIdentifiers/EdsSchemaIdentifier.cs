using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers
{
    /// <summary>
    /// The scheme of the electronic signature being edited (<see cref="SchemaLink"/>; a placeholder link
    /// for a new one), opened as a copy when <see cref="CopySchema"/>.
    /// </summary>
    public class EdsSchemaIdentifier : IOutcomeIdentifier
    {
        public int SchemaLink { get; set; }

        public bool CopySchema { get; set; }
    }
}
