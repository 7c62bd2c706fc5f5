/*
 * Carries the adjusted element and the size change passed with it. Handlers can read Delta, but
 * only the constructor sets it.
 */
using System;
using System.Drawing;
using MC = Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls
{
    public class MonoUIElementAdjustedEventArgs : MonoUIElementEventArgs
    {
        private Point delta;

        public Point Delta
        {
            get { return this.delta; }
            private set { this.delta = value; }
        }
        
        public MonoUIElementAdjustedEventArgs(MonoAdjustableUIElement element, Point delta)
            : base(element)
        {
            // Runs after the base constructor has already received the element, and a null element
            // throws here.
            if (element == null)
                throw new ArgumentNullException();

            this.Delta = delta;
        }
    }
}
