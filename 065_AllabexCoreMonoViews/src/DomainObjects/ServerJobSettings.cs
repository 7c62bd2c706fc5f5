using System;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Settings of a server job: the connection to its data base and the command it runs.
    /// </summary>
    /// <remarks>
    /// The net48 form of the scheduler's settings (132 holds them for net10.0 only) for the
    /// desktop settings page.
    /// </remarks>
    [Serializable]
    public class ServerJobSettings
    {
        public ConnectionSettings ConnectionSettings { get; set; }

        public string DecryptedPassword { get; set; }

        /// <summary>The command (text) the job runs.</summary>
        public string Command { get; set; }
    }
}
