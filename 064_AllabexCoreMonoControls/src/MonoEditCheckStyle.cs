/*
 * Kind of check element an editor shows: Check 0, Button 1 or Custom 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoEditCheckStyle : int
    {
        Check  = 0,
        Button = 1,
        Custom = 2
    }
}
