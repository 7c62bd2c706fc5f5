/*
 * Keeps a process-wide registry of TimerAction instances keyed by string and applies bulk
 * operations to all of them. Add creates each timer disabled, so nothing runs until
 * EnabledAll(true) or BeginInvokeAll. DisposeAll stops every timer and empties the registry, after
 * which keys can be added again. Enumerating the concurrent dictionary while another thread adds
 * does not throw, but a timer added during a bulk call may be missed.
 */
using System;
using System.Collections.Concurrent;

namespace Allabex.Smev.Sync.Service
{
    public static class TimerActionManager
    {
        public static ConcurrentDictionary<string, TimerAction> Timers = new ConcurrentDictionary<string, TimerAction>();

        public static void Add(string key,
            Action action, double interval)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            // The timer is created before TryAdd, so a rejected duplicate is disposed.
            var timerAction = new TimerAction(interval, action);
            
            {
                // TryAdd fails when the key already exists, so the first registration keeps its
                // action and interval.
                if (!Timers.TryAdd(key, timerAction))
                {
                    SmevSync.LogInfo(string.Format("Поток с ключом {0} не добавлен", key));
                    timerAction.Dispose();
                }
            }
        }

        public static void EnabledAll(bool enabled)
        {
            foreach (var timer in Timers)
            {
                timer.Value.Enabled = enabled;
            }
        }

        public static void BeginInvokeAll()
        {
            foreach (var timer in Timers)
            {
                timer.Value.BeginInvoke();
            }
        }

        public static void DisposeAll()
        {
            foreach (var timer in Timers)
            {
                timer.Value.Dispose();
            }

            Timers.Clear();
        }

        public static void SetInterval(string key, double interval)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            // An unknown key is ignored without error.
            if (Timers.TryGetValue(key, out var timer))
            {
                lock (timer)
                {
                    // Setting Interval on an enabled System.Timers.Timer restarts its countdown
                    // from the new value.
                    timer.Interval = interval;
                }
            }
        }
    }
}
