using System.ComponentModel;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about cancel event <seealso cref="MonoExplorerBar.BeforeGroupCollapse"/>,
    /// <seealso cref="MonoExplorerBar.BeforeGroupExpand"/>
    /// </summary>
    public class MonoCancelableGroupEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Readonly, so every handler of one raised event sees the same group even if an earlier
        /// handler cancels.
        /// </summary>
        private readonly MonoExplorerBarGroup m_group;

        /// <summary>
        /// Initializes a new instance of <see cref="MonoCancelableGroupEventArgs"/> with specified group
        /// that invokes the cancel event
        /// </summary>
        /// <param name="group"></param>
        public MonoCancelableGroupEventArgs(MonoExplorerBarGroup group)
        {
            // The group is stored as given; no null check is made, so handlers may receive a null
            // Group.
            m_group = group;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MonoCancelableGroupEventArgs"/> with specified group
        /// that invokes the cancel event and value indicating whether the event should be canceled.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="cancel"></param>
        public MonoCancelableGroupEventArgs(MonoExplorerBarGroup group, bool cancel)
            : base(cancel)
        {
            // Cancel is seeded through the base constructor, so a handler sees the initial value
            // and may keep or flip it.
            m_group = group;
        }

        /// <summary>
        /// Gets the <seealso cref="MonoExplorerBarGroup"/> that invokes the event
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
