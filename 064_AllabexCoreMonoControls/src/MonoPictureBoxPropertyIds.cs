/*
 * Numbers the picture box properties from Image 0 to DefaultImage 11. They cover the image, border
 * and shadow, scaling and sizing, transparency and padding.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoPictureBoxPropertyIds : int
    {
       Image  = 0
       ,Appearance  = 1
       ,DrawBorderShadow = 2
       ,BorderStyle = 3
       ,BorderShadowColor = 4
       ,BorderShadowDepth = 5
       ,MaintainAspectRatio = 6
       ,ScaleImage = 7
       ,AutoSize = 8
       ,ImageTransparentColor = 9
       ,Padding    = 10
       ,DefaultImage = 11
    }
}
