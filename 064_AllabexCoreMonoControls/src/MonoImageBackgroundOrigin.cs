namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Specifies the origin of a background image.  This is used when the background of an element as well as when
    /// the background of container child elements are displayed.
    /// </summary>
    public enum MonoImageBackgroundOrigin : int
    {
      /// <summary>
      /// Relative is 0, so the image origin follows the element itself.
      /// </summary>
      Relative  = 0
      ,Form      = 1
      ,Container = 2
      ,Client    = 3
      ,Default   = 4
    
    }
}
