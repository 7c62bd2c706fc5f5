using System.Collections.Generic;

namespace Allabex.WorkScheduler.Scheduler
{
    /// <summary>
    /// Source settings for DailySchedulerService. Interval is in seconds, and Cron accepts the
    /// five- or six-field format.
    /// </summary>
    public class ScheduleSettings
    {
        /// <summary>
        /// Имеет ли смысл работать, только для 1С.
        /// Параметр для создания сервиса.
        /// </summary>
        public bool UseDailyScheduler { get; set; }

        public int Interval { get; set; }

        public List<string> DailyAtHourAndMinute { get; set; } = new List<string>();

        public string Cron { get; set; } = string.Empty;
    }
}
