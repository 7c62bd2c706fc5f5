namespace Allabex.Core.DomainControllers.Tasks.TaskSchedulerModels
{
    /// <summary>
    /// The keeping of the tasks the user scheduled (<see cref="Allabex.Core.Tasks.TaskSchedulerUserTasks"/>) between the runs of the application.
    /// </summary>
    public static class TaskSchedulerModel
    {
        /// <summary>Writes the user's scheduled tasks to the file they are kept in.</summary>
        public static void SaveTaskSchedulerToXml()
        {
            throw new System.NotSupportedException("Where and in which form the tasks the user scheduled are kept between the runs of the application is shown in no part.");
        }
    }
}
