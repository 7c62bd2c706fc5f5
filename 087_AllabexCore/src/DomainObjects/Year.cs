using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A year of the holiday calendar: the type of each of its days (day [month, day]).
    /// </summary>
    [Serializable]
    public class Year
    {
        /// <summary>
        /// Type of a day: none (no such date), an ordinary working day, a working day moved onto a
        /// weekend, a day off.
        /// </summary>
        public enum DayType
        {
            None,
            Normal,
            Workday,
            Holiday
        }

        private readonly DayType[,] m_days = new DayType[12, 31];

        public Year(int number)
        {
            Number = number;
            SetDefaultDays();
        }

        public int Number { get; private set; }

        /// <summary>
        /// Type of the day <paramref name="day"/> of the month <paramref name="month"/> (both from 1).
        /// </summary>
        public DayType this[int month, int day]
        {
            get { return m_days[month - 1, day - 1]; }
            set { m_days[month - 1, day - 1] = value; }
        }

        /// <summary>
        /// Makes Saturdays and Sundays days off and the other days of the year working days.
        /// </summary>
        public void SetDefaultDays()
        {
            for (int month = 1; month <= 12; month++)
            {
                int daysInMonth = DateTime.DaysInMonth(Number, month);
                for (int day = 1; day <= 31; day++)
                {
                    if (day > daysInMonth)
                    {
                        this[month, day] = DayType.None;
                        continue;
                    }
                    var dayOfWeek = new DateTime(Number, month, day).DayOfWeek;
                    this[month, day] = dayOfWeek == DayOfWeek.Saturday || dayOfWeek == DayOfWeek.Sunday ? DayType.Holiday : DayType.Normal;
                }
            }
        }
    }
}
