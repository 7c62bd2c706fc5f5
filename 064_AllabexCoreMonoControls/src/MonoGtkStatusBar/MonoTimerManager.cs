using System;
using System.Timers;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	/// <summary>
	/// Shares one 500 ms System.Timers.Timer among all subscribers of TimeElapsed. The timer is
	/// created with the first subscriber and disposed when the last one leaves.
	/// </summary>
	public class MonoTimerManager
	{
		/// <summary>
		/// The fields are shared by all threads, so there is one timer and one subscriber list. The
		/// lock on the type serializes all threads.
		/// </summary>
		static Timer timer;

		static EventHandler timeElapsedDelegate;

		static ElapsedEventHandler tickHandler;

		public static event EventHandler TimeElapsed
		{
			add => AddEventHandler(value);
			remove => RemoveEventHandler(value);
		}

		static MonoTimerManager() { }

		/// <summary>
		/// This runs on a thread pool thread and reads the shared subscriber list.
		/// </summary>
		static void OnTick(object sender, EventArgs e)
		{
			timeElapsedDelegate?.Invoke(null, EventArgs.Empty);
		}

		static void AddEventHandler(EventHandler handler)
		{
			lock (typeof(MonoTimerManager))
			{
				// The first subscriber creates the timer and starts it. Later subscribers only
				// join the delegate chain.
				if (timeElapsedDelegate is null)
				{
					if (timer is null)
					{
						timer = new Timer();
						if (tickHandler is null)
							tickHandler = OnTick;
						timer.Elapsed += tickHandler;
					}
					timer.Interval = 500d;
					timer.Start();
					timeElapsedDelegate = handler;
				}
				else
					timeElapsedDelegate += handler;
			}
		}

		static void RemoveEventHandler(EventHandler handler)
		{
			lock (typeof(MonoTimerManager))
			{
				if (timeElapsedDelegate is not null)
					timeElapsedDelegate -= handler;
				// The timer is stopped and released only when no handlers remain and a timer
				// exists. Removing a handler that was never added leaves the timer running.
				if (timeElapsedDelegate is not null || timer is null)
					return;
				timer.Stop();
				timer.Elapsed -= tickHandler;
				timer.Dispose();
				timer = null;
			}
		}
	}
}
