using System;
using System.Data;

namespace Allabex.Core.DomainObjects.ReportManager.TaskArguments
{
    /// <summary>
    /// What a document is built of: the data printed, the print settings (Nastr) and the template.
    /// </summary>
    [Serializable]
    public class PrintData
    {
        public DataSet Data { get; set; }

        public DataSet Nastr { get; set; }

        public string TemplateName { get; set; }

        public DataSet Template { get; set; }
    }
}
