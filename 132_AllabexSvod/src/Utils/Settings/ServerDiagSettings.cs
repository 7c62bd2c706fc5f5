using Allabex.Core.Tasks;

namespace Allabex.Svod.Utils.Settings
{
    /// <summary>
    /// Settings of the server diagnostics job (it has none of its own to give).
    /// </summary>
    [Serializable]
    public class ServerDiagSettings : Allabex.TaskSchedulerService.Common.Tasks.DataSourceTaskSettings, ICustomTaskSettings
    {
    }
}
