using System.Collections.Generic;
using Allabex.DbClient;
using Newtonsoft.Json.Linq;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// Settings of a task that works on a database.
    /// </summary>
    public class DataSourceTaskSettings : ICustomTaskSettings, IDataSourceTaskSettings
    {
        public ConnectionSettings ConnectionSettings { get; set; }

        public string DecryptedPassword { get; set; }

        /// <summary>
        /// The public properties of the settings by name.
        /// </summary>
        public virtual Dictionary<string, object> GetSettings()
        {
            return JObject.FromObject(this).ToObject<Dictionary<string, object>>();
        }
    }
}
