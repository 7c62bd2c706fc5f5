using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The main menu of an application: its items as a navigation tree, and when it last changed.
    /// </summary>
    [Serializable]
    public class MainMenuOutcome : NavigationTreeOutcome, IVerifiedDomainObject
    {
        /// <summary>
        /// The menu has not changed since the time the caller gave, so the caller keeps its copy
        /// (the tree is then null).
        /// </summary>
        public bool IsNotModified { get; set; }

        /// <summary>
        /// When the menu last changed.
        /// </summary>
        public DateTime ModificationTime { get; set; }
    }
}
