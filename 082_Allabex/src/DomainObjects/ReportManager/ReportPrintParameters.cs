using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Data-side parameters of a print, handed on to the print task service as they are.
    /// </summary>
    [Serializable]
    public class ReportPrintParameters
    {
        /// <summary>
        /// Data, settings and template the document is built of.
        /// </summary>
        public PrintData PrintDataSets { get; set; } = new PrintData();

        /// <summary>
        /// Whether the stamp of the document shows the date of the print.
        /// </summary>
        public bool? ShowDateInStamp { get; set; }

        /// <summary>
        /// Coats of arms by name: the images the document's stamp may show.
        /// </summary>
        public Dictionary<string, byte[]> Gerbs { get; set; }

        /// <summary>
        /// How the files built for document exchange are named.
        /// </summary>
        public EodParameters EodParameters { get; set; }
    }
}
