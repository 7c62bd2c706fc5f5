using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The chosen accounts (their links in Links) of a movements list.
    /// </summary>
    [Serializable]
    public class AccStateSchemaIdentifier : DocumentListIdentifier
    {
    }
}
