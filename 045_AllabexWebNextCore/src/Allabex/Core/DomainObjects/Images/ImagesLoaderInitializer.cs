using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Autofac.Features.Indexed;

namespace Allabex.Core.DomainObjects.Images
{
    /// <summary>
    /// Makes the file loader of the attachments storage a database is set up for: the storage kind
    /// and address and the limits of the files are settings of the object IMAGES in the database
    /// (STORAGE_TYPE, STORAGE_ADDRESS, USER_PREFIX, FILE_MAX_SIZE, FILE_EXTENSIONS); the loader of
    /// that kind comes from the container.
    /// </summary>
    public class ImagesLoaderInitializer
    {
        private const string OBJ_CODE = "IMAGES";

        private readonly SettingsAdapter m_settingsAdapter;
        private readonly IIndex<StorageTypes, IFileLoader> m_fileLoaders;

        public ImagesLoaderInitializer(SettingsAdapter settingsAdapter, IIndex<StorageTypes, IFileLoader> fileLoaders)
        {
            m_settingsAdapter = settingsAdapter;
            m_fileLoaders = fileLoaders;
        }

        /// <summary>
        /// The initialized loader of the data source's storage; null when the database names no
        /// storage, or one of a kind no loader is registered for.
        /// </summary>
        public async Task<IFileLoader> ResolveFileLoaderAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var storageType = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "STORAGE_TYPE", -1, cancellationToken).ConfigureAwait(false);
            if (!Enum.TryParse(storageType, true, out StorageTypes type) || !m_fileLoaders.TryGetValue(type, out var fileLoader))
            {
                return null;
            }

            // The gRPC storage's loader takes its own kind of settings.
            var settings = type == StorageTypes.Grpc ? new GrpcStorageImagesSettings() : new ImagesSettings();
            settings.StorageAddress = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "STORAGE_ADDRESS", -1, cancellationToken).ConfigureAwait(false);
            settings.UserPrefix = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "USER_PREFIX", -1, cancellationToken).ConfigureAwait(false);
            settings.FileExtensions = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "FILE_EXTENSIONS", -1, cancellationToken).ConfigureAwait(false);
            settings.FileMaxSize = long.TryParse(await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "FILE_MAX_SIZE", -1, cancellationToken).ConfigureAwait(false), out var maxSize) ? maxSize : 0;
            settings.TempPath = Path.GetTempPath();
            fileLoader.Initialize(settings);
            fileLoader.StorageAddress = settings.StorageAddress;
            return fileLoader;
        }
    }
}
