/*
 * Turns daily "h:mm" times into the delay until the next one, or a fixed interval in seconds when
 * none are given or parse. The sorted times sit in a static list shared by all instances. The
 * first call fills it and finds the next slot from the clock. Later calls with a non-empty
 * argument step through the list without reading it, wrapping past midnight.
 */
using Allabex.WorkScheduler;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Allabex.Core.Scheduling
{
	public class DailySchedulerService : ISchedulerService
	{
		private static List<TimeSpan> m_scheduler = new List<TimeSpan>();

		private int m_lastIndex;

		public TimeSpan GetDelay(List<string> dailyAtHourAndMinute, int interval)
		{
			if (!dailyAtHourAndMinute.Any())
				return interval == 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(interval);

			if (m_scheduler.Any())
			{
				if (m_scheduler[m_lastIndex] != m_scheduler[m_scheduler.Count - 1])
				{
					var delay = m_scheduler[m_lastIndex + 1] - m_scheduler[m_lastIndex];
					m_lastIndex++;
					return delay;
				}
				else
				{
					m_lastIndex = 0;
					// Wrap: with 08:00 and 20:00 stored, this gives 08:00 + 1 day − 20:00 = 12
					// hours.
					return m_scheduler[0].Add(TimeSpan.FromDays(1)) - m_scheduler[m_scheduler.Count - 1];
				}
			}

			foreach (string time in dailyAtHourAndMinute)
			{
				if (TimeSpan.TryParseExact(time, @"h\:mm", CultureInfo.CurrentCulture, out TimeSpan timeSpan))
					if (!m_scheduler.Contains(timeSpan))
						m_scheduler.Add(timeSpan);
			}

			if (!m_scheduler.Any())
				return interval == 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(interval);

			m_scheduler.Sort();

			var nowTime = DateTime.Now.TimeOfDay;
			for (int i = 0; i < m_scheduler.Count; i++)
			{
				if (m_scheduler[i] >= nowTime)
				{
					m_lastIndex = i;
					break;
				}
			}

			if (m_scheduler[m_lastIndex] >= nowTime)
				return m_scheduler[m_lastIndex] - nowTime;
			else
				return (m_scheduler[m_lastIndex]).Add(TimeSpan.FromDays(1)) - nowTime;
		}
	}
}
