/*
 * Event data for the mouse entering a grid cell. It holds the cell and the X and Y given by the
 * raiser, fixed at construction, plus a TooltipText that stays settable so a handler can fill it
 * in.
 */
using System;

namespace Allabex.Core.MonoControls.Grid
{
   public class MouseEnterCellEventArgs : EventArgs
    {
        private readonly MonoGridCell m_cell;
        private readonly int m_x;
        private readonly int m_y;

        public MonoGridCell Cell
        {
            get { return m_cell; }
        }

       public int X
       {
           get { return m_x; }
       }

       public int Y
       {
           get { return m_y; }
       }

       public string TooltipText { get; set; }

       public MouseEnterCellEventArgs(int x, int y, MonoGridCell cell)
       {
          m_x = x;
           m_y = y;
          m_cell = cell;
        }
    }
}
