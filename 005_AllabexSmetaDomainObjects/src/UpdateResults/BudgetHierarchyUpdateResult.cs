/*
 * Update result that returns a BudgetHierarchyItem tree to callers that take an IUpdateResult.
 */
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Data;
using Allabex.Core.Tree;
using Allabex.Smeta.DomainObjects.Items;

namespace Allabex.Smeta.DomainObjects.UpdateResults
{
    [System.SerializableAttribute()]
    public class BudgetHierarchyUpdateResult : IUpdateResult, IDomainObject
    {
        public ITree<BudgetHierarchyItem> Tree {get; set;}
    }
}
