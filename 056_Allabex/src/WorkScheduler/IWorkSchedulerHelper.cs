/*
 * Declares an asynchronous work-permit check given connection settings and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;

namespace Allabex.WorkScheduler
{
    public interface IWorkSchedulerHelper
    {
        Task CheckWorkPermitAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);
    }
}
