namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// A document put on the user's desktop, in a group (folder) of its kind of source.
    /// </summary>
    public class DesktopGroupNode
    {
        public DesktopGroupNode(string sourceType)
        {
            SourceType = sourceType;
        }

        /// <summary>Kind of the document's source.</summary>
        public string SourceType { get; }

        public string Code { get; set; }

        public string DocCode { get; set; }

        public string Image { get; set; }

        public string Name { get; set; }

        /// <summary>Link of the document in its source.</summary>
        public object SourceLink { get; set; }

        public string NodeSType { get; set; }
    }
}
