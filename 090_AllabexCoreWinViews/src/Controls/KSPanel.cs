using System.Windows.Forms;

namespace Allabex.Core.WinViews.Controls
{
    /// <summary>
    /// The panel of the shell's dialogs (the strip holding their buttons).
    /// </summary>
    public class KSPanel : Panel
    {
    }
}
