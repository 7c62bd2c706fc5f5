/*
 * Carries the index of a changed item to event handlers.
 */
using System;

namespace Allabex.Core.MonoControls {
    public class MonoItemChangedEventArgs : EventArgs {
        private readonly int m_index;

        internal MonoItemChangedEventArgs(Int32 index) => m_index = index;

        public Int32 Index => m_index;
    }
}
