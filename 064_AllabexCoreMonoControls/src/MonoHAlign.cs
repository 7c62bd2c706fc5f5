namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Enumeration used to specify horizontal position of text and images in properties to specify placement
    /// of these items.
    /// </summary>
    public enum MonoHAlign : int
    {
      /// <summary>
      /// Default is 0, which differs from MonoHorizontalAlignment, where Left is 0.
      /// </summary>
      Default = 0
      , Left  = 1
      , Center =2
      , Right =3
    }
}
