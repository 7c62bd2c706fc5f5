using System;

namespace Allabex.Core.MonoControls
{
    #region MonoAccessibleSelection

    /// <summary>
    /// Specifies how an item should be selected.
    /// </summary>
    [Flags]
    public enum MonoAccessibleSelection
    {
        /// <summary>
        /// Bit flags that combine: TakeFocus | TakeSelection = 3.
        /// </summary>
        None = 0,

        TakeFocus = 1,
        TakeSelection = 2,
        ExtendSelection = 4,
        AddSelection = 8,
        RemoveSelection = 16,
    }

    #endregion MonoAccessibleSelection

}
