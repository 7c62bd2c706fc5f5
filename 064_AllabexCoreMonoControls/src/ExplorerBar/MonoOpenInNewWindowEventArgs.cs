using System;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about the event <see cref="MonoExplorerBar.OpenInNewWindow"/>
    /// </summary>
    public class MonoOpenInNewWindowEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly; the event only carries the group and has no cancel flag.
        /// </summary>
        private readonly MonoExplorerBarGroup m_group;

        /// <summary>
        /// Initializes a new instance of class <see cref="MonoOpenInNewWindowEventArgs"/> with
        /// specified <see cref="MonoExplorerBarGroup"/> that invokes the event
        /// </summary>
        /// <param name="group"></param>
        public MonoOpenInNewWindowEventArgs(MonoExplorerBarGroup group)
        {
            // Stored as given without a null check.
            m_group = group;
        }

        /// <summary>
        /// Gets the <see cref="MonoExplorerBarGroup"/> that invokes the event
        /// </summary>
        public MonoExplorerBarGroup Group
        {
            get
            {
                return m_group;
            }
        }
    }
}
