/*
 * Bit flags for the four sides of a border, which can be combined.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum BorderEdges
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }
}
