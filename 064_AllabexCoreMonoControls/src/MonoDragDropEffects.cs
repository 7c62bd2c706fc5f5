/*
 * Drag-drop effect flags, one bit each: Default 1, Copy 2, Move 4 and Link 8.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum MonoDragDropEffects:int
    {
      None = 0
      , Copy = 2
      ,Default = 1
      , Link = 8
      , Move = 4
    }
}
