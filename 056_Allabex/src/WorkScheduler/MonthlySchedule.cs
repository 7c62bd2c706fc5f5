using System;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Monthly recurrence schedule.
    /// </summary>
    [Serializable]
    public class MonthlySchedule: RecurringSchedule
    {
        private DayOfMonth m_dayOfMonth;

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected MonthlySchedule()
        {}

        /// <summary>
        /// Creates a MonthlySchedule with the specified Period, DayOfMonth and StartDate, the default DailyFrequency and MaxValue for EndDate.
        /// </summary>
        /// <param name="period">Period between two events in months.</param>
        /// <param name="dayOfMonth">The day of recurrence.</param>
        /// <param name="startDate">The start date.</param>
        public MonthlySchedule(int period, DayOfMonth dayOfMonth, DateTime startDate) : this(period, dayOfMonth, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {}

        /// <summary>
        /// Creates a MonthlySchedule with the specified Period, DayOfMonth, DailyFrequency and StartDate and MaxValue for EndDate.
        /// </summary>
        /// <param name="period">Period between two events in months.</param>
        /// <param name="dayOfMonth">The day of recurrence.</param>
        /// <param name="dailyFrequency">The DailyFrequency for a daily recurring event.</param>
        /// <param name="startDate">The start date.</param>
        public MonthlySchedule(int period, DayOfMonth dayOfMonth, DailyFrequency dailyFrequency, DateTime startDate) : this(period, dayOfMonth, dailyFrequency, startDate, DateTime.MaxValue)
        {}

        /// <summary>
        /// Creates a MonthlySchedule with the specified Period, DayOfMonth, DailyFrequency, StartDate and EndDate.
        /// </summary>
        /// <param name="period">Period between two events in months.</param>
        /// <param name="dayOfMonth">The day of recurrence.</param>
        /// <param name="dailyFrequency">The DailyFrequency for a daily recurring event.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        public MonthlySchedule(int period, DayOfMonth dayOfMonth, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : base (period, FrequencyUnit.Monthly, dailyFrequency, startDate, endDate)
        {
            m_dayOfMonth = dayOfMonth;
        }

        /// <summary>
        /// Gets or sets the day of month.
        /// </summary>
        public DayOfMonth DayOfMonth
        {
            get { return m_dayOfMonth; }
            set { m_dayOfMonth = value; }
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
                // Months elapsed since the start month, modulo Period. Before StartDate the
                // divisor is int.MaxValue, so the raw, negative month difference is kept and stays
                // non-zero unless the months match. Example: start in January, Period 2, now in
                // April gives 3 % 2 = 1.
                int periodModulo = ((now.Month - StartDate.Month + 12 * (now.Year - StartDate.Year)) % (now >= StartDate ? Period : int.MaxValue));
                TimeSpan intervalToFirstDay;

                #region Вычисляем intervalToFirstDay
                TimeSpan nowTime = now.TimeOfDay;
                TimeSpan todayTime = DailyFrequency.NextAppointTime(nowTime);
                // Today qualifies only if it is in a run month, is the computed day, lies within
                // the schedule's dates, and still has a daily time left.
                if (periodModulo == 0 && now.Day == GetAppointDayOfMonth(DayOfMonth, now.Month, now.Year) && now >= StartDate && now <= EndDate && todayTime != TimeSpan.MaxValue) // сеодня требуемый день
                {
                    intervalToFirstDay = todayTime;
                }
                else // требуемый день в обозримом будущем
                {
                    TimeSpan intervalToNextMarkedDay = GetIntervalToNextMarkedDay(now, periodModulo);
                    if (intervalToNextMarkedDay == TimeSpan.MaxValue)
                    {
                        // No run day can be reached before EndDate.
                        return DateTime.MaxValue;
                    }
                    intervalToFirstDay = intervalToNextMarkedDay + dailyTime;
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
        /// Gets the day number for the appoint time for the specified month and year.
        /// </summary>
        /// <param name="dayOfMonth">Day of month period is created for.</param>
        /// <param name="month">Month the day number is obtained for.</param>
        /// <param name="year">Year the day number is obtained for.</param>
        /// <returns>the day number for the appoint time.</returns>
        public static int GetAppointDayOfMonth(DayOfMonth dayOfMonth, int month, int year)
        {
            if (dayOfMonth.DayMode == DayModeEnum.NumberOfDay)
            {
                // The number is returned as stored, with no check against the length of the month.
                return dayOfMonth.NumberOfDay;
            }
            else
            {
                // For KindOfDay the day is worked out from the weekday of the 1st (Monday = 0 ...
                // Sunday = 6) and the month length.
                DateTime firstDayOfMonth = new DateTime(year, month, 1);
                int firstDayOfWeek = GetNumberOfDayOfWeek(firstDayOfMonth.DayOfWeek);
                DateTime lastDayOfMonth = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                switch (dayOfMonth.DayKind)
                {
                    case DayKindEnum.Day:
                        if (dayOfMonth.DayOrder == DayOrderEnum.Last)
                        {
                            return DateTime.DaysInMonth(year, month);
                        }
                        else
                        {
                            // First to Fifth map to days 1 to 5.
                            return (int)dayOfMonth.DayOrder + 1;
                        }
                    case DayKindEnum.Weekday:
                        if (dayOfMonth.DayOrder == DayOrderEnum.Last)
                        {
                            switch (lastDayOfMonth.DayOfWeek)
                            {
                                case DayOfWeek.Saturday:
                                    // A last day falling on a weekend moves back to the Friday
                                    // before it.
                                    return lastDayOfMonth.Day - 1;
                                case DayOfWeek.Sunday:
                                    return lastDayOfMonth.Day - 2;
                                default:
                                    return lastDayOfMonth.Day;
                            }
                        }
                        else
                        {
                            // Finds the Nth weekday by counting DayOrder weekdays from the first
                            // weekday of the month. A month starting on a weekend counts from
                            // Monday, position 0.
                            int tuesday_temp = (firstDayOfWeek > 4 ? 0 : firstDayOfWeek) + (int)dayOfMonth.DayOrder;
                            int startWorkWeek = tuesday_temp % 5;
                            return (firstDayOfWeek > startWorkWeek ? startWorkWeek + 7 - firstDayOfWeek : startWorkWeek - firstDayOfWeek) + 1;
                        }
                    case DayKindEnum.WeekendDay:
                        if (dayOfMonth.DayOrder == DayOrderEnum.Last)
                        {
                            switch (lastDayOfMonth.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                case DayOfWeek.Saturday:
                                    return lastDayOfMonth.Day;
                                default:
                                    // A last day falling Monday to Friday moves back to the Sunday
                                    // before it. Example: a Wednesday (2) on the 30th gives 30 - 3
                                    // = 27.
                                    return lastDayOfMonth.Day - (GetNumberOfDayOfWeek(lastDayOfMonth.DayOfWeek) + 1);
                            }
                        }
                        else
                        {
                            // startWeek is the position of the first weekend day: Saturday (5), or
                            // Sunday (6) when the month starts on Sunday. Even orders land on the
                            // same weekend day in later weeks; odd orders step to the other day of
                            // a weekend.
                            int startWeek = firstDayOfWeek < 5 ? 5 : firstDayOfWeek;
                            return startWeek - firstDayOfWeek + 1
                                + (int)dayOfMonth.DayOrder / 2 * 7
                                + ((int)dayOfMonth.DayOrder % 2 == 0 ? 0
                                    : startWeek == 5 ? 1 : 6);
                        }
                    default:
                        {
                            // Nth occurrence of a weekday: offset of its first occurrence plus 7
                            // for each order. If this runs past the month, as it can for Fifth, the
                            // previous week is used instead; Last, one order later, may need two.
                            int intValue = (firstDayOfWeek > (int)dayOfMonth.DayKind ? (int)dayOfMonth.DayKind + 7 - firstDayOfWeek : (int)dayOfMonth.DayKind - firstDayOfWeek) + 1 + 7 * (int)dayOfMonth.DayOrder;
                            if (intValue <= DateTime.DaysInMonth(year, month))
                            {
                                return intValue;
                            }
                            else
                            {
                                return intValue - 7 <= DateTime.DaysInMonth(year, month) ? intValue - 7 : intValue - 14;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Returns days from now to the next run day, or TimeSpan.MaxValue if that day is later
        /// than EndDate.
        /// </summary>
        private TimeSpan GetIntervalToNextMarkedDay(DateTime now, int periodModulo)
        {
            DateTime currentFirstDayOfMonth;
            // If this month is a run month and its day is still ahead, the month is kept;
            // otherwise the calculation jumps forward to the next run month, or before StartDate
            // (negative modulo) to the start month.
            if (periodModulo ==0 && now.Day < GetAppointDayOfMonth(DayOfMonth, now.Month, now.Year))
            {
                currentFirstDayOfMonth = now.AddDays(-(now.Day - 1)).Date;
            }
            else
            {
                currentFirstDayOfMonth =
                    now.AddDays(-(now.Day - 1)).Date.AddMonths(periodModulo < 0 ? -periodModulo : Period - periodModulo);
            }
            // Whole days from the date of now to the run day; the day number is 1-based, so the 1st
            // plus (day - 1). Example: now is the 5th at 10:00 and the target is the 20th, which
            // gives 15 days, whatever the time of day of now.
            TimeSpan result = TimeSpan.FromDays((currentFirstDayOfMonth.AddDays(GetAppointDayOfMonth(DayOfMonth, currentFirstDayOfMonth.Month, currentFirstDayOfMonth.Year) - 1) - now.Date).Days);
            return now.Add(result) <= EndDate ? result : TimeSpan.MaxValue;
        }
    }
}
