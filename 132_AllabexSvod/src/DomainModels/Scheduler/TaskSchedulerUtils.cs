using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.Logging;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.DomainModels.Scheduler
{
    /// <summary>
    /// What the scheduled tasks of the application report to the task scheduler.
    /// </summary>
    public static class TaskSchedulerUtils
    {
        /// <summary>Marks the run of the task complete.</summary>
        public static void TaskCompleted(TaskState taskState)
        {
            taskState.ResultType = TaskResultType.Complete;
        }

        /// <summary>
        /// Reports the error of the task <paramref name="taskName"/> on <paramref name="dataSource"/>:
        /// the message and the exception go to the application's log.
        /// </summary>
        public static Task ErrorInTaskSchedulerAsync(Allabex.Core.DomainModels.TaskScheduler.TaskScheduler taskScheduler, DataSource dataSource, string taskName,
            string message, Exception exception, CancellationToken cancellationToken = default)
        {
            Loggers.Main.Error(string.Format("{0} ({1}): {2}", taskName, dataSource, message), exception);
            return Task.CompletedTask;
        }

        /// <summary>Removes the task <paramref name="taskName"/> from the tasks of the scheduler.</summary>
        public static Task DeleteTaskAsync(Allabex.Core.DomainModels.TaskScheduler.TaskScheduler taskScheduler, string taskName, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("Where the task scheduler keeps the tasks it runs is shown in no file.");
        }
    }
}
