/*
 * Signature for restore-tab handlers, receiving a MonoRestoreTabEventArgs.
 */
namespace Allabex.Core.MonoControls.Mdi
{
	public delegate void RestoreTabEventHandler(object sender, MonoRestoreTabEventArgs e);
}
