/*
 * Bit flags relating an image to text. Overlay is 0, so it is the empty flag set and
 * HasFlag(Overlay) is always true.
 */
using System;

namespace Allabex.Core.MonoControls.Layout
{
    [Flags]
    public enum MonoTextImageRelation
    {
        ImageAboveText = 0x00000001,
        ImageBeforeText = 0x00000004,
        Overlay = 0x00000000,
        TextAboveImage = 0x00000002,
        TextBeforeImage = 0x00000008
    }
}
