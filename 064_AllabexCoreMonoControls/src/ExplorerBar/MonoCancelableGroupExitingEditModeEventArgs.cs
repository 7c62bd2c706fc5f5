using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about cancel event <seealso cref="MonoExplorerBar.GroupExitingEditMode"/>
    /// </summary>
    public class MonoCancelableGroupExitingEditModeEventArgs : CancelEventArgs
    {
        private readonly MonoExplorerBarGroup m_group;

        /// <summary>
        /// Defaults to empty, but the constructor overwrites it with the argument, which may be
        /// null.
        /// </summary>
        private string m_editedText = String.Empty;

        /// <summary>
        /// Initializes a new instance of <see cref="MonoCancelableGroupExitingEditModeEventArgs"/> class with
        /// specified <see cref="MonoExplorerBarGroup"/> and specified edited text, allow the listeners to cancel the edit event
        /// </summary>
        /// <param name="group"></param>
        /// <param name="cancel"></param>
        /// <param name="editedText"></param>
        public MonoCancelableGroupExitingEditModeEventArgs(MonoExplorerBarGroup group, bool cancel, string editedText)
        {
            m_group = group;
            // Cancel is assigned after construction rather than through the base constructor; the
            // result is the same starting value for handlers.
            this.Cancel = cancel; 
            m_editedText = editedText;
        }

        /// <summary>
        /// Gets or sets the edited text
        /// </summary>
        public string EditedText
        {
            get
            {
                return m_editedText;
            }
            // Writable so a handler can replace the text that will be applied when editing ends
            // without cancelling.
            set
            {
                m_editedText = value;
            }
        }

        /// <summary>
        /// Gets the <seealso cref="MonoExplorerBarGroup"/> that fires the event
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
