using System;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The operations of the documents of an object as a tree (groups of operations and the operations
    /// in them).
    /// </summary>
    [Serializable]
    public class OperationTreeOutcome : IOutcome
    {
        public ITree<INavigationItem> Tree { get; set; }
    }
}
