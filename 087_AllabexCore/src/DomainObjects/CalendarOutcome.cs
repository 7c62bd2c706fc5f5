using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The holiday calendar: its years by number.
    /// </summary>
    [Serializable]
    public class CalendarOutcome
    {
        private readonly Dictionary<int, Year> m_years = new Dictionary<int, Year>();

        /// <summary>
        /// The year of the number; a year the calendar does not hold yet is added with its default
        /// days (weekends off).
        /// </summary>
        public Year GetYear(int number)
        {
            Year year;
            if (!m_years.TryGetValue(number, out year))
            {
                year = new Year(number);
                m_years.Add(number, year);
            }
            return year;
        }
    }
}
