namespace Allabex.Core.WebNext.Services.FileServices;

/// <summary>
/// Rewrites PDF documents; when TryResave gives false, the out path must not be relied on.
/// </summary>
public interface IPdfService
{
    bool TryResave(string fullFilePath, out string resaveFullFilePath);
}
