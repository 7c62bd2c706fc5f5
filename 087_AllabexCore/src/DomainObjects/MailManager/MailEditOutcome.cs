using System;
using Allabex.MailService.Common;

namespace Allabex.Core.DomainObjects.MailManager
{
    /// <summary>
    /// One mail message with its addressees, files, related documents and signature.
    /// </summary>
    [Serializable]
    public class MailEditOutcome
    {
        /// <summary>
        /// The message; null when there is none with the id.
        /// </summary>
        public MailData Message { get; set; }
    }
}
