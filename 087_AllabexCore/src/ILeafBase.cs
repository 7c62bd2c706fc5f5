using Allabex.Core.Nodes;

namespace Allabex.Core
{
    /// <summary>
    /// An item of a tree of leaves shown in a tree control: its id, name, image, colour, font and
    /// kind, whether it is checked, and its child leaves (<see cref="ITreeStruct{T}.Items"/>).
    /// </summary>
    public interface ILeafBase<T> : ITreeStruct<T>
    {
        object Id { get; }

        string Name { get; set; }

        string Image { get; }

        string Color { get; }

        bool Checked { get; set; }

        LeafFont NodeFont { get; }

        int NodeType { get; }
    }
}
