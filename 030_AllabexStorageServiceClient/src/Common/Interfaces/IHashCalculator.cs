namespace Allabex.StorageService.Common.Interfaces;

/// <summary>
/// Вычисление хэша данных
/// </summary>
public interface IHashCalculator
{
    /// <summary>
    /// Hash of the stream by the named algorithm, as a lowercase hex string.
    /// </summary>
    Task<string> HashAsync(Stream dataStream, string algorithm, CancellationToken cancellationToken = default);
}
