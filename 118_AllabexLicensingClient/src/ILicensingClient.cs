using Allabex.Core;
using Allabex.Core.Security;

namespace Allabex.Licensing.Client;

/// <summary>
/// Asks the licence server whether a product may run.
/// </summary>
public interface ILicensingClient
{
    /// <summary>
    /// The server's answer for the product and version: granted, or the reason of the refusal.
    /// </summary>
    Task<LicenceReply> CheckLicenceAsync(ProjectNumbers product, string version, CancellationToken cancellationToken = default);
}
