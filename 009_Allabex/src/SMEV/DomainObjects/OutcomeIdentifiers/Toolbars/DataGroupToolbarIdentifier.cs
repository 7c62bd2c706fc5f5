/*
 * Toolbar identifier that keeps the base IDENTIFIER mapping and implements the merge override with
 * an empty method, so its own merge changes nothing.
 */
using System;
using Allabex.Core.Identifiers;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.DomainObjects.OutcomeIdentifiers.Toolbars
{
    [Serializable]
    [JsonSerializable]
    public class DataGroupToolbarIdentifier : BaseIdentifier, IOverrideMergeIdentifiers
    {
        public void MergeIdentifiers(IOutcomeIdentifier outcomeIdentifier)
        {
        }
    }
}
