using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers
{
    /// <summary>
    /// What the list of the users by region is opened for: the links of the users checked when it opens.
    /// </summary>
    public class UsersListByRegionIdentifier : IOutcomeIdentifier
    {
        public List<string> CheckedLinks { get; set; }
    }
}
