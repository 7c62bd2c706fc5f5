using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The business period a user works in: from its begin date to its end date, with the current
    /// (working) date inside it.
    /// </summary>
    [Serializable]
    public class BusinessPeriodOutcome
    {
        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime CurrentDate { get; set; }

        /// <summary>
        /// The periods to choose from by their keys (<see cref="SelectListPeriod"/>). No part shows
        /// their entries, so the list is empty.
        /// </summary>
        public Dictionary<int, string> SelectList { get; set; } = new Dictionary<int, string>();

        public SelectListPeriod SelectedPeriod { get; set; }

        /// <summary>
        /// The begin and end of <paramref name="period"/> at <paramref name="currentDate"/>. Only key 4
        /// (the range given by its begin and end dates) is shown anywhere: the dates stay as they are.
        /// </summary>
        public void UpdateDates(SelectListPeriod period, DateTime currentDate, ref DateTime beginDate, ref DateTime endDate)
        {
        }
    }
}
