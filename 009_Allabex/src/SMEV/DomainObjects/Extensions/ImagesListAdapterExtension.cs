using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.SMEV.DomainObjects.Data;

namespace Allabex.SMEV.DomainObjects.Extensions
{
    public static class ImagesListAdapterExtension
    {
        private const string OBJ_CODE = "IMAGES";

        /// <summary>
        /// The attachments storage settings of the adapter's database, from the settings of the
        /// object IMAGES (STORAGE_TYPE, STORAGE_ADDRESS, USER_PREFIX, FILE_EXTENSIONS, FILE_MAX_SIZE);
        /// a gRPC storage gives gRPC settings. A given user service address replaces the stored
        /// address. useAppServer is not read: the proxy running the adapter already decides where it runs.
        /// </summary>
        public static async Task<ObjectResult<ImagesSettings>> GetSettingsAsync(this ImagesListAdapter adapter, string userServiceAddress, bool useAppServer,
            CancellationToken cancellationToken)
        {
            var settingsAdapter = new SettingsAdapter(adapter.Context);
            var arguments = adapter.Arguments;
            Task<string> Get(string propCode) => settingsAdapter.GetValueAsync(arguments, OBJ_CODE, propCode, -1, cancellationToken);

            var storageType = await Get("STORAGE_TYPE").ConfigureAwait(false);
            var isGrpc = Enum.TryParse(storageType, true, out StorageTypes type) && type == StorageTypes.Grpc;
            var settings = isGrpc ? new GrpcStorageImagesSettings() : new ImagesSettings();
            settings.StorageAddress = string.IsNullOrEmpty(userServiceAddress) ? await Get("STORAGE_ADDRESS").ConfigureAwait(false) : userServiceAddress;
            settings.UserPrefix = await Get("USER_PREFIX").ConfigureAwait(false);
            settings.FileExtensions = await Get("FILE_EXTENSIONS").ConfigureAwait(false);
            settings.FileMaxSize = long.TryParse(await Get("FILE_MAX_SIZE").ConfigureAwait(false), out var maxSize) ? maxSize : 0;
            settings.TempPath = Path.GetTempPath();
            return new ObjectResult<ImagesSettings>(settings);
        }
    }
}
