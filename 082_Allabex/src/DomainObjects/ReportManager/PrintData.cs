using System;
using System.Data;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// What a document is built of: the data printed, the print settings (Nastr) and the template.
    /// </summary>
    [Serializable]
    public class PrintData
    {
        /// <summary>
        /// Data printed; the first table fills the rows of the template's data band.
        /// </summary>
        public DataSet Data { get; set; }

        /// <summary>
        /// Settings of the print (its tables' first rows give values for the template's marks).
        /// </summary>
        public DataSet Nastr { get; set; }

        public string TemplateName { get; set; }

        public PrintTemplate Template { get; set; }
    }
}
