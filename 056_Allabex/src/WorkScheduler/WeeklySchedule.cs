using System;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Weekly recurrence schedule.
    /// </summary>
    [Serializable]
    public class WeeklySchedule: RecurringSchedule
    {
        private DaysOfWeekEnum m_daysOfWeek;

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected WeeklySchedule()
        {}
        
        /// <summary>
        /// Creates a WeeklySchedule with the specified Period, DaysOfWeek and StartDate and the default DailyFrequency (once at 00:00:00) and MaxValue for EndDate.
        /// </summary>
        /// <param name="period">Period of an event restart in weeks.</param>
        /// <param name="daysOfWeek">Days of week event occurs at.</param>
        /// <param name="startDate">Date to start performing of a job.</param>
        public WeeklySchedule(int period, DaysOfWeekEnum daysOfWeek, DateTime startDate): this(period, daysOfWeek, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {}
        
        /// <summary>
        /// Creates a WeeklySchedule with the specified Period, DaysOfWeek, DailyFrequency and StartDate and MaxValue for EndDate.
        /// </summary>
        /// <param name="period">Period of an event restart in weeks.</param>
        /// <param name="daysOfWeek">Days of week event occurs at.</param>
        /// <param name="dailyFrequency">DailyFrequency of a weekly recurring event.</param>
        /// <param name="startDate">Date to start performing of a event.</param>
        public WeeklySchedule(int period, DaysOfWeekEnum daysOfWeek, DailyFrequency dailyFrequency, DateTime startDate): this(period, daysOfWeek, dailyFrequency, startDate, DateTime.MaxValue)
        {}
        
        /// <summary>
        /// Creates a WeeklySchedule with the specified Period, DaysOfWeek, DailyFrequency, StartDate and EndDate.
        /// </summary>
        /// <param name="period">Period of an event restart in weeks.</param>
        /// <param name="daysOfWeek">Days of week event occurs at.</param>
        /// <param name="dailyFrequency">DailyFrequency of a weekly recurring event.</param>
        /// <param name="startDate">Date to start performing of a event.</param>
        /// <param name="endDate">Date to end performing of a event.</param>
        public WeeklySchedule(int period, DaysOfWeekEnum daysOfWeek, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : base(period, FrequencyUnit.Weekly, dailyFrequency, startDate, endDate)
        {
            m_daysOfWeek = daysOfWeek;
        }

        /// <summary>
        /// Gets or sets the days of week.
        /// </summary>
        public DaysOfWeekEnum DaysOfWeek
        {
            get { return m_daysOfWeek; }
            set { m_daysOfWeek = value; }
        }
     

        /// <summary>
		/// Returns the closest appoint time.
		/// </summary>
		/// <param name="now">The current date and time.</param>
		public override DateTime NextAppointTime(DateTime now)
        {
            #region Вычисляем appointTime для задачи
            DateTime appointTime = DateTime.MaxValue;
            if (now <= EndDate)
            {
                TimeSpan dailyTime = DailyFrequency.StartTime;
                // Week periods are counted from the Monday of the start week, so a start in
                // midweek still aligns runs to whole weeks.
                DateTime firstDayOfStartWeek = GetMonday(StartDate);
                // Whole weeks since that Monday, modulo Period. Before it the weeks round down and
                // the divisor is int.MaxValue, so the negative quotient is kept as it is. Example:
                // Period 2, now 10 days after the Monday gives 1 % 2 = 1, so this is not a run week.
                int periodModulo = (int)Math.Floor((now.Date - firstDayOfStartWeek.Date).Days / 7.0) % (now >= firstDayOfStartWeek ? Period : int.MaxValue);

                TimeSpan intervalToFirstDay;

                #region Вычисляем intervalToFirstDay
                if (periodModulo == 0)//сеодня или на этой неделе
                {
                    // Even in a run week, today counts only if its bit is set and now lies within
                    // the schedule's dates.
                    if (CheckDayOfWeek(now.DayOfWeek) && now >= StartDate && now <= EndDate) // сеодня требуемый день
                    {
                        TimeSpan nowTime = now.TimeOfDay;
                        TimeSpan todayTime = DailyFrequency.NextAppointTime(nowTime);
                        if (todayTime != TimeSpan.MaxValue)
                        {
                            intervalToFirstDay = todayTime;
                        }
                        else
                        {
                            TimeSpan intervalToNextMarkedDay = GetIntervalToNextMarkedDay(now);
                            if (intervalToNextMarkedDay == TimeSpan.MaxValue)
                            {
                                return DateTime.MaxValue;
                            }
                            intervalToFirstDay = intervalToNextMarkedDay + dailyTime;
                        }
                    }
                    else // требуемый день в обозримом будущем
                    {
                        TimeSpan intervalToNextMarkedDay = GetIntervalToNextMarkedDay(now);
                        if (intervalToNextMarkedDay == TimeSpan.MaxValue)
                        {
                            return DateTime.MaxValue;
                        }
                        intervalToFirstDay = intervalToNextMarkedDay + dailyTime;
                    }
                }
                else // ближайшая неделя
                {
                    // Jumps to the Monday of the next run week and adds the offset of the first
                    // marked day.
                    intervalToFirstDay = TimeSpan.FromDays((periodModulo < 0 ? (firstDayOfStartWeek.Date - now.Date).Days : (GetMonday(now.AddDays((Period - periodModulo) * 7)) - now).Days) + GetFirstMarkedDay()) + dailyTime;
                } 
                #endregion

                appointTime = now.Date.Add(intervalToFirstDay);
            }
            if (appointTime <= EndDate)
            {
                return appointTime;
            }
            #endregion

            // точка не соответсвует расписанию
            return DateTime.MaxValue;
		}

        /// <summary>
        /// Keeps the time of day of the value passed in; callers take .Date or whole days where
        /// that matters.
        /// </summary>
        private static DateTime GetMonday(DateTime now)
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
                default:
                    return now;
            }
        }

        private TimeSpan GetIntervalToNextMarkedDay(DateTime now)
        {
            int numberOfDayBetween = GetNextMarkedDay(now.DayOfWeek) - GetNumberOfDayOfWeek(now.DayOfWeek);
            // A non-positive difference means no later marked day this week, so the distance wraps
            // into the next run week, Period weeks on. Example: marked Monday only, Period 2,
            // today Wednesday gives 0 - 2 + 14 = 12 days.
            return TimeSpan.FromDays(numberOfDayBetween > 0 ? numberOfDayBetween : (numberOfDayBetween + Period * 7));
        }

        private bool CheckDayOfWeek(DayOfWeek dayOfWeek)
        {
            // Bit n of DaysOfWeekEnum matches Monday-based day number n, so Monday is bit 0.
            return ((1 << GetNumberOfDayOfWeek(dayOfWeek)) & (int)DaysOfWeek) > 0;
        }

        private int GetNextMarkedDay(DayOfWeek dayOfWeek)
        {
            int currentDayNumber = GetNumberOfDayOfWeek(dayOfWeek);
            // Looks only at days after the current one; when none is marked it falls back to the
            // first marked day, which the caller treats as the following run week. Monday is
            // absent from the chain because no day number is less than 0.
            return 
                (DaysOfWeek & DaysOfWeekEnum.Tuesday) == DaysOfWeekEnum.Tuesday && currentDayNumber < 1 ? 1
                 : (DaysOfWeek & DaysOfWeekEnum.Wednesday) == DaysOfWeekEnum.Wednesday && currentDayNumber < 2 ? 2
                 : (DaysOfWeek & DaysOfWeekEnum.Thursday) == DaysOfWeekEnum.Thursday && currentDayNumber < 3 ? 3
                 : (DaysOfWeek & DaysOfWeekEnum.Friday) == DaysOfWeekEnum.Friday && currentDayNumber < 4 ? 4
                 : (DaysOfWeek & DaysOfWeekEnum.Saturday) == DaysOfWeekEnum.Saturday && currentDayNumber < 5 ? 5
                 : (DaysOfWeek & DaysOfWeekEnum.Sunday) == DaysOfWeekEnum.Sunday && currentDayNumber < 6 ? 6
                 : GetFirstMarkedDay();
        }

        private int GetFirstMarkedDay()
        {
            return
                 (DaysOfWeek & DaysOfWeekEnum.Monday) == DaysOfWeekEnum.Monday ? 0
                 : (DaysOfWeek & DaysOfWeekEnum.Tuesday) == DaysOfWeekEnum.Tuesday ? 1
                 : (DaysOfWeek & DaysOfWeekEnum.Wednesday) == DaysOfWeekEnum.Wednesday ? 2
                 : (DaysOfWeek & DaysOfWeekEnum.Thursday) == DaysOfWeekEnum.Thursday ? 3
                 : (DaysOfWeek & DaysOfWeekEnum.Friday) == DaysOfWeekEnum.Friday ? 4
                 : (DaysOfWeek & DaysOfWeekEnum.Saturday) == DaysOfWeekEnum.Saturday ? 5
                 : 6;
        }
    }
}
