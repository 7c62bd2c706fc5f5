using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Images.FileLoader.Settings;

namespace Allabex.Images.FileLoader
{
    /// <summary>
    /// Gives the file loader of the storage kind the settings are for (gRPC settings: the gRPC
    /// storage, other settings: the upload service), initialized with the settings; null when no
    /// loader of that kind is registered.
    /// </summary>
    public class FileLoaderProvider
    {
        private readonly Func<IEnumerable<IFileLoader>> m_getFileLoaders;

        /// <param name="getFileLoaders">New instances of the registered loaders, one of each kind.</param>
        public FileLoaderProvider(Func<IEnumerable<IFileLoader>> getFileLoaders)
        {
            m_getFileLoaders = getFileLoaders;
        }

        public IFileLoader ResolveFileLoader(ImagesSettings imagesSettings)
        {
            var storageType = imagesSettings is GrpcStorageImagesSettings ? StorageTypes.Grpc : StorageTypes.Service;
            var fileLoader = m_getFileLoaders().FirstOrDefault(loader => loader.StorageType == storageType);
            if (fileLoader == null)
            {
                return null;
            }

            fileLoader.Initialize(imagesSettings);
            fileLoader.StorageAddress = imagesSettings.StorageAddress;
            return fileLoader;
        }
    }
}
