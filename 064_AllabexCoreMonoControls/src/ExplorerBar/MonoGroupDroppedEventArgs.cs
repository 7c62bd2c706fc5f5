using System;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about the event <seealso cref="MonoExplorerBar.GroupDropped"/>
    /// </summary>
    public class MonoGroupDroppedEventArgs : EventArgs
    {
        private readonly MonoExplorerBarGroup m_group;

        /// <summary>
        /// Index the group held before the move, so a handler can compare it with the group's
        /// current position or move it back.
        /// </summary>
        private readonly int m_originalIndex;

        /// <summary>
        /// Initializes a new instance of <see cref="MonoGroupDroppedEventArgs"/> class with
        /// specified <seealso cref="MonoExplorerBarGroup"/> that is dropping and the original index
        /// of the dropped group.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="originalIndex"></param>
        public MonoGroupDroppedEventArgs(MonoExplorerBarGroup group, int originalIndex)
        {
            // Both values are stored as given; originalIndex is not range checked here.
            m_group = group;
            m_originalIndex = originalIndex;
        }

        /// <summary>
        /// Gets the <see cref="MonoExplorerBarGroup"/> that is dropping 
        /// </summary>
        public MonoExplorerBarGroup Group
        {
            get
            {
                return m_group;
            }
        }

        /// <summary>
        /// Gets the original index of the group, before it's dropped
        /// </summary>
        public int OriginalIndex
        {
            get
            {
                return m_originalIndex;
            }
        }
    }
}
