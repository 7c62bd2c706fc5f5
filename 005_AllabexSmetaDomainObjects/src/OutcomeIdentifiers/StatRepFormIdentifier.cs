/*
 * Identifies a statistical report form, whose Link can come from a parent document identifier.
 * While a parent is set, the getter reads the parent's Link and ignores the stored value. The
 * attribute dictionary exposes that resolved Link as ID.
 */
using System;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Serialization;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [Serializable]
    [GenerateXmlSerializer]
    public class StatRepFormIdentifier : DocumentEditIdentifier
    {
        private string m_link;

        public StatRepFormIdentifier()
        {
            
        }

        /// <summary>
        /// Линк Макета отчета к которому привязана форма в Attaches
        /// </summary>
        public int LinkMaket { get; set; }
        public string Link
        {
            // Once a parent is assigned, any value stored earlier through the setter is hidden
            // until the parent is cleared.
            get => DocumentParentEditIdentifier == null ? m_link : DocumentParentEditIdentifier.Link;
            // Assigning null falls back to the parent's Link, so it needs
            // DocumentParentEditIdentifier to be set first or a NullReferenceException is thrown.
            set => m_link = value ?? DocumentParentEditIdentifier.Link;
        }

        public DocumentEditIdentifier DocumentParentEditIdentifier { get; set; }

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dict = new ObjectAttributeDictionary(
            new ObjectAttribute[]{
                new ObjectAttribute("ID", Link)
            });
            return dict;
        }
    }
}
