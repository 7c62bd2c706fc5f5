using System;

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
    }
}
