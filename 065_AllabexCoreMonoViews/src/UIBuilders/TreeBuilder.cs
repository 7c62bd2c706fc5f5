/*
 * Fills MonoTree controls from data trees by recursion: the non-generic builder walks
 * INode<INavigationItem> trees, and the generic one walks ILeafBase<T> leaves. Both create one
 * MonoTreeNode per item and set its expansion. They build its children into the new node's Nodes
 * before adding it to the parent collection, and store the source collection in the control's Tag
 * for the top level. Image, expanded image, checkbox state, expansion indicator, font and color
 * come from the item's fields. The tree-level Build wraps the fill in BeginBuild/EndBuild and can
 * then restore a saved profile by key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Nodes;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using FontStyle = System.Drawing.FontStyle;

namespace Allabex.Core.MonoViews.UIBuilders
{
    /// <summary>
    /// Строитель дерева UltraTree
    /// </summary>
    public static class TreeBuilder
    {
        /// <summary>
        /// Создание ноды для дерева
        /// </summary>
        public delegate MonoTreeNode CreateUltraTreeNodeDelegate(INode<INavigationItem> item);

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="ultraTree">UltraTree</param>
        /// <param name="tree">Дерево данных</param>
        public static void Build(this MonoTree ultraTree, ITree<INavigationItem> tree, bool expand, string key)
        {
            // A null factory makes CreateMonoTreeNode build default nodes from each item's Link
            // and Name.
            Build(ultraTree, tree, expand, key, null);
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="ultraTree">UltraTree</param>
        /// <param name="tree">Дерево данных</param>
        public static void Build(this MonoTree ultraTree, ITree<INavigationItem> tree, bool expand, string key, CreateUltraTreeNodeDelegate createUltraTreeNodeDelegate)
        {
            // A null tree leaves the control untouched, with no BeginBuild, EndBuild or profile
            // load.
            if (tree == null) return;
            // Nodes are added between BeginBuild and EndBuild, and LoadProfile runs only
            // afterwards, so it sees the finished node set; a null or empty key skips it.
            ultraTree.BeginBuild();
            Build(ultraTree.Nodes, tree.DirectChildren, expand, createUltraTreeNodeDelegate);
            ultraTree.EndBuild();
            if (!string.IsNullOrEmpty(key))
            {
                ultraTree.LoadProfile(key);
            }
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="ultraTree">UltraTree</param>
        /// <param name="tree">Дерево данных</param>
        public static void Build(this MonoTree ultraTree, ITree<INavigationItem> tree, bool expand,bool check, string key, CreateUltraTreeNodeDelegate createUltraTreeNodeDelegate)
        {
            // This overload adds nodes straight into the control without BeginBuild/EndBuild or a
            // profile load, and passes check down so every node gets a checkbox when it is true.
            if (tree == null) return;
            Build(ultraTree.Nodes, tree.DirectChildren, expand, check, createUltraTreeNodeDelegate);
        }

        /// <summary>
        /// Builds the direct children of <paramref name="tree"/> (not its root) into
        /// <paramref name="nodes"/>; a null tree adds nothing.
        /// </summary>
        public static void Build(this MonoTreeNodesCollection nodes, ITree<INavigationItem> tree, bool expand, CreateUltraTreeNodeDelegate createUltraTreeNodeDelegate)
        {
            if (tree == null) return;
            Build(nodes, tree.DirectChildren, expand, createUltraTreeNodeDelegate);
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="nodes">Родительские ноды UI дерева</param>
        /// <param name="items">Коллекция элементов дерева</param>
        public static void Build(this MonoTreeNodesCollection nodes, IEnumerableCollectionPair<INavigationItem> items, bool expand, CreateUltraTreeNodeDelegate createUltraTreeNodeDelegate)
        {
            // Forwards with check false, so checkboxes appear only on items whose NodeStyle is
            // Check or CheckAndView.
            Build(nodes, items, expand, false, createUltraTreeNodeDelegate);
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="nodes">Родительские ноды UI дерева</param>
        /// <param name="items">Коллекция элементов дерева</param>
        public static void Build(this MonoTreeNodesCollection nodes, IEnumerableCollectionPair<INavigationItem> items, bool expand, bool check, CreateUltraTreeNodeDelegate createUltraTreeNodeDelegate)
        {
            // Only the top-level collection, which has no parent node, records the source
            // collection in the control's Tag; nested recursive calls leave Tag alone.
            if (nodes.ParentNode == null)
            {
                nodes.Control.Tag = items;
            }
            foreach (var item in items.Nodes)
            {
                // Children are built into the new node's own collection before the node is added
                // to its parent, so each subtree is complete when attached; recursion depth equals
                // the data tree's depth.
                var node = CreateMonoTreeNode(item, check, createUltraTreeNodeDelegate);
                // The expand flag applies to every node at every level, not only the roots.
                node.Expanded = expand;
                Build(node.Nodes, item.DirectChildren, expand, check, createUltraTreeNodeDelegate);
                nodes.Add(node);
            }
        }

        public static MonoTreeNode CreateMonoTreeNode(this INode<INavigationItem> item, bool check, CreateUltraTreeNodeDelegate createUltraTreeNodeDelegate)
        {
            // Default node: key and DataKey are the item's Link, the text is its Name, and Tag
            // holds the tree node wrapping the data, not the data itself.
            MonoTreeNode parentTreeNode = createUltraTreeNodeDelegate == null
                                             ? (new MonoTreeNode(item.Data.Link, item.Data.Name) {Tag = item, DataKey = item.Data.Link})
                                             : createUltraTreeNodeDelegate(item);
            // Spaces and commas are trimmed from both ends first, so " a.png, " becomes "a.png"; a
            // value that starts with '.' after trimming gets no image at all.
            var image = (item.Data.Image != null) ? item.Data.Image.Trim(new[] {' ', ','}) : null;
            if (!string.IsNullOrEmpty(image) && !image.StartsWith("."))
            {
                var images = image.Split(new[] {','});
                // A single name, such as "tree.png", is loaded and becomes the node's normal
                // image.
                if (images.Length == 1)
                {
                    var img = ResourceProvider.ResourceProvider.LoadImage(image);
                    parentTreeNode.Override.NodeAppearance.Image = img;
                }
                else
                {
                    foreach (var item1 in images)
                    {
                        var item2 = item1.Trim();
                        if (string.IsNullOrEmpty(item2))
                        {
                            continue;
                        }
                        var img = ResourceProvider.ResourceProvider.LoadImage(item2);
                    }
                }
            }
            // SelectedImage is shown while the node is expanded, through ExpandedNodeAppearance.
            if (!string.IsNullOrEmpty(item.Data.SelectedImage))
            {
                var img = ResourceProvider.ResourceProvider.LoadImage(item.Data.SelectedImage);
                parentTreeNode.Override.ExpandedNodeAppearance.Image = img;
            }
            // A checkbox appears when the style is Check or CheckAndView or the caller forces
            // check; Access maps 0 to Unchecked, 1 to Checked, and any other value, such as 2 or
            // -1, to Intermediate.
            if (item.Data.NodeStyle == UINodeStyle.Check || item.Data.NodeStyle == UINodeStyle.CheckAndView || check )
            {
                parentTreeNode.NodeStyle = NodeStyle.CheckBox;
                parentTreeNode.CheckedState = item.Data.Access == 0 ? CheckState.Unchecked : (item.Data.Access == 1 ? CheckState.Checked : CheckState.Intermediate);
            }
            // Only a true flag changes the override; otherwise the control's own expansion
            // indicator setting stays in effect.
            if (item.Data.ShowExpansionIndicator)
            {
                parentTreeNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
            }
            // Bold is always set to an explicit True or False rather than left at a default value.
            parentTreeNode.Override.NodeAppearance.FontData.Bold = !item.Data.TextBold
                              ? MonoDefaultableBoolean.False
                              : MonoDefaultableBoolean.True;
            if (!string.IsNullOrEmpty(item.Data.Color))
            {
                // The color string is resolved by name through Color.FromName, for example "Red".
                parentTreeNode.Override.NodeAppearance.ForeColor = Color.FromName(item.Data.Color);
            }
            // Image size is fixed at 16×16 for every node, whatever size the loaded image has.
            parentTreeNode.Override.ImageSize = new Size(16, 16);
            return parentTreeNode;
        }
    }

    /// <summary>
    /// Строитель дерева UltraTree
    /// </summary>
    public static class TreeBuilder<T> where T : class, ILeafBase<T>
    {
        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="tree">UltraTree</param>
        /// <param name="leafs">Дерево данных</param>
        public static void Build(MonoTree tree, ITreeStruct<T> leafs, bool expand)
        {
            // Unwraps the structure to its top-level Items, so the structure itself does not
            // become a node.
            Build(tree, leafs.Items, expand);
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="tree">UltraTree</param>
        /// <param name="leafs">Дерево данных</param>
        public static void Build(MonoTree tree, IEnumerable<T> leafs, bool expand)
        {
            // The key-taking overload fills tree.Nodes directly, with no BeginBuild/EndBuild and
            // no profile load.
            Build(tree, leafs, expand, null);
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="tree">UltraTree</param>
        /// <param name="leafs">Дерево данных</param>
        public static void Build(MonoTree tree, IEnumerable<T> leafs, bool expand, string key)
        {
            Build(tree.Nodes, leafs, expand);
        }


        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="nodes">Родительские ноды UI дерева</param>
        /// <param name="leafs">Коллекция элементов дерева</param>
        public static void Build(MonoTreeNodesCollection nodes, IEnumerable<T> leafs, bool expand)
        {
            // With check false, checkboxes appear only on leaves whose NodeType is Check.
            Build(nodes, leafs, expand, false);
        }

        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="nodes">Родительские ноды UI дерева</param>
        /// <param name="leafs">Коллекция элементов дерева</param>
        public static void Build(MonoTreeNodesCollection nodes, IEnumerable<T> leafs, bool expand, bool check)
        {
            // As in the non-generic builder, only the root-level fill stores the source sequence
            // in the control's Tag.
            if (nodes.ParentNode == null)
            {
                nodes.Control.Tag = leafs;
            }
            foreach (T item in leafs)
            {
                var leaf = (ILeafBase<T>)item;
                MonoTreeNode node = CreateNode(leaf, check);
                node.Expanded = expand;
                // Each leaf's Items feeds the recursive call, and the subtree is complete before
                // its node is added to the parent collection.
                Build(node.Nodes, leaf.Items, expand, check);
                nodes.Add(node);
            }
        }

        public static MonoTreeNode CreateNode(ILeafBase<T> leaf, bool check)
        {
            // The key is Link when the leaf also implements ILeaf, otherwise Id converted to a
            // string; the text is Name and Tag holds the leaf itself.
            MonoTreeNode parentTreeNode = new MonoTreeNode(leaf is ILeaf ? ((ILeaf)leaf).Link : leaf.Id.ToString(), leaf.Name) { Tag = leaf };
            // Trimmed the same way as in TreeBuilder, but here a name starting with '.' is not
            // skipped.
            var image = (leaf.Image != null) ? leaf.Image.Trim(new[] { ' ', ',' }) : null;
            if (!string.IsNullOrEmpty(image))
            {
                var images = image.Split(new[] { ',' });
                if (images.Length == 1)
                {
                    parentTreeNode.Override.NodeAppearance.Image = ResourceProvider.ResourceProvider.LoadImage(images[0]);
                }
                else
                {
                    foreach (var item1 in images)
                    {
                        var item2 = item1.Trim();
                        if (string.IsNullOrEmpty(item2))
                        {
                            continue;
                        }
                        var img = ResourceProvider.ResourceProvider.LoadImage(item2);
                    }
                }
            }
            // An expanded-state image is only read from leaves that implement ILeaf.
            if (leaf is ILeaf && !string.IsNullOrEmpty(((ILeaf)leaf).SelectedImage))
            {
                parentTreeNode.Override.ExpandedNodeAppearance.Image = ResourceProvider.ResourceProvider.LoadImage(((ILeaf)leaf).SelectedImage);
            }
            // For ILeaf leaves, Access 0 gives Unchecked and any other value gives Checked, with
            // no Intermediate state here; other leaves use their own Checked flag.
            if (leaf.NodeType == NodeType.Check || check)
            {
                parentTreeNode.NodeStyle = NodeStyle.CheckBox;
                parentTreeNode.CheckedState = leaf is ILeaf
                                           ? ((ILeaf)leaf).Access == 0 ? CheckState.Unchecked : CheckState.Checked
                                           : leaf.Checked ? CheckState.Checked : CheckState.Unchecked;
            }
            // The expansion indicator flag is read only when the leaf is the concrete Leaf type.
            if (leaf is Leaf && ((Leaf)leaf).ShowExpansionIndicator)
            {
                parentTreeNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
            }
            if (!string.IsNullOrEmpty(leaf.Color))
            {
                // Any exception while resolving or applying the color is swallowed, leaving the
                // node's fore color unchanged.
                try
                {
                    parentTreeNode.Override.NodeAppearance.ForeColor = Color.FromName(leaf.Color);
                }
                catch
                {
                }
            }
            // Font settings apply only when NodeFont is set; each style flag then becomes an
            // explicit True or False, and the font name is copied as is.
            if (leaf.NodeFont != null)
            {
                parentTreeNode.Override.NodeAppearance.FontData.Name = leaf.NodeFont.Name;
                parentTreeNode.Override.NodeAppearance.FontData.Bold = !leaf.NodeFont.Bold
                                  ? MonoDefaultableBoolean.False
                                  : MonoDefaultableBoolean.True;
                parentTreeNode.Override.NodeAppearance.FontData.Italic = !leaf.NodeFont.Italic
                                   ? MonoDefaultableBoolean.False
                                   : MonoDefaultableBoolean.True;
                parentTreeNode.Override.NodeAppearance.FontData.Strikeout = !leaf.NodeFont.Strikeout
                                    ? MonoDefaultableBoolean.False
                                    : MonoDefaultableBoolean.True;
                parentTreeNode.Override.NodeAppearance.FontData.Underline = !leaf.NodeFont.Underline
                                     ? MonoDefaultableBoolean.False
                                     : MonoDefaultableBoolean.True;
            }
            // Same fixed 16×16 image size as the non-generic builder.
            parentTreeNode.Override.ImageSize = new Size(16, 16);
            return parentTreeNode;
        }
    }
}
