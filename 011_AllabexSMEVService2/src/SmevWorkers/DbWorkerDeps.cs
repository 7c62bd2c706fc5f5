/*
 * Bundles the service path and session logger factory passed to base worker dependencies with a
 * database client factory.
 */
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service2.SmevWorkers
{
    public record DbWorkerDeps(Platform.SmevServicePath SmevServicePath, SessionLoggerFactory SessionLoggerFactory,
        KsDbClientFactory DbClientFactory) : WorkerDeps(SmevServicePath, SessionLoggerFactory);
}
