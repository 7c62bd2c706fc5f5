using System;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The budget classification codes to choose from in a document: those of a budget (all budgets
    /// when none is given) whose parts match the given codes.
    /// </summary>
    [Serializable]
    public class DictionaryKBKIdentifier : DictionaryIdentifier
    {
        /// <summary>
        /// Link of the budget; null for every budget.
        /// </summary>
        public int? BudgetLink { get; set; }

        /// <summary>
        /// Codes of the classification parts to match, by part column (kvsr, kfsr, kcsr, kvr, kosgu);
        /// parts left out match any code.
        /// </summary>
        public SerializableStringDictionary Kbk { get; set; }
    }
}
