/*
 * Signature for tool strip item handlers, receiving a ToolStripItemEventArgs.
 */
namespace Allabex.Core.MonoControls.Menu
{
    public delegate void MonoToolStripItemEventHandler(object sender, ToolStripItemEventArgs e);
}
