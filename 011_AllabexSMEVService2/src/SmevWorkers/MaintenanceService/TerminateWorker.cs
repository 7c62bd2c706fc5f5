/*
 * Worker that restarts the current Windows service. It stops all workers, waits up to five minutes
 * for them, and then requests a restart using the logging and dotnet path settings from its
 * context. A static counter makes it skip its first run in the process, so only later runs
 * restart. No run does anything while the manager is already stopping.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Logging;

namespace Allabex.SMEV.Service2.SmevWorkers.MaintenanceService
{
	public class TerminateWorker : Worker<WorkerDeps, TerminateWorkerContext>
	{
		private static long m_count;

		static TerminateWorker()
		{
			m_count = 0;
		}

		public TerminateWorker(WorkerDeps deps, TerminateWorkerContext context)
			: base(deps, context)
		{
		}

		protected override string Name => "Завершение сервиса";

		public override async Task WorkAsync(CancellationToken ct)
		{
			if (WorkersManager.IsStopping)
			{
				return;
			}

			var count = Interlocked.Read(ref m_count);
			// The first call only moves the counter off zero and returns; every later call goes on
			// to the logged restart.
			if (count == 0)
			{
				Interlocked.Increment(ref m_count);
				return;
			}

			await WorkWithLoggerAsync(ct).ConfigureAwait(false);
		}

		protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
		{
			WorkersManager.StopWorkers();
			WaitWorkers();

			WindowsServiceHelper.RestartCurrentService(Context.EnableLogging, Context.LogStorePath, Context.DotnetPath);

			return await Task.FromResult(false);
		}

		private void WaitWorkers()
		{
			WaitWorkers(Context.EnableLogging);
		}

		public static void WaitWorkers(bool log)
		{
			// new(0, 5, 0) is a five-minute TimeSpan. The log line reports whether the threads
			// finished and how long the wait took.
			var waitInfo = WorkersManager.WaitWorkers(new(0, 5, 0));

			if (log)
			{
				var message = $"Ожидание завершения потоков: {(waitInfo.Waited ? "потоки завершены" : "не дождались завершения потоков")}, {waitInfo.WaitTime:d\\.hh\\:mm\\:ss\\.f}";
				Loggers.Main.Info(message);
			}
		}
	}
}
