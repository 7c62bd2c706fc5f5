using System.Collections.Generic;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// Settings of a task of the scheduler, of the class its task names.
    /// </summary>
    public interface ICustomTaskSettings
    {
        /// <summary>The settings by name, as the web client edits them.</summary>
        Dictionary<string, object> GetSettings();
    }
}
