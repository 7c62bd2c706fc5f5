using System.Threading;
using Allabex.Smev.Sync.Service;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class TimerActionStopTests
    {
        // The service's stop (TimerActionManager.DisposeAll disposes each job's timer) while the first pass, started at
        // once by BeginInvoke, still runs: the pass ends without re-arming the disposed timer (a re-arming would throw on the pool thread and end the
        // whole process).
        [Fact]
        public void StopDuringThePass_ThePassEndsAndTheProcessLivesOn()
        {
            using (var running = new ManualResetEventSlim())
            using (var release = new ManualResetEventSlim())
            using (var ended = new ManualResetEventSlim())
            {
                var timer = new TimerAction(60000, () => { running.Set(); release.Wait(); });
                timer.BeginInvoke();
                Assert.True(running.Wait(30000));
                timer.Dispose();
                release.Set();
                ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(1000); ended.Set(); });
                Assert.True(ended.Wait(30000));
            }
        }
    }
}
