namespace Allabex.SMEV.Utils.Exceptions;

/// <summary>
/// What is wrong with a certificate. The second names of each value are the ones the SMEV
/// settings adapter uses.
/// </summary>
public enum CertificateError
{
    /// <summary>
    /// No certificate has the serial number, or none was set.
    /// </summary>
    NotFound = 0,

    /// <summary>
    /// The certificate is outside its validity period.
    /// </summary>
    NotValid = 1,

    CertNotFound = NotFound,

    NoValidPeriod = NotValid
}
