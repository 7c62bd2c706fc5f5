using System;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// The dates of a reporting period (<see cref="Period"/>).
    /// </summary>
    public static class PeriodDates
    {
        extension(Period period)
        {
            /// <summary>
            /// The first day of the period. Which kind of reporting period each period type number stands for (and so where
            /// a period begins) is shown in no part, so this refuses (as <c>DateUtils.GetPeriodEnd</c> does).
            /// </summary>
            public DateTime StartDate => throw new NotSupportedException("Which kind of reporting period each period type number stands for (and so where a period begins) is shown in no part.");
        }
    }
}
