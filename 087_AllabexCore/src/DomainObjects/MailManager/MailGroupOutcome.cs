using System;
using System.Collections.Generic;
using Allabex.MailService.Common;

namespace Allabex.Core.DomainObjects.MailManager
{
    /// <summary>
    /// The user's mailbox: the messages the user received (not deleted) or sent.
    /// </summary>
    [Serializable]
    public class MailGroupOutcome
    {
        public List<MailData> Messages { get; set; } = new List<MailData>();

        /// <summary>
        /// Time of this load (ticks); the next load with it gives only the messages newer than it.
        /// </summary>
        public long Stamp { get; set; }
    }
}
