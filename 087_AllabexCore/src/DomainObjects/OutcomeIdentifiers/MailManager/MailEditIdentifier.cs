using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.MailManager
{
    /// <summary>
    /// Identifier of the load of one mail message.
    /// </summary>
    [Serializable]
    public class MailEditIdentifier : IOutcomeIdentifier
    {
        public int ID { get; set; }

        /// <summary>
        /// The message is read by the system administrator in the general view, not as one of its
        /// addressees.
        /// </summary>
        public bool IsGeneralViewMode { get; set; }
    }
}
