/// <summary>
/// Binary tree node with an integer key, a point, and left and right children.
/// </summary>
internal sealed class TreeNode
{
    public int key;
    public LongPoint point;
    public TreeNode left;
    public TreeNode right;
}
