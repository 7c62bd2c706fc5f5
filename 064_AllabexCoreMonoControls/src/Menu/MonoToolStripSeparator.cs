/*
 * Represents a separator backed by a visible Gtk SeparatorMenuItem created on first use, exposed
 * through a GtkMenuItem property that hides, rather than overrides, the base one.
 */
using Gtk;

namespace Allabex.Core.MonoControls.Menu
{
    public class MonoToolStripSeparator : MonoToolStripItem
    {
        public MonoToolStripSeparator()
        {
        }

        private SeparatorMenuItem m_gtkMenuItem = null;
        internal SeparatorMenuItem GtkMenuItem
        {
            get
            {
                if (m_gtkMenuItem == null)
                {
                    m_gtkMenuItem = new SeparatorMenuItem() { Visible = true, };
                }
                return m_gtkMenuItem;
            }
        }
    }
}
