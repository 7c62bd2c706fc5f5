using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Settings of a server job: the connection to its data base and the command it runs.
    /// </summary>
    /// <remarks>
    /// Written here rather than in Allabex.Core: it is the data-source settings of the task
    /// scheduler service (Allabex.TaskSchedulerService.Common), which builds on Allabex.Core.
    /// </remarks>
    [Serializable]
    public class ServerJobSettings : DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
        /// <summary>The command (text) the job runs.</summary>
        public string Command { get; set; }
    }
}
