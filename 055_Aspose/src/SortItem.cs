/// <summary>
/// Mutable sort record with an integer key, a flag, left and right links, three tree nodes and an
/// edge side.
/// </summary>
internal sealed class SortItem
{
    public int key;
    public bool flagged;
    public SortItem left;
    public SortItem right;
    public TreeNode firstNode;
    public TreeNode secondNode;
    public TreeNode thirdNode;
    public EdgeSide side;
}
