/*
 * How a picture box sizes its image; Normal is 0.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoPictureBoxSizeMode : int
    {
       Normal      = 0
      , StretchImage =1
      , AutoSize =2
      , CenterImage =3
      , Zoom =4
    }

}
