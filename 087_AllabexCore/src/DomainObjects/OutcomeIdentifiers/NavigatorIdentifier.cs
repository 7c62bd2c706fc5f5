using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the navigator of a user: the complexes it is read for (a mask of complex ids) and
    /// the user's name.
    /// </summary>
    [Serializable]
    public class NavigatorIdentifier : IOutcomeIdentifier
    {
        public NavigatorIdentifier(long complexMask, string userName)
        {
            ComplexMask = complexMask;
            UserName = userName;
        }

        public long ComplexMask { get; set; }

        public string UserName { get; set; }
    }
}
