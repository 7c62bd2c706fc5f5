/*
 * Serializable holder that pairs a CertificateSelectType with a CertificateSN string.
 */
using System;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev
{
    [Serializable]
    public class PersonalCertificateNastr
    {
        public CertificateSelectType CertificateType { get; set; }
        public string CertificateSN { get; set; }
    }
}
