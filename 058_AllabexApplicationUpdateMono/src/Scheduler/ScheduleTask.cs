using System;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// A task of a schedule that is due every day at <see cref="Time"/>.
    /// </summary>
    [Serializable]
    public class ScheduleTask : ICloneable
    {
        [field: NonSerialized]
        public event EventHandler<ScheduleTaskExecuteEventArgs> Execute;

        public ScheduleTask()
            : this(DefaultTime.TimeOfDay)
        {
        }

        public ScheduleTask(TimeSpan time)
        {
            Time = time;
        }

        /// <summary>
        /// The default time of a task: noon today.
        /// </summary>
        public static DateTime DefaultTime
        {
            get { return DateTime.Today.AddHours(12); }
        }

        /// <summary>
        /// The time of day the task is due at.
        /// </summary>
        public TimeSpan Time { get; set; }

        /// <summary>
        /// The first moment after <paramref name="after"/> the task is due.
        /// </summary>
        public virtual DateTime GetNextTime(DateTime after)
        {
            DateTime next = after.Date + Time;
            return next > after ? next : next.AddDays(1);
        }

        /// <summary>
        /// Raises <see cref="Execute"/>.
        /// </summary>
        public void OnExecute(DateTime time)
        {
            EventHandler<ScheduleTaskExecuteEventArgs> handler = Execute;
            if (handler != null)
                handler(this, new ScheduleTaskExecuteEventArgs(time));
        }

        public virtual object Clone()
        {
            var clone = (ScheduleTask)MemberwiseClone();
            clone.Execute = null;
            return clone;
        }
    }
}
