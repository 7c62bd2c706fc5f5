/*
 * Gives typed access to the resources embedded in this assembly. ResourceManager creates a manager
 * for the "Allabex.Core.MonoViews.Properties.Resources" set on first use and keeps it, Culture
 * holds an optional culture, and the two image properties fetch bitmaps from that manager by name
 * using that culture.
 */
namespace Allabex.Core.MonoViews.Properties
{
    using System;

    /// <summary>
    /// The strongly typed resources of the assembly (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until Culture is set; with a null culture, ResourceManager uses the current UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Allabex.Core.MonoViews.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap ajax_loader4
        {
            get
            {
                // A name absent from the resources returns null, which the cast passes through
                // unchanged.
                object obj = ResourceManager.GetObject("ajax_loader4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ajax_loader3
        {
            get
            {
                object obj = ResourceManager.GetObject("ajax_loader3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
