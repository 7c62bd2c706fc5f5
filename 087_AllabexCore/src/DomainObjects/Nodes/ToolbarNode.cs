using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A tool of a toolbar built from a node tree: its parent tool's code and the flags (State) that tell
    /// when the tool is enabled for the rows of the view.
    /// </summary>
    [Serializable]
    public class ToolbarNode : NavigatorNode
    {
        /// <summary>Code of the tool (popup) the tool is put under; empty at the top level.</summary>
        public string ParentCode { get; set; }

        /// <summary>Plug-in the tool runs in the web client.</summary>
        public string PluginNameWeb { get; set; }

        /// <summary>
        /// Flags of when the tool is enabled (1: not with no row, 4: not with one row, 256: not for a new
        /// document).
        /// </summary>
        public int State { get; set; }

        private string m_originalCode;

        /// <summary>Code of the tool as the server gave it (the node's code unless set apart).</summary>
        public string OriginalCode
        {
            get { return m_originalCode ?? Code; }
            set { m_originalCode = value; }
        }
    }
}
