namespace Allabex.Core.MonoControls.Misc
{
    using System.Diagnostics.CodeAnalysis;
    using Allabex.Core.MonoControls.Shared;

    public partial class MonoDesktopAlertBase
    {
        /// <summary>
        /// Default alert size, 200 wide and 67 high.
        /// </summary>
        public static readonly Gdk.Size DefaultSize = new Gdk.Size(200, 67);
        /// <summary>
        /// The minimum keeps the default width of 200 but allows a height of only 10.
        /// </summary>
        public static readonly Gdk.Size MinimumSize = new Gdk.Size(200, 10);
    }
}
