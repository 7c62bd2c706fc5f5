namespace Allabex.MQ.Core.LocalPool
{
    /// <summary>
    /// A worker that <see cref="WorkersPool"/> runs calls of in this process, in the background.
    /// </summary>
    public interface ILocalWorker
    {
    }
}
