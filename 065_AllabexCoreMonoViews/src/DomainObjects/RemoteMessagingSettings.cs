using System;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Settings of a job that exchanges messages with a remote system: the connection to the data
    /// base and the application server it works through.
    /// </summary>
    /// <remarks>
    /// The net48 form of the scheduler's settings (132 holds them for net10.0 only) for the
    /// desktop settings page.
    /// </remarks>
    [Serializable]
    public class RemoteMessagingSettings
    {
        public ConnectionSettings ConnectionSettings { get; set; }

        public string DecryptedPassword { get; set; }
    }
}
