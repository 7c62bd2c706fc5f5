// Stands in for Infragistics.Win.UltraWinToolbars.ControlContainerTool (Infragistics WinForms, commercial, not
// available here): a tool that shows a WinForms control on a toolbar.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class ControlContainerTool : ToolBase
    {
        public ControlContainerTool(string key)
            : base(key)
        {
        }

        /// <summary>The control the tool shows.</summary>
        public Control Control { get; set; }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            var control = ((ControlContainerTool)Resolved).Control;
            ToolStripItem item = control == null ? new ToolStripLabel() : new ToolStripControlHost(control);
            Decorate(item);
            return item;
        }
    }
}
