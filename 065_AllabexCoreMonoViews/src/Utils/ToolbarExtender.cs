using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Adds standard buttons to the toolbar tree of a view's grid.
    /// </summary>
    public static class ToolbarExtender
    {
        /// <summary>
        /// Adds the buttons that mark and unmark all rows of the grid: they run the grid tasks
        /// "Core.Grid.SelectAll" and "Core.Grid.UnSelectAll", which call the view's CheckGrid.
        /// </summary>
        public static void AddMarkButtons(ITree<INavigationItem> tree)
        {
            tree.AddChild(new ToolbarNode
            {
                Code = "btnMark",
                ParentCode = string.Empty,
                Name = "Отметить все",
                PluginName = "Core.Grid.SelectAll",
                Image = "galka",
                Mask = AccessMask.None,
                NodeStyle = UINodeStyle.Button
            });
            tree.AddChild(new ToolbarNode
            {
                Code = "btnUnmark",
                ParentCode = string.Empty,
                Name = "Разметить все",
                PluginName = "Core.Grid.UnSelectAll",
                Image = "unmark",
                Mask = AccessMask.None,
                NodeStyle = UINodeStyle.Button
            });
        }
    }
}
