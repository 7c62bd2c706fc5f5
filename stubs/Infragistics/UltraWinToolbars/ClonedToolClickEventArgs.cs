// Stands in for Infragistics.Win.UltraWinToolbars.ClonedToolClickEventArgs (Infragistics WinForms, commercial, not
// available here): the click of a tool's clone (an instance placed on a toolbar or menu), carrying that clone.
namespace Infragistics.Win.UltraWinToolbars
{
    public class ClonedToolClickEventArgs : ToolClickEventArgs
    {
        public ClonedToolClickEventArgs(ToolBase tool, ToolBase clonedTool, object listToolItem)
            : base(tool, listToolItem)
        {
            ClonedTool = clonedTool;
        }

        public ToolBase ClonedTool { get; private set; }
    }
}
