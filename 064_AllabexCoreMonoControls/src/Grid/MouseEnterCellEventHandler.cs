/*
 * Signature for handlers of the mouse entering a cell, with their own args.
 */
namespace Allabex.Core.MonoControls.Grid
{
	public delegate void MouseEnterCellEventHandler(object sender, MouseEnterCellEventArgs e);
}
