using System;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// What a summary's documents are generated with: the object of the rows and the head the documents
    /// get (its alias and fields).
    /// </summary>
    [Serializable]
    public class SvodForwardParams
    {
        public string ObjCode { get; set; }

        public string HeadAlias { get; set; }

        public string HeadFields { get; set; }
    }
}
