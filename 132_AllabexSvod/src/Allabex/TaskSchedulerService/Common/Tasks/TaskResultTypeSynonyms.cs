namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// The other names the scheduled jobs give their results (each the same result as the member it returns).
    /// </summary>
    public static class TaskResultTypeSynonyms
    {
        extension(TaskResultType)
        {
            public static TaskResultType Done => TaskResultType.Success;
        }
    }
}
