using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainObjects.Items
{
    /// <summary>
    /// A node of the tree of ARMs (workplace profiles): its link, code and name, and how many of the
    /// users the profiles are set for hold it.
    /// </summary>
    [Serializable]
    public class ArmsItem : NavigationItem
    {
        public int UserCount { get; set; }
    }
}
