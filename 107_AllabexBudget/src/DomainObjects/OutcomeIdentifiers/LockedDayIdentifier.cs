using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The locked days of a document (object code) as of a date.
    /// </summary>
    [Serializable]
    public class LockedDayIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public DateTime Date { get; set; }
    }
}
