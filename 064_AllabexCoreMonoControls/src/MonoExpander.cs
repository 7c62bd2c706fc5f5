/*
 * Wraps a Gtk expander whose collapsible area holds a container control; children added through
 * Controls appear inside it, Expanded reads and sets the widget's open state, and the widget's
 * activation is re-raised as Activated.
 */
using System;

namespace Allabex.Core.MonoControls
{
    public class MonoExpander : MonoControl
    {
        private readonly global::Gtk.Expander m_expander;
        private readonly MonoContainerControl m_containerControl;

        public MonoExpander(String expanderLabel)
        {
            m_containerControl = new MonoContainerControl();

            var expanderWidget = new Gtk.Expander(expanderLabel);
            // The container's Bin becomes the expander's child.
            expanderWidget.Add(m_containerControl.Bin);

            m_expander = expanderWidget;

            m_expander.Activated += this.ExpanderActivated;
            Add(m_expander);
        }

        public event EventHandler Activated;

        public bool Expanded
        {
            get { return m_expander.Expanded; }
            set { m_expander.Expanded = value; }
        }

        public MonoControl.MonoControlCollection Controls
        {
            get
            {
                return m_containerControl.Controls;
            }
        }




        private void ExpanderActivated(object sender, EventArgs e)
        {
            // Re-raised with this as sender, so handlers never see the Gtk widget.
            if (Activated != null)
                Activated(this, EventArgs.Empty);
        }
    }
}
