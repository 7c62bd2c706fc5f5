using System.Collections.Generic;

namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// Documents a print task prints.
    /// </summary>
    public class PrintDocInfo
    {
        public List<string[]> Links2 { get; set; }

        public List<string> DocLinks { get; set; }
    }
}
