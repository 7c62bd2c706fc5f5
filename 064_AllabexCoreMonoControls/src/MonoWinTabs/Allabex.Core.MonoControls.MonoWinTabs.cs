using System;
using System.Drawing;
using Allabex.Core.MonoControls.Mdi;
using System.Security.Permissions;
using System.Security;
using System.Runtime.InteropServices;

namespace Allabex.Core.MonoControls.MonoWinTabs
{
    /// <summary>
    /// Hidden from COM through ComVisible(false).
    /// </summary>
    [ComVisible(false)]
    public interface IMonoTabItem
    {
        /// <summary>
        /// Returns whether or not the tab can be moved by the user.
        /// </summary>
        bool AllowMoving { get; }

        /// <summary>
        /// Returns whether or not the Tab is enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Returns the fixed width of the tab or -1 if the tab is not fixed.
        /// </summary>
        int FixedWidth { get; }

        // If its in the active row, this indicates whether a tab should be trackable.
        bool HotTrack { get; }

        /// <summary>
        /// Returns the image size that should be used for this tab.
        /// </summary>
        Size ImageSize { get; }

        
        /// <summary>
        /// Returns the current index of the tab
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Returns/sets the object associated with the tab.
        /// </summary>
        object Tag { get;set; }

        /// <summary>
        /// Returns the text (caption) for the tab.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Returns the text for the ToolTip
        /// </summary>
        /// <remarks>
        /// If null, the <see cref="Text"/> is used instead.
        /// </remarks>
        string ToolTipText { get; }
        /// <summary>
        /// Indicates whether the tab is visible.
        /// </summary>
        /// <remarks>
        /// This is independent of the Material.Displayable property. For example, a tab associated with an unmaximized form should not
        /// have its Visible property set to false but the tab associated with an unmaximized form is not Displayable..
        /// </remarks>
        bool Visible { get; }

        /// <summary>
        /// This is typed as object, so callers cast it to the accessibility type they expect.
        /// </summary>
        object AccessibilityObject { get; }

        /// <summary>
        /// The LinkDemand requires the direct caller to hold unrestricted permissions. The
        /// appearance and the requested flags are both passed by ref, so an implementation can fill
        /// in values and update the flags in place.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Unrestricted = true)]
        void ResolveAppearance(MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
    }
}
