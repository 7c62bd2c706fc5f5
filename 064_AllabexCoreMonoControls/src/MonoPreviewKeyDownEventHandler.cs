/*
 * Signature of handlers that receive a MonoPreviewKeyDownEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void MonoPreviewKeyDownEventHandler(object sender, MonoPreviewKeyDownEventArgs e);
}
