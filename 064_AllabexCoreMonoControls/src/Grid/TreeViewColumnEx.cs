/*
 * A Gtk tree view column that also keeps a reference to the grid column it displays, set once in
 * the constructor.
 */
using Gtk;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;
using Gdk;
using TreeView = Gtk.TreeView;
using Color = Gdk.Color;

namespace Allabex.Core.MonoControls.Grid
{
    public class TreeViewColumnEx : TreeViewColumn
    {
        private readonly MonoGridColumn m_gridColumn;
        /// <summary>
        /// Grid column, corresponding to Gtk.treeViewColumn.
        /// </summary>
        public MonoGridColumn GridColumn { get { return m_gridColumn; } }

        public TreeViewColumnEx(MonoGridColumn gridColumn)
        {
            this.m_gridColumn = gridColumn;
        }

    }
}
