/*
 * Text casing choices; Normal 0 leaves text unchanged and is the default.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoCharacterCasing : int
    {
           Normal  = 0
           ,Upper  = 1
           ,Lower  = 2
    }
}
