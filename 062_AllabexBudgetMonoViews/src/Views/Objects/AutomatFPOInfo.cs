using System.Collections.Generic;
using Allabex.Budget.DomainObjects;
using Allabex.Core.Nodes;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.Views.Objects
{
    /// <summary>
    /// What the payer settings of an automat show: the automat's document (Outcome), the tree of its
    /// requisites (TreeOutcome), the menu of account state fields, and the choices of the INN and KPP lists
    /// (key: value stored, value: text shown).
    /// </summary>
    public class AutomatFPOInfo : DocumentTreeOutcomeInfo
    {
        public ITreeStruct<AccStateLeaf> MenuTree { get; set; }

        public IDictionary<int, string> ValuesInn { get; set; }

        public IDictionary<int, string> ValuesCpp { get; set; }
    }
}
