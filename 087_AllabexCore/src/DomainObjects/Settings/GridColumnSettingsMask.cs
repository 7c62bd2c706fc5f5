using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// Settings a grid column keeps for itself (in its Tag), as flags.
    /// </summary>
    [Flags]
    public enum GridColumnSettingsMask
    {
        None = 0,

        /// <summary>The column keeps its width when the grid sizes its columns to their contents.</summary>
        DisableAutoSize = 0x1
    }
}
