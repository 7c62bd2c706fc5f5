namespace Allabex.Scim.Services;

/// <summary>
/// The application (complex) the identity manager provisions.
/// </summary>
public interface IApplService
{
    /// <summary>
    /// Id of the application complex; null when it is not set.
    /// </summary>
    Task<int?> GetComplexIdAsync(CancellationToken cancellationToken);
}
