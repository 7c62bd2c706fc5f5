using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Multithreading;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;

namespace Allabex.Meta.Images
{
    /// <summary>
    /// The settings of the documents storage (the images service) a database is set up for, as the settings of the
    /// object IMAGES in it hold them (STORAGE_TYPE, STORAGE_ADDRESS, USER_PREFIX, FILE_EXTENSIONS, FILE_MAX_SIZE), read as
    /// <see cref="Allabex.Svod.DomainObjects.Adapters.SvodImagesLoaderInitializer"/> reads them.
    /// </summary>
    public static class ImagesLoaderInitializer
    {
        private const string OBJ_CODE = "IMAGES";

        /// <summary>The settings of the storage of <paramref name="dataSource"/> (a gRPC storage gets gRPC settings).</summary>
        public static ImagesSettings Initialize(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            var type = GetStorageType(dataSource);
            var settings = type == StorageTypes.Grpc ? (ImagesSettings)new GrpcStorageImagesSettings() : new Allabex.Images.FileLoader.WebStorage.WebStorageImagesSettings();
            settings.StorageAddress = GetValue(dataSource, "STORAGE_ADDRESS");
            settings.UserPrefix = GetValue(dataSource, "USER_PREFIX");
            settings.FileExtensions = GetValue(dataSource, "FILE_EXTENSIONS");
            settings.FileMaxSize = long.TryParse(GetValue(dataSource, "FILE_MAX_SIZE"), out var maxSize) ? maxSize : 0;
            settings.TempPath = Path.GetTempPath();
            return settings;
        }

        /// <summary>The kind of the storage <paramref name="dataSource"/> is set up for; refuses when it names none.</summary>
        internal static StorageTypes GetStorageType(DataSource dataSource)
        {
            var value = GetValue(dataSource, "STORAGE_TYPE");
            if (!System.Enum.TryParse(value, true, out StorageTypes type))
                throw new System.InvalidOperationException("Хранилище документов не настроено (IMAGES.STORAGE_TYPE: '" + value + "').");
            return type;
        }

        private static string GetValue(DataSource dataSource, string propCode)
        {
            var adapter = new SettingsAdapter(new AdapterContext(dataSource, new Allabex.DbClient.DbAccessProvider()));
            return adapter.GetValueAsync(new CommandArguments(dataSource), OBJ_CODE, propCode).GetAwaiter().GetResult();
        }
    }
}
