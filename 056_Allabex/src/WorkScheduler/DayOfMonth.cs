using System;
using Allabex.WorkScheduler.Enums;

namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Day of month.
    /// </summary>
    [Serializable]
    public class DayOfMonth
    {
        /// <summary>
        /// Which of the fields below is meaningful depends on m_dayMode: NumberOfDay uses
        /// m_numberOfDay, KindOfDay uses m_dayOrder and m_dayKind.
        /// </summary>
        private DayModeEnum m_dayMode;
        private int m_numberOfDay;
        private DayOrderEnum m_dayOrder;
        private DayKindEnum m_dayKind;

        /// <summary>
        /// Gets or sets the day mode.
        /// </summary>
        public DayModeEnum DayMode
        {
            get { return m_dayMode; }
            set { m_dayMode = value; }
        }

        /// <summary>
        /// Gets or sets the day number.
        /// </summary> 
        public int NumberOfDay
        {
            get { return m_numberOfDay; }
            set { m_numberOfDay = value; }
        }

        /// <summary>
        /// Gets or sets the day order.
        /// </summary>
        public DayOrderEnum DayOrder
        {
            get { return m_dayOrder; }
            set { m_dayOrder = value; }
        }

        /// <summary>
        /// Gets or sets the day kind.
        /// </summary>
        public DayKindEnum DayKind
        {
            get { return m_dayKind; }
            set { m_dayKind = value; }
        }

        /// <summary>
        /// Creates an uninitialized instance for serialization/deserialization purposes.
        /// </summary>
        protected DayOfMonth()
        {
        }

        /// <summary>
        /// Creates a DayOfMonth with the specified day number.
        /// </summary>
        /// <param name="day">The day number.</param>
        public DayOfMonth(int day)
        {
            // Only the day number is set; order and kind keep their default values and are ignored
            // in this mode.
            m_dayMode = DayModeEnum.NumberOfDay;
            m_numberOfDay = day;
        }

        /// <summary>
        /// Creates a DayOfMonth with the day order and kind specified.
        /// </summary>
        /// <param name="dayOrder">The day order.</param>
        /// <param name="dayKind">The day kind.</param>
        public DayOfMonth(DayOrderEnum dayOrder, DayKindEnum dayKind)
        {
            // The day number stays 0 in this mode, so code reading NumberOfDay must check DayMode
            // first.
            m_dayMode = DayModeEnum.KindOfDay;
            m_dayKind = dayKind;
            m_dayOrder = dayOrder;
        }

    }
}
