/*
 * Downloads a file for the current user's data source into a local directory. The constructor
 * keeps the user session; each download resolves a new file loader for that session's data source,
 * uses it for one download and then disposes it.
 */
using System;
using System.Threading.Tasks;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Images;
using Allabex.DbClient;
using Allabex.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Hosting;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{
    public class ImagesLoaderProvider
    {
        private readonly ImagesLoaderInitializer m_imagesLoaderInitializer;
        
        private readonly UserSession m_userSession;

        public ImagesLoaderProvider(ImagesLoaderInitializer imagesLoaderInitializer, IUserSessionAccessor  userSessionAccessor)
        {
            m_imagesLoaderInitializer = imagesLoaderInitializer;
            // The session is read once here, so every download on this instance uses this
            // session's DataSource.
            m_userSession = userSessionAccessor.UserSession;
        }
        
        public async Task<Tuple<string, bool, bool>> DownloadFileAsync(string relFilePath, string localDirectory, System.Threading.CancellationToken cancellationToken = default)
        {
            // The using declaration disposes the loader only after the awaited download below
            // finishes.
            using var fileLoader = await m_imagesLoaderInitializer.ResolveFileLoaderAsync(m_userSession.DataSource, cancellationToken);
            // If no loader resolves, the call throws instead of returning a result.
            if (fileLoader == null)
            {
                throw new Exception("Не инициализирован загрузчик файлов");
            }
            // The loader's tuple is returned unchanged.
            return await fileLoader.DownloadAsync(relFilePath, null, localDirectory, false, cancellationToken);
        }
    }
}
