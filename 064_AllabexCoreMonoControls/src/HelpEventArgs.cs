/*
 * Carries the mouse position of a help request, fixed at construction, plus a Handled flag that
 * event handlers may set.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Allabex.Core.MonoControls
{
    [ComVisible(true)]
    public class HelpEventArgs : EventArgs
    {
        readonly Point mousePos;
        private bool handled;

        public Point MousePos
        {
            get
            {
                return mousePos;
            }
        }

        /// <summary>
        /// Starts false; any handler can set it, and later readers see the change.
        /// </summary>
        public bool Handled 
        {
            get 
            {
                return handled;
            }
            set
            {
                this.handled = value;
            }
        }

        public HelpEventArgs(Point mousePos)
        {
            this.mousePos = mousePos;
        }
    }
}
