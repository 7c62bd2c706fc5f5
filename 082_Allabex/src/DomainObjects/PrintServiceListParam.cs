using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// How a list is printed: its code, header, footer, total line and column properties and formats.
    /// </summary>
    [Serializable]
    public class PrintServiceListParam
    {
        public string Code { get; set; }

        public string Header { get; set; }

        public string Footer { get; set; }

        public string Total { get; set; }

        public List<string[]> Props { get; set; }

        public List<string> Formats { get; set; }
    }
}
