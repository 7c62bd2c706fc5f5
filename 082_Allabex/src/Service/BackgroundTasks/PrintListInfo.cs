using System.Collections.Generic;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// List a print task prints, with the files and protocol already made for it.
    /// </summary>
    public class PrintListInfo
    {
        public bool IsPrintList { get; set; }

        public List<string> InputResultFiles { get; set; }

        public Protocol InputProtocol { get; set; }
    }
}
