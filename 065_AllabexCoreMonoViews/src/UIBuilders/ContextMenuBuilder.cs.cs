using System;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Identifiers;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.DomainObjects;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;

namespace Allabex.Core.MonoViews.UIBuilders
{
  /// <summary>
  /// Context menu builder for leaf types of T.
  /// </summary>
  public class ContextMenuBuilder<T> where T : class, ILeafBase<T>
  {
    /// <summary>
    /// The menu item of <paramref name="node"/>: a separator for a leaf styled as one; otherwise
    /// an item with the leaf's caption (its name when it has none), image and check mark, which
    /// keeps the leaf in its Tag. A leaf with child leaves gets them as a submenu; a leaf without
    /// gets <paramref name="handler"/> on click. <paramref name="postprocessing"/>, if any, is
    /// called with the finished item.
    /// </summary>
    public static MonoToolStripItem CreateItem(T node, EventHandler handler, bool isEnabled, Postprocessing<T> postprocessing)
    {
      var leaf = node as ILeaf;
      if (leaf != null && leaf.NodeStyle == UINodeStyle.Separator)
        return new MonoToolStripSeparator();

      var item = new MonoToolStripMenuItem(leaf != null && !string.IsNullOrEmpty(leaf.Caption) ? leaf.Caption : node.Name);
      item.Tag = node;
      item.Enabled = isEnabled;
      item.Checked = node.Checked;
      if (!string.IsNullOrEmpty(node.Image))
        item.Image = ResourceProvider.ResourceProvider.LoadImage(node.Image);

      if (node.Items != null && node.Items.Count > 0)
      {
        foreach (T child in node.Items)
          item.DropDownItems.Add(CreateItem(child, handler, true, postprocessing));
      }
      else
      {
        item.Click += handler;
      }

      if (postprocessing != null)
        postprocessing(item, node);
      return item;
    }
  }
}
