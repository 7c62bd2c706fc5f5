using System;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Signing of a batch of built reports: the serial number of the certificate that signs them.
    /// </summary>
    [Serializable]
    public class PrimarySignParams
    {
        public string CertSN { get; set; }
    }
}
