using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Images;
using Allabex.Core.WebNext.Models.Core;

namespace Allabex.WebNext.EOD.Models;

/// <summary>
/// Files of the attachments storage the database of the user's session is set up for (the
/// object IMAGES in its settings), fetched to a folder of the server.
/// </summary>
public class FileLoaderModel : BaseModel
{
    private readonly ImagesLoaderInitializer m_imagesLoaderInitializer;
    private readonly IUserSessionAccessor m_userSessionAccessor;

    public FileLoaderModel(BaseModelDeps baseModelDeps, ImagesLoaderInitializer imagesLoaderInitializer, IUserSessionAccessor userSessionAccessor)
        : base(baseModelDeps)
    {
        m_imagesLoaderInitializer = imagesLoaderInitializer;
        m_userSessionAccessor = userSessionAccessor;
    }

    /// <summary>
    /// Fetches the file of the storage into the folder and gives its path there; fails when the
    /// database names no storage the server has a loader for.
    /// </summary>
    public async Task<string> LoadFileAsync(string serverFile, string folder, CancellationToken cancellationToken)
    {
        using var fileLoader = await m_imagesLoaderInitializer.ResolveFileLoaderAsync(m_userSessionAccessor.UserSession.DataSource, cancellationToken).ConfigureAwait(false);
        if (fileLoader == null)
        {
            throw new Exception("Не инициализирован загрузчик файлов");
        }
        var (path, _, _) = await fileLoader.DownloadAsync(serverFile, null, folder, false, cancellationToken).ConfigureAwait(false);
        return path;
    }
}
