namespace Allabex.WorkScheduler
{
    /// <summary>
    /// Предоставляет механизм и свойство расписания для бизнес-объекта.
    /// </summary>
    public interface IScheduled
    {
        /// <summary>
        /// Текущее расписание бизнес-объекта. 
        /// </summary>
        Schedule Schedule { get; set; }
    }
}
