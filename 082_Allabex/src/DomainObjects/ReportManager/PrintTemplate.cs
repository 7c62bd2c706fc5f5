using System;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// A print template loaded for a print: its file name and its content.
    /// </summary>
    [Serializable]
    public class PrintTemplate
    {
        public string Name { get; set; }

        /// <summary>
        /// Content of the template file.
        /// </summary>
        public byte[] TemplateData { get; set; }
    }
}
