/*
 * Start records when each task of Schedule is next due, then starts a one-second timer. On each
 * tick, under the lock, the timer collects the tasks whose time has passed and moves each one
 * forward. It then raises their Execute outside the lock. Stop disposes the timer. Tasks added to
 * Schedule while running are not seen until the manager is stopped and started again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.Core.MonoControls.Threading;

namespace Allabex.ApplicationUpdate.Scheduler.Mono.Scheduler
{
    /// <summary>
    /// Runs a schedule: once started it checks the tasks every second and raises a task's
    /// Execute on the main (GTK) thread when it is due.
    /// </summary>
    public class ScheduleManager : IDisposable
    {
        private readonly object m_sync = new object();
        private readonly Dictionary<ScheduleTask, DateTime> m_nextTimes = new Dictionary<ScheduleTask, DateTime>();
        private Timer m_timer;

        public UpdateSchedule Schedule { get; set; }

        public bool IsRunning
        {
            get { lock (m_sync) return m_timer != null; }
        }

        public void Start()
        {
            lock (m_sync)
            {
                // Does nothing when already running or when no schedule is set. A Start after Stop
                // recomputes every due time from now.
                if (m_timer != null || Schedule == null)
                    return;
                DateTime now = DateTime.Now;
                m_nextTimes.Clear();
                foreach (ScheduleTask task in Schedule.Tasks)
                    m_nextTimes[task] = task.GetNextTime(now);
                m_timer = new Timer(OnTimer, null, 1000, 1000);
            }
        }

        public void Stop()
        {
            lock (m_sync)
            {
                if (m_timer == null)
                    return;
                m_timer.Dispose();
                m_timer = null;
            }
        }

        private void OnTimer(object state)
        {
            var due = new List<ScheduleTask>();
            DateTime now = DateTime.Now;
            lock (m_sync)
            {
                // A tick already under way when Stop ran finds a null timer and does nothing.
                if (m_timer == null)
                    return;
                // Iterates a copy of the keys, since the loop assigns into the dictionary.
                foreach (ScheduleTask task in new List<ScheduleTask>(m_nextTimes.Keys))
                {
                    if (m_nextTimes[task] <= now)
                    {
                        due.Add(task);
                        // Computed from now, not from the old due time, so missed runs are not
                        // replayed: a daily 12:00 task seen at 12:00:01 becomes due at 12:00 the
                        // next day.
                        m_nextTimes[task] = task.GetNextTime(now);
                    }
                }
            }
            foreach (ScheduleTask task in due)
            {
                // Handlers run on the GTK main thread when its context exists, otherwise on the
                // timer's pool thread.
                SynchronizationContext context = GtkSynchronizationContext.MainThreadSynchronizationContext;
                if (context != null)
                    context.Post(s => task.OnExecute(now), null);
                else
                    task.OnExecute(now);
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
