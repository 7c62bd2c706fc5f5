/*
 * An exception type that carries only a message, optionally wrapping the exception that caused it.
 */
namespace Allabex.StorageService.Client.Exceptions;

/// <summary>
/// Ошибка клиента хранилища файлов
/// </summary>
public class FileStorageClientException : Exception
{
    public FileStorageClientException(string message) : base(message)
    {
    }

    /// <summary>
    /// The cause stays reachable through InnerException.
    /// </summary>
    public FileStorageClientException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
