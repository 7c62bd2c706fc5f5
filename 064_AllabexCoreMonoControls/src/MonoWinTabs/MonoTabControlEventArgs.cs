/*
 * Defines two argument types for tab-strip scroll events, each carrying a scroll type and an
 * increment fixed at construction. TabScrollingEventArgs derives from CancelEventArgs, so a
 * handler can set Cancel on it; TabScrolledEventArgs carries only the values.
 */
using Allabex.Core.MonoControls.Mdi;
using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.MonoWinTabs
{
    // Scrolling 
    public class TabScrollingEventArgs : CancelEventArgs
    {
        private ScrollType scrollType;
        private int scrollIncrement;

        public ScrollType ScrollType { 
            get => scrollType;
            private set => scrollType = value; 
        }
        
        public int ScrollIncrement {
            get => scrollIncrement;
            private set => scrollIncrement = value; 
        }

        /// <summary>
        /// The setters are private, so both values stay as passed to the constructor for the life
        /// of the arguments.
        /// </summary>
        public TabScrollingEventArgs(ScrollType scrollType, int scrollIncrement)
        {
            this.ScrollType = scrollType;
            this.ScrollIncrement = scrollIncrement;
        }
    }

    public class TabScrolledEventArgs : EventArgs
    {
        private ScrollType scrollType;
        private int scrollIncrement;

        public ScrollType ScrollType {
            get => scrollType;
            private set => scrollType = value;
        }

        public int ScrollIncrement {
            get => scrollIncrement;
            private set => scrollIncrement = value;    
        }

        public TabScrolledEventArgs(ScrollType scrollType, int scrollIncrement)
        {
            this.ScrollType = scrollType;
            this.ScrollIncrement = scrollIncrement;
        }
    }
}
