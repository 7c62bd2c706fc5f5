using System;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives nothing back but its completion.
    /// </summary>
    [Serializable]
    public sealed class EmptyResult
    {
    }
}
