/*
 * Signature for handlers that take the sender and InitializeDataItemEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void InitializeDataItemHandler(object sender, InitializeDataItemEventArgs e);
}
