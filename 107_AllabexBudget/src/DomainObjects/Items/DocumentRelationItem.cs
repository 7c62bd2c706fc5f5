using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Budget.DomainObjects.Items
{
    /// <summary>
    /// A node of the tree of a document's relations: a related document (its link, the link of its object,
    /// its title) and whether it is deleted.
    /// </summary>
    [Serializable]
    public class DocumentRelationItem : NavigationItem
    {
        public string DocLink { get; set; }

        public int ObjectLink { get; set; }

        public string Title { get; set; }

        public bool Deleted { get; set; }
    }
}
