using System;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO
{
    /// <summary>
    /// The records of the register of regulatory acts (<see cref="EOD.BaseSvodExportIdentifier.Links"/>)
    /// to export as of <see cref="Date"/>; <see cref="WithChildren"/> takes the records below them too.
    /// </summary>
    public class DictionaryRROExportIdentifier : BaseDictionaryExportIdentifier2
    {
        public DictionaryRROExportIdentifier(string entityID, DateTime date, bool withChildren)
            : base(entityID)
        {
            Date = date;
            WithChildren = withChildren;
        }

        public DateTime Date { get; }

        public bool WithChildren { get; }
    }
}
