namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// A view that prints the tree it shows.
    /// </summary>
    public interface IPrintTreeView
    {
        void PrintTree();
    }
}
