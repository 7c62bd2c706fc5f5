using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// A further database a report variant takes data from, with the variant used there.
    /// </summary>
    [Serializable]
    public class ReportObjectDataBase
    {
        public string ServerName { get; set; }

        public string DbName { get; set; }

        public int VarLink { get; set; }

        public string VarCode { get; set; }

        public string VarName { get; set; }
    }
}
