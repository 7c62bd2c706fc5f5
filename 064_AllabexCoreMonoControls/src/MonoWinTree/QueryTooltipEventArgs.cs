using Gtk;
using System;
namespace Allabex.Core.MonoControls.MonoWinTree
{
    /// <summary>
    /// Wrapper for the required Gtk event args to do a custom tooltip
    /// </summary>
    public class QueryTooltipEventArgs : EventArgs
    {
        private readonly MonoTreeNode m_node;
        /// <summary>
        /// Writes go straight through to the wrapped Gtk args, so this wrapper holds no state of
        /// its own for the handled flag.
        /// </summary>
        private readonly QueryTooltipArgs m_gtkQueryTooltipArgs;
        private string m_tooltopText;
        /// <summary>
        /// Tree node on mouse hower
        /// </summary>
        public MonoTreeNode Node
        {
            get { return m_node; }
        }

        /// <summary>
        /// Is event was fully processed with any response from eventhandler if false
        /// the event will be processed by child control if any or parent control will
        /// show its own tooltip
        /// </summary>
        public bool Handled
        {
            // Write-only: setting it writes RetVal on the Gtk args, and true tells Gtk a tooltip
            // should be shown for this query.
            set
            {
                m_gtkQueryTooltipArgs.RetVal = value;
            }
        }

        /// <summary>
        /// Text in tooltip
        /// </summary>
        public string TooltipText
        {
            get { return m_tooltopText; }
            // The text is cached for the getter and also pushed into the Gtk tooltip; Tooltip must
            // not be null when this is set.
            set { m_tooltopText = value; m_gtkQueryTooltipArgs.Tooltip.Text = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">Tree node on mouse hower</param>
        /// <param name="eventArgs">Wrapped Gtk event args</param>
        public QueryTooltipEventArgs(MonoTreeNode node, QueryTooltipArgs eventArgs)
        {
            m_node = node;
            m_gtkQueryTooltipArgs = eventArgs;
        }
    }
}
