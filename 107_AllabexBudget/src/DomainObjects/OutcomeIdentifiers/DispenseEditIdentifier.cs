using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A budget distribution (dispense) document opened for editing.
    /// </summary>
    [Serializable]
    public class DispenseEditIdentifier : DocumentEditIdentifier
    {
    }
}
