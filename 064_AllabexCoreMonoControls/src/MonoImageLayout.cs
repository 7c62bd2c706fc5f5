/*
 * Image layouts for backgrounds: None 0, Tile, Center, Stretch and Zoom.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoImageLayout : int
    {
      None    = 0
     ,Tile    = 1
     ,Center  = 2
     ,Stretch = 3
     ,Zoom    = 4
    }
}
