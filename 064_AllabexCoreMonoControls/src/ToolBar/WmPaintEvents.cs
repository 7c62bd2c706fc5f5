using System;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Enumeration which contains flags for the different WM_PAINT events.
    /// </summary>
    [FlagsAttribute]
    internal enum WmPaintEvents
    {
        /// <summary>
        /// Flag used to indicate that no message was handled.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Flag used to that WM_NCPAINT is handled.
        /// </summary>
        WM_NCPAINT = 0x01,

        /// <summary>
        /// Flag used to that WM_ERASEBKGND is handled.
        /// </summary>
        WM_ERASEBKGND = 0x02,
    }
}
