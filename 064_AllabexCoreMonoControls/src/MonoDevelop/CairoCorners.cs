/*
 * Bit flags picking corners. All combines the four corner bits, giving 15, and None is 0.
 */
using System;

namespace Allabex.Core.MonoControls.MonoDevelop
{
    [Flags]
    public enum CairoCorners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = TopLeft | TopRight | BottomLeft | BottomRight
    }
}
