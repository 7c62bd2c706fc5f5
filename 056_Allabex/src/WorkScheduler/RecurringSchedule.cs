using System;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Schedule for a job starting in some date and occuring periodically in some intervals (once at a day, ect).
    /// </summary>
    [Serializable]
    public abstract class RecurringSchedule : Schedule
    {
        /// <summary>
        /// Subclasses read these in NextAppointTime. Period is divided by there, so a zero Period
        /// can only work where a subclass ignores it.
        /// </summary>
        private FrequencyUnit m_occurs;
        private DateTime m_startDate;
        private DateTime m_endDate;
        private DailyFrequency m_dailyFrequency;
        private int m_period;

        /// <summary>
        /// Gets or sets the period.
        /// </summary>
        public int Period
        {
            get { return m_period; }
            set { m_period = value; }
        }

        /// <summary>
        /// Gets or sets the frequency unit.
        /// </summary>
        public FrequencyUnit Occurs
        {
            get { return m_occurs; }
            set { m_occurs = value; }
        }

        /// <summary>
        /// Gets or sets the daily frequency.
        /// </summary>
        public DailyFrequency DailyFrequency
        {
            get { return m_dailyFrequency; }
            set { m_dailyFrequency = value; }
        }

        /// <summary>
        /// Gets or sets the date the schedule is effective.
        /// </summary>
        public DateTime StartDate
        {
            // Compared with its full time of day in some places and by date only in others.
            get { return m_startDate; }
            set { m_startDate = value; }
        }

        /// <summary>
        /// Gets or sets the date the schedule is not effective.
        /// </summary>
        public DateTime EndDate
        {
            get { return m_endDate; }
            set { m_endDate = value; }
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected RecurringSchedule() : base()
        {
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        /// <param name="scheduleType">The schedule type.</param>
        protected RecurringSchedule(ScheduleType scheduleType) : base(scheduleType)
        {
        }

        /// <summary>
        /// Creates a RecurringSchedule with the specified Period, FrequencyUnit and StartDate.
        /// </summary>
        /// <param name="period">Period between the two recurring events.</param>
        /// <param name="occurs">The frequency unit.</param>
        protected RecurringSchedule(int period, FrequencyUnit occurs): this(period, occurs, DateTime.Now)
        {}
        
        /// <summary>
        /// Creates a RecurringSchedule with the specified Period, FrequencyUnit and StartDate and the default DailyFrequency (once at 00:00:00) and MaxValue for EndDate.
        /// </summary>
        /// <param name="period">Period between the two recurring events.</param>
        /// <param name="occurs">The frequency unit.</param>
        /// <param name="startDate">The start date.</param>
        protected RecurringSchedule(int period, FrequencyUnit occurs, DateTime startDate): this(period, occurs, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
        {}
        
        /// <summary>
        /// Creates a RecurringSchedule with the specified  Period = 0, FrequencyUnit, DailyFrequency, StartDate and EndDate.
        /// </summary>
        /// <param name="occurs">The frequency unit.</param>
        /// <param name="dailyFrequency">The daily frequency.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        protected RecurringSchedule(FrequencyUnit occurs, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate): 
            this(0, occurs, dailyFrequency, startDate, endDate)
        {
        }

        /// <summary>
        /// Creates a RecurringSchedule with the specified Period, FrequencyUnit, DailyFrequency, StartDate and EndDate.
        /// </summary>
        /// <param name="period">Period between the two recurring events.</param>
        /// <param name="occurs">The frequency unit.</param>
        /// <param name="dailyFrequency">The daily frequency.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        protected RecurringSchedule(int period, FrequencyUnit occurs, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
            : this(ScheduleType.Recurring)
        {
            // ScheduleType is always Recurring for these constructors; Occurs is what separates
            // daily, weekly, monthly and yearly.
            m_occurs = occurs;
            m_period = period;
            m_dailyFrequency = dailyFrequency;
            m_startDate = startDate;
            m_endDate = endDate;
        }

        /// <summary>
        /// Returns the number for the day of week.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns>The number of day of week.</returns>
        protected static int GetNumberOfDayOfWeek(DayOfWeek dayOfWeek)
        {
            // Monday-based numbering (0 to 6), unlike DayOfWeek, where Sunday is 0. The day
            // calculations and the DaysOfWeekEnum bit positions rely on this order.
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 0;
                case DayOfWeek.Tuesday:
                    return 1;
                case DayOfWeek.Wednesday:
                    return 2;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 4;
                case DayOfWeek.Saturday:
                    return 5;
                default:
                    return 6;
            }
        }
    }
}
