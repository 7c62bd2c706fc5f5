/*
 * Contract a tab item exposes. ResolveAppearance takes the tab state and receives the appearance
 * data and the requested property flags by reference, so it can update both.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls.Mdi
{
    public interface IMonoTabItem
    {
        bool AllowMoving { get; }

        bool Enabled { get; }

        int FixedWidth { get; }

        bool HotTrack { get; }

        Size ImageSize { get; }

        int Index { get; }

        object Tag { get; set; }

        string Text { get; }

        string ToolTipText { get; }

        bool Visible { get; }

        void ResolveAppearance(MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
    }
}
