using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Preparing the database for a new financial year: the current year, the new one follows it.
    /// </summary>
    [Serializable]
    public class NewFinancialYearIdentifier : IOutcomeIdentifier
    {
        public int Year { get; set; }
    }
}
