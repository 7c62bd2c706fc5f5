/*
 * Keeps a process-wide registry of TimerAction instances keyed by string and drives them as a
 * group. Callers register actions with Add, which builds a foreground TimerAction from a validated
 * TimerActionKey. They then switch the timers with EnabledAll, fire them once with BeginInvokeAll,
 * retune one with SetInterval and tear all of them down with DisposeAll. The shared
 * ConcurrentDictionary is the only state these operations use.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.TimerAction
{
    public class TimerActionKey
    {
        public string Key { get; }
        public ActionAsync ActionAsync { get; }
        public double Interval { get; }

        public TimerActionKey(string key, ActionAsync actionAsync, double interval)
        {
            // Null and empty keys both throw ArgumentNullException, while the interval is stored
            // without any range check.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));

            Key = key;
            ActionAsync = actionAsync ?? throw new ArgumentNullException(nameof(actionAsync));
            Interval = interval;
        }
    }

    public static class TimerActionManager
    {
        public static ConcurrentDictionary<string, TimerAction> Timers = new();

        public static void Add(string key, ActionAsync actionAsync, double interval)
        {
            var actionKey = new TimerActionKey(key, actionAsync, interval);
            Add(actionKey);
        }

        public static void Add(IEnumerable<TimerActionKey> actionKeys)
        {
            foreach (var actionKey in actionKeys)
            {
                Add(actionKey);
            }
        }

        public static void Add(TimerActionKey actionKey)
        {
            var timerAction = new TimerAction(actionKey.Interval, actionKey.ActionAsync)
            { SetThreadForeground = true };

            // TryAdd keeps the first registration. A later Add with the same key is dropped and
            // its timer disposed.
            if (!Timers.TryAdd(actionKey.Key, timerAction))
                timerAction.Dispose();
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
            // Each BeginInvoke runs on its own thread-pool task and the caller blocks until all of
            // them finish. A failure in any of them surfaces as an AggregateException from
            // WaitAll.
            var tsks = new List<Task>(Timers.Count);
            foreach (var timer in Timers)
            {
                Task tsk = Task.Run(timer.Value.BeginInvoke);
                tsks.Add(tsk);
            }
            Task.WaitAll(tsks.ToArray());
        }

        public static void DisposeAll()
        {
            foreach (var timer in Timers)
            {
                timer.Value.Dispose();
            }

            // Clearing after disposing means a later Add with a previously used key registers a
            // fresh timer instead of being dropped.
            Timers.Clear();
        }

        /// <summary>
        /// Установить значение интервала таймера
        /// </summary>
        /// <param name="key">Ключ, по которому можно будет найти таймер</param>
        /// <param name="intervalMilliseconds">Интервал в мс</param>
        public static void SetInterval(string key, double intervalMilliseconds)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));

            // An unknown key is ignored silently rather than throwing.
            if (!Timers.TryGetValue(key, out var timer))
                return;

            // The timer object itself is the lock, so this write is serialized with any other code
            // that locks the same instance.
            lock (timer)
            {
                timer.Interval = intervalMilliseconds;
            }
        }
    }
}
