using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The signatures found for a document, for its stamp.
    /// </summary>
    [Serializable]
    public class CertInfoListResult
    {
        public List<CertInfo> CertInfoList { get; set; } = new List<CertInfo>();
    }
}
