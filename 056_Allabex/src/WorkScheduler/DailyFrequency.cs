using System;
using System.Xml.Serialization;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Frequency for daily recurring event.
    /// </summary>
    [Serializable]
    public class DailyFrequency
    {
        /// <summary>
        /// Frequency time kinds.
        /// </summary>
        public enum TimeUnit
        {
            Second,
            Minute,
            Hour
        }

        /// <summary>
        /// Frequency kinds.
        /// </summary>
        public enum Occurs
        {
            OnceAt,
            Every
        }

        /// <summary>
        /// OnceAt uses only m_startTime. Every also uses the quantity, unit and end time.
        /// </summary>
        private Occurs m_occursType;
        private int m_quantity;
        private TimeUnit m_unit;
        private TimeSpan m_startTime;
        private TimeSpan m_endTime;
        /// <summary>
        /// This is the anchor for the Every grid. NextAppointTime changes it on every call, so the
        /// object holds state and is not read-only.
        /// </summary>
        private TimeSpan m_lastTime;

        /// <summary>
        /// Gets or sets the quantity of time units.
        /// </summary>
        public int Quantity
        {
            get { return m_quantity; }
            set { m_quantity = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="TimeUnit"/>.
        /// </summary>
        public TimeUnit Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        /// <summary>
        /// Gets or sets the time of day the schedule is effective.
        /// </summary>
        [XmlIgnore]
        public TimeSpan StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        /// <summary>
        /// Gets or sets the time of the day the schedule is effective for the XmlSerializer.
        /// </summary>
        [XmlElement("StartTime", DataType = "duration")]
        public string XmlStartTime
        {
            get { return m_startTime.ToString(); }
            set { m_startTime = TimeSpan.Parse(value); }
        }

        /// <summary>
        /// Gets or sets the time of day the schedule is not effective.
        /// </summary>
        [XmlIgnore]
        public TimeSpan EndTime
        {
            get { return m_endTime; }
            set { m_endTime = value; }
        }

        /// <summary>
        /// Gets or sets the time of day the schedule is not effective for the XmlSerializer.
        /// </summary>
        [XmlElement("EndTime", DataType = "duration")]
        public string XmlEndTime
        {
            get { return m_endTime.ToString(); }
            set { m_endTime = TimeSpan.Parse(value); }
        }

        /// <summary>
        /// Gets or sets the time of day the schedule was last effective.
        /// </summary>
        [XmlIgnore]
        public TimeSpan LastTime
        {
            get { return m_lastTime; }
            set { m_lastTime = value; }
        }

        /// <summary>
        /// Gets or sets the time of day the schedule was last effective for the XmlSerializer.
        /// </summary>
        [XmlElement("LastTime", DataType = "duration")]
        public string XmlLastTime
        {
            get { return m_lastTime.ToString(); }
            set { m_lastTime = TimeSpan.Parse(value); }
        }

        /// <summary>
        /// Gets the frequency type.
        /// </summary>
        public Occurs OccursType
        {
            get { return m_occursType; }
            set { m_occursType = value; }
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected DailyFrequency()
        {
        }

        /// <summary>
        /// Creates a DailyFrequency with the startTime specified.
        /// </summary>
        /// <param name="startTime">The time of day the schedule is effective.</param>
        public DailyFrequency(TimeSpan startTime)
        {
            m_occursType = Occurs.OnceAt;
            m_startTime = startTime;
            // LastTime starts at StartTime, so an Every grid built later begins aligned to the
            // start.
            m_lastTime = startTime;
        }

        /// <summary>
        /// Creates a DailyFrequency with the specified quantity, unit, start time and end time.
        /// </summary>
        /// <param name="quantity">Quantity of time units.</param>
        /// <param name="unit">The time unit.</param>
        /// <param name="startTime">The time of day the schedule is effective.</param>
        /// <param name="endTime">The time of day the schedule is not effective.</param>
        public DailyFrequency(int quantity, TimeUnit unit, TimeSpan startTime, TimeSpan endTime)
        {
            m_occursType = Occurs.Every;
            m_quantity = quantity;
            m_unit = unit;
            m_startTime = startTime;
            m_endTime = endTime;
            m_lastTime = startTime;
        }

        /// <summary>
        /// Returns the time for a closest appoint.
        /// </summary>
        /// <param name="nowTime">The current time.</param>
        /// <returns>The time for a closest appoint same as <paramref name="nowTime"/> or after it. 
        /// Returns <c>TimeSpan.MaxValue</c> if one now appoint is possible.</returns> 
        public TimeSpan NextAppointTime(TimeSpan nowTime)
        {
            TimeSpan result;
            // The 3-second allowance lets a call made just before a run time still land on that
            // run rather than skipping it.
            if (OccursType != Occurs.OnceAt && nowTime + TimeSpan.FromSeconds(3) >= StartTime && nowTime <= EndTime)
            {
                TimeSpan period = Unit == TimeUnit.Hour ? TimeSpan.FromHours(Quantity) : Unit == TimeUnit.Minute ? TimeSpan.FromMinutes(Quantity) : TimeSpan.FromSeconds(Quantity);
                // Rounds up to the next step of the grid anchored at LastTime. Example: period 15
                // min, LastTime 09:00, now 09:07 gives 09:07 + 15 - 7 = 09:15. Exactly on the
                // grid, the result is a full period later. A Quantity of zero throws
                // DivideByZeroException.
                result = nowTime + period - TimeSpan.FromTicks(((nowTime - LastTime).Ticks % period.Ticks));                
                if (result > EndTime)
                    result = TimeSpan.MaxValue;
            }
            else
            {
                // Before the window, the result is StartTime; within 3 seconds of it or past it,
                // no time is left today (MaxValue). OnceAt always takes this branch.
                result = StartTime - nowTime < TimeSpan.FromSeconds(3) ? TimeSpan.MaxValue : StartTime;
            }
            // Removing whole days keeps LastTime a time of day, even when the result runs past
            // midnight.
            LastTime = result.Subtract(new TimeSpan(result.Days, 0, 0, 0));
            return result;
        }
    }
}
