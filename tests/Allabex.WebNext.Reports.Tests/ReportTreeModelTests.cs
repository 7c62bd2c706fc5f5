/*
 * Each test builds a small list of WebAccessNode items with Item, applies one static
 * ReportTreeModel operation and checks both the returned data and the list itself, since
 * operations change the nodes they are given. The assertions read state from INode.AccessBase: 1
 * for a plain item, -1 for an inverted sum, and -2 for a deleted or moved-away item. Children
 * point at their parent through SelfLink.
 */
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Reports.Dto.ReportTree.Request;
using Allabex.WebNext.Reports.Models;
using WebAccessNode = Allabex.Core.WebNext.Models.Trees.TreeNavigationItem.WebAccessNode;

namespace Allabex.WebNext.Reports.Tests;

/// <summary>
/// Editing a report's tree (ReportTreeModel) in place.
/// </summary>
public class ReportTreeModelTests
{
    /// <summary>
    /// Every item starts with AccessBase 1. text and INode.Name both hold the name. selfLink is the
    /// Link of the parent item, or null for a top item.
    /// </summary>
    private static WebAccessNode Item(string link, string name, string selfLink = null) =>
        new() { text = name, INode = new NavigationItem { Link = link, SelfLink = selfLink, Name = name, AccessBase = 1 } };

    [Fact]
    public async Task Picked_rows_added_as_levels_hold_their_row_as_a_child()
    {
        var tree = new List<WebAccessNode> { Item("1", "Доходы") };
        // The request targets tree[0] and carries one picked row whose link is "50".
        var request = new ReportTreeNodesRequestDto { node = tree[0], nodes = [new Node { text = "Касса", INode = new Node.NodeRow { link = "50" } }] };

        // ADD_ITEM_AS_LEVEL appends a new level as tree[1], named after the row, and puts the row
        // under it as a child.
        var result = await ReportTreeModel.Add(request, tree, ReportTreeModel.ModeOperations.ADD_ITEM_AS_LEVEL);

        var level = Assert.Single(result.data.nodes);
        var child = Assert.Single(tree[1].children);
        Assert.Equal(("Касса", "ks-icon-folder"), (level.text, level.iconCls));
        // The child links to the new level through SelfLink, and its ObjectLink is the row's "50"
        // read as the number 50.
        Assert.Equal((tree[1].INode.Link, 50, "ks-icon-currency"), (child.INode.SelfLink, child.INode.ObjectLink, child.iconCls));
    }

    [Theory]
    [InlineData("Касса", "(-1)Касса", -1)]
    [InlineData("(-1)Касса", "Касса", 1)]
    [InlineData("(3)Касса", "(-3)Касса", -1)]
    public async Task Sum_sign_of_an_item_is_inverted(string text, string inverted, int accessBase)
    {
        var tree = new List<WebAccessNode> { Item("1", text) };

        await ReportTreeModel.InvertElementSum(new ReportTreeNodeRequestDto { node = tree[0] }, tree);

        Assert.Equal((inverted, accessBase, true), (tree[0].text, tree[0].INode.AccessBase, tree[0].changed));
    }

    [Fact]
    public async Task Deleted_item_is_flagged_and_returned_with_the_siblings_after_it()
    {
        var tree = new List<WebAccessNode> { Item("1", "А"), Item("2", "Б"), Item("3", "В") };

        // Deleting the middle item returns it with the siblings that follow it. Only that item's
        // AccessBase becomes -2; the others stay 1.
        var result = await ReportTreeModel.Delete(new ReportTreeNodeRequestDto { node = tree[1] }, tree, ReportTreeModel.ModeOperations.DELETE);

        Assert.Equal(["Б", "В"], result.data.nodes.Select(n => n.text));
        Assert.Equal([1, -2, 1], tree.Select(n => n.INode.AccessBase));
    }

    [Theory]
    [InlineData(ReportTreeModel.ModeOperations.COPY_ITEM_AS_LEVEL, 1)]
    [InlineData(ReportTreeModel.ModeOperations.MOVE_ITEM_AS_LEVEL, -2)]
    public async Task Items_of_a_level_copied_keep_their_sign_and_moved_are_flagged_deleted(ReportTreeModel.ModeOperations mode, int accessBase)
    {
        var tree = new List<WebAccessNode> { Item("1", "Доходы"), Item("3", "Расходы") };
        tree[0].children = [Item("2", "Касса", "1")];

        // The picked row's link "3" names the target level, so tree[0]'s child ends up under
        // tree[1]. A copy leaves the source child at AccessBase 1, while a move marks it -2.
        await ReportTreeModel.MoveAsLevel(new ReportTreeNodesRequestDto { node = tree[0], nodes = [new Node { INode = new Node.NodeRow { link = "3" } }] }, tree, mode);

        Assert.Equal((1, accessBase), (tree[1].children.Count, tree[0].children[0].INode.AccessBase));
    }

    [Fact]
    public async Task Unknown_item_is_not_moved()
    {
        var tree = new List<WebAccessNode> { Item("1", "А", null) };
        tree[0].children = [Item("2", "Б", "1")];

        // Link "9" is in no level of the tree, so Move throws InvalidOperationException rather
        // than moving anything.
        await Assert.ThrowsAsync<InvalidOperationException>(() => ReportTreeModel.Move(
            new ReportTreeNodeMovableRequestDto { node = Item("9", "?", "1"), mode = ReportTreeModel.ModeOperations.MOVE_UP }, tree));
    }
}
