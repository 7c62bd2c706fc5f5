using System;
using System.Diagnostics;

namespace Allabex.Core.Performance
{
    /// <summary>
    /// Measures the time of a block (from creation to Dispose) and writes it to the debug output
    /// with the block's name; writing can be limited to debug builds and to blocks that took time.
    /// </summary>
    public sealed class DebugPerformanceCounter : IDisposable
    {
        private readonly Stopwatch m_stopwatch = Stopwatch.StartNew();
        private readonly bool m_onlyInDebug;
        private readonly bool m_writeElapsed;
        private readonly string m_name;

        public DebugPerformanceCounter(string name) : this(true, true, name)
        {
        }

        /// <param name="onlyInDebug">Write only when a debugger is attached.</param>
        /// <param name="writeElapsed">Write the elapsed time at the end of the block.</param>
        /// <param name="name">Name of the block.</param>
        public DebugPerformanceCounter(bool onlyInDebug, bool writeElapsed, string name)
        {
            m_onlyInDebug = onlyInDebug;
            m_writeElapsed = writeElapsed;
            m_name = name;
        }

        public TimeSpan Elapsed => m_stopwatch.Elapsed;

        public void Dispose()
        {
            m_stopwatch.Stop();
            if (m_writeElapsed && (!m_onlyInDebug || Debugger.IsAttached))
                Debug.WriteLine($"{m_name}: {m_stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
