namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Operation on users' certificates.
    /// </summary>
    public enum CertificateMode
    {
        /// <summary>Approve the certificate.</summary>
        Approve,

        /// <summary>Unblock the certificate.</summary>
        UnBlock,

        /// <summary>Same as <see cref="Approve"/>.</summary>
        APPROVE = Approve
    }
}
