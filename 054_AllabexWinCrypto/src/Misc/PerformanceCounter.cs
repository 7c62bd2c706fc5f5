/*
 * Times an operation and each named step within it, then writes one log entry with all step times
 * and the total. Lap records the time since the previous lap and restarts the lap stopwatch. Stop
 * adds a final lap, logs the collected text and disables further laps. When disabled at
 * construction, no stopwatch exists and Lap, Stop and AddMessage do nothing.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Allabex.WinCrypto.Misc
{
    public class PerformanceCounter : DisposableObject
    {
		private readonly string m_outputMessage;
		private Stopwatch m_watcher;
		private StringBuilder m_lapMessages;
		private Stopwatch m_lapWatcher;

		public bool Enabled
		{
			get; 
			private set;
		}

        public PerformanceCounter(string outputMessage) : this(true, outputMessage)
        {
        }

        public PerformanceCounter(bool condition, string outputMessage) : this(false, condition, outputMessage)
        {
        }

        public PerformanceCounter(bool debugOnly, bool condition, string outputMessage)
		{
			m_watcher = null;
			m_lapWatcher = null;
			// Timing is enabled only when condition is true and debugOnly is false, e.g. (false,
			// true, name) enables it and (true, true, name) does not.
			Enabled = condition && !debugOnly;
			if( Enabled)
			{
				m_outputMessage = outputMessage;
				m_watcher = Stopwatch.StartNew();
				m_lapMessages = new StringBuilder();
				m_lapWatcher = Stopwatch.StartNew();
            }
        }

        ~PerformanceCounter()
        {
            Dispose(false);
        }

		protected override void CleanUpManagedResources()
		{
			try
			{
				Stop();
			}
			finally
			{
				base.CleanUpManagedResources();
			}
		}

		public void Stop()
        {
            Stop(m_outputMessage);
        }

		public void Stop(string outputMessage)
		{
			// This check returns at once when the counter is disabled or already stopped, so a
			// second Stop logs nothing.
			if( m_watcher == null)
				return;

            m_watcher.Stop();
            ElapsedTicks = m_watcher.ElapsedTicks;
			Lap("to end");
			m_lapWatcher.Stop();
			m_lapMessages.AppendLine(string.Format("={0} : {1}", outputMessage, ToString()));
			WinCryptoNLogWrapper.InfoFormat(m_lapMessages.ToString());
			m_lapWatcher = null;
            m_watcher = null;
        }

		public long ElapsedTicks
        {
           private set;
           get;
        }

		public override string ToString()
        {
            // Converts ticks to milliseconds, e.g. 15,000 ticks at a Frequency of 10,000,000 give
            // "1.500 мс"; any comma separator is replaced by a dot.
            return string.Format("{0} мс", (ElapsedTicks * 1000.0 / Stopwatch.Frequency).ToString("F3").Replace(',', '.'));
        }

		public void Lap(string lapName)
		{
			if( m_lapWatcher == null)
				return;

			double measertime=m_lapWatcher.ElapsedTicks * 1000.0 / Stopwatch.Frequency;
			m_lapMessages.AppendLine(string.Format("{0} : {1} мс", lapName, measertime.ToString("F3").Replace(',', '.')));
			m_lapWatcher.Restart();
		}

		public void AddMessage(string msg)
		{
			if( m_lapMessages == null)
				return;

			m_lapMessages.AppendLine(msg);
		}
    }
}
