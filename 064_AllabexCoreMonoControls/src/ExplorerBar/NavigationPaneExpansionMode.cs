/*
 * Bit flags for what can trigger expansion. None is 0. OnButtonClickOrSizeChanged holds both bits,
 * giving 3.
 */
using System;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    [Flags]
    public enum NavigationPaneExpansionMode
    {
        None = 0,
        OnButtonClick = 1,
        OnSizeChanged = 2,
        OnButtonClickOrSizeChanged = OnButtonClick | OnSizeChanged
    }
}
