/*
 * Extension that assigns an image to an Infragistics appearance by loading it from the icon name
 * with LoadImage. A null appearance or an empty name changes nothing.
 */
using Infragistics.Win;
using Allabex.Core.ResourceProvider;

namespace Allabex.SMU.WinViews.Utils
{
    public static class AppearanceBaseUtils
    {
        public static AppearanceBase SetIcon(this AppearanceBase appearanceBase, string icon)
        {
            if (appearanceBase != null && !string.IsNullOrEmpty(icon))
            {
                appearanceBase.Image = icon.LoadImage();
            }
            return appearanceBase;
        }
    }
}
