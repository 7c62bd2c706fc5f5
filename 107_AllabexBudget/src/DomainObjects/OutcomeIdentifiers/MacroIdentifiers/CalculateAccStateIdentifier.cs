using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// Calculation of the state of budget accounts for a period: the accounts of a budget (all budgets
    /// when none is given) from BeginDate (DateTime.MinValue: from the first posting) to EndDate
    /// (DateTime.MinValue: to the last posting).
    /// </summary>
    [Serializable]
    public class CalculateAccStateIdentifier : IOutcomeIdentifier
    {
        public int? BudgetLink { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
