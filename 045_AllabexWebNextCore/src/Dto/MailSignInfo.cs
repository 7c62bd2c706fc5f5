namespace Allabex.WebNext.Core.Dto;

/// <summary>
/// What the page sends about the signing of a message: either a request to check whether the
/// server signs it (CheckSign), or the signature the user made with the certificate's serial
/// number and validity.
/// </summary>
public class MailSignInfo
{
    public bool CheckSign { get; set; }

    public string Signature { get; set; }

    /// <summary>
    /// Serial number of the certificate.
    /// </summary>
    public string Serial { get; set; }

    /// <summary>
    /// Start of the certificate's validity.
    /// </summary>
    public string NotBefore { get; set; }

    /// <summary>
    /// End of the certificate's validity.
    /// </summary>
    public string NotAfter { get; set; }
}
