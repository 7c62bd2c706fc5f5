using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.Svod.DomainModels;
using Autofac.Features.Indexed;

namespace Allabex.Svod.DomainObjects.Adapters
{
    /// <summary>
    /// Makes the file loader of the documents storage (the images service) the main database is set
    /// up for: the storage kind and address and the limits of the files are settings of the object
    /// IMAGES in the database (STORAGE_TYPE, STORAGE_ADDRESS, USER_PREFIX, FILE_MAX_SIZE,
    /// FILE_EXTENSIONS; a gRPC storage gets gRPC settings); the loader of that kind comes from the
    /// container.
    /// </summary>
    public class SvodImagesLoaderInitializer
    {
        private const string OBJ_CODE = "IMAGES";

        private readonly ISvodDataSourceProvider m_dataSourceProvider;
        private readonly IIndex<StorageTypes, IFileLoader> m_fileLoaders;
        private readonly Allabex.DbClient.DbAccessProvider m_dbAccessProvider;

        public SvodImagesLoaderInitializer(ISvodDataSourceProvider dataSourceProvider, IIndex<StorageTypes, IFileLoader> fileLoaders)
            : this(dataSourceProvider, fileLoaders, new Allabex.DbClient.DbAccessProvider())
        {
        }

        public SvodImagesLoaderInitializer(ISvodDataSourceProvider dataSourceProvider, IIndex<StorageTypes, IFileLoader> fileLoaders,
            Allabex.DbClient.DbAccessProvider dbAccessProvider)
        {
            m_dataSourceProvider = dataSourceProvider;
            m_fileLoaders = fileLoaders;
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The initialized loader of the main database's storage; null when the database names no
        /// storage, or one of a kind no loader is registered for.
        /// </summary>
        public async Task<IFileLoader> ResolveFileLoaderAsync(CancellationToken cancellationToken = default)
        {
            var dataSource = await m_dataSourceProvider.GetMainDataSourceAsync(cancellationToken).ConfigureAwait(false);
            var settingsAdapter = new SettingsAdapter(new AdapterContext(dataSource, m_dbAccessProvider));
            var arguments = new CommandArguments(dataSource);
            Task<string> Get(string propCode) => settingsAdapter.GetValueAsync(arguments, OBJ_CODE, propCode, -1, cancellationToken);

            if (!Enum.TryParse(await Get("STORAGE_TYPE").ConfigureAwait(false), true, out StorageTypes type) || !m_fileLoaders.TryGetValue(type, out var fileLoader))
                return null;

            var settings = type == StorageTypes.Grpc ? (ImagesSettings)new GrpcStorageImagesSettings() : new Allabex.Images.FileLoader.WebStorage.WebStorageImagesSettings();
            settings.StorageAddress = await Get("STORAGE_ADDRESS").ConfigureAwait(false);
            settings.UserPrefix = await Get("USER_PREFIX").ConfigureAwait(false);
            settings.FileExtensions = await Get("FILE_EXTENSIONS").ConfigureAwait(false);
            settings.FileMaxSize = long.TryParse(await Get("FILE_MAX_SIZE").ConfigureAwait(false), out var maxSize) ? maxSize : 0;
            settings.TempPath = Path.GetTempPath();
            fileLoader.Initialize(settings);
            fileLoader.StorageAddress = settings.StorageAddress;
            return fileLoader;
        }
    }
}
