/*
 * Computes the wait before each next run from one mode fixed by Initialize, which must be called
 * first. A cron expression wins when it parses, tried with seconds before the standard format.
 * Failing that, a sorted list of daily times is used when UseDailyScheduler is set and times are
 * given, and otherwise Interval in seconds. GetDelay checks the same modes in the order daily
 * list, cron, interval. The daily mode keeps a cursor across calls, so each GetDelay advances to
 * the next time of day and assumes the previous wait was served.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cronos;

namespace Allabex.WorkScheduler.Scheduler
{
    public class DailySchedulerService : ISchedulerService
    {
        #region Поля

        /// <summary>
        /// Index of the daily time the last delay led to.
        /// </summary>
        private int m_lastIndex;
        /// <summary>
        /// Interval in seconds; 0 means not set.
        /// </summary>
        private int m_interval;
        private CronExpression m_cronExpression;
        /// <summary>
        /// True until the first daily delay, which is measured from the clock; later delays step
        /// between list entries.
        /// </summary>
        private bool m_isFirst = true;

        private readonly List<TimeSpan> m_scheduler = new List<TimeSpan>();

        #endregion

        #region Методы

        /// <summary>
        /// Получить текущее время, для получения времени GMT +0.
        /// </summary>
        protected virtual DateTimeOffset GetCurrentTime()
        {
            return DateTimeOffset.Now;
        }

        /// <inheritdoc />
        public bool Initialize(ScheduleSettings scheduleSettings)
        {
            // False only when nothing at all is configured.
            if (!scheduleSettings.UseDailyScheduler
                && !scheduleSettings.DailyAtHourAndMinute.Any()
                && scheduleSettings.Interval == 0
                && string.IsNullOrEmpty(scheduleSettings.Cron))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(scheduleSettings.Cron))
            {
                if (CronExpression.TryParse(scheduleSettings.Cron, CronFormat.IncludeSeconds, out var cronWithSeconds))
                {
                    m_cronExpression = cronWithSeconds;
                    return true;
                }

                if (CronExpression.TryParse(scheduleSettings.Cron, CronFormat.Standard, out var cronStandard))
                {
                    m_cronExpression = cronStandard;
                    return true;
                }
            }

            // Also reached when Cron is set but neither format parses. If no listed entry parses,
            // the list stays empty and GetDelay falls through to unset cron and interval,
            // returning TimeSpan.MaxValue.
            if (scheduleSettings.UseDailyScheduler
                && scheduleSettings.DailyAtHourAndMinute.Any())
            {
                CreateDailySchedule(scheduleSettings.DailyAtHourAndMinute);
                return true;
            }
            // UseDailyScheduler without times, or times without the flag, lands here and needs a
            // non-zero Interval.
            if (scheduleSettings.Interval == 0)
            {
                return false;
            }

            m_interval = scheduleSettings.Interval;
            return true;
        }

        /// <inheritdoc />
        public TimeSpan GetDelay()
        {
            if (m_scheduler.Any())
            {
                return GetDelayFromDailySchedule();
            }

            if (m_cronExpression != null)
            {
                var now = GetCurrentTime();
                // Next cron time strictly after now, in the local time zone.
                var next = m_cronExpression.GetNextOccurrence(now, TimeZoneInfo.Local, false);
                if (!next.HasValue)
                {
                    throw new InvalidOperationException("Не удалось вычислить следующее время запуска.");
                }

                return next.Value - now;
            }

            // TimeSpan.MaxValue when no mode was set up.
            return m_interval == 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(m_interval);
        }

        private TimeSpan GetDelayFromDailySchedule()
        {
            if (m_scheduler.Any() && !m_isFirst)
            {
                // Values are unique after CreateDailySchedule, so matching the last value means
                // the cursor is on the last entry. The wait then wraps to the first time the next
                // day: 20:00 to 08:00 is 12h, and a single time gives 24h.
                if (m_scheduler[m_lastIndex] == m_scheduler[m_scheduler.Count - 1])
                {
                    m_lastIndex = 0;
                    return CalculateDelay(m_scheduler[0], m_scheduler[m_scheduler.Count - 1]);
                }

                // Otherwise the wait is the gap to the next entry, and the cursor moves on.
                var delay = CalculateDelay(m_scheduler[m_lastIndex + 1], m_scheduler[m_lastIndex]);
                m_lastIndex++;
                return delay;
            }

            // On the first call, picks the earliest time not before now. If every time is earlier,
            // the cursor stays at 0 and the wait runs into the next day: times 08:00 and 20:00 at
            // 21:00 give 11h. A time equal to now is picked and yields 24h, not zero.
            var time = GetCurrentTime().TimeOfDay;
            for (var i = 0; i < m_scheduler.Count; i++)
            {
                if (m_scheduler[i] < time)
                {
                    continue;
                }

                m_lastIndex = i;
                break;
            }

            m_isFirst = false;
            return CalculateDelay(m_scheduler[m_lastIndex], time);
        }

        private void CreateDailySchedule(List<string> dailyAtHourAndMinute)
        {
            foreach (var item in dailyAtHourAndMinute)
            {
                // Entries that fail to parse, or that repeat a time already added, are dropped.
                if (TimeSpan.TryParseExact(item, "h\\:mm", System.Globalization.CultureInfo.CurrentCulture, out var timeSpan)
                    && !m_scheduler.Contains(timeSpan))
                {
                    m_scheduler.Add(timeSpan);
                }
            }

            // Sorting makes index order match time of day, which the cursor stepping relies on.
            m_scheduler.Sort();
        }

        private TimeSpan CalculateDelay(TimeSpan first, TimeSpan second)
        {
            // When first is not after second, the gap crosses midnight, so a day is added; equal
            // times give 24h.
            if (first <= second)
            {
                return first.Add(TimeSpan.FromDays(1)) - second;
            }
            return first - second;
        }

        #endregion
    }
}
