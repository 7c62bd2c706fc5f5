namespace Allabex.Core.WebNext.Models.Trees;

/// <summary>
/// A node the web client adds to an edited tree: a row it picked (INode: link, name) and whether it
/// stands for an item the tree does not hold yet.
/// </summary>
public class Node
{
    public bool isNew { get; set; }

    public string text { get; set; }

    public NodeRow INode { get; set; }

    /// <summary>
    /// The row of a node as the client's lists give it.
    /// </summary>
    public class NodeRow
    {
        public string link { get; set; }

        public string name { get; set; }
    }
}
