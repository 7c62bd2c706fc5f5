/*
 * Bit flags for tab state. Normal is 0, and states combine: for example, Selected | Hot is 3.
 */
using System;

namespace Allabex.Core.MonoControls.Mdi
{
    [Flags]
    public enum MonoTabState
    {
        Normal = 0x0000,
        Selected = 0x0001,
        Hot = 0x0002,
        Active = 0x0004,
        Focused = 0x0008,
    }
}
