using Allabex.Core.Nodes;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A node of a tree of the application (navigator, menu): its name and caption, what it runs
    /// and the nodes below it.
    /// </summary>
    public interface ILeaf : ITreeStruct<ILeaf>, ILeafBase<ILeaf>
    {
        /// <summary>
        /// Name of the node, unique among its neighbours.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Text shown to the user.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Name of the node's image.
        /// </summary>
        string ImageKey { get; set; }

        /// <summary>
        /// Whether the node has nodes below it, loaded or not.
        /// </summary>
        bool HasItems { get; }

        /// <summary>
        /// Code of the node (the command of a menu or toolbar item).
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Key of the node in the navigation.
        /// </summary>
        string Link { get; set; }

        /// <summary>
        /// How the node is shown (tree leaf, menu, toolbar button ...).
        /// </summary>
        UINodeStyle NodeStyle { get; set; }

        /// <summary>
        /// Name of the node's image, and of its image when selected (expanded).
        /// </summary>
        string Image { get; set; }

        string SelectedImage { get; set; }

        /// <summary>
        /// The user's rights to the node (0: none).
        /// </summary>
        int Access { get; set; }

        /// <summary>
        /// Flags of the node's initial state in a tree (4: checked).
        /// </summary>
        int Expand { get; set; }
    }
}
