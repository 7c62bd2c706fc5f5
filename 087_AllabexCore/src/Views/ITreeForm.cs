namespace Allabex.Core.Views
{
    /// <summary>
    /// A view with a tree the tree commands expand and collapse.
    /// </summary>
    public interface ITreeForm
    {
        void ExpandAll();

        void CollapseAll();
    }
}
