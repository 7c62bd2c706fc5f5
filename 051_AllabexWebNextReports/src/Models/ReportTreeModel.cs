/*
 * Edits an in-memory report tree of WebAccessNode items in place and reports the touched nodes
 * back as a ReportTreeDto whose data lists them and whose tree is the same list that was passed
 * in. Public operations find their target in one of two ways. A node with an empty SelfLink is
 * looked up among the top-level nodes; any other node is found by a depth-first search by Link.
 * Nodes are never removed from their lists; deletion only sets AccessBase to DELETED_ACCESS_BASE.
 * Every node the code edits gets its changed flag set, and new or moved children have their parent
 * data rebuilt through SetParent.
 */
using Allabex.Core.Utils;
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Reports.Dto.ReportTree;
using Allabex.WebNext.Reports.Dto.ReportTree.Request;


namespace Allabex.WebNext.Reports.Models;

public static class ReportTreeModel {
    /// <summary>
    /// AccessBase value that marks a node as deleted while it stays in its list.
    /// </summary>
    private const int DELETED_ACCESS_BASE = -2;

    /// <summary>
    /// Builds the child from the request node with SetAttributes(node, false) and creates the
    /// parent's children list on first use. The child's parent data is not set here, so callers
    /// follow up with SetParent or UpdateChildrenParentReferences.
    /// </summary>
    private static TreeNavigationItem.WebAccessNode AddChild(TreeNavigationItem.WebAccessNode parent, Core.WebNext.Models.Trees.Node node) {
        TreeNavigationItem.WebAccessNode childNode = NodeAttributes.SetAttributes(node, false);
        (parent.children ??= []).Add(childNode);
        return childNode;
    }

    /// <summary>
    /// Runs SetParent on every current child, including children that were already there, so each
    /// one is flagged changed. Needs a non-null children list.
    /// </summary>
    private static void UpdateChildrenParentReferences(TreeNavigationItem.WebAccessNode parent) {
        foreach (TreeNavigationItem.WebAccessNode child in parent.children) {
            SetParent(parent, child);
        }
    }

    /// <summary>
    /// The child gets a deep copy of the parent whose children are emptied, so its parent reference
    /// carries no child list. SelfLink points at the parent's Link, and this is what the search
    /// helpers later use to tell nested nodes from top-level ones. The child's icon and image are
    /// also replaced.
    /// </summary>
    private static void SetParent(TreeNavigationItem.WebAccessNode parent, TreeNavigationItem.WebAccessNode child) {
        TreeNavigationItem.WebAccessNode parentCopy = parent.DeepCopy();
        parentCopy.children = [];
        child.changed = true;
        child.INode.SelfLink = parentCopy.INode.Link;
        child.iconCls = "ks-icon-currency";
        child.INode.Image = "currency";
        child.parent = parentCopy;
    }

    /// <summary>
    /// Used when the source is top-level. Both nodes are looked up only among top-level entries. If
    /// either is missing, or the source has no children, dataDto comes back unchanged and no error
    /// is raised. Otherwise clones of the source's children, not the source itself, go under the
    /// insert node.
    /// </summary>
    private static async Task<ReportTreeDataDto> MoveOrCopyItemAsLevelForParent(
        List<TreeNavigationItem.WebAccessNode> tree,
        string insertLink,
        string sourceLink,
        ReportTreeDataDto dataDto,
        bool copy
    ) {
        TreeNavigationItem.WebAccessNode? insertNode = tree.Find(n => n.INode.Link.Equals(insertLink));
        TreeNavigationItem.WebAccessNode? sourceNode = tree.Find(n => n.INode.Link.Equals(sourceLink));

        if (insertNode == null || sourceNode?.children == null) {
            return dataDto;
        }

        insertNode.children ??= [];
        foreach (TreeNavigationItem.WebAccessNode childNode in sourceNode.children) {
            insertNode.children.Add(await CreatingCloneOfCurrentNode(childNode.DeepCopy()));
            // The originals stay where they are: a copy keeps their AccessBase, a move flags
            // them deleted.
            childNode.INode.AccessBase = copy ? childNode.INode.AccessBase : DELETED_ACCESS_BASE;
        }

        UpdateChildrenParentReferences(insertNode);
        // The source is flagged changed only on a move, since only then were its children marked
        // deleted.
        sourceNode.changed = !copy;
        insertNode.changed = true;
        dataDto.nodes.Add(GetNodeDto.GetNode(insertNode));
        return dataDto;
    }

    /// <summary>
    /// Used when the source is nested. The source is found at any depth and cloned whole, with its
    /// subtree, under the top-level insert node. Unlike the parent variant, a missing node throws,
    /// and the source is flagged changed even on a copy.
    /// </summary>
    private static async Task<ReportTreeDataDto> MoveOrCopyItemAsLevelForChild(
        List<TreeNavigationItem.WebAccessNode> tree,
        string insertLink,
        string sourceLink,
        ReportTreeDataDto dataDto,
        bool copy
    ) {
        TreeNavigationItem.WebAccessNode? insertNode = tree.Find(n => n.INode.Link.Equals(insertLink));
        TreeNavigationItem.WebAccessNode? sourceNode = await SearchNodeByLink(tree, sourceLink);

        if (insertNode == null || sourceNode == null) {
            throw new InvalidOperationException("Узел не найден");
        }

        insertNode.children ??= [];
        insertNode.children.Add(await CreatingCloneOfCurrentNode(sourceNode.DeepCopy()));

        UpdateChildrenParentReferences(insertNode);
        sourceNode.INode.AccessBase = copy ? sourceNode.INode.AccessBase : DELETED_ACCESS_BASE;
        sourceNode.changed = true;
        insertNode.changed = true;
        dataDto.nodes.Add(GetNodeDto.GetNode(insertNode));
        return dataDto;
    }

    /// <summary>
    /// Clones a node and then clones its descendants level by level, so each level's parent
    /// references point at the new nodes instead of the originals. A leaf returns right after the
    /// first SetAttributes call.
    /// </summary>
    private static async Task<TreeNavigationItem.WebAccessNode> CreatingCloneOfCurrentNode(TreeNavigationItem.WebAccessNode currentNode) {
        TreeNavigationItem.WebAccessNode cloneNode = NodeAttributes.SetAttributes(currentNode.DeepCopy());

        if (currentNode.children == null || currentNode.children.Count == 0) {
            return cloneNode;
        }

        cloneNode.children = await CreatingCloneOfChildNode(currentNode.children);
        UpdateChildrenParentReferences(cloneNode);
        return cloneNode;
    }

    /// <summary>
    /// Recursive helper for CreatingCloneOfCurrentNode. Each child is copied through SetAttributes,
    /// and its own children are cloned and re-parented before it is added. Order is kept, so three
    /// children A, B, C come back as clones in that order.
    /// </summary>
    private static async Task<List<TreeNavigationItem.WebAccessNode>> CreatingCloneOfChildNode(
        List<TreeNavigationItem.WebAccessNode> children
    ) {
        List<TreeNavigationItem.WebAccessNode> cloneChildren = [];
        foreach (TreeNavigationItem.WebAccessNode child in children) {
            TreeNavigationItem.WebAccessNode cloneChild = NodeAttributes.SetAttributes(child.DeepCopy());
            if (child.children is { Count: > 0 }) {
                cloneChild.children = await CreatingCloneOfChildNode(child.children);
                UpdateChildrenParentReferences(cloneChild);
            }
            cloneChildren.Add(cloneChild);
        }
        return cloneChildren;
    }

    /// <summary>
    /// With no SelfLink, only the top level is searched, and a miss gives null through the
    /// null-forgiving operator. With a SelfLink, the whole tree is searched and a miss throws with
    /// the node's text.
    /// </summary>
    private static async Task<TreeNavigationItem.WebAccessNode> GetSearchNode(
        List<TreeNavigationItem.WebAccessNode> tree,
        TreeNavigationItem.WebAccessNode node
    ) {
        return string.IsNullOrEmpty(node.INode.SelfLink)
            ? tree.Find(n => n.INode.Link.Equals(node.INode.Link))!
            : await SearchNodeByLink(tree, node.INode.Link) ?? throw new InvalidOperationException($"Не удалось найти элемент: {node.text}");
    }

    /// <summary>
    /// Depth-first, pre-order search that returns the first node whose Link matches. A node is
    /// tested before its children, and earlier siblings' subtrees before later siblings. Returns
    /// null when no node matches.
    /// </summary>
    private static async Task<TreeNavigationItem.WebAccessNode?> SearchNodeByLink(
        List<TreeNavigationItem.WebAccessNode> nodes,
        string link
    ) {
        foreach (TreeNavigationItem.WebAccessNode node in nodes) {
            if (node.INode.Link.Equals(link)) {
                return node;
            }

            if (node.children is not { Count: > 0 }) continue;

            TreeNavigationItem.WebAccessNode? foundNode = await SearchNodeByLink(node.children, link);
            if (foundNode != null) {
                return foundNode;
            }
        }

        return null;
    }

    /// <summary>
    /// In DELETE mode only the matching node is marked deleted. Any other mode marks every
    /// top-level node deleted and leaves data.nodes empty.
    /// </summary>
    public static async Task<ReportTreeDto> Delete(
        ReportTreeNodeRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree,
        ModeOperations mode
    ) {
        ReportTreeDataDto dataDto = new() { mode = mode };

        if (mode == ModeOperations.DELETE) {
            TreeNavigationItem.WebAccessNode deleteNode = await GetSearchNode(tree, requestDto.node);
            bool isNodeDeleted = false;

            // The sibling list is the top level for a top-level node; otherwise it is the children
            // of the node whose Link equals the target's SelfLink.
            List<TreeNavigationItem.WebAccessNode>? childNodes = string.IsNullOrEmpty(requestDto.node.INode.SelfLink)
                ? tree
                : (await SearchNodeByLink(tree, deleteNode.INode.SelfLink))?.children;

            if (childNodes == null) {
                throw new InvalidOperationException("Не удалось получить элементы");
            }

            // Once the target is met, it and every sibling after it are flagged changed and
            // reported. Example: for siblings A, B, C with B deleted, B and C are returned and A
            // is not.
            foreach (TreeNavigationItem.WebAccessNode childNode in childNodes) {
                if (childNode.INode.Link.Equals(deleteNode.INode.Link)) {
                    isNodeDeleted = true;
                    childNode.INode.AccessBase = DELETED_ACCESS_BASE;
                }

                if (!isNodeDeleted) continue;

                childNode.changed = true;
                dataDto.nodes.Add(GetNodeDto.GetNode(childNode));
            }
        } else {
            foreach (TreeNavigationItem.WebAccessNode node in tree) {
                node.changed = true;
                node.INode.AccessBase = DELETED_ACCESS_BASE;
            }
        }

        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// Appends one node from the parameterless SetAttributes at the end of the top level.
    /// </summary>
    public static ReportTreeDto Create(List<TreeNavigationItem.WebAccessNode> tree) {
        ReportTreeDataDto dataDto = new() { mode = ModeOperations.CREATE };
        TreeNavigationItem.WebAccessNode newNode = NodeAttributes.SetAttributes();
        tree.Add(newNode);
        dataDto.nodes.Add(GetNodeDto.GetNode(newNode));
        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    public static async Task<ReportTreeDto> Add(
        ReportTreeNodesRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree,
        ModeOperations mode
    ) {
        ReportTreeDataDto dataDto = new() { mode = mode };

        // ADD_ITEM puts each request node under the found parent. Select is lazy, so AddChild runs
        // as the foreach reads each element, and each added child is reported.
        if (mode == ModeOperations.ADD_ITEM) {
            TreeNavigationItem.WebAccessNode parentNode = await GetSearchNode(tree, requestDto.node);
            foreach (TreeNavigationItem.WebAccessNode addedChildNode in requestDto.nodes.Select(childNode => AddChild(parentNode, childNode))) {
                dataDto.nodes.Add(GetNodeDto.GetNode(addedChildNode));
            }
            // Rebuilds the parent data of all the parent's children, old ones included.
            UpdateChildrenParentReferences(parentNode);
        } else {
            // Any other mode makes a new top-level node for each request node and puts a second
            // node, built from the same request node, under it as its child. Only the top-level
            // node is reported.
            foreach (Core.WebNext.Models.Trees.Node node in requestDto.nodes) {
                TreeNavigationItem.WebAccessNode newNode = NodeAttributes.SetAttributes(node, true);
                tree.Add(newNode);

                TreeNavigationItem.WebAccessNode childNode = AddChild(newNode, node);
                SetParent(newNode, childNode);

                dataDto.nodes.Add(GetNodeDto.GetNode(newNode));
            }
        }

        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// Inserts new top-level nodes right after the requested node. Example: in [A, B, C] with B at
    /// index 1, newIndex gets 2, C is set aside, the new nodes are appended, and C is added back,
    /// giving [A, B, new..., C].
    /// </summary>
    public static ReportTreeDto Paste(
        ReportTreeNodesRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree
    ) {
        ReportTreeDataDto dataDto = new() { mode = ModeOperations.PASTE_ITEM_AS_LEVEL };
        int index = tree.FindIndex(n => n.INode.Link.Equals(requestDto.node.INode.Link));

        dataDto.newIndex.Add(index + 1);
        List<TreeNavigationItem.WebAccessNode> childrenForInsert = tree.Skip(index + 1).ToList();
        tree.RemoveRange(index + 1, childrenForInsert.Count);

        foreach (Core.WebNext.Models.Trees.Node node in requestDto.nodes) {
            TreeNavigationItem.WebAccessNode newNode = NodeAttributes.SetAttributes(node, true);
            tree.Add(newNode);

            TreeNavigationItem.WebAccessNode childNode = AddChild(newNode, node);
            SetParent(newNode, childNode);

            dataDto.nodes.Add(GetNodeDto.GetNode(newNode));
        }

        tree.AddRange(childrenForInsert);
        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// Each request item gets a target. If isNew is set, a fresh top-level node is created and
    /// used; otherwise the item's own link is used. The requested node is then moved or copied
    /// under that target. A copy happens only in COPY_ITEM_AS_LEVEL.
    /// </summary>
    public static async Task<ReportTreeDto> MoveAsLevel(
        ReportTreeNodesRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree,
        ModeOperations mode
    ) {
        ReportTreeDataDto dataDto = new() { mode = mode };

        foreach (Core.WebNext.Models.Trees.Node item in requestDto.nodes) {
            bool isNew = item.isNew;
            TreeNavigationItem.WebAccessNode nodeToInsert = NodeAttributes.SetAttributes();
            if (isNew) {
                tree.Add(nodeToInsert);
            }
            string nodeToInsertLink = isNew ? nodeToInsert.INode.Link : item.INode.link;

            // An empty SelfLink means the requested node is top-level, so its children are moved.
            // Otherwise the node itself is moved.
            dataDto = string.IsNullOrEmpty(requestDto.node.INode.SelfLink)
                ? await MoveOrCopyItemAsLevelForParent(tree, nodeToInsertLink, requestDto.node.INode.Link, dataDto, mode == ModeOperations.COPY_ITEM_AS_LEVEL)
                : await MoveOrCopyItemAsLevelForChild(tree, nodeToInsertLink, requestDto.node.INode.Link, dataDto, mode == ModeOperations.COPY_ITEM_AS_LEVEL);
        }

        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// Reorders a node within its sibling list, which is the top level or its parent's children.
    /// Every node whose position changes is flagged changed. Any requestDto.mode other than the
    /// four MOVE_ values changes nothing but still reports the node.
    /// </summary>
    public static async Task<ReportTreeDto> Move(
        ReportTreeNodeMovableRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree
    ) {
        ReportTreeDataDto dataDto = new() { mode = requestDto.mode };

        TreeNavigationItem.WebAccessNode findNode;
        List<TreeNavigationItem.WebAccessNode>? childNodes = tree;
        if (!string.IsNullOrEmpty(requestDto.node.INode.SelfLink)) {
            findNode = await GetSearchNode(tree, requestDto.node);
            childNodes = (await SearchNodeByLink(tree, findNode.INode.SelfLink))?.children;

            if (childNodes == null) {
                throw new InvalidOperationException("Не удалось получить элементы");
            }
        } else {
            findNode = tree.Find(n => n.INode.Link.Equals(requestDto.node.INode.Link))!;
        }

        int index = childNodes.FindIndex(c => c.INode.Link.Equals(findNode.INode.Link));
        switch (requestDto.mode) {
        // Moves the node to the front by swapping it backward one step at a time. Example: [A, B,
        // C] with C at index 2 becomes [A, C, B] and then [C, A, B]. Nothing happens if it is
        // already first.
        case ModeOperations.MOVE_FIRST:
            if (index > 0) {
                childNodes[index].changed = true;
                TreeNavigationItem.WebAccessNode tmp = childNodes[index];
                for (int i = index; i > 0; i--) {
                    childNodes[i - 1].changed = true;
                    childNodes[i] = childNodes[i - 1];
                    childNodes[i - 1] = tmp;
                }
                dataDto.newIndex.Add(0);
            }
            break;
        // Swaps with the previous sibling. newIndex records the node's new position.
        case ModeOperations.MOVE_UP:
            if (index > 0) {
                childNodes[index].changed = true;
                (childNodes[index - 1], childNodes[index]) = (childNodes[index], childNodes[index - 1]);
                childNodes[index - 1].changed = true;
                dataDto.newIndex.Add(index - 1);
            }
            break;
        // Swaps with the next sibling. Nothing happens for the last node.
        case ModeOperations.MOVE_DOWN:
            if (index < childNodes.Count - 1) {
                childNodes[index].changed = true;
                (childNodes[index + 1], childNodes[index]) = (childNodes[index], childNodes[index + 1]);
                childNodes[index + 1].changed = true;
                dataDto.newIndex.Add(index + 1);
            }
            break;
        // Mirror of MOVE_FIRST. Example: [A, B, C] with A at index 0 becomes [B, A, C] and then
        // [B, C, A], and newIndex is 2.
        case ModeOperations.MOVE_LAST:
            if (index < childNodes.Count - 1) {
                childNodes[index].changed = true;
                TreeNavigationItem.WebAccessNode tmp = childNodes[index];
                for (int i = index; i < childNodes.Count - 1; i++) {
                    childNodes[i + 1].changed = true;
                    childNodes[i] = childNodes[i + 1];
                    childNodes[i + 1] = tmp;
                }
                dataDto.newIndex.Add(childNodes.Count - 1);
            }
            break;
        }

        dataDto.nodes.Add(GetNodeDto.GetNode(findNode));
        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// The new name is written to the display text, the tooltip and the underlying Name so all
    /// three stay the same.
    /// </summary>
    public static async Task<ReportTreeDto> Rename(
        ReportTreeNodeRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree
    ) {
        ReportTreeDataDto dataDto = new() { mode = ModeOperations.RENAME };
        TreeNavigationItem.WebAccessNode findNode = await GetSearchNode(tree, requestDto.node);
        findNode.text = requestDto.name;
        findNode.qtip = requestDto.name;
        findNode.INode.Name = requestDto.name;

        findNode.changed = true;
        dataDto.nodes.Add(GetNodeDto.GetNode(findNode));
        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// Toggles a "(n)" prefix on the node's text. A parsed prefix n becomes -n and is stripped. If
    /// -n equals 1, no prefix is written; otherwise "(-n)" is written back. AccessBase is 1 when -n
    /// is positive and -1 otherwise. Text with no valid prefix gets "(-1)" and AccessBase -1.
    /// Example: "(-1)Sales" gives "Sales" with AccessBase 1, and "(2)Sales" gives "(-2)Sales" with
    /// AccessBase -1.
    /// </summary>
    public static async Task<ReportTreeDto> InvertElementSum(
        ReportTreeNodeRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree
    ) {
        ReportTreeDataDto dataDto = new() { mode = ModeOperations.INVERT_SUM };
        TreeNavigationItem.WebAccessNode findNode = await GetSearchNode(tree, requestDto.node);
        string text = findNode.text;

        int invertSum = -1;
        int accessBase = -1;

        if (text.StartsWith('(')) {
            int indexBracket = text.IndexOf(')');
            // Only an integer between a leading "(" and the first ")" is taken. For "()x" or
            // "(a)x" the text is kept as it is and still gets the "(-1)" prefix.
            if (indexBracket > 0 && int.TryParse(text.AsSpan(1, indexBracket - 1), out int sum)) {
                text = text[(indexBracket + 1)..];
                invertSum = sum * -1;
                accessBase = invertSum > 0 ? 1 : -1;
            }
        }

        findNode.text = invertSum == 1 ? text : $"({invertSum}){text}";
        findNode.qtip = findNode.text;
        findNode.INode.Name = findNode.text;
        findNode.INode.AccessBase = accessBase;

        findNode.changed = true;
        dataDto.nodes.Add(GetNodeDto.GetNode(findNode));
        return new ReportTreeDto { data = dataDto, tree = tree };
    }

    /// <summary>
    /// Checked links are applied before unchecked ones, so a link in both lists ends up unchecked.
    /// A missing link throws, and any links before it have already been applied. Only the tree is
    /// returned, with no data.
    /// </summary>
    public static async Task<ReportTreeDto> CheckNodes(
        ReportTreeMarkNodesRequestDto requestDto,
        List<TreeNavigationItem.WebAccessNode> tree
    ) {
        async Task Processing(string nodeLink, bool state) {
            TreeNavigationItem.WebAccessNode? node = await SearchNodeByLink(tree, nodeLink)
                ?? throw new InvalidOperationException("Не удалось найти элемент");

            node.changed = true;
            node.@checked = state;
            node.INode.Checked = state;
        }

        foreach (string nodeLink in requestDto.checkedNodes) {
            await Processing(nodeLink, true);
        }

        foreach (string nodeLink in requestDto.uncheckedNodes) {
            await Processing(nodeLink, false);
        }

        return new ReportTreeDto { tree = tree };
    }

    /// <summary>
    /// Operation modes put in ReportTreeDataDto.mode. Some methods branch on a single value and
    /// treat every other value as their alternative case.
    /// </summary>
    public enum ModeOperations {
        CREATE,
        ADD_ITEM,
        ADD_ITEM_AS_LEVEL,
        PASTE_ITEM_AS_LEVEL,
        RENAME,
        DELETE,
        MOVE_FIRST,
        MOVE_UP,
        MOVE_DOWN,
        MOVE_LAST,
        MOVE_ITEM_AS_LEVEL,
        COPY_ITEM_AS_LEVEL,
        DELETE_ALL,
        INVERT_SUM,
    }
}
