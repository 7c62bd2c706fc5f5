using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Settings of a job that exchanges messages with a remote system: the connection to the data
    /// base and the application server it works through.
    /// </summary>
    /// <remarks>
    /// Written here rather than in Allabex.Core: it is the data-source settings of the task
    /// scheduler service (Allabex.TaskSchedulerService.Common), which builds on Allabex.Core.
    /// </remarks>
    [Serializable]
    public class RemoteMessagingSettings : DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
    }
}
