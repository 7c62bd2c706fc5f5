using Allabex.Core.Nodes;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A node of a tree of the application (navigator, menu): its name and caption, what it runs
    /// and the nodes below it.
    /// </summary>
    public interface ILeaf : ITreeStruct<ILeaf>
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
    }
}
