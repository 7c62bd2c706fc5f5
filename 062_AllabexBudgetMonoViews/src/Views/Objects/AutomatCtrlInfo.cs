using System.Collections.Generic;
using Allabex.Budget.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.Views.Objects
{
    /// <summary>
    /// What the control settings of an automat show: the automat's document (Outcome: head, protocol
    /// columns ... and the account state fields), the tree of its groupings (TreeOutcome), the tree of its
    /// protocol's columns, the menu of account state fields and the controls a result is shown with
    /// (key: mode, value: "caption|image").
    /// </summary>
    public class AutomatCtrlInfo : DocumentTreeOutcomeInfo
    {
        public TreeOutcome<INavigationItem> ProtocolTreeOutcome { get; set; }

        public ITreeStruct<AccStateLeaf> MenuTree { get; set; }

        public IDictionary<int, string> ValuesControl { get; set; }
    }
}
