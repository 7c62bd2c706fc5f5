using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.Utils.Settings.BFT
{
    /// <summary>
    /// Settings of the jobs that import from the BFT service (its dictionaries, the budget
    /// registry): the connection to the data base, the address of the service, how often and how
    /// many times the readiness of a dictionary is checked, and the proxy server to reach it through.
    /// </summary>
    [Serializable]
    public class BFTDictImportSettings : DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
        public string ServiceUrl { get; set; }

        /// <summary>How many times the readiness of a dictionary is checked.</summary>
        public int DictCheckCount { get; set; }

        /// <summary>The interval between the checks, in seconds.</summary>
        public int DictCheckInterval { get; set; }

        public bool UseProxy { get; set; }

        public string ProxyServer { get; set; }

        public int ProxyServerPort { get; set; }

        /// <summary>The login on the proxy server, "domain\user" or "user"; empty: the account the scheduler runs under.</summary>
        public string ProxyLogin { get; set; }

        public string ProxyPassword { get; set; }
    }
}
