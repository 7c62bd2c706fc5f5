using System;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// What a cancellable task is cancelled by: the id of its cancellation token.
    /// </summary>
    public interface ICancellationInfo
    {
        Guid CancelTokenId { get; }
    }
}
