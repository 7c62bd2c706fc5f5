/*
 * Declares two read-only contracts: whether a control accepts docking, and an integer priority
 * level for a docking area.
 */
using System;

namespace Allabex.Core.MonoControls.MonoWinDock
{
    public interface IMonoDockableControl
    {
        Boolean AllowDocking
        {
            get;
        }
    }

    public interface IMonoDockingArea
    {
        Int32 PriorityLevel
        {
            get;
        }
    }
}
