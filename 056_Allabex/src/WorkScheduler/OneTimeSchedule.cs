using System;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Schedule for a one eventt.
    /// </summary>
    [Serializable]
    public class OneTimeSchedule : Schedule
    {
        /// <summary>
        /// A single run time: it applies while now is earlier than it, and never again after.
        /// </summary>
        private DateTime m_oneTime;

        /// <summary>
        /// Gets or sets the date and time.
        /// </summary>
        public DateTime OneTime
        {
            get { return m_oneTime; }
            set { m_oneTime = value; }
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected OneTimeSchedule() : base()
        {
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes, and sets the specified ScheduleType.
        /// </summary>
        protected OneTimeSchedule(ScheduleType scheduleType): base(scheduleType)
        {}
        
        /// <summary>
        /// Creates a OneTimeSchedule with the specified date and time.
        /// </summary>
        /// <param name="oneTime">The date and time, at wich job will be performed once.</param>
        public OneTimeSchedule(DateTime oneTime) : this(ScheduleType.OneTime)
        {
            m_oneTime = oneTime;
        }

        /// <summary>
		/// Returns the appoint DateTime.
		/// </summary>
		/// <param name="now">The current date and time.</param>
		public override DateTime NextAppointTime(DateTime now)
        {
            // A now equal to m_oneTime already counts as past, so the run is never returned at the
            // exact instant.
            return now < m_oneTime ? m_oneTime : DateTime.MaxValue;
        }
    }
}
