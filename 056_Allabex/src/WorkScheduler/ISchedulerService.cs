/*
 * Contract: set up once with times and interval, then query delays.
 */
using System;
using System.Collections.Generic;

namespace Allabex.WorkScheduler
{
    public interface ISchedulerService
    {
        void Initialize(List<string> dailyAtHourAndMinute, int interval);
        TimeSpan GetDelay();
    }
}
