/*
 * Raises Tick repeatedly from a GLib timeout on the main loop, with Interval as the period in
 * milliseconds. Each enable increments a generation counter that the timeout callback captures, so
 * a callback left from an earlier enable returns false and GLib removes it. The current callback
 * keeps its timeout alive by returning m_enabled. Tick handlers are added and removed through a
 * lock-free compare-and-swap loop.
 */
using System;
using System.Threading;

namespace Allabex.Core.MonoControls
{
    public class MonoTimer
    {
        private EventHandler m_ptrTickHandler;
        private double m_nresolution_interval;
        private bool m_enabled;
        private int m_generation;
        private System.Object m_tag;

        public event EventHandler Tick
        {
            add
            {
                // Combines from a snapshot and retries if another thread replaced the field in the
                // meantime, so concurrent subscriptions are not lost.
                EventHandler tickHandler = this.m_ptrTickHandler;
                EventHandler tickHandler2;
                do
                {
                    tickHandler2 = tickHandler;
                    tickHandler = Interlocked.CompareExchange<EventHandler>(ref this.m_ptrTickHandler,(EventHandler)Delegate.Combine(tickHandler2, value), tickHandler);
                }
                while (tickHandler != tickHandler2);
            }
            remove
            {
                EventHandler tickHandler = this.m_ptrTickHandler;
                EventHandler tickHandler2;
                do
                {
                    tickHandler2 = tickHandler;
                    tickHandler = Interlocked.CompareExchange<EventHandler>(ref this.m_ptrTickHandler, (EventHandler)Delegate.Remove(tickHandler2, value), tickHandler);
                }
                while (tickHandler != tickHandler2);
            }
        }

        public double Interval
        {
            get
            {
                return this.m_nresolution_interval;
            }
            // Read only when Enabled turns on and cast to uint there, so 250.9 becomes 250 ms;
            // changing it while running has no effect on the active timeout.
            set
            {
                m_nresolution_interval = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.m_enabled;
            }
            set
            {
                if (value != this.m_enabled)
                {
                    if (value)
                    {           
                        // For example, enabling (generation 1), disabling and enabling again
                        // (generation 2) makes the first callback see 1 != 2 and return false.
                        int generation = ++this.m_generation;
                        GLib.Timeout.Add((uint)this.Interval, () => generation == this.m_generation && TimeOutHandler());
                    }
                    this.m_enabled = value;
                }
            }
        }

        public object Tag
        {
            get => m_tag;
            set => m_tag = value;
        }

        public MonoTimer()
        {
        }

        private bool TimeOutHandler()
        {
            // Takes a snapshot of the field so a concurrent unsubscribe cannot clear it between
            // the check and the call. The return value tells GLib whether to keep the timeout.
            EventHandler tickHandler = this.m_ptrTickHandler;
            if(tickHandler!=null)
            tickHandler(this, EventArgs.Empty);
            return m_enabled;
        }

        public void Timer()
        { 
        }

    }
}
