using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names a document list opened through the business processes (BPMS).
    /// </summary>
    [Serializable]
    public class BPMSDocumentListIdentifier : DocumentListIdentifier
    {
    }
}
