/*
 * Works out how long to wait before the next run. Initialize parses daily "h:mm" times into a
 * sorted list without duplicates and stores a fallback interval in seconds. GetDelay reads the
 * clock once to find the next time, then steps through the list by index, wrapping from the last
 * time to the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Allabex.WorkScheduler
{
    public class DailySchedulerService : ISchedulerService
    {
        private bool m_isFirst = true;
        private int m_lastIndex;
        private List<TimeSpan> m_scheduler = new List<TimeSpan>();
        private int m_interval;

        /// <summary>
        /// Unparsable entries are skipped silently, and the list is never cleared, so a second call
        /// merges with the earlier times.
        /// </summary>
        public void Initialize(List<string> dailyAtHourAndMinute, int interval)
        {
            if (dailyAtHourAndMinute.Any())
            {
                foreach (var dayTime in dailyAtHourAndMinute)
                {
                    var parsedTime = new TimeSpan();
                    if (TimeSpan.TryParseExact(dayTime, @"h\:mm", CultureInfo.CurrentCulture, TimeSpanStyles.None, out parsedTime))
                    {
                        if (!m_scheduler.Contains(parsedTime))
                            m_scheduler.Add(parsedTime);
                    }
                }
                m_scheduler.Sort();
            }

            m_interval = interval;
            return;
        }

        public TimeSpan GetDelay()
        {
            if (!m_scheduler.Any())
            {
                // With no times and a zero interval, the delay is effectively endless.
                if (m_interval == 0)
                    return TimeSpan.MaxValue;

                return TimeSpan.FromSeconds(m_interval);
            }

            if (m_scheduler.Any() && !m_isFirst)
            {
                // Duplicates were removed, so equal values mean the last time; for example, 17:00
                // wraps to 8:00 after 15 hours.
                if (m_scheduler[m_lastIndex] == m_scheduler[m_scheduler.Count - 1])
                {
                    m_lastIndex = 0;
                    return CalculateDelay(m_scheduler[0], m_scheduler[m_scheduler.Count - 1]);
                }
                else
                {
                    var delay =  CalculateDelay(m_scheduler[m_lastIndex + 1], m_scheduler[m_lastIndex]);
                    m_lastIndex++;
                    return delay;
                }
            }

            var currentTime = DateTime.Now.TimeOfDay;
            // If every time has passed, the index stays 0: times 8:00 and 17:00 at 18:30 give
            // 13:30.
            for (int i = 0; i < m_scheduler.Count; i++)
            {
                if( m_scheduler[i] >= currentTime)
                {
                    m_lastIndex = i;
                    break;
                }
            }

            m_isFirst = false;

            return CalculateDelay(m_scheduler[m_lastIndex], currentTime);
        }
        /// <summary>
        /// Forward gap on a 24-hour clock; an equal first wraps a full day.
        /// </summary>
        private TimeSpan CalculateDelay(TimeSpan first, TimeSpan second)
        {
            if (first <= second)
                return first.Add(TimeSpan.FromDays(1d)) - second;

            return first - second;
        }
    }
}
