using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of a tree: the links of its active node, of the node before it, and of the
    /// expanded nodes.
    /// </summary>
    [Serializable]
    public class TreeSettings
    {
        public TreeSettings()
        {
            ExpandedLinks = new List<string>();
        }

        public string Link { get; set; }

        /// <summary>
        /// Link of the visible node before the active one (made active when the active one is gone).
        /// </summary>
        public string PreviousLink { get; set; }

        public List<string> ExpandedLinks { get; set; }
    }
}
