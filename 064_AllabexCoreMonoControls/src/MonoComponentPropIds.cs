/*
 * Numbers the shared component properties: Visible 0 and Enabled 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoComponentPropIds : int
    {
     Visible        = 0
     ,Enabled       = 1

    }
}
