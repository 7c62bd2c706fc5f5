/*
 * Text placement relative to an image; Default is 0.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoTextPlacement : int
    {
      Default      = 0
      ,AboveImage   = 1
      ,BelowImage   = 2
      ,LeftOfImage  = 3
      ,RightOfImage = 4
    }
}
