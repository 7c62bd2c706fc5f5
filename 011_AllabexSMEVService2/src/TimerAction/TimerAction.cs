/*
 * Runs an asynchronous action on a one-shot System.Timers timer and re-arms the timer after each
 * run according to Enabled. Both Elapsed events and BeginInvoke go through Timer_Elapsed_Action.
 * It takes a lock without waiting, so a trigger that arrives during a run is dropped rather than
 * queued. During a run the timer is disabled and a flag is set, so Enabled only records its new
 * value, which is applied when the run ends. Disposal detaches and disposes the timer and drops
 * the action.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Allabex.SMEV.Service2.Threading;
using Allabex.Utilities;
using Allabex.SMEV.Utils;
using Timer = System.Timers.Timer;

namespace Allabex.SMEV.Service2.TimerAction
{
    public class TimerAction : DisposableObject
    {
        /// <summary>
        /// True only while a run is in progress, so the Enabled setter does not re-arm the timer
        /// mid-run.
        /// </summary>
        private readonly Synchronized<bool> _actionInvoked = new Synchronized<bool>(false);
        private readonly object _actionLock = new object();

        private bool _enabled;
        private ActionAsync _actionAsync;
        private Timer _timer;

        public TimerAction(double intervalMilliseconds, ActionAsync actionAsync)
        {
            _actionAsync = actionAsync ?? throw new ArgumentNullException(nameof(actionAsync));
            CreateTimer(intervalMilliseconds);
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (!_actionInvoked.Value)
                {
                    _timer.Enabled = Enabled;
                }
            }
        }

        public bool SetThreadForeground { get; set; }

        private void Timer_Elapsed_Action()
        {
            // A second trigger, from the timer or BeginInvoke, returns at once while a run holds
            // the lock, so the action never runs concurrently.
            if (!Monitor.TryEnter(_actionLock))
                return;
            var switchedToForeground = false;
            try
            {
                _timer.Enabled = false;
                _actionInvoked.Value = true;

                // The thread is switched back to background when the run ends.
                if (SetThreadForeground && Thread.CurrentThread.IsBackground)
                {
                    Thread.CurrentThread.IsBackground = false;
                    switchedToForeground = true;
                }
                if (_actionAsync != null)
                {
                    // Blocks this thread until the async action completes, so the lock and the
                    // disabled timer cover the whole run.
                    Task.Run(async () => await _actionAsync().ConfigureAwait(false)).Wait();
                }
            }
            finally
            {
                // DisposeTimer sets _timer to null, so re-arming is skipped once disposed.
                if (!IsDisposed)
                {
                    // Uses the latest Enabled value. With AutoReset off, the next run starts one
                    // Interval after this one ends: a 5000 ms interval and a 2 s run give about 7
                    // s between starts.
                    _timer.Enabled = Enabled;
                }
                if (switchedToForeground)
                {
                    Thread.CurrentThread.IsBackground = true;
                }
                _actionInvoked.Value = false;
                Monitor.Exit(_actionLock);
            }
        }

        /// <summary>
        /// Runs the action synchronously on the caller's thread, or returns without running if a
        /// run is active.
        /// </summary>
        public void BeginInvoke()
        {
            Timer_Elapsed_Action();
        }

        public double Interval
        {
            get => _timer.Interval;
            set => _timer.Interval = value;
        }

        private void CreateTimer(double intervalMilliseconds)
        {
            if (_timer != null)
                return;

            _timer = new Timer
            {
                Enabled = false,
                AutoReset = false,
                Interval = intervalMilliseconds
            };
            _timer.Elapsed += Timer_Elapsed;
        }

        private void DisposeTimer()
        {
            if (_timer == null)
                return;
            _timer.Enabled = false;
            _timer.Elapsed -= Timer_Elapsed;
            _timer.Dispose();
            _timer = null;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Timer_Elapsed_Action();
        }

        protected override void CleanUpManagedResources()
        {
            try
            {
                DisposeTimer();
                _actionAsync = null;
            }
            finally
            {
                base.CleanUpManagedResources();
            }
        }

        ~TimerAction()
        {
            Dispose(false);
        }
    }
}
