using Allabex.DbClient;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.TaskSchedulerService.Common
{
    /// <summary>
    /// Settings a task gets when it brings none of its own: it runs on the scheduler service's own
    /// connection, made by the service.
    /// </summary>
    public class TaskSchedulerServiceSettings : DataSourceTaskSettings
    {
        public TaskSchedulerServiceSettings()
        {
            ConnectionSettings = new ConnectionSettings();
        }
    }
}
