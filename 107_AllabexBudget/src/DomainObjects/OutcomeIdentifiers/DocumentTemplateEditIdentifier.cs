using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A template of the documents dictionary opened for editing.
    /// </summary>
    [Serializable]
    public class DocumentTemplateEditIdentifier : DocumentEditIdentifier
    {
    }
}
