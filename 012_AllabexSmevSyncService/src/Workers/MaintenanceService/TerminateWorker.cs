/*
 * Restarts the hosting service when its timer fires. The first Work call in the process only
 * increments a static counter. Each later call, unless shutdown is already flagged, goes through
 * WorkWithLogger to InternalWork. InternalWork disables all timer actions, raises the shared
 * shutdown flag, waits up to five minutes for other workers, and then restarts the service. The
 * context adds EnableLogging to the base identity keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Allabex.Core.Logging;
using Allabex.Smev.Sync.Service.Platform;
using Allabex.Smev.Sync.Service.TimerAction;

namespace Allabex.Smev.Sync.Service.Workers.MaintenanceService
{
    public class TerminateWorkerContext : WorkerContext
    {
        public bool EnableLogging { get; }

        public TerminateWorkerContext(string logStorePath, ILogger externalLogger, bool enableLogging) 
            : base(logStorePath, false, externalLogger)
        {
            EnableLogging = enableLogging;
        }

        /// <summary>
        /// Adding EnableLogging means two contexts that differ only in this flag produce different
        /// key sets.
        /// </summary>
        public override Dictionary<string, object> GetIdKeys()
        {
            Dictionary<string, object> idKeys = base.GetIdKeys();
            idKeys.Add("EnableLogging", EnableLogging);
            return idKeys;
        }
    }

    public class TerminateWorker : Worker<TerminateWorkerContext>
    {
        /// <summary>
        /// Static, so the skipped first run is shared by every instance in the process.
        /// </summary>
        private static long _count;

        static TerminateWorker()
        {
            _count = 0;
        }

        protected override string Name => "Завершение сервиса";

        public TerminateWorker(TerminateWorkerContext context) : base(context)
        {
        }

        public override void Work()
        {
            if (WorkersSynchronizer.Shutdown)
            {
                return;
            }
            // For example, the first tick finds 0, increments it to 1 and returns; the second tick
            // finds 1 and goes on to the restart.
            if (Interlocked.Read(ref _count) == 0)
            {
                Interlocked.Increment(ref _count);
                return;
            }
            WorkWithLogger();
        }

        protected override bool InternalWork()
        {
            TimerActionManager.EnabledAll(false);
            WorkersSynchronizer.Shutdown.Value = true;
            WaitWorker();
            WindowsServiceHelper.RestartCurrentService(Context.EnableLogging, Context.LogStorePath);
            return false;
        }

        private void WaitWorker()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // A timeout of 5 minutes; supported is true if the workers finished within it. For
            // example, a wait of 65.3 seconds is logged as "0.00:01:05.3".
            var supported = WorkersSynchronizer.WaitWorker(new TimeSpan(0, 5, 0));
            stopwatch.Stop();
            if (Context.EnableLogging)
            {
                var result = supported ? "потоки завершены" : "не дождались завершения потоков";
                PlatformLogger.LogInfo($@"Ожидание завершения потоков: {result}, {stopwatch.Elapsed:d\.hh\:mm\:ss\.f}");
            }
        }
    }
}
