using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// A change of the revenue accounts of the budget fund managers (RBS) in a correspondence
    /// selection: the account is put into the selection or taken out of it.
    /// </summary>
    [Serializable]
    public class RBSaccountIdentifier : IOutcomeIdentifier
    {
        public int Num { get; set; }

        public string Account { get; set; }

        public bool Checked { get; set; }
    }
}
