using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;

namespace Allabex.Core.WinViews
{
    /// <summary>
    /// A context menu of commands in a WinForms ContextMenuStrip: built from a menu tree (the items
    /// that pass the filter; groups separated, the default item bold), shown at a point; a click on an
    /// item raises <see cref="CallItemClicked"/> with its leaf.
    /// </summary>
    public class ContextMenuView<T> : IContextMenuView<T>, IContextMenuPopup where T : class, ITreeStruct<T>
    {
        private ContextMenuStrip m_menu;

        public event ContextMenuViewEventHandler_ItemClicked<T> CallItemClicked;

        /// <summary>
        /// The ContextMenuStrip the menu is built in (a new one when none is given).
        /// </summary>
        public void Configure(object contextMenuComponent)
        {
            m_menu = contextMenuComponent as ContextMenuStrip ?? new ContextMenuStrip();
        }

        public void Build(ITreeStruct<T> menuModel, FilterMenu<T> filterMenu)
        {
            m_menu.Items.Clear();
            AddItems(m_menu.Items, menuModel, filterMenu);
        }

        public void Show(int x, int y)
        {
            if (m_menu.Items.Count > 0)
                m_menu.Show(new Point(x, y));
        }

        private void AddItems(ToolStripItemCollection items, ITreeStruct<T> model, FilterMenu<T> filter)
        {
            foreach (var item in model.Items)
            {
                if (filter != null && !filter(item))
                    continue;
                var leaf = item as ILeaf;
                var menuLeaf = item as MenuLeaf;
                if (menuLeaf != null && menuLeaf.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                var text = leaf == null ? item.ToString() : string.IsNullOrEmpty(leaf.Caption) ? leaf.Name : leaf.Caption;
                var menuItem = new ToolStripMenuItem(text) { Tag = item };
                if (menuLeaf != null && menuLeaf.DefaultItem)
                    menuItem.Font = new Font(menuItem.Font, FontStyle.Bold);
                if (item.Items.Count > 0)
                {
                    AddItems(menuItem.DropDownItems, item, filter);
                }
                else
                {
                    var clicked = item;
                    menuItem.Click += (s, e) => OnItemClicked(clicked);
                }
                items.Add(menuItem);
            }
        }

        private void OnItemClicked(T item)
        {
            var handler = CallItemClicked;
            if (handler != null)
                handler(this, new ViewEventArgs<T>(item));
        }
    }
}
