/*
 * Subscribes to the shared static TimeElapsed event and expects a tick within three seconds. The
 * handler is removed in finally, so later tests get no extra subscriber.
 */
using System;
using System.Threading;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Xunit;

namespace Allabex.MonoControls.Tests
{
	public class StatusBarTimerTests
	{
		[Fact]
		public void TimerManager_TicksItsSubscribers()
		{
			using (var ticked = new ManualResetEventSlim())
			{
				EventHandler handler = (s, e) => ticked.Set();
				MonoTimerManager.TimeElapsed += handler;
				try
				{
					Assert.True(ticked.Wait(TimeSpan.FromSeconds(3)));
				}
				finally
				{
					MonoTimerManager.TimeElapsed -= handler;
				}
			}
		}
	}
}
