/*
 * A cancellable unit of work, plus a delegate that creates workers by type.
 */
namespace Allabex.SMEV.Service2.SmevWorkers;

public interface IWorker
{
    string Id { get; }
    Task WorkAsync(CancellationToken ct);
}

public delegate IWorker WorkerFactory(Type workerType, WorkerContext workerContext);
