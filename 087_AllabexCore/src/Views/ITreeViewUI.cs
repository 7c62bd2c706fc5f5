using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;

namespace Allabex.Core.Views
{
    /// <summary>
    /// A tree of a user interface that draws trees of nodes.
    /// </summary>
    public interface ITreeViewUI
    {
        /// <summary>
        /// Draws the whole tree anew.
        /// </summary>
        void DrawTree(ITreeStruct<ILeaf> tree);

        /// <summary>
        /// Draws <paramref name="nodes"/> below the tree node <paramref name="parentNode"/>.
        /// </summary>
        void DrawBranch(ITreeStruct<ILeaf> nodes, object parentNode);
    }
}
