/*
 * Signature of a callback that takes no arguments and returns nothing.
 */
namespace Allabex.Core.MonoControls.MonoDevelop
{
    public delegate void MessageHandler();
}
