/*
 * Computes the next run of a schedule that repeats on flagged weekdays every Period weeks, counted
 * from the Monday of StartDate's week. In an active week (week count modulo Period is 0) it tries
 * a slot later today, then the next flagged day. In any other week it jumps to the first flagged
 * day of the next active week. Flag bit positions match RecurringSchedule's Monday-based index,
 * which CheckDayOfWeek, GetNextMarkedDay and GetFirstMarkedDay depend on. Results past EndDate
 * become DateTime.MaxValue.
 */
using System;

namespace Allabex.Core.Scheduling
{
    [Serializable]
    public class WeeklySchedule : RecurringSchedule
    {
        /// <summary>
        /// Bit n stands for Monday-based index n, so 1 &lt;&lt; index tests a day.
        /// </summary>
        [Flags]
        public enum DaysOfWeekEnum
        {
            Monday = 1,
            Tuesday = 2,
            Wednesday = 4,
            Thursday = 8,
            Friday = 16,
            Saturday = 32,
            Sunday = 64
        }

        /// <summary>
        /// With no flag set, GetFirstMarkedDay still yields Sunday.
        /// </summary>
        DaysOfWeekEnum m_daysOfWeek;

        protected WeeklySchedule()
        {
        }

        public WeeklySchedule(int period, DaysOfWeekEnum daysOfWeek, DateTime startDate)
            : this(period, daysOfWeek, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {
        }

        public WeeklySchedule(int period, DaysOfWeekEnum daysOfWeek, DailyFrequency dailyFrequency, DateTime startDate)
            : this(period, daysOfWeek, dailyFrequency, startDate, DateTime.MaxValue)
        {
        }

        public WeeklySchedule(int period, DaysOfWeekEnum daysOfWeek, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : base(period, FrequencyUnit.Weekly, dailyFrequency, startDate, endDate)
        {
            m_daysOfWeek = daysOfWeek;
        }

        public DaysOfWeekEnum DaysOfWeek
        {
            get { return m_daysOfWeek; }
            set { m_daysOfWeek = value; }
        }

        /// <summary>
        /// Returns DateTime.MaxValue when now is already past EndDate.
        /// </summary>
        public override DateTime NextAppointTime(DateTime now)
        {
            DateTime nat = DateTime.MaxValue;
            if (now <= EndDate)
            {
                TimeSpan startTimeOfDay = this.DailyFrequency.StartTime;
                // Keeps StartDate's time of day; weeks are counted on dates only.
                DateTime startMonday = GetMonday(this.StartDate);
                // Before startMonday the zero or negative week count is kept. Example: Period 2,
                // now 15 days after startMonday: floor(15/7)=2, and 2 % 2 = 0, so the week is
                // active.
                int modulo = (int)Math.Floor((now.Date - startMonday.Date).Days / 7.0) % (now < startMonday ? int.MaxValue : this.Period);
                TimeSpan appTod;

                if (modulo == 0)    // проверяем текущую неделю
                {
                    // Today counts only if it is flagged and lies inside StartDate..EndDate.
                    if (CheckDayOfWeek(now.DayOfWeek) && now >= StartDate && now <= EndDate) //проверяем текущий день и границы допустимых дат
                    {
                        TimeSpan timeOfDay = now.TimeOfDay;
                        // Added to now.Date as a time of day; TimeSpan.MaxValue is treated as no
                        // slot left today.
                        TimeSpan luftDelay = this.DailyFrequency.NextAppointTime(timeOfDay); // до следующего момента времени останова

                        if (luftDelay != TimeSpan.MaxValue)  // есть еще остановы
                        {
                            appTod = luftDelay;
                        }
                        else  // ждем до следующего отмеченного дня
                        {
                            TimeSpan timeIntersection = this.GetIntervalToNextMarkedDay(now);
                            if (timeIntersection == TimeSpan.MaxValue)
                            {
                                return DateTime.MaxValue; //для особенных случаев
                            }
                            appTod = timeIntersection + startTimeOfDay;
                        }
                    }
                    else // ждем до следующего отмеченного дня
                    {
                        TimeSpan timeIntersection = this.GetIntervalToNextMarkedDay(now);
                        if (timeIntersection == TimeSpan.MaxValue)
                        {
                            return DateTime.MaxValue; //для особенных случаев
                        }
                        appTod = timeIntersection + startTimeOfDay;
                    }
                }
                else // ждем до начала следующей удачной недели
                {
                    // Skips to the next active week, takes whole days to its Monday, then adds the
                    // first flagged day and StartTime. Example: Period 3, modulo 1, now Wednesday,
                    // first flag Tuesday: skip 2 weeks, that Monday is 12 days on, so 13 days.
                    appTod = TimeSpan.FromDays((GetMonday(now.AddDays((modulo < 0 ? -modulo : this.Period - modulo) * 7)) - now).Days
                        + GetFirstMarkedDay()) + startTimeOfDay;
                }
                nat = now.Date.Add(appTod);
            }
            // A slot or jump can still pass EndDate.
            return nat > this.EndDate ? DateTime.MaxValue : nat;
        }

        /// <summary>
        /// Steps back to Monday of the same week, keeping the time of day.
        /// </summary>
        static DateTime GetMonday(DateTime now)
        {
            switch (now.DayOfWeek)
            {
                case DayOfWeek.Tuesday:
                    return now.AddDays(-1);
                case DayOfWeek.Wednesday:
                    return now.AddDays(-2);
                case DayOfWeek.Thursday:
                    return now.AddDays(-3);
                case DayOfWeek.Friday:
                    return now.AddDays(-4);
                case DayOfWeek.Saturday:
                    return now.AddDays(-5);
                case DayOfWeek.Sunday:
                    return now.AddDays(-6);
            }
            return now;
        }

        /// <summary>
        /// Days to the next flagged day after today; with none left this week it wraps to the first
        /// flagged day plus Period weeks. Example: Monday and Thursday flagged, today Friday (4),
        /// Period 2: 0-4=-4, +14 = 10 days. If today is the only flag, the result is Period*7.
        /// </summary>
        private TimeSpan GetIntervalToNextMarkedDay(DateTime now)
        {
            // если следующий отмеченный день не на этой неделе,
            // переходим на неделю, отстоящую на период
            int intersection = this.GetNextMarkedDay(now.DayOfWeek) - GetNumberOfDayOfWeek(now.DayOfWeek);
            return TimeSpan.FromDays(intersection > 0 ? intersection : intersection + this.Period * 7);
        }

        /// <summary>
        /// Shift binds tighter than &amp;, so this tests the bit at today's index.
        /// </summary>
        private bool CheckDayOfWeek(DayOfWeek dayOfWeek)
        {
            return (1 << GetNumberOfDayOfWeek(dayOfWeek) & (int)this.DaysOfWeek) > 0;
        }

        /// <summary>
        /// Returns the earliest flagged index strictly after today's, else the week's first; Monday
        /// is never after another day, so it is not tested here.
        /// </summary>
        private int GetNextMarkedDay(DayOfWeek dayOfWeek)
        {
            int numberOfCurrendDayOfWeek = GetNumberOfDayOfWeek(dayOfWeek);

            if ((this.DaysOfWeek & DaysOfWeekEnum.Tuesday) == DaysOfWeekEnum.Tuesday && numberOfCurrendDayOfWeek < 1)
            {
                return 1;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Wednesday) == DaysOfWeekEnum.Wednesday && numberOfCurrendDayOfWeek < 2)
            {
                return 2;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Thursday) == DaysOfWeekEnum.Thursday && numberOfCurrendDayOfWeek < 3)
            {
                return 3;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Friday) == DaysOfWeekEnum.Friday && numberOfCurrendDayOfWeek < 4)
            {
                return 4;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Saturday) == DaysOfWeekEnum.Saturday && numberOfCurrendDayOfWeek < 5)
            {
                return 5;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Sunday) == DaysOfWeekEnum.Sunday && numberOfCurrendDayOfWeek < 6)
            {
                return 6;
            }

            return GetFirstMarkedDay();
        }

        /// <summary>
        /// Lowest flagged index; with no flag set it falls back to 6.
        /// </summary>
        private int GetFirstMarkedDay()
        {
            if ((this.DaysOfWeek & DaysOfWeekEnum.Monday) == DaysOfWeekEnum.Monday)
            {
                return 0;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Tuesday) == DaysOfWeekEnum.Tuesday)
            {
                return 1;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Wednesday) == DaysOfWeekEnum.Wednesday)
            {
                return 2;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Thursday) == DaysOfWeekEnum.Thursday)
            {
                return 3;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Friday) == DaysOfWeekEnum.Friday)
            {
                return 4;
            }

            if ((this.DaysOfWeek & DaysOfWeekEnum.Saturday) == DaysOfWeekEnum.Saturday)
            {
                return 5;
            }

            return 6;
        }
    }
}
