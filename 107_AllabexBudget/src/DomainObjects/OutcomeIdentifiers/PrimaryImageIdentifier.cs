using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The image of a primary payment document, by the link of the document.
    /// </summary>
    [Serializable]
    public class PrimaryImageIdentifier : DocumentEditIdentifier
    {
    }
}
