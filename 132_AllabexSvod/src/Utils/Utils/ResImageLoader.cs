using System.Drawing;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>The images of the resources as the frames of the screens show them (as their icons).</summary>
    public static class ResImageLoader
    {
        /// <summary>The icon made from the resource image <paramref name="name"/>; null when there is none.</summary>
        public static Icon LoadImage(string name)
        {
            return Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage(name);
        }
    }
}
