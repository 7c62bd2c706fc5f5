/*
 * Signature for open-in-new-window handlers, receiving their dedicated event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoOpenInNewWindowEventHandler(object sender, MonoOpenInNewWindowEventArgs e);
}
