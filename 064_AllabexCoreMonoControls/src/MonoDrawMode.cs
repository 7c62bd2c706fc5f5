/*
 * Drawing mode: Normal 0, or owner-drawn with fixed or variable item sizes.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDrawMode : int
    {
      Normal             = 0
     ,OwnerDrawFixed      = 1
     ,OwnerDrawVariable   = 2
    }
}
