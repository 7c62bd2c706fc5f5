using Allabex.Core.Configuration;

namespace Allabex.Revizor.Misc
{
    /// <summary>
    /// The platform settings of the audit application ("SystemSettings"), with its own settings.
    /// </summary>
    public class RevizorConfigSection : PlatformConfigSection
    {
        /// <summary>
        /// The common, list and update data of the sessions are kept in the NoSQL cache (with
        /// SessionStorage "nosql"), not in the memory of the host.
        /// </summary>
        public bool UseNoSqlDataCache { get; set; }
    }
}
