using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// The user's variant of a report: the report, the variant's name, the values of its parameters
    /// and the further databases it takes data from.
    /// </summary>
    [Serializable]
    public class ReportObjectUser
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();

        public List<ReportObjectDataBase> DataBases { get; set; } = new List<ReportObjectDataBase>();

        /// <summary>
        /// The variant the user's settings belong to (its report, name and layout mode).
        /// </summary>
        public ReportObjectVariant Variant { get; set; }

        /// <summary>
        /// The database, server and login the variant is made on; null when not stamped.
        /// </summary>
        public ReportObjectInfo Info { get; set; }

        /// <summary>
        /// The layout designed for the variant; null when the report is printed without one.
        /// </summary>
        public ReportObjectMaket Maket { get; set; }

        /// <summary>
        /// The documents the report is made for (their links).
        /// </summary>
        public List<string> DocLinks { get; set; }

        /// <summary>
        /// The settings part (&lt;nastrs&gt;) of the variant's XML, for the signer of the reports made.
        /// </summary>
        public string SignerXml { get; set; }
    }
}
