/*
 * Side a glow is drawn on; Bottom is 0.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoGlowOrientation : int
    {
      Bottom = 0
      , Left = 1
      , Top = 2
      , Right = 3

    }
}
