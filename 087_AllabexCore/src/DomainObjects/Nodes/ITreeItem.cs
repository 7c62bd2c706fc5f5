namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// An item of a tree of navigation items (a node of a list tree), known by its link.
    /// </summary>
    public interface ITreeItem : INavigationItem
    {
    }
}
