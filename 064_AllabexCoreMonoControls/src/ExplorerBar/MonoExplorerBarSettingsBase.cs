using System.Diagnostics;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Represents a settings object that stores formatting information for a <see cref="MonoExplorerBar"/> or a <see cref="MonoExplorerBarGroup"/>.
    /// </summary>
    public class MonoExplorerBarSettingsBase : SubObjectBase
    {
        /// <summary>
        /// The owner is expected to be a MonoExplorerBar or a MonoExplorerBarGroup.
        /// </summary>
        private readonly object m_owner;

        /// <summary>
        /// Initializes a new <see cref="MonoExplorerBarSettingsBase"/>
        /// </summary>
        internal MonoExplorerBarSettingsBase(object owner)
        {
            // Debug.Assert and Debug.Fail only run in DEBUG builds. A release build accepts any
            // owner, including null.
            Debug.Assert(!(owner == null), "Null 'owner' parameter passed to UltraExplorerBarGroupSettings object constructor - not expected.");
            if (!(owner is MonoExplorerBar) && !(owner is MonoExplorerBarGroup))
                Debug.Fail("Specified 'owner' is neither a Control nor a Group nor an Item. Discuss.");
            m_owner = owner;
        }

        #region Internal & protected properties

        /// <summary>
        /// Returns the object that owns this object.
        /// </summary>
        protected internal object Owner
        {
            get { return m_owner; }
        }

        /// <summary>
        /// Returns the MonoExplorerBar in which the group identified by <see cref="Owner"/> is displayed.
        /// </summary>
        public MonoExplorerBar ExplorerBar
        {
            // Returns null when the owner is neither an explorer bar nor a group.
            get
            {
                if (m_owner is MonoExplorerBar)
                    return m_owner as MonoExplorerBar;
                else if (m_owner is MonoExplorerBarGroup)
                {
                    var group = m_owner as MonoExplorerBarGroup;
                    return group.ExplorerBar;
                }
                else
                    return null;
            }
        }
        #endregion
    }
}
