/*
 * Declares a delay computed from daily hour-and-minute strings and an interval.
 */
using System.Collections.Generic;

namespace Allabex.Core.Scheduling
{
    public interface ISchedulerService
    {
        System.TimeSpan GetDelay(List<string> dailyAtHourAndMinute, int interval);
    }
}
