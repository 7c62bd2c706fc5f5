using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// What loading a document list gives back.
    /// </summary>
    [Serializable]
    public class DocumentListOutcome
    {
    }
}
