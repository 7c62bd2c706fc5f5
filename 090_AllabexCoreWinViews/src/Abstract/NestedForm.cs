using System.Windows.Forms;

namespace Allabex.Core.WinViews.Abstract
{
    /// <summary>
    /// A form shown nested in a host container of the main window (a tab of the MDI window) rather than
    /// as a window of its own.
    /// </summary>
    public class NestedForm : Form
    {
    }
}
