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
    }
}
