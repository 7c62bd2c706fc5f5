using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// A change of the synthetic accounts of a correspondence selection: the account of the debit
    /// ("D") or credit ("C") side is put into the selection or taken out of it.
    /// </summary>
    [Serializable]
    public class BaccountIdentifier : IOutcomeIdentifier
    {
        /// <summary>
        /// Number of the selection.
        /// </summary>
        public int Num { get; set; }

        public string Side { get; set; }

        public string Baccount { get; set; }

        /// <summary>
        /// Put into the selection (true) or take out of it (false).
        /// </summary>
        public bool Checked { get; set; }
    }
}
