// Stands in for the events of Infragistics.Win.UltraWinToolbars (Infragistics WinForms, commercial, not
// available here): their handlers and arguments.
using System;

namespace Infragistics.Win.UltraWinToolbars
{
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool, object listToolItem)
        {
            Tool = tool;
            ListToolItem = listToolItem;
        }

        public ToolBase Tool { get; private set; }

        public object ListToolItem { get; private set; }
    }

    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);

    public class BeforeToolbarListDropdownEventArgs : System.ComponentModel.CancelEventArgs
    {
        public BeforeToolbarListDropdownEventArgs(System.Windows.Forms.ContextMenuStrip menu)
        {
            PopupMenu = menu;
        }

        public System.Windows.Forms.ContextMenuStrip PopupMenu { get; private set; }
    }
}
