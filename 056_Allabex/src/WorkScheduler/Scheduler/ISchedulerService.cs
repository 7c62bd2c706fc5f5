using System;

namespace Allabex.WorkScheduler.Scheduler
{
    /// <summary>
    /// Gives the wait between runs of a job after setup from ScheduleSettings.
    /// </summary>
    public interface ISchedulerService
    {
        /// <summary>
        /// Инициализация задания.
        /// </summary>
        /// <param name="settings">Параметры расписания.</param>
        bool Initialize(ScheduleSettings settings);

        /// <summary>
        /// Получить задержку до следующей итерации.
        /// </summary>
        TimeSpan GetDelay();
    }
}
