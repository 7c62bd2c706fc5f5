using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Yearly schedule.
    /// </summary>
    [Serializable]
    public class YearlySchedule: RecurringSchedule
    {
        private List<DayOfMonth> m_daysOfMonth;
        private List<MonthsEnum> m_months;

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected YearlySchedule()
        {}

        /// <summary>
        /// Creates a YearlySchedule with the specified DaysOfMonth, Months, DailyFrequency, StartDate and EndDate.
        /// </summary>
        /// <param name="daysOfMonth">Days of month event occurs at.</param>
        /// <param name="months">Months a event occurs at.</param>
        /// <param name="dailyFrequency">The daily frequency</param>
        /// <param name="startDate">Date to start performing of a job.</param>
        /// <param name="endDate">Date to end performing of a event.</param>
        public YearlySchedule(List<DayOfMonth> daysOfMonth, List<MonthsEnum> months, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : base(FrequencyUnit.Yearly, dailyFrequency, startDate, endDate)
        {
            m_daysOfMonth = daysOfMonth;
            m_months = months;
        }

        /// <summary>
        /// Creates a YearlySchedule with the specified DaysOfMonth, Months and StartDate, the default DailyFrequency (once at 00:00:00) and MaxValue for EndDate.
        /// </summary>
        /// <param name="daysOfMonth">Days of month event occurs at.</param>
        /// <param name="months">Months a event occurs at.</param>
        /// <param name="startDate">Date to start performing of a job.</param>
        public YearlySchedule(List<DayOfMonth> daysOfMonth, List<MonthsEnum> months, DateTime startDate)
            : this( daysOfMonth, months, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {}

        /// <summary>
        /// Creates a YearlySchedule with the specified DaysOfMonth, Months, StartDate and EndDate and the default DailyFrequency (once at 00:00:00).
        /// </summary>
        /// <param name="daysOfMonth">Days of month event occurs at.</param>
        /// <param name="months">Months a event occurs at.</param>
        /// <param name="startDate">Date to start performing of a job.</param>
        /// <param name="endDate">Date to end performing of a event.</param>
        public YearlySchedule(List<DayOfMonth> daysOfMonth, List<MonthsEnum> months, DateTime startDate, DateTime endDate)
            : this(daysOfMonth, months, new DailyFrequency(TimeSpan.Zero), startDate, endDate)
        {}

       /// <summary>
        /// Gets or sets the days of month.
        /// </summary>
        public List<DayOfMonth> DaysOfMonth
        {
            get { return m_daysOfMonth; }
            set { m_daysOfMonth = value; }
        }

        /// <summary>
        /// Gets the months.
        /// </summary>
        public List<MonthsEnum> Months
        {
            get { return m_months; }
            set { m_months = value; }
        }

        /// <summary>
		/// Returns the closest appoint time.
		/// </summary>
		/// <param name="now">The current date and time.</param>
		public override DateTime NextAppointTime(DateTime now)
        {
            DateTime appointTime = DateTime.MaxValue;
            // An empty DaysOfMonth means no run at all. Months must have at least one entry,
            // because Months[0] is read below.
            if (now > EndDate || DaysOfMonth.Count < 1)
            {
                return appointTime;
            }

            if (StartDate > now)
            {
                // Before StartDate, the search starts from StartDate instead of now.
                now = StartDate;
            }
            TimeSpan dailyTime = DailyFrequency.StartTime;
            int requiredDayNumer = DaysOfMonth[0].NumberOfDay;
            MonthsEnum month = Months[0];
            int year = now.Year;
            bool nextYear = false;
            // In KindOfDay mode only the first DaysOfMonth entry is used.
            if (DaysOfMonth[0].DayMode == DayModeEnum.KindOfDay)
            {
                int appointDayOfMonth = MonthlySchedule.GetAppointDayOfMonth(DaysOfMonth[0], now.Month, year);
                if (appointDayOfMonth < now.Day)
                {
                    nextYear = true;
                }
                else if (appointDayOfMonth == now.Day)
                {
                    TimeSpan intervalToday = DailyFrequency.NextAppointTime(now.TimeOfDay);
                    if (intervalToday != TimeSpan.MaxValue)
                    {
                        dailyTime = intervalToday;
                    }
                    else
                    {
                        nextYear = true;
                    }
                }

            }
            else
            {
                nextYear = true;
                // Entries are read in list order, and the first day still reachable this month
                // wins, so the list is expected to be in ascending order.
                foreach (DayOfMonth dayOfMonth in DaysOfMonth)
                {
                    if (dayOfMonth.NumberOfDay == now.Day)
                    {
                        TimeSpan intervalToday = DailyFrequency.NextAppointTime(now.TimeOfDay);
                        if (intervalToday != TimeSpan.MaxValue)
                        {
                            requiredDayNumer = dayOfMonth.NumberOfDay;
                            dailyTime = intervalToday;
                            nextYear = false;
                            break;
                        }
                    }
                    if (dayOfMonth.NumberOfDay > now.Day)
                    {
                        requiredDayNumer = dayOfMonth.NumberOfDay;
                        nextYear = false;
                        break;
                    }
                }
            }

            bool needNextMonth = true;
            int j = 0;
            for (; j < Months.Count; j++)
            {
                // This looks for the first listed month that is still usable, meaning the current
                // month only when today's day remains. The Months list is also read in order and
                // is expected to be ascending.
                if ((now.Month == (int)Months[j] && !nextYear) || now.Month < (int)Months[j])
                {
                    month = Months[j];
                    needNextMonth = false;
                    break;
                }
            }
            if (needNextMonth)
            {
                // No usable month is left this year, so the search wraps to the first listed month
                // of the next year.
                j = 0;
                year++;
            }
            if (needNextMonth || (int)month != now.Month)
            {
                // The day and time found above hold for the current month only; a later month
                // starts again from the first listed day at the daily start time.
                requiredDayNumer = DaysOfMonth[0].NumberOfDay;
                dailyTime = DailyFrequency.StartTime;
            }
            if (DaysOfMonth[0].DayMode == DayModeEnum.KindOfDay)
            {
                // Recomputed for the chosen month and year, because weekday-based days differ from
                // month to month.
                requiredDayNumer = MonthlySchedule.GetAppointDayOfMonth(DaysOfMonth[0], (int)month, year);
            }
            else
            {
                for (int i = 0; i < Months.Count; i++)
                {
                    int numberIndex = (j + i) % Months.Count;
                    // Skips any month too short for the day number, such as 31 in April, and moves
                    // to the next year after passing the last listed month.
                    if (DateTime.DaysInMonth(year, (int)Months[numberIndex]) >= requiredDayNumer)
                    {
                        month = Months[numberIndex];
                        break;
                    }
                    else
                    {
                        requiredDayNumer = DaysOfMonth[0].NumberOfDay;
                        if (numberIndex + 1 == Months.Count)
                        {
                            year++;
                        }
                    }
                }
                if (DateTime.DaysInMonth(year, (int)month) < requiredDayNumer)
                {
                    // No listed month is long enough for the day number.
                    return appointTime;
                }
            }
            appointTime = new DateTime(year, (int)month, requiredDayNumer).Add(dailyTime);
            if (appointTime <= EndDate)
            {
                return appointTime;
            }
            return DateTime.MaxValue;// точка не соответсвует расписанию
		}
    }
}
