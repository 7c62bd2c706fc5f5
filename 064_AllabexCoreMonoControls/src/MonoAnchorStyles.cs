/*
 * Bit flags for anchored sides, using the same bit values as BorderEdges.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum MonoAnchorStyles
    {
        Bottom = 2,
        Left = 4,
        None = 0,
        Right = 8,
        Top = 1
    }
}
