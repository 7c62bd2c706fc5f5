using System;
using System.Xml.Serialization;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Schedule for checking a task.
    /// </summary>
    [Serializable]
    public class OutdatedSchedule : Schedule
    {
        /// <summary>
        /// Stored as a TimeSpan; XmlInterval carries it through XML.
        /// </summary>
        private TimeSpan m_interval;

        /// <summary>
        /// Gets the TimeSpan.
        /// </summary>
        [XmlIgnore]
        public TimeSpan Interval
        {
            get { return m_interval; }
        }

        /// <summary>
        /// Gets or sets the TimeSpan for the XmlSerializer.
        /// </summary>
        [XmlElement("Interval", DataType = "duration")]
        public string XmlInterval
        {
            // Written with TimeSpan.ToString and read back with TimeSpan.Parse, so the text is "c"
            // format (d.hh:mm:ss) rather than the xs:duration form the attribute names.
            get { return m_interval.ToString(); }
            set { m_interval = TimeSpan.Parse(value); }
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected OutdatedSchedule() : base()
        {
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes, and sets the specified ScheduleType.
        /// </summary>
        protected OutdatedSchedule(ScheduleType scheduleType): base(scheduleType)
        {}
        
        /// <summary>
        /// Creates a OutdatedSchedule with the specified time span.
        /// </summary>
        /// <param name="interval">The time span of the given event period.</param>
        public OutdatedSchedule(TimeSpan interval) : this(ScheduleType.Outdated)
        {
            m_interval = interval;
        }
        
        /// <summary>
		/// Returns the nearist appoint DateTime.
		/// </summary>
		/// <param name="now">The current date and time.</param>
		/// <param name="lastAppointTime">The date and time of a actual appoint.</param>
		public virtual DateTime NextAppointTime(DateTime now, DateTime lastAppointTime)
        {
            // An overdue check is due immediately when the last run plus the interval is at or
            // before now; otherwise it is due at that sum. Example: last run 10:00, interval 1h,
            // now 11:30 gives 11:30; now 10:20 gives 11:00.
            return lastAppointTime + m_interval <= now ? now : lastAppointTime + m_interval;
        }
    }
}
