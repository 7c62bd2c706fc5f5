/*
 * Provides a context menu that keeps the inherited GTK menu's children in step with its item
 * collection, plus the event arguments that carry the added or removed item.
 */
using System;
using System.ComponentModel;
using Gtk;

namespace Allabex.Core.MonoControls.Menu
{
    public class ToolStripItemEventArgs : EventArgs
    {
        private readonly MonoToolStripItem m_item;

        public ToolStripItemEventArgs(MonoToolStripItem item)
        {
            m_item = item;
        }

        public MonoToolStripItem Item
        {
            get
            {
                return m_item;
            }
        }
    }

    public class MonoContextMenuStrip : MonoToolStrip
    {
        public MonoContextMenuStrip()
        {
        }

        /// <summary>
        /// Registers the menu in the given component container; a null container throws
        /// ArgumentNullException.
        /// </summary>
        public MonoContextMenuStrip(IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            container.Add(this);
        }

        /// <summary>
        /// A separator item contributes its own GTK separator and any other item its own menu
        /// item, which OnItemRemoved later takes out.
        /// </summary>
        protected internal override void OnItemAdded(ToolStripItemEventArgs e)
        {
            var separator = e.Item as MonoToolStripSeparator;
            if (separator != null)
            {
                // Append places GTK items in the menu in the order the items were added.
                Menu.Append(separator.GtkMenuItem);
            }
            else
            {
                Menu.Append(e.Item.GtkMenuItem);
            }

            base.OnItemAdded(e);
        }

        /// <summary>
        /// Removes the same GTK item that OnItemAdded appended, then lets the base class raise its
        /// removal event.
        /// </summary>
        protected internal override void OnItemRemoved(ToolStripItemEventArgs e)
        {
            var separator = e.Item as MonoToolStripSeparator;
            if (separator != null)
            {
                Menu.Remove(separator.GtkMenuItem);
            }
            else
            {
                Menu.Remove(e.Item.GtkMenuItem);
            }
            base.OnItemRemoved(e);
        }
    }
}
