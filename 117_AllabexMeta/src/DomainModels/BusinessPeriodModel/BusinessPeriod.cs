using System;

namespace Allabex.Meta.DomainModels.BusinessPeriodModel
{
    /// <summary>
    /// The working business period of the client session.
    /// </summary>
    public static class BusinessPeriod
    {
        private static DateTime? currentDate;

        /// <summary>
        /// The current date of the business period; today while none has been set.
        /// </summary>
        public static DateTime CurrentDate
        {
            get { return currentDate ?? DateTime.Today; }
            set { currentDate = value; }
        }
    }
}
