/*
 * Chooses how colours render: full Color 0, GrayScale 1 or Monochrome 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoColorRenderMode : int
    {
      Color        = 0
      ,GrayScale   = 1
      ,Monochrome  = 2
      

    }
}
