using System;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What a tree of documents shows: the document's data (Outcome, as for a document form) and the tree
    /// of its navigation nodes (TreeOutcome), each node's NodeId naming its item.
    /// </summary>
    public class DocumentTreeOutcomeInfo : DocumentEditOutcomeInfo
    {
        /// <summary>The nodes of the tree.</summary>
        public TreeOutcome<INavigationItem> TreeOutcome { get; set; }
    }
}
