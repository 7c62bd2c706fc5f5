/*
 * Supplies a shared origin point: (1, 1) when the runtime reports a Unix platform, and (0, 0) on
 * any other platform.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls.Utils
{
    public static class CairoUtil
    {
        public static Point ZeroPoint
        {
            get
            {
                return zeroPoint;
            }
        }

        /// <summary>
        /// Set once by the static initializer, so every read of ZeroPoint returns this same value.
        /// </summary>
        private static Point zeroPoint
            = (Environment.OSVersion.Platform != PlatformID.Unix)
            ? new Point(0, 0)
            : new Point(1, 1);
    }
}
