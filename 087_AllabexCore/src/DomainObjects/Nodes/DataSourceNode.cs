using System;
using Allabex.Core.DomainObjects.Graphics;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// The folder of an extra data source in the navigator: its nodes come from that source.
    /// </summary>
    [Serializable]
    public class DataSourceNode : NavigatorNode
    {
        public KsFontStyle NodeFontStyle { get; set; }

        /// <summary>The source is a file archive.</summary>
        public bool IsFileArchive { get; set; }
    }
}
