namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// Типы расписаний задач
    /// </summary>
    public enum ScheduleType
    {
        /// <summary>
        /// По таймеру (каждые n секунд)
        /// </summary>
        Interval,
        /// <summary>
        /// Ежедневно в определенное время
        /// </summary>
        Daily,
        /// <summary>
        /// В заданную дату и время
        /// </summary>
        ByDateTime
    }

    /// <summary>
    /// Дни исполнения задачи обновления
    /// </summary>
    [System.Flags]
    public enum UpdateScheduleDays : int
    {  
        /// <summary>
        /// Отключено
        /// </summary>
        None = 0,

        /// <summary>
        /// Воскресенье
        /// </summary>
        Sun = 1,

        /// <summary>
        /// Понедельник
        /// </summary>
        Mon = 2,

        /// <summary>
        /// Вторник
        /// </summary>
        Tue = 4,

        /// <summary>
        /// Среда
        /// </summary>
        Wed = 8,

        /// <summary>
        /// Четверг
        /// </summary>
        Thu = 16,

        /// <summary>
        /// Пятница
        /// </summary>
        Fri = 32,

        /// <summary>
        /// Суббота
        /// </summary>
        Sat = 64,

        /// <summary>
        /// Все дни недели
        /// </summary>
        All = 127
    }
}
