namespace Allabex.Security.Signing;

/// <summary>
/// Settings of the next call to CryptoPro DSS: the call's arguments, the certificate to sign with,
/// the time-stamp service and what the last call left to confirm.
/// </summary>
public class CryptoProDssSettings
{
    public CryptoArgs CryptoArguments { get; } = new CryptoArgs();

    /// <summary>
    /// Id (serial) of the user's certificate at the service.
    /// </summary>
    public string CertId { get; set; }

    /// <summary>
    /// Address of the time-stamp (TSP) service for enhanced signatures.
    /// </summary>
    public string TspUrl { get; set; }

    /// <summary>
    /// What the service answered when the last signing must first be confirmed by the user (the
    /// transaction to confirm, see <see cref="CryptoProDssService.Operation"/>); null when it signed.
    /// </summary>
    public object Data { get; set; }
}
