using System;
using Allabex.Core.Data;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A navigation tree (navigator, menu, a list shown as a tree) as an outcome.
    /// </summary>
    [Serializable]
    public class NavigationTreeOutcome : IOutcome, IDisposable
    {
        public NavigationTreeOutcome()
        {
            Tree = NodeTree<INavigationItem>.Provider.NewTree();
        }

        public ITree<INavigationItem> Tree { get; set; }

        public void Dispose()
        {
            Tree?.Clear();
        }
    }
}
