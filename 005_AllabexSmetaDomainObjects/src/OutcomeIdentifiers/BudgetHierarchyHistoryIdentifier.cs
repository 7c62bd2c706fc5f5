/*
 * Mergeable outcome identifier with a history link. Any two instances are equal whatever their
 * LinkHistory, and the attribute dictionary is always empty, so no value of this identifier is
 * passed on.
 */
using Allabex.Core.Identifiers;
using Allabex.Core.DomainObjects;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
	[System.SerializableAttribute()]
	[MergableAttribute()]
	public class BudgetHierarchyHistoryIdentifier : OutcomeIdentifier
    {
        public int LinkHistory { get; set; }
        public override bool Equals(IOutcomeIdentifier other)
        {
            if (!(other is BudgetHierarchyHistoryIdentifier r))
                return false;
            return true;
        }

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dict = new ObjectAttributeDictionary();
            return dict;
        }
    }
}
