/*
 * Runs a supplied action repeatedly, with a fixed pause between the end of one run and the start
 * of the next. The timer fires once per arming: each elapse, or a BeginInvoke call, enters Action.
 * Action disables the timer, runs the delegate and re-enables it, so the next countdown starts
 * only after the run ends. A Monitor lock skips any call that arrives during a run instead of
 * queuing it. Dispose stops and releases the timer and drops the delegate.
 */
using System;
using System.Threading;
using System.Timers;

namespace Allabex.Smev.Sync.Service
{
    public class TimerAction : IDisposable
    {
        private readonly object _lock = new object();

        public bool Enabled
        {
            get => _timer.Enabled;
            set => _timer.Enabled = value;
        }

        public double Interval
        {
            get => _timer.Interval;
            set => _timer.Interval = value;
        }

        private System.Timers.Timer _timer = new System.Timers.Timer();

        private Action _action;

        public TimerAction(double interval, Action action)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));

            // Установка таймера.
            _timer.Enabled = false;
            // With AutoReset off, a long run cannot overlap the next tick; re-arming is left to
            // Action's finally block.
            _timer.AutoReset = false;
            _timer.Interval = interval;
            _timer.Elapsed += TimerHandler_Elapsed;
        }

        private void TimerHandler_Elapsed(object sender, ElapsedEventArgs e)
        {
            Action();
        }

        public void BeginInvoke()
        {
            var action = new ElapsedEventHandler(TimerHandler_Elapsed);
            // The delegate call runs on a thread-pool thread; the callback calls EndInvoke to
            // complete it, which rethrows there any exception the action threw.
            action.BeginInvoke(null, null, TimerHandler_Elapsed_Callback, action);
        }

        private static void TimerHandler_Elapsed_Callback(IAsyncResult ar)
        {
            if (ar.AsyncState is ElapsedEventHandler action)
            {
                action.EndInvoke(ar);
            }
        }

        private void Action()
        {
            // TryEnter without a timeout returns at once, so a tick that overlaps a BeginInvoke
            // run is dropped, not delayed.
            if (!Monitor.TryEnter(_lock))
            {
                return;
            }

            try
            {
                // Остановка таймера.
                _timer.Enabled = false;

                // If the action throws, the finally block still re-arms the timer and releases the
                // lock, so polling continues.
                _action.Invoke();
            }
            finally
            {
                // Запуск таймера (after Dispose the timer is null and is not re-armed).
                if (_timer != null)
                    _timer.Enabled = true;

                Monitor.Exit(_lock);
            }
        }

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Enabled = false;
                _timer.Elapsed -= TimerHandler_Elapsed;
                _timer.Dispose();
                _timer = null;
            }

            _action = null;
        }
    }
}
