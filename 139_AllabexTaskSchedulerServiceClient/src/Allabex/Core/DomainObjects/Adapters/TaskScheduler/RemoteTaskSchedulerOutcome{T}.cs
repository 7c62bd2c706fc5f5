namespace Allabex.Core.DomainObjects.Adapters.TaskScheduler
{
    /// <summary>
    /// Answer of the task scheduler service of a known kind.
    /// </summary>
    public class RemoteTaskSchedulerOutcome<T> : RemoteTaskSchedulerOutcome
    {
        public new T Result
        {
            get => (T)base.Result;
            set => base.Result = value;
        }
    }
}
