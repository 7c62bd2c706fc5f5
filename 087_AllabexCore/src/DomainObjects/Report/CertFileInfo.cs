using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// A file and the signatures of the record it belongs to, to be shown with it.
    /// </summary>
    [Serializable]
    public class CertFileInfo
    {
        /// <summary>
        /// Path of the file.
        /// </summary>
        public string File { get; set; }

        /// <summary>
        /// The signatures.
        /// </summary>
        public List<CertInfo> Certs { get; set; }

        /// <summary>
        /// Name of the application (data source) the file comes from.
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Id of the file in the storage.
        /// </summary>
        public string UID { get; set; }
    }
}
