/*
 * Callback signature carrying one state object.
 */
namespace Allabex.Core.MonoControls.MonoDevelop
{
    public delegate void StatefulMessageHandler (object state);
}
