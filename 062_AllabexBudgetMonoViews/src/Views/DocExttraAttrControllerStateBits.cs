using System;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// What the extra attributes' controller lets the user do (bits of DocExttraAttrViewState.BitMask).
    /// </summary>
    [Flags]
    public enum DocExttraAttrControllerStateBits
    {
        None = 0,
        /// <summary>Rows may be added.</summary>
        CanAdd = 1,
        /// <summary>Rows may be removed.</summary>
        CanRemove = 2,
        /// <summary>The attributes may be copied to other rows.</summary>
        CanCopyAttr = 4
    }
}
