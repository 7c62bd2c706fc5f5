using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names the document list to load.
    /// </summary>
    [Serializable]
    public class DocumentListIdentifier
    {
    }
}
