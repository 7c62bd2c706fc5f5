using System.Data;
using Allabex.Core.Tasks;

namespace Allabex.Svod.Utils.Settings.EOD
{
    /// <summary>
    /// Settings of a server job that carry the periods it works on.
    /// </summary>
    [Serializable]
    public class ExtendedServerJobSettings : Allabex.TaskSchedulerService.Common.Tasks.DataSourceTaskSettings, ICustomTaskSettings
    {
        /// <summary>
        /// The periods: rows of PERIOD_TYPE, PERIOD_NUMBER and YEAR (null: none chosen).
        /// </summary>
        public DataTable Periods { get; set; }
    }
}
