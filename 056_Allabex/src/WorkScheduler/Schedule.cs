using System;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;


namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Schedule of an event.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(OneTimeSchedule))]
    [XmlInclude(typeof(RecurringSchedule))]
    [XmlInclude(typeof(DailySchedule))]
    [XmlInclude(typeof(WeeklySchedule))]
    [XmlInclude(typeof(MonthlySchedule))]
    [XmlInclude(typeof(YearlySchedule))]
    [XmlInclude(typeof(OutdatedSchedule))]
    public class Schedule
	{
        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected Schedule()
        {
        }

        /// <summary>
        /// Creates an uninitialized instance and sets the specified ScheduleType.
        /// </summary>
        /// <param name="scheduleType">Schedule type.</param>
        public Schedule(ScheduleType scheduleType)
        {
            ScheduleType = scheduleType;
        }

        /// <summary>
        /// Gets the schedule type.
        /// </summary>
        public ScheduleType ScheduleType { get; set; }

        /// <summary>
        /// Returns the closest appoint time.
        /// </summary>
        /// <param name="now">The current date and time.</param>
        public virtual DateTime NextAppointTime(DateTime now)
        {
            // The base type never schedules a run.
            return DateTime.MaxValue;
        }
    }
}
