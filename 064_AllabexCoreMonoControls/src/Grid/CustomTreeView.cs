/*
 * A GTK TreeView subclass that only adds a read-only Grid property returning the MonoGridControl
 * passed to its constructor.
 */
using Gtk;

namespace Allabex.Core.MonoControls.Grid
{
    internal class CustomTreeView : TreeView
    {
        private readonly MonoGridControl m_monoGrid;

        public MonoGridControl Grid
        {
            get { return m_monoGrid; }
        }

        public CustomTreeView(MonoGridControl grid)
        {
            m_monoGrid = grid;
        }
    }
}
