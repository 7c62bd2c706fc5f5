/*
 * Hosted service that starts all workers through WorkersManager. On stop, it stops them and waits
 * up to five minutes for their threads, logging the outcome, before running the base shutdown.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.Service2.SmevWorkers;
using Allabex.SMEV.Service2.SmevWorkers.MaintenanceService;
using Microsoft.Extensions.Hosting;

namespace Allabex.SMEV.Service2.SmevService
{
	public class SmevWorker : BackgroundService
	{
		protected override async Task ExecuteAsync(CancellationToken stoppingToken)
		{
			WorkersManager.RunWorkers();
			await Task.CompletedTask;
		}

		public override async Task StopAsync(CancellationToken cancellationToken)
		{
			WorkersManager.StopWorkers();
			TerminateWorker.WaitWorkers(true);

			await base.StopAsync(cancellationToken);
		}
	}
}
