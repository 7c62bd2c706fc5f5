namespace Allabex.WorkScheduler.Enums
{
    /// <summary>
    /// Overall state of a business object's schedule.
    /// </summary>
    public enum ScheduleType
    {
        /// <summary>
        /// Без расписания.
        /// </summary>
        None,
        /// <summary>
        /// Единовременное действие, имеет одно выполнение.
        /// </summary>
        OneTime,
        /// <summary>
        /// Действие с регулярным периодом выполнения, возможно с окончанием серии выполнений.
        /// </summary>
        Recurring,
        /// <summary>
        /// Расписание не актуально, имеет дату окончания раннее текущей.
        /// </summary>
        Outdated
    }
}
