using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// One export or import of routes of business processes: what (the object and the links of its
    /// routes), in which format, and the files it writes or reads.
    /// </summary>
    [Serializable]
    public class BPMNEximObject
    {
        /// <summary>
        /// Export (true) or import.
        /// </summary>
        public bool IsExportXml { get; set; }

        public BPMNExport BPMNExport { get; set; }

        /// <summary>
        /// Code of the object the routes belong to.
        /// </summary>
        public string ObjCode { get; set; }

        /// <summary>
        /// The routes: name, link code of the object, link code of the route.
        /// </summary>
        public List<string[]> Links { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// File (or folder) the export writes.
        /// </summary>
        public string Path { get; set; }

        public ObjectAliases ObjectAliases { get; set; }

        /// <summary>
        /// The export is made for the web client, which downloads it from <see cref="PathWeb"/>.
        /// </summary>
        public bool IsWeb { get; set; }

        public string PathWeb { get; set; }

        public string SessionId { get; set; }

        /// <summary>
        /// Files an import reads.
        /// </summary>
        public string[] Files { get; set; }
    }
}
