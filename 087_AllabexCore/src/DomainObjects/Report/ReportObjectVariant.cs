using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// A variant of a report: the report (object) it is made of, its own and its parent's code and
    /// name, and how its layout is designed (MaketMode: 0 the layout designer, 1 and 2 the settings list).
    /// </summary>
    [Serializable]
    public class ReportObjectVariant
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string ParentCode { get; set; }

        public string ParentName { get; set; }

        public int MaketMode { get; set; }
    }
}
